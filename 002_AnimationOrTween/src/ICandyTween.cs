/*
 * Tween contract started on a candy view with delay, time, target vector, curve, an optional
 * callback and EaseIn by default.
 */
using UnityEngine;

public interface ICandyTween
{
	void Start
	(ICandyView     target, 
	 float          delay, 
	 float          time, 
	 Vector3    finish,
	 AnimationCurve animationCurve,
	 System.Action <ICandyView> callback = null, 
	 UITweener.Method method = UITweener.Method.EaseIn
	 );
}
