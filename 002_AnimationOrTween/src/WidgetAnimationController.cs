using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays a widget's show and hide animations: the tweens (played once) on its object and below,
/// forward from their start to show and back in reverse to hide. When all of them have finished it
/// runs OnFinishedShow or OnFinishedHide.
/// </summary>
public class WidgetAnimationController : MonoBehaviour
{
    public List<EventDelegate> OnFinishedShow = new List<EventDelegate>();
    public List<EventDelegate> OnFinishedHide = new List<EventDelegate>();

    private UITweener[] _tweens = new UITweener[0];
    private bool _isPlaying;
    private bool _isShowing;

    public void Show()
    {
        Play(true);
    }

    public void Hide()
    {
        Play(false);
    }

    private void Play(bool forward)
    {
        _isShowing = forward;
        _tweens = GetComponentsInChildren<UITweener>().Where(tween => tween.style == UITweener.Style.Once).ToArray();
        foreach (UITweener tween in _tweens)
        {
            if (forward)
            {
                // Sets the direction first, so the reset goes to the start of the forward play.
                tween.Play(true);
                tween.ResetToBeginning();
            }
            tween.Play(forward);
        }
        _isPlaying = true;
        Update();
    }

    private void Update()
    {
        if (!_isPlaying || _tweens.Any(tween => tween != null && tween.enabled))
        {
            return;
        }
        _isPlaying = false;
        EventDelegate.Execute(_isShowing ? OnFinishedShow : OnFinishedHide);
    }
}
