using UnityEngine;

/// <summary>
/// One target of the level chosen (AppModel.LevelModel) in a targets list: the part named N shows
/// the target of type N + 1 with its amount, and hides when the level has no such target. The
/// targets are the level rules' own (GameStateController).
/// </summary>
public class PartTargetShow : MonoBehaviour
{
    [SerializeField] private UILabel _value;
    [SerializeField] private UISprite _icon;

    public void Show()
    {
        var type = (TargetType)(int.Parse(name) + 1);
        var rules = new GameStateController(AppModel.LevelModel, null, null);
        rules.Destroy();
        Target? target = null;
        foreach (Target item in rules.Targets)
        {
            if (item.Type == type && type != TargetType.Turn)
            {
                target = item;
            }
        }
        gameObject.SetActive(target.HasValue);
        if (target.HasValue)
        {
            _value.text = target.Value.Value.ToString();
            _icon.spriteName = type.ToString();
        }
    }
}
