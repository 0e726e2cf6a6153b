using UnityEngine;

/// <summary>
/// The pulse of the score while it counts up: plays the looping tweens on its object from their
/// start, and stops them after Duration seconds of unscaled time.
/// </summary>
public class ScoreAnimation : MonoBehaviour
{
    public float Duration = 3f;

    private float _time;

    public void Play()
    {
        _time = Duration;
        foreach (var tween in GetComponents<UITweener>())
        {
            tween.ResetToBeginning();
            tween.Play(true);
        }
    }

    private void Update()
    {
        if (_time <= 0f)
        {
            return;
        }
        _time -= Time.unscaledDeltaTime;
        if (_time > 0f)
        {
            return;
        }
        foreach (var tween in GetComponents<UITweener>())
        {
            tween.Sample(0f, true);
            tween.enabled = false;
        }
    }
}
