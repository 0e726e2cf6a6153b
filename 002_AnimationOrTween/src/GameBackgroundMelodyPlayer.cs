/*
 * Plays the background music from Start and keeps its mute state matching the music setting. The
 * setting is applied once in Awake and then on every settings change until the object is
 * destroyed.
 */
using UnityEngine;

public class GameBackgroundMelodyPlayer : BackgroundMelodyPlayer {
	#region Mono
	protected void Awake() {
		base.Awake();
		PlayerSettingsOnOnSettingChanged();
	}
	
	private void Start() {
		GameplaySettings.OnSettingChanged += PlayerSettingsOnOnSettingChanged;
		audio.Play();
	}

	private void PlayerSettingsOnOnSettingChanged() {
		audio.mute = !GameplaySettings.IsMusicOn;
	}

	private void OnDestroy() {
		GameplaySettings.OnSettingChanged -= PlayerSettingsOnOnSettingChanged;
	}
	#endregion
}
