using UnityEngine;

/// <summary>
/// A booster the player may take into the level, in the slot named by its number: slot 0 the extra
/// time (booster1) or moves (booster5) for the level's limit, then the cross (booster3), jocker
/// (booster4) and twist (booster7) candies. A click chooses it, or lets it go, while the inventory
/// holds one.
/// </summary>
public class PartBonus : MonoBehaviour
{
    private static readonly string[] Ids = { null, "booster3", "booster4", "booster7" };

    [SerializeField] private UILabel _count;
    [SerializeField] private GameObject _check;

    public string Id { get; private set; }
    public bool IsActive { get; private set; }

    public void ChangeBonus(int index)
    {
        Id = index == 0 ? (AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "booster1" : "booster5") : Ids[index];
        IsActive = false;
        UpdateView();
    }

    private void OnClick()
    {
        IsActive = !IsActive && GameDbController.Instance.CountInInventory(Id) > 0;
        UpdateView();
    }

    private void UpdateView()
    {
        _count.text = GameDbController.Instance.CountInInventory(Id).ToString();
        _check.SetActive(IsActive);
    }
}
