/*
 * Rotates a GameObject from its current Euler angles toward a finish rotation, and reports
 * completion through the callback.
 */
using System;
using UnityEngine;

public class RotateTween : BaseTween
{
	public RotateTween():base()
	{
	}
	
	public void Start( GameObject target, float rotationSpeed, Vector3 finish, AnimationCurve animationCurve, Action<GameObject> callback = null, UITweener.Method method = UITweener.Method.Linear )
	{
		Target = target;
		Callback = callback;
		
		// The start angles are read from the target at call time, so the finish is an absolute
		// rotation, not an offset.
		Tween = TweenManager.TweenRotationStart( target, rotationSpeed, target.transform.rotation.eulerAngles, finish );
		// Easing is set after creation because the rotation start call takes no method argument.
		Tween.method = method;
		Tween.onFinished.Add( EventCallback );
		Tween.animationCurve = animationCurve;
		Tween.ignoreTimeScale = false;
	}
}
