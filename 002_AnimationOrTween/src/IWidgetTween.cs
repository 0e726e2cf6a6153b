/*
 * Widget tween set up by two SetData overloads, one for target and callbacks, one for timing,
 * three points and easing, plus show, hide and destroy.
 */
using UnityEngine;

public interface IWidgetTween
{
	void SetData (GameObject target, System.Action open ,System.Action close);

	void SetData (float time, float timeFactor, Vector3 pointStart, Vector3 pointTarget, Vector3 pointFinish, UITweener.Method method = UITweener.Method.EaseIn);

	void Show ();

	void Hide ();

	void Destroy ();
}
