/*
 * Pulses a candy view's scale as a hint, and then tweens it back to unit scale.
 */
using UnityEngine;

public class HintTween : BaseCandyTween
{
	public HintTween():base()
	{
	}
	
	public void Start( ICandyView target, AnimationCurve animationCurve )
	{
		Target = target;
		
		// Ping-pongs between the current scale and 1.2 times it, so a scale of 1 swells to 1.2 and
		// back.
		Tween = TweenManager.TweenScaleStart( Target.gameObject, UITweener.Method.Linear, 0.45f, Target.transform.localScale*1.2f );
		Tween.style = UITweener.Style.PingPong;
		Tween.animationCurve = animationCurve;
	}
	
	public void Stop( ICandyView target, AnimationCurve animationCurve )
	{
		Target = target;
		
		// Runs once, from whatever scale the pulse has reached back to Vector3.one.
		Tween = TweenManager.TweenScaleStart( Target.gameObject, UITweener.Method.Linear, 0.45f, Target.transform.localScale, Vector3.one );
		Tween.style = UITweener.Style.Once;
		Tween.animationCurve = animationCurve;
		Tween.ignoreTimeScale = false;
	}
}
