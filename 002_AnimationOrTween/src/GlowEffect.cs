using UnityEngine;

/// <summary>
/// The glow around a candy; blinking fades it in and out.
/// </summary>
public class GlowEffect : MonoBehaviour
{
	public float BlinkTime = 0.3f;

	public void PlayGlow(GlowMode mode)
	{
		var blink = GetComponent<TweenAlpha>();
		if (mode == GlowMode.ShowAndBlink)
		{
			TweenManager.TweenAlphaStart(gameObject, BlinkTime, 1f, 0.3f).style = UITweener.Style.PingPong;
		}
		else if (blink != null)
		{
			blink.enabled = false;
		}
	}
}
