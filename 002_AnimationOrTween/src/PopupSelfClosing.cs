/*
 * Hides itself about one second after opening: Open arms a countdown and subscribes to the
 * manager's update event. OnUpdate unsubscribes once unscaled time runs out, so the countdown
 * still runs while the game is paused.
 */
using UnityEngine;

public class PopupSelfClosing : BasePopup
{
    private const float Delay = 1f;

    private float _time;

    protected override void Open()
    {
        _time = Delay;
        Manager.OnUpdateEvent += OnUpdate;
    }

    private void OnUpdate()
    {
        _time -= Time.unscaledDeltaTime;
        if (_time > 0)
        {
            return;
        }
        
        Manager.OnUpdateEvent -= OnUpdate;

        Manager.HideWidget(GetType());
    }
}
