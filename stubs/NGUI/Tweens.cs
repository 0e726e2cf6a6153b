// Stand-in for NGUI's tweens: UITweener, and TweenPosition, TweenScale, TweenRotation, TweenAlpha
// and TweenColor. As in NGUI, a tweener runs from Update while it is enabled, over its duration
// after its delay, in real (unscaled) time unless ignoreTimeScale is off, shaped by its method and
// animationCurve; played once it disables itself and runs onFinished, looped or ping-ponged it
// runs on.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	/// <summary>The tweener whose onFinished list is running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private bool _started;
	private float _startTime;
	private float _factor;
	private float _amountPerDelta = 1000f;
	private float _duration;
	private List<EventDelegate> _running;

	private float amountPerDelta
	{
		get
		{
			if (_duration != duration)
			{
				_duration = duration;
				_amountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(_amountPerDelta);
			}
			return _amountPerDelta;
		}
	}

	/// <summary>Where the tween stands, from 0 (from) to 1 (to).</summary>
	public float tweenFactor { get { return _factor; } }

	/// <summary>Finds the object's tweener of the type, or adds one, and starts it from the beginning, played once.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		var comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp._started = false;
		comp.duration = duration;
		comp._factor = 0f;
		comp._amountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
		comp.enabled = true;
		return comp;
	}

	protected virtual void Start()
	{
		Update();
	}

	private void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!_started)
		{
			delta = 0f;
			_started = true;
			_startTime = time + delay;
		}
		if (time < _startTime)
			return;
		_factor += duration == 0f ? 1f : amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (_factor > 1f)
				_factor -= Mathf.Floor(_factor);
		}
		else if (style == Style.PingPong)
		{
			if (_factor > 1f)
			{
				_factor = 1f - (_factor - Mathf.Floor(_factor));
				_amountPerDelta = -_amountPerDelta;
			}
			else if (_factor < 0f)
			{
				_factor = -_factor;
				_factor -= Mathf.Floor(_factor);
				_amountPerDelta = -_amountPerDelta;
			}
		}
		if (style == Style.Once && (duration == 0f || _factor > 1f || _factor < 0f))
		{
			_factor = Mathf.Clamp01(_factor);
			Sample(_factor, true);
			enabled = false;
			if (current == this)
				return;
			var before = current;
			current = this;
			// The list runs from a copy, so its delegates may add or remove others meanwhile.
			_running = onFinished;
			onFinished = new List<EventDelegate>();
			EventDelegate.Execute(_running);
			foreach (var ed in _running)
				if (ed != null && !ed.oneShot && !onFinished.Contains(ed))
					onFinished.Add(ed);
			_running = null;
			current = before;
		}
		else
			Sample(_factor, false);
	}

	public void RemoveOnFinished(EventDelegate del)
	{
		if (onFinished != null)
			onFinished.Remove(del);
		if (_running != null)
			_running.Remove(del);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn:
				val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
				break;
			case Method.EaseOut:
				val = Mathf.Sin(0.5f * Mathf.PI * val);
				break;
			case Method.EaseInOut:
				val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
				break;
			case Method.BounceIn:
				val = BounceLogic(val);
				break;
			case Method.BounceOut:
				val = 1f - BounceLogic(1f - val);
				break;
		}
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
	}

	private static float BounceLogic(float val)
	{
		if (val < 0.363636f)
			return 7.5685f * val * val;
		if (val < 0.727272f)
			return 7.5625f * (val -= 0.545454f) * val + 0.75f;
		if (val < 0.90909f)
			return 7.5625f * (val -= 0.818181f) * val + 0.9375f;
		return 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
	}

	/// <summary>Plays from where the tween stands, towards to (forward) or from.</summary>
	public void Play(bool forward)
	{
		_amountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward)
			_amountPerDelta = -_amountPerDelta;
		enabled = true;
		Update();
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Puts the tween back at the start of its direction (from when forward, to when reversed).</summary>
	public void ResetToBeginning()
	{
		_started = false;
		_factor = amountPerDelta < 0f ? 1f : 0f;
		Sample(_factor, false);
	}

	/// <summary>Applies the tween at the shaped factor.</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor));
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		var rect = GetComponent<UIRect>();
		if (rect != null)
			rect.alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		var widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = Color.Lerp(from, to, factor);
	}
}
