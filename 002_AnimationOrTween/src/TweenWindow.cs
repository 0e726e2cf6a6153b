/*
 * Opens and closes a window with position tweens, start to target on show and to a finish point on
 * hide, then fires the matching event.
 */
using UnityEngine;

public class TweenWindow: BaseWidgetTween
{
    override public void Show()
    {
		Tween = TweenManager.TweenPositionStart(this.Target, Method, this.Time, this.PointStart, this.PointTarget);

		Tween.onFinished.Add(EventOpen);
    }
        
	override public void Hide()
    {
		Tween = TweenManager.TweenPositionStart(this.Target, Method, this.Time * this.TimeFactor, this.PointFinish);

		Tween.onFinished.Add(EventClose);
    }
}
