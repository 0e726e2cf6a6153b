using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level's screens: goals, the level screen, its end, lives and friends, tutorials; reached
/// from the start scene that the host builds, clicked as a player does.
/// </summary>
public class LevelScreensTests : GameTest
{
	public LevelScreensTests()
	{
		StartProgram();
	}

	private static WindowManager Manager { get { return WindowManager.Instance; } }

	private static GameObject Find(string path)
	{
		var parts = path.Split(new[] { '/' }, 2);
		var widget = Manager.MenuParent.transform.Find(parts[0]);
		return (parts.Length == 1 ? widget : widget.Find(parts[1])).gameObject;
	}

	private static void Click(string path, int frames = 30)
	{
		var button = Find(path).GetComponent<UIButton>();
		Assert.True(button.gameObject.activeInHierarchy, path + " is not shown");
		button.gameObject.SendMessage("OnClick");
		Engine.Step(frames);
	}

	private static string Label(string path)
	{
		return Find(path).GetComponent<UILabel>().text;
	}

	private static bool Played(string clip)
	{
		return AudioManager.Instance.GetComponents<AudioSource>().Any(s => s.clip.name == clip);
	}

	private static void Tap(Index2D cell, params TouchPhase[] phases)
	{
		var field = UnityEngine.Object.FindObjectOfType<CandyFieldView>();
		var camera = UnityEngine.Object.FindObjectOfType<GameCamera>().camera;
		foreach (var phase in phases)
		{
			Input.InjectTouch(0, camera.WorldToScreenPoint(GameFieldHelper.IndexToWorld(cell, field.FieldDimensions, 0f, 0f)), phase);
			Engine.Step(2);
		}
	}

	/// <summary>
	/// The map, with the levels up to this one open (the first before it won), and the level's
	/// button clicked.
	/// </summary>
	private static void ClickLevelOnTheMap(int level)
	{
		for (int open = 1; open <= Mathf.Max(2, level); open++)
			GameDbController.Instance.UpdateLevelInfo(new LevelInfo(open, 0, open < level ? 1 : 0), false);
		Assert.True(Program.Click("Play"));
		Program.RunUntilIdle();
		Assert.True(Program.Click("Level" + level));
		Program.RunUntilIdle();
	}

	/// <summary>
	/// The level screen of the level, started from its goals on the map, past its task popup.
	/// </summary>
	private static GameStateController OpenLevel(int level)
	{
		ClickLevelOnTheMap(level);
		Click("PopupTargets/Body/Play");
		Engine.Wait(1.5f);
		return (GameStateController)UnityEngine.Object.FindObjectOfType<LevelController>().GameStateController;
	}

	[Fact]
	public void GoalsTakeTheChosenBoosterAndTheLevelScreenAppliesABoosterAndAMove()
	{
		GameDbController.Instance.AddToInventory("booster7", 2);
		GameDbController.Instance.AddToInventory("bonus1", 2);
		GameDbController.Instance.AddToInventory("booster1", 1);
		ClickLevelOnTheMap(2);
		Assert.Equal("Level 2", Label("PopupTargets/Body/LevelName"));
		// Level 2 has a move limit and a score target.
		Assert.Equal("TurnScore", Find("PopupTargets/Body/Targets/0/TargetIcon").GetComponent<UISprite>().spriteName
			+ Find("PopupTargets/Body/Targets/1/TargetIcon").GetComponent<UISprite>().spriteName);
		Assert.False(Find("PopupTargets/Body/Targets/2").activeSelf);
		Assert.Equal("2", Label("PopupTargets/Body/Bonuses/1/BonusCount"));

		Click("PopupTargets/Body/Bonuses/1");
		Click("PopupTargets/Body/Bonuses/0");
		// The task popup shows for a second.
		Click("PopupTargets/Body/Play", 10);
		Assert.Equal(1, GameDbController.Instance.CountInInventory("booster7"));
		Assert.True(AppModel.LevelModel.Bonuses.Twist && AppModel.LevelModel.Bonuses.BonusResource);
		Assert.False(AppModel.LevelModel.Bonuses.Cross);
		Assert.Equal(Scenes.Game, Application.loadedLevelName);
		Assert.Equal(2, GameplaySettings.LastPlayedLevel);
		Assert.Equal(PlayerLifes.LifesMax - 1, PlayerLifes.Lifes);
		Assert.Contains(FlurryAgent.Instance.Events, e => e.Key == "LEVEL_2_PLAY" && e.Value["restarted"] == "0");
		Assert.True(Manager.IsWidgedShowed<PopupTask>());
		Assert.Equal(AppModel.LevelModel.Metadata.MoveLimit.ToString(), Label("PopupTask/Body/AmountLabel"));
		Engine.Wait(1.5f);
		Assert.False(Manager.IsWidgedShowed<PopupTask>());
		// The preloader that went with the start scene does not keep the level paused.
		Assert.False(PauseController.Paused);
		Assert.Equal("Moves", Label("WindowGame/Background/TargetLabel"));
		// The moves booster's moves are shown from the start.
		var moves = AppModel.LevelModel.Metadata.MoveLimit + BoostersValues.BoosterBonusMoves;
		Assert.Equal(moves.ToString(), Label("WindowGame/Background/TargetValue"));

		// The rocket, chosen by a click, goes on a candy; a square with no cell takes none.
		var level = UnityEngine.Object.FindObjectOfType<LevelController>();
		var candy = Enumerable.Range(0, 81).Select(i => new Index2D(i % 9, i / 9)).First(i => level.Field.Candies.GetItem(i) is OrdynaryCandy);
		Click("WindowGame/Background/Boosters/VRocket");
		Tap(new Index2D(0, 0), TouchPhase.Began, TouchPhase.Ended);
		Assert.Equal("2", Label("WindowGame/Background/Boosters/VRocket/BtnBody/BoosterCount"));
		Tap(candy, TouchPhase.Began, TouchPhase.Ended);
		Assert.IsType<TwistCandy>(level.Field.Candies.GetItem(candy));
		Assert.Equal("1", Label("WindowGame/Background/Boosters/VRocket/BtnBody/BoosterCount"));
		Engine.Step(20);
		// A move: one move less, and the score target counts the score down.
		var move = level.Field.FindPossibleMoves()[0];
		Tap(move.Key, TouchPhase.Began);
		Tap(move.Value, TouchPhase.Moved, TouchPhase.Ended);
		Engine.Step(20);
		Assert.Equal((moves - 1).ToString(), Label("WindowGame/Background/TargetValue"));
		Assert.True(level.ActionsHub.Score > 0);
		Assert.Equal(Mathf.Max(0, AppModel.LevelModel.Metadata.ScoreTargets[0] - level.ActionsHub.Score).ToString(),
			Label("WindowGame/Background/Targets/" + (int)TargetType.Score + "/ItemCount"));
	}

