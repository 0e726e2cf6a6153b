using System;
using UnityEngine;

/// <summary>
/// The player's settings and the level being played. Sound, music and the chosen level are kept
/// in the database's Player table, the chapter and the last level played in PlayerPrefs; the
/// result of the level just played lives until the next one.
/// </summary>
public static class GameplaySettings
{
	private const string ChapterKey = "Chapter";
	private const string LastPlayedLevelKey = "LastPlayedLevel";

	public static event Action OnSettingChanged;

	public static int TotalScore;
	public static int Stars;
	public static LevelStats CurrentLevelResult;

	public static bool IsSoundOn
	{
		get { return GameDbController.Instance.GetPlayerInfo().SoundIsEnabled; }
		set { UpdatePlayerInfo(info => info.SoundIsEnabled = value); }
	}

	public static bool IsMusicOn
	{
		get { return GameDbController.Instance.GetPlayerInfo().MusicIsEnabled; }
		set { UpdatePlayerInfo(info => info.MusicIsEnabled = value); }
	}

	public static int Level
	{
		get { return GameDbController.Instance.GetPlayerInfo().CurentLevelIndex; }
		set { UpdatePlayerInfo(info => info.CurentLevelIndex = value); }
	}

	public static int Chapter
	{
		get { return PlayerPrefs.GetInt(ChapterKey, 1); }
		set
		{
			PlayerPrefs.SetInt(ChapterKey, value);
			PlayerPrefs.Save();
		}
	}

	public static int LastPlayedLevel
	{
		get { return PlayerPrefs.GetInt(LastPlayedLevelKey, 0); }
		set
		{
			PlayerPrefs.SetInt(LastPlayedLevelKey, value);
			PlayerPrefs.Save();
		}
	}

	private static void UpdatePlayerInfo(Action<PlayerInfo> change)
	{
		var info = GameDbController.Instance.GetPlayerInfo();
		change(info);
		GameDbController.Instance.UpdatePlayerInfo(info);
		if (OnSettingChanged != null)
		{
			OnSettingChanged();
		}
	}
}
