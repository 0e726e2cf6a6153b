/*
 * Moves any GameObject to a finish position, using the same flow as the candy move tween.
 */
using System;
using UnityEngine;

public class MoveTween : BaseTween
{
	public MoveTween():base()
	{
	}
	
	public override void Start( GameObject target, float delay, float time, Vector3 finish, AnimationCurve animationCurve, Action<GameObject> callback = null, UITweener.Method method = UITweener.Method.EaseIn )
	{
		Target = target;
		Callback = callback;
		
		// The passed target is used directly, with no view wrapper.
		Tween = TweenManager.TweenPositionStart( target, method, delay, time, finish );
		Tween.onFinished.Add( EventCallback );
		Tween.animationCurve = animationCurve;
		// The move follows the time scale, as the candy tweens do.
		Tween.ignoreTimeScale = false;
	}
}