	[Fact]
	public void PauseAndItsReplayRecordALossOrWithNoLifeAskForLives()
	{
		PlayerLifes.Lifes = 0;
		ClickLevelOnTheMap(1);
		Assert.True(Manager.IsWidgedShowed<PopupLifes>());
		Assert.False(Manager.IsWidgedShowed<PopupTargets>());
		Click("PopupLifes/Close");
		PlayerLifes.Lifes = 1;
		Assert.True(Program.Click("Level1"));
		Program.RunUntilIdle();
		Click("PopupTargets/Body/Play");
		Engine.Wait(1.5f);
		Assert.Equal(0, PlayerLifes.Lifes);

		Click("WindowGame/Background/Pause");
		Assert.True(Manager.IsWidgedShowed<PopupPause>());
		Assert.True(PauseController.Paused);
		Click("PopupPause/Body/Sound");
		Assert.False(GameplaySettings.IsSoundOn);
		Click("PopupPause/Body/Back");
		Assert.False(Manager.IsWidgedShowed<PopupPause>());
		Assert.False(PauseController.Paused);

		// The app suspended pauses the level; a replay with no life asks for lives, and Resume goes
		// back to the level.
		Engine.SendToAll("OnApplicationPause", true);
		Engine.Step(30);
		Assert.True(Manager.IsWidgedShowed<PopupPause>());
		Click("PopupPause/Body/Replay");
		Click("PopupExit/Yes");
		Assert.True(Manager.IsWidgedShowed<PopupLifes>());
		Click("PopupLifes/Close");
		Click("PopupPause/Body/Back");
		Assert.False(Manager.IsWidgedShowed<PopupTargets>());
		Assert.False(PauseController.Paused);
		Assert.Equal(0, GameDbController.Instance.GetLevelInfo(1).LooseCount);

		PlayerLifes.Lifes = 1;
		Click("WindowGame/Background/Pause");
		Click("PopupPause/Body/Replay");
		Click("PopupExit/Yes");
		Assert.Equal(1, GameDbController.Instance.GetLevelInfo(1).LooseCount);
		Assert.True(Manager.IsWidgedShowed<PopupTargets>());
	}

