/*
 * Moves a candy view through intermediate points to a finish position. Completion is reported
 * through the stored callback, as in the other move tweens.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathMoveCandyTween : BaseCandyTween
{
	public PathMoveCandyTween():base()
	{
	}
	
	public void Start( ICandyView target, float delay, float time, Vector3 finish, IEnumerable<Vector3> intermediatePoints, AnimationCurve animationCurve, Action<ICandyView> callback = null, UITweener.Method method = UITweener.Method.EaseIn )
	{
		Target = target;
		Callback = callback;
		
		// The points are passed unchanged to TweenPathPositionStart, which builds the path.
		Tween = TweenManager.TweenPathPositionStart( Target.gameObject, method, delay, time, finish, intermediatePoints );
		Tween.onFinished.Add( EventCallback );
		Tween.animationCurve = animationCurve;
		Tween.ignoreTimeScale = false;
	}
	
	/// <summary>
	/// Hides the point-to-point overload that has the same signature. When it is called on this
	/// type it always throws, so callers must use the overload that takes intermediate points.
	/// </summary>
	[Obsolete]
	public virtual void Start( ICandyView target, float delay, float time, Vector3 finish, AnimationCurve animationCurve, Action<ICandyView> callback = null, UITweener.Method method = UITweener.Method.EaseIn )
	{
		throw new Exception("Method is not available in PathMoveCandyTween");
	}
}
