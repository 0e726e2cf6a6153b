using UnityEngine;

/// <summary>
/// One item target in the level screen's HUD; it counts down as UpdateTargetsEvent reports items of
/// its type collected.
/// </summary>
public class PartTarget : AdvancedBehaviour
{
    [SerializeField] private UISprite _icon;
    [SerializeField] private UILabel _count;

    private Target _target;

    public void Init(Target target)
    {
        _target = target;
        _icon.spriteName = target.Type.ToString();
        _count.text = target.Value.ToString();
        EventsBus.AddEventListener(typeof(UpdateTargetsEvent), OnUpdateTargets);
    }

    private void OnUpdateTargets(IEvent @event)
    {
        var update = (UpdateTargetsEvent)@event;
        if (update.Type != _target.Type)
        {
            return;
        }
        _target.Value = Mathf.Max(0, _target.Value + update.Delta);
        _count.text = _target.Value.ToString();
    }

    private void OnDestroy()
    {
        EventsBus.RemoveEventListener(OnUpdateTargets);
    }
}
