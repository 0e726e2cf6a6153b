/*
 * Moves a candy view to a finish position and, when the move ends, hands the view to an optional
 * callback.
 */
using System;
using UnityEngine;

public class MoveCandyTween : BaseCandyTween
{
	public MoveCandyTween():base()
	{
	}
	
	public override void Start( ICandyView target, float delay, float time, Vector3 finish, AnimationCurve animationCurve, Action<ICandyView> callback = null, UITweener.Method method = UITweener.Method.EaseIn )
	{
		Target = target;
		// Callback is stored before the tween starts, so it is already set when the finish handler
		// runs.
		Callback = callback;
		
		Tween = TweenManager.TweenPositionStart( Target.gameObject, method, delay, time, finish );
		Tween.onFinished.Add( EventCallback );
		Tween.animationCurve = animationCurve;
		// The move follows Unity's time scale, so setting timeScale to 0 pauses it.
		Tween.ignoreTimeScale = false;
	}
}
