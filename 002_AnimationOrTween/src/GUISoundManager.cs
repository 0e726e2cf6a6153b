using UnityEngine;

public static class GUISoundManager {
	
	/// <summary>
	/// Plays the open window sound.
	/// </summary>
	public static void PlayOpenWindowEffect() { PlaySound("window_open", AudioPlayMode.ForcePlay); }
	/// <summary>
	/// Plays the close window sound.
	/// </summary>
	public static void PlayCloseWindowEffect() { PlaySound("window_close", AudioPlayMode.ForcePlay); }
	/// <summary>
	/// Plays the lose game effect.
	/// </summary>
	public static void PlayGameLooseEffect() { PlaySound ("game_loose", AudioPlayMode.ForcePlay); }
	/// <summary>
	/// Plays the finish level effect.
	/// </summary>
	public static void PlayFinishLevelEffect() { PlaySound ("finish_level", AudioPlayMode.ForcePlay); }

	/// <summary>
	/// Plays the scorecard effect.
	/// </summary>
	public static void PlayscorecardEffect() { PlaySound ("scorecard", AudioPlayMode.ForcePlay); }
	/// <summary>
	/// Plays the stars score effect.
	/// </summary>
	public static void PlayStarsScoreEffect() { PlaySound ("stars_score", AudioPlayMode.ForcePlay); }
	/// <summary>
	/// Plays the button click effect.
	/// </summary>
	public static void PlayButtonClickEffect()  { PlaySound ("button_click", AudioPlayMode.ForcePlay); }

	/// <summary>
	/// Plays sound audio clip.
	/// </summary>
	/// <param name="clipName">Clip name.</param>
	/// <param name="playMode">Play mode.</param>
	/// <param name="delay">Play delay, in seconds.</param>
	static void PlaySound(string clipName, AudioPlayMode playMode = AudioPlayMode.ForcePlay, float delay = 0) {
		// Sound off or no AudioManager instance means every effect here is silently skipped, so
		// callers need no checks of their own.
		if ( (!GameplaySettings.IsSoundOn) || (AudioManager.Instance == null) )
			return;
		
		// Clip names passed here must match names known to AudioManager; every public effect uses
		// ForcePlay and no delay.
		AudioManager.Instance.PlayClip(clipName, playMode, delay);
	}
}
