/*
 * Static facade over AudioManager for gameplay sounds. Each method maps a game event to a clip
 * name and play mode, and PlaySound drops every request while sound is off. Regular match sounds
 * escalate with a cascade counter that the right and wrong user-action effects reset.
 * StopTimerOutSound goes straight to AudioManager, so it ignores the sound setting.
 */
using UnityEngine;

public static class GameSoundsManager
{
    #region Fileds
    /// <summary>
    /// Counts regular match effects since the last PlayWrightUserActionEffect or
    /// PlayWrongUserActionEffect. Only PlayRegularMatchEffect increments it.
    /// </summary>
    private static int _currentMatchIndex;
    #endregion

    #region Helpers
    private static void PlaySound(string clipName, AudioPlayMode playMode = AudioPlayMode.ForcePlay, float delay = 0)
    {
        // The setting is checked at call time, so a delayed play is decided when it is requested.
        if (!GameplaySettings.IsSoundOn)
            return;

        AudioManager.Instance.PlayClip(clipName, playMode, delay);
    }
    #endregion

    #region Effects

    public static void PlayMixerEffect()
    {
        PlaySound("mixer", AudioPlayMode.ForcePlay);
    }

    public static void PlayManipulatorEffect()
    {
        PlaySound("manipulator", AudioPlayMode.ForcePlay);
    }

    public static void PlayRegularMatchEffect()
    {
        // The post-increment means the switch sees the old value. After a reset, successive calls
        // play match_3, then automatch1 through automatch4, then automatch5 for the sixth call and
        // every later one.
        switch (_currentMatchIndex++)
        {
            case 0:
                PlaySound("match_3", AudioPlayMode.ForcePlay);
                break;

            case 1:
                PlaySound("automatch1", AudioPlayMode.ForcePlay);
                break;

            case 2:
                PlaySound("automatch2", AudioPlayMode.ForcePlay);
                break;

            case 3:
                PlaySound("automatch3", AudioPlayMode.ForcePlay);
                break;

            case 4:
                PlaySound("automatch4", AudioPlayMode.ForcePlay);
                break;

            default:
                PlaySound("automatch5", AudioPlayMode.ForcePlay);
                break;
        }
    }

    public static void PlaySpecailCandyCollectedEffect()
    {
        PlaySound("bonus_collected", AudioPlayMode.HalfLapping);
    }

    public static void PlayCrossBlowEffect()
    {
        PlaySound("use_bear", AudioPlayMode.HalfLapping);
    }

    public static void PlayDoubleCrossBlowEffect()
    {
        PlaySound("use_double_bear", AudioPlayMode.ForcePlay);

    }

    public static void PlayTwistBlowEffect()
    {
        PlaySound("twist_activate", AudioPlayMode.HalfLapping);
    }

    public static void PlayDoubleTwistBlowEffect()
    {
        PlaySound("twist_activate", AudioPlayMode.ForcePlay);
        // The same clip is requested again with a 0.75 delay, so the double combo sounds twice.
        PlaySound("twist_activate", AudioPlayMode.ForcePlay, 0.75f);
    }

    public static void PlayCrossTwistBlowEffect()
    {
        PlaySound("use_bear_twist", AudioPlayMode.ForcePlay);
        PlaySound("use_bear_twist", AudioPlayMode.ForcePlay, 0.75f);
    }

    public static void PlayRaindbowEffect()
    {
        PlaySound("joker_2", AudioPlayMode.ForcePlay);
    }

    public static void PlayCollectFruitEffect()
    {
        PlaySound("goal_end", AudioPlayMode.ForcePlay);
    }

    public static void PlayRemoveJellyEffect()
    {
        PlaySound("jelly", AudioPlayMode.HalfLapping);
    }

    public static void PlayRemoveIceEffect()
    {
        PlaySound("ice_exp", AudioPlayMode.HalfLapping);
    }

    public static void PlayRemoveLockEffect()
    {
        PlaySound("bubble", AudioPlayMode.HalfLapping);
    }

    public static void PlayRemovePopcornEffect()
    {
        PlaySound("corn_exp", AudioPlayMode.SingleClip);
    }

    public static void PlayAddPopcornEffect()
    {
        PlaySound("corn_app", AudioPlayMode.SingleClip);
    }

    public static void PlayRemoveBowEffect()
    {
        PlaySound("bow_exp", AudioPlayMode.SingleClip);
    }

    /// <summary>
    /// stateIndex 1 and 2 each pick their own clip, and any other value, including 0, plays gum3_4.
    /// </summary>
    public static void PlayRemoveGumEffect(int stateIndex)
    {
        switch (stateIndex)
        {
            case 1:
                PlaySound("gum1_2", AudioPlayMode.SingleClip);
                break;

            case 2:
                PlaySound("gum2_3", AudioPlayMode.SingleClip);
                break;

            default:
                PlaySound("gum3_4", AudioPlayMode.SingleClip);
                break;
        }
    }

    public static void PlayCandiesDroppedEffect()
    {
        PlaySound("fish_fall", AudioPlayMode.SingleClip);
    }

    public static void PlayMixFieldEffect()
    {
        PlaySound("candy_mix", AudioPlayMode.ForcePlay);
    }

    public static void PlayWrightUserActionEffect()
    {
        PlaySound("candy_wright", AudioPlayMode.ForcePlay);
        // Resetting here starts a new match cascade, so the next regular match plays match_3
        // again.
        _currentMatchIndex = 0;
    }

    public static void PlayWrongUserActionEffect()
    {
        PlaySound("candy_wrong", AudioPlayMode.ForcePlay);
        _currentMatchIndex = 0;
    }

    public static void PlayTimerOutSound()
    {
        PlaySound("timer_out", AudioPlayMode.ForcePlay);
    }

    public static void StopTimerOutSound()
    {
        // This runs even when sound is off, so the clip can still be stopped if sound was turned
        // off after it started.
        AudioManager.Instance.StopClip("timer_out");
    }
    #endregion
}
