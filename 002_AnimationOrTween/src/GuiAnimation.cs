using UnityEngine;

/// <summary>
/// Plays the tweens on its object and below from their start, to draw the eye to it.
/// </summary>
public class GuiAnimation : MonoBehaviour
{
    public void Play()
    {
        foreach (UITweener tween in GetComponentsInChildren<UITweener>())
        {
            tween.ResetToBeginning();
            tween.Play(true);
        }
    }
}
