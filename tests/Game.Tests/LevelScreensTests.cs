using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The level's screens: goals, the level screen, its end, lives and friends, tutorials; shown
/// through WindowManager on a scene of the start or game scene's objects, clicked as a player does.
/// </summary>
public class LevelScreensTests : GameTest
{
	public LevelScreensTests()
	{
		Translator.Init();
		GUIStarter.StartSceneName = "Start";
		GUIStarter.GameSceneName = "Game";
		Engine.RegisterScene("Start", () => BuildScene(false));
		Engine.RegisterScene("Game", () => BuildScene(true));
		Application.LoadLevel("Start");
		Engine.Step();
	}

	/// <summary>
	/// The scene's UI; the game scene adds the board's view, which starts AppModel.LevelModel's level,
	/// its camera and the ads, and opens the level screen as GUIStarter does there.
	/// </summary>
	private static void BuildScene(bool game)
	{
		var root = new GameObject("UI Root");
		new GameObject("Camera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();
		var manager = new GameObject("WindowManager").AddComponent<WindowManager>();
		manager.MenuParent = root;
		if (!game)
			return;
		new GameObject("AudioManager").AddComponent<AudioManager>();
		var camera = new GameObject("GameCamera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<Camera>().orthographicSize = 8f;
		camera.AddComponent<GameCamera>();
		camera.AddComponent<tk2dCamera>();
		var field = new GameObject("CandyFieldView");
		var backs = field.AddComponent<FieldBackBuilder>();
		foreach (var part in new[] { "CellPrefab:CellBack", "CornerOuter", "CornerOuter2", "ConerInner", "VerticalLine", "HorisontalLine", "DepthMask" })
			typeof(FieldBackBuilder).GetField(part.Split(':')[0]).SetValue(backs, Resources.Load("Prefabs/Field/" + part.Split(':').Last(), typeof(GameObject)));
		field.AddComponent<CandyFieldView>();
		var ads = new GameObject("Ads");
		ads.SetActive(false);
		typeof(AdColonyManager).GetField("_androidZoneId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ads.AddComponent<AdColonyManager>(), "zone");
		ads.SetActive(true);
		manager.OpenWindow<WindowGame>();
	}

	private static WindowManager Manager { get { return WindowManager.Instance; } }

	private static GameObject Find(string path)
	{
		var parts = path.Split(new[] { '/' }, 2);
		var widget = Manager.MenuParent.transform.Find(parts[0]);
		return (parts.Length == 1 ? widget : widget.Find(parts[1])).gameObject;
	}

	private static void Click(string path)
	{
		var button = Find(path).GetComponent<UIButton>();
		Assert.True(button.gameObject.activeInHierarchy, path + " is not shown");
		button.OnClick();
		Engine.Step(30);
	}

	private static string Label(string path)
	{
		return Find(path).GetComponent<UILabel>().text;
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

	private static void Show<T>() where T : BaseWidget
	{
		Manager.ShowWidget<T>();
		Engine.Step(30);
	}

	/// <summary>
	/// The level screen of the level in the game scene, past its task popup.
	/// </summary>
	private static GameStateController OpenLevel(int level)
	{
		GameplaySettings.Level = level;
		LevelDataLoader.SetupLevelModel(level);
		Application.LoadLevel("Game");
		Engine.Wait(1.5f);
		return (GameStateController)UnityEngine.Object.FindObjectOfType<LevelController>().GameStateController;
	}

	[Fact]
	public void GoalsPlayTakesTheChosenBoosterAndLoadsTheGame()
	{
		GameplaySettings.Level = 1;
		GameDbController.Instance.AddToInventory("booster7", 2);
		Show<PopupTargets>();
		Assert.Equal("Level 1", Label("PopupTargets/Body/LevelName"));
		// Level 1 has a move limit and a score target.
		Assert.Equal("TurnScore", Find("PopupTargets/Body/Targets/0/TargetIcon").GetComponent<UISprite>().spriteName
			+ Find("PopupTargets/Body/Targets/1/TargetIcon").GetComponent<UISprite>().spriteName);
		Assert.False(Find("PopupTargets/Body/Targets/2").activeSelf);
		Assert.Equal("2", Label("PopupTargets/Body/Bonuses/1/BonusCount"));

		Click("PopupTargets/Body/Bonuses/1");
		Click("PopupTargets/Body/Play");
		Assert.Equal(1, GameDbController.Instance.CountInInventory("booster7"));
		Assert.True(AppModel.LevelModel.Bonuses.Twist);
		Assert.False(AppModel.LevelModel.Bonuses.Cross);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(1, GameplaySettings.LastPlayedLevel);
		// The preloader that went with the start scene does not keep the level paused.
		Assert.False(PauseController.Paused);
	}

	[Fact]
	public void LevelScreenShowsTheTaskAppliesABoosterAndASwipeAndPauses()
	{
		GameplaySettings.Level = 2;
		GameDbController.Instance.AddToInventory("bonus1", 1);
		LevelDataLoader.SetupLevelModel(2);
		Application.LoadLevel("Game");
		Engine.Step(2);
		Assert.Equal(PlayerLifes.LifesMax - 1, PlayerLifes.Lifes);
		Assert.True(Manager.IsWidgedShowed<PopupTask>());
		Assert.Equal(AppModel.LevelModel.Metadata.MoveLimit.ToString(), Label("PopupTask/Body/AmountLabel"));
		Engine.Wait(1.5f);
		Assert.False(Manager.IsWidgedShowed<PopupTask>());
		Assert.Equal("Moves", Label("WindowGame/Background/TargetLabel"));
		Assert.Equal(AppModel.LevelModel.Metadata.MoveLimit.ToString(), Label("WindowGame/Background/TargetValue"));
		Click("WindowGame/Background/Boosters/VRocket");
		Tap(new Index2D(4, 4), TouchPhase.Began, TouchPhase.Ended);
		Assert.IsType<TwistCandy>(UnityEngine.Object.FindObjectOfType<LevelController>().Field.Candies.GetItem(new Index2D(4, 4)));
		Assert.Equal("0", Label("WindowGame/Background/Boosters/VRocket/BtnBody/BoosterCount"));
		Engine.Step(20);
		var move = UnityEngine.Object.FindObjectOfType<LevelController>().Field.FindPossibleMoves()[0];
		Tap(move.Key, TouchPhase.Began);
		Tap(move.Value, TouchPhase.Moved, TouchPhase.Ended);
		Engine.Step(20);
		Assert.Equal((AppModel.LevelModel.Metadata.MoveLimit - 1).ToString(), Label("WindowGame/Background/TargetValue"));

		Click("WindowGame/Background/Pause");
		Assert.True(Manager.IsWidgedShowed<PopupPause>());
		Assert.True(PauseController.Paused);
		Click("PopupPause/Body/Sound");
		Assert.False(GameplaySettings.IsSoundOn);
		Click("PopupPause/Body/Back");
		Assert.False(Manager.IsWidgedShowed<PopupPause>());

		Assert.False(PauseController.Paused);
		new GameObject("Suspend").AddComponent<PauseOnSuspend>();
		Engine.SendToAll("OnApplicationPause", true);
		Engine.Step(30);
		Assert.True(Manager.IsWidgedShowed<PopupPause>());
		Click("PopupPause/Body/Replay");
		Click("PopupExit/Yes");
		Assert.Equal(1, GameDbController.Instance.GetLevelInfo(2) == null ? 1 : GameDbController.Instance.GetLevelInfo(2).LooseCount);
		Assert.True(Manager.IsWidgedShowed<PopupTargets>());
	}

	[Fact]
	public void AWonLevelIsKeptItsScoreCountsUpAndNextShowsTheNextGoals()
	{
		// The rating test's first case asks for a rating at the first win after it has started.
		PlayerPrefs.SetInt(BaseABTest.TestKeyPrefix + "RatingABTest", 0);
		RatingABTest.IsStarted = true;
		// Level 4 is won when its jelly is cleared; the moves left turn into bonus twists.
		var rules = OpenLevel(4);
		var jelly = rules.Targets.Single(target => target.Type == TargetType.Jelly);
		EventsBus.Publish(new UpdateTargetsEvent(TargetType.Jelly, -jelly.Value));
		for (int i = 0; i < 50 && !Manager.IsWidgedShowed<PopupWin>(); i++)
			Engine.Step(10);
		Assert.True(Manager.IsWidgedShowed<PopupWin>());
		Assert.Equal(GameplaySettings.Stars, GameDbController.Instance.GetLevelInfo(4).StarsCount);
		Assert.NotNull(GameDbController.Instance.GetLevelInfo(5));
		Engine.Wait(4f);
		Assert.Equal(ScoreFormatting.Formatting(GameplaySettings.TotalScore), Label("PopupWin/Body/Score"));
		Assert.Equal(GameplaySettings.Stars, Find("PopupWin/Body/Background").GetComponentsInChildren<UIToggle>().Count(star => star.value));
		Click("PopupWin/Body/Next");
		Assert.Equal(5, GameplaySettings.Level);
		Assert.True(Manager.IsWidgedShowed<PopupRating>());
		Click("PopupRating/No");
		Assert.True(Manager.IsWidgedShowed<PopupTargets>());
		Assert.Equal("Level 5", Label("PopupTargets/Body/LevelName"));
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

		booster.GetComponent<UIButton>().OnClick();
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
