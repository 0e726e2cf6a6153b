using System;
using UnityEngine;

/// <summary>
/// Plays an effect's animation each time the effect is enabled and tells when it has run its
/// length.
/// </summary>
public class AnimatedEffectController : MonoBehaviour
{
	public float Length = 0.5f;

	public event Action<AnimatedEffectController> AnimationComplete;

	private float _playedTime;

	private void OnEnable()
	{
		_playedTime = 0f;
		if (animation != null)
			animation.Play();
	}

	private void Update()
	{
		if (_playedTime > Length)
			return;
		_playedTime += Time.deltaTime;
		if (_playedTime > Length && AnimationComplete != null)
			AnimationComplete(this);
	}
}
