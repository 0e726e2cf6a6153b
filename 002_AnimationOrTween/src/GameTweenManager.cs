using System;
using UnityEngine;

/// <summary>
/// The board's own candy tweens and the curve they share.
/// </summary>
public class GameTweenManager
{
	private static GameTweenManager _instance;

	public readonly AnimationCurve LinearCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));

	public static GameTweenManager Instance
	{
		get { return _instance ?? (_instance = new GameTweenManager()); }
	}

	/// <summary>
	/// The candy grows from nothing to its full size.
	/// </summary>
	public void AppearCandyTween(ICandyView candy, Action<ICandyView> onComplete)
	{
		candy.transform.localScale = Vector3.zero;
		new BaseCandyTween().Start(candy, 0f, FieldSettings.SpawnCandiesTime, Vector3.one, LinearCurve, onComplete);
	}
}
