using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The program started as host/ starts it: the store's prices, the lives notification, the
/// player's language, sounds, leaving a scene and the host's wait on a timed level.
/// </summary>
public class RunningProgramTests : GameTest
{
	/// <summary>A start of the program: its first visit of the start scene, no price loaded yet.</summary>
	private static void Start()
	{
		typeof(InapsLoader).GetProperty("IsLoaded").SetValue(null, false);
		StartProgram();
	}

	private static void Click(string name)
	{
		Assert.True(Program.Click(name), "no active button " + name);
		Program.RunUntilIdle();
	}

	private static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	private static bool Played(string clip)
	{
		return AudioManager.Instance.GetComponents<AudioSource>().Any(s => s.clip.name == clip);
	}

	private static void OpenLevel(int level)
	{
		GameplaySettings.Level = level;
		LevelDataLoader.SetupLevelModel(level);
		Application.LoadLevel(Scenes.Game);
		Program.RunUntilIdle();
	}

	[Fact]
	public void EachCoinPackShowsItsPriceAndStaysUnpaid()
	{
		PlayerPrefs.SetInt("FirstSessionKey", 1);
		Start();
		Click("Play");
		Click("Money");
		Assert.All(Enumerable.Range(0, 4), i => Assert.EndsWith(" USD", Label("Price" + i)));
		Click("Inapp0");
		Assert.Equal(MoneyService.StartMoney, GameDbController.Instance.GetMoney());
		Click("Close");
	}

	[Fact]
	public void PauseWithLivesShortSchedulesTheLivesNotificationAndResumeClearsIt()
	{
		Start();
		PlayerLifes.Lifes = 3;
		Program.Run("pause");
		Assert.Equal("Lives restored", Assert.Single(ELANManager.Scheduled).title);
		Program.Run("resume");
		Assert.Empty(ELANManager.Scheduled);
	}

	[Fact]
	public void TheMenuSpeaksTheDeviceLanguageAndARussianPlayerPastLevel18GetsTheOfferWithItsPrice()
	{
		Application.systemLanguage = SystemLanguage.German;
		Start();
		Assert.Contains("[Play \"Spielen\"]", Program.Screen());

		Application.systemLanguage = SystemLanguage.Russian;
		GameplaySettings.LastPlayedLevel = 19;
		Application.LoadLevel(Scenes.Start);
		Program.RunUntilIdle();
		Click("Offer");
		Assert.Equal("Купить " + Store.Prices[AppModel.StartOffer.GetOfferPackage()], Label("BuyButton"));
	}

	[Fact]
	public void AWinPlaysItsSoundsAndAClickItsSoundOnlyWithSoundOn()
	{
		Start();
		GameplaySettings.IsSoundOn = false;
		Click("Options");
		Assert.False(Played("button_click"));
		GameplaySettings.IsSoundOn = true;
		Click("Back");
		Assert.True(Played("button_click"));

		// Level 4 is won when its jelly is cleared.
		OpenLevel(4);
		var rules = (GameStateController)Object.FindObjectOfType<LevelController>().GameStateController;
		EventsBus.Publish(new UpdateTargetsEvent(TargetType.Jelly, -rules.Targets.Single(t => t.Type == TargetType.Jelly).Value));
		Program.Run("wait 10");
		Assert.True(WindowManager.Instance.IsWidgedShowed<PopupWin>());
		Assert.True(Played("finish_level") && Played("scorecard") && Played("stars_score"));
	}

	[Fact]
	public void LeavingTheStartSceneAfterHelpLogsNoException()
	{
		var log = new StringWriter();
		var error = Console.Error;
		Console.SetError(log);
		try
		{
			Start();
			Click("Options");
			Click("Help");
			Program.Run("back");
			Click("Back");
			Click("Play");
		}
		finally
		{
			Console.SetError(error);
		}
		Assert.Equal(Scenes.Game, Application.loadedLevelName);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void OnATimedLevelAWaitWhileTheHintPulsesTakesItsTimeOffTheClock()
	{
		Start();
		OpenLevel(28);
		Program.Run("wait 10");
		Assert.Contains(Object.FindObjectsOfType<UITweener>(), t => t.enabled && t.style == UITweener.Style.PingPong);
		var clock = int.Parse(Label("TargetValue"));
		Program.Run("wait 1");
		Assert.InRange(int.Parse(Label("TargetValue")), clock - 2, clock - 1);
	}
}
