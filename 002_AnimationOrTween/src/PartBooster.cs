using UnityEngine;

/// <summary>
/// One booster of the level screen's bar. A click selects it when one is held (in the inventory as
/// Id, or as a tutorial charge); WindowGame then hands it the tapped cell, and an applied booster is
/// spent. The rockets turn the cell's candy into a rocket (the board's Mixer); the Manipulator
/// takes the cell away.
/// </summary>
public class PartBooster : AdvancedBehaviour
{
    [SerializeField] private UILabel _count;
    [SerializeField] private GameObject _selection;

    public string Id { get; private set; }
    public BoosterTypesUtil Type { get; private set; }
    public bool IsActive { get; private set; }

    /// <summary>
    /// Charges given by a tutorial step; they are spent before the inventory.
    /// </summary>
    public int TutorCount { get; set; }

    private void Start()
    {
        // WindowGame's CreateGroup names the slots "0", "1"…
        Type = (BoosterTypesUtil)int.Parse(name);
        name = Type.ToString();
        UpdateItem("bonus" + ((int)Type + 1));
    }

    public void UpdateItem(string id)
    {
        Id = id;
        _count.text = Count.ToString();
        if (Count == 0)
        {
            SetActive(false);
        }
    }

    private int Count
    {
        get { return TutorCount + GameDbController.Instance.CountInInventory(Id); }
    }

    private void SetActive(bool value)
    {
        IsActive = value;
        _selection.SetActive(value);
    }

    private void OnClick()
    {
        SetActive(!IsActive && Count > 0);
    }

    public void PublishEvent(Index2D index)
    {
        var booster = Type == BoosterTypesUtil.Manipulator ? Boosters.Manipulator : Boosters.Mixer;
        EventsBus.Publish(new ApplyBoosterEvent(booster, OnApplied, index));
    }

    private void OnApplied(bool applied)
    {
        if (!applied)
        {
            return;
        }
        if (TutorCount > 0)
        {
            TutorCount--;
        }
        else
        {
            GameDbController.Instance.GetFromInventory(Id, 1);
        }
        Statistic.BoosterUsed(Id, GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name);
        SetActive(false);
        UpdateItem(Id);
    }
}