	[Fact]
	public void AWonLevelIsKeptGivesItsAwardAndNextShowsTheRatingAndTheNextGoals()
	{
		// The rating test's first case asks for a rating once a win at level 15 or later has started it.
		PlayerPrefs.SetInt(BaseABTest.TestKeyPrefix + "RatingABTest", 0);
		// Level 15 is won when its jelly is cleared; the moves left turn into bonus twists. A
		// button plays its click only with sound on.
		GameplaySettings.IsSoundOn = false;
		var rules = OpenLevel(15);
		Assert.False(Played("button_click"));
		GameplaySettings.IsSoundOn = true;
		var jelly = rules.Targets.Single(target => target.Type == TargetType.Jelly);
		EventsBus.Publish(new UpdateTargetsEvent(TargetType.Jelly, -jelly.Value));
		for (int i = 0; i < 50 && !Manager.IsWidgedShowed<PopupWin>(); i++)
			Engine.Step(10);
		Assert.True(Manager.IsWidgedShowed<PopupWin>());
		Assert.True(Played("finish_level") && Played("scorecard") && Played("stars_score"));
		Assert.Equal(GameplaySettings.Stars, GameDbController.Instance.GetLevelInfo(15).StarsCount);
		Assert.NotNull(GameDbController.Instance.GetLevelInfo(16));
		Assert.True(RatingABTest.IsStarted);
		// Level 15's award is money: 5, 10 or 15 by the stars won.
		Assert.True(Manager.IsWidgedShowed<PopupAward>());
		Assert.Equal(MoneyService.StartMoney + 5 * GameplaySettings.Stars, GameDbController.Instance.GetMoney());
		Click("PopupAward/Body/Ok");
		Assert.True(Played("button_click"));
		Engine.Wait(4f);
		Assert.Equal(ScoreFormatting.Formatting(GameplaySettings.TotalScore), Label("PopupWin/Body/Score"));
		Assert.Equal(GameplaySettings.Stars, Find("PopupWin/Body/Background").GetComponentsInChildren<UIToggle>().Count(star => star.value));
		Click("PopupWin/Body/Next");
		Assert.Equal(16, GameplaySettings.Level);
		Assert.True(Manager.IsWidgedShowed<PopupRating>());
		Click("PopupRating/No");
		Assert.True(Manager.IsWidgedShowed<PopupTargets>());
		Assert.Equal("Level 16", Label("PopupTargets/Body/LevelName"));
	}

	[Fact]
	public void ALevelWithNoMoveLeftShowsPopupMixingWhileTheBoardIsReshuffled()
	{
		OpenLevel(1);
		var field = UnityEngine.Object.FindObjectOfType<LevelController>().Field;
		// No line can be made: each candy's colour steps on along its row and down its column.
		field.ForEachIndex(i => field.Candies.SetItem(i, field.Candies.GetItem(i) == null ? null : new OrdynaryCandy((CandyColors)((i.x + 2 * i.y) % 5))));
		Assert.Empty(field.FindPossibleMoves());
		// The board is checked again after the moves a last chance buys.
		EventsBus.Publish(new ApplyBoosterEvent(Boosters.Moves, null));
		Engine.Step(2);
		Assert.True(Manager.IsWidgedShowed<PopupMixing>());
		Engine.Wait(2f);
		Assert.False(Manager.IsWidgedShowed<PopupMixing>());
		Assert.NotEmpty(field.FindPossibleMoves());
	}

	[Fact]
	public void LastChanceSellsMovesAndItsCloseLeadsToFailAndTheLivesCheck()
	{
		var rules = OpenLevel(1);
		rules.MovesLeft = 0;
		Engine.Step(30);
		Assert.True(Manager.IsWidgedShowed<PopupLastChance>());
		Assert.Equal("15", Label("PopupLastChance/Body/Buy/Cost"));
		Assert.False(Find("PopupLastChance/Body/Show").activeSelf);
		Click("PopupLastChance/Body/Buy");
		Assert.Equal(BoostersValues.BoosterBonusMoves, rules.MovesLeft);
		Assert.Equal(MoneyService.StartMoney - 15, GameDbController.Instance.GetMoney());
		Assert.False(Manager.IsWidgedShowed<PopupLastChance>());

		rules.MovesLeft = 0;
		Engine.Step(30);
		Click("PopupLastChance/Body/Close");
		Assert.True(Manager.IsWidgedShowed<PopupFail>());
		PlayerLifes.Lifes = 0;
		Click("PopupFail/Body/Replay");
		Assert.True(Manager.IsWidgedShowed<PopupLifes>());
		Assert.Equal("x5", Label("PopupLifes/Inapp/Amount"));
		Assert.Equal("40", Label("PopupLifes/Inapp/Price"));
	}

	[Fact]
	public void TutorialOfLevel9BringsTheBoosterForwardAndAppliesItOnTheShownCell()
	{
		OpenLevel(9);
		var level = UnityEngine.Object.FindObjectOfType<LevelController>();
		Assert.True(TutorManager.Instance.IsTutorShow);
		Assert.False(Find("WindowGame/Background/Pause").GetComponent<BoxCollider>().enabled);
		var booster = Find("Tutor_9_1/VRocket");
		Assert.Equal("1", booster.transform.Find("BtnBody/BoosterCount").GetComponent<UILabel>().text);
		Assert.False(Find("Tutor_9_1/Body/Ok").activeSelf);

		booster.SendMessage("OnClick");
		Engine.Step(30);
		Assert.True(Manager.IsWidgedShowed<Tutor_9_2>());
		Assert.Same(Find("Tutor_9_2/VRocket"), booster);
		Tap(new Index2D(4, 4), TouchPhase.Began);
		Assert.IsType<TwistCandy>(level.Field.Candies.GetItem(new Index2D(4, 4)));
		Assert.False(TutorManager.Instance.IsTutorShow);
		Assert.True(TutorManager.IsTutorialFinished(9));
		Assert.Same(Find("WindowGame/Background/Boosters/VRocket"), booster);
		Assert.True(Find("WindowGame/Background/Pause").GetComponent<BoxCollider>().enabled);
	}
}
