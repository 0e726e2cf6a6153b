using UnityEngine;

/// <summary>
/// One booster to take into the level, in the goals popup. Parts are named by slot: "0" is more
/// moves (more time on a timed level), "1" a twist, "2" a cross, "3" a jocker. A click chooses one
/// held in the inventory, or lets it go; PopupTargets takes the chosen ones when Play starts the
/// level.
/// </summary>
public class PartBonus : AdvancedBehaviour
{
    [SerializeField] private UILabel _count;
    [SerializeField] private GameObject _selection;

    public string Id { get; private set; }
    public bool IsActive { get; private set; }

    public void ChangeBonus(int slot)
    {
        switch (slot)
        {
            case 0:
                Id = AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "booster5" : "booster1";
                break;
            case 1:
                Id = "booster7";
                break;
            case 2:
                Id = "booster3";
                break;
            default:
                Id = "booster4";
                break;
        }
        SetActive(false);
    }

    private void SetActive(bool value)
    {
        IsActive = value;
        _selection.SetActive(value);
        _count.text = GameDbController.Instance.CountInInventory(Id).ToString();
    }

    private void OnClick()
    {
        SetActive(!IsActive && GameDbController.Instance.CountInInventory(Id) > 0);
    }
}
