/*
 * Drives the started program's menu screens by clicking named buttons, then checks which widgets
 * WindowManager shows, what labels read and what the game database holds. Every test starts from
 * StartProgram in the constructor. Click asserts that an active button with that name exists,
 * presses it and runs the program until idle, so each assertion sees the settled screen. Restart
 * and Application.LoadLevel(Scenes.Start) enter the start scene again to check what survives a new
 * start, such as the music switch, a queued award or recorded levels.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The screens, reached from the start scene that the host builds, by the buttons a player presses.
/// </summary>
public class ScreenTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test begins on a freshly started program.
	/// </summary>
	public ScreenTests()
	{
		StartProgram();
	}

	private static bool Shown<T>() where T : BaseWidget
	{
		return WindowManager.Instance.IsWidgedShowed<T>();
	}

	private static void Click(string name)
	{
		// A missing or inactive button fails here with its name. Running until idle lets whatever
		// the click starts settle before the next assertion.
		Assert.True(Program.Click(name), "no active button " + name);
		Program.RunUntilIdle();
	}

	private static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	/// <summary>Options, shown as WindowMain's Options button shows them (WindowMain waits for WindowMap).</summary>
	[Fact]
	public void OptionsKeepTheSwitchesAndOpenHelpAndCredits()
	{
		WindowManager.Instance.ShowWidget<PopupOptions>();
		Program.RunUntilIdle();
		var music = GameObject.Find("Music").GetComponent<UIToggle>();
		Assert.False(music.value);
		Click("Music");
		Assert.True(music.value);
		Click("Back");
		Assert.Null(GameObject.Find("PopupOptions"));

		// After the restart the settings read music off and sound on, while the reopened popup's
		// toggle reads true. The toggle's checked state and IsMusicOn therefore hold opposite
		// values.
		Restart();
		Assert.False(GameplaySettings.IsMusicOn);
		Assert.True(GameplaySettings.IsSoundOn);
		WindowManager.Instance.ShowWidget<PopupOptions>();
		Program.RunUntilIdle();
		Assert.True(music.value);

		Click("Help");
		Assert.True(WindowManager.Instance.IsWidgedShowed<PopupHelp>());
		Click("Close");
		Click("Credits");
		// Credits replaces the options popup instead of opening on top of it.
		Assert.False(WindowManager.Instance.IsWidgedShowed<PopupOptions>());
		Assert.True(WindowManager.Instance.IsWidgedShowed<WindowCredits>());
		Engine.Wait(10);
		// Precision 1 rounds to one decimal place, so after ten seconds the scroll must sit
		// between about 0.45 and 0.55 of its drag range.
		Assert.Equal(0.5f, GameObject.Find("Scroll").GetComponent<UIScrollView>().dragAmount.y, 1);
		Click("License");
		// License opens whatever URL the translation key terms_of_service yields.
		Assert.Equal(Translator.Translate("terms_of_service"), Application.LastOpenedURL);
	}

	[Fact]
	public void HelpTurnsItsThreePages()
	{
		WindowManager.Instance.ShowWidget<PopupHelp>();
		Program.RunUntilIdle();
		var content = GameObject.Find("Content").transform;
		var points = GameObject.Find("Points").transform;
		// Each of the three page points has a Dot child, and the active dot marks the current
		// page.
		var dots = new[] { points.Find("0/Dot").gameObject, points.Find("1/Dot").gameObject, points.Find("2/Dot").gameObject };
		Assert.Equal(0f, content.localPosition.x, 1);
		Assert.True(dots[0].activeSelf && !dots[1].activeSelf);
		// GameObject.Find returns only active objects, so null means Left is hidden on the first
		// page.
		Assert.Null(GameObject.Find("Left"));

		Click("Right");
		Click("Right");
		// Pages are 600 units apart: two Right clicks move Content from 0 to -1200, the third
		// page, and Right disappears there.
		Assert.Equal(-1200f, content.localPosition.x, 1);
		Assert.True(dots[2].activeSelf && !dots[0].activeSelf);
		Assert.Null(GameObject.Find("Right"));

		// A drag back past half a page and a release turn one page back.
		var page = GameObject.Find("Page3");
		page.SendMessage("OnPress", true);
		page.SendMessage("OnDrag", new Vector2(300, 0));
		page.SendMessage("OnPress", false);
		Program.RunUntilIdle();
		// After the drag and release, Content settles one page back at -600 and the middle dot
		// lights.
		Assert.Equal(-600f, content.localPosition.x, 1);
		Assert.True(dots[1].activeSelf);

		Click("Close");
		Assert.False(WindowManager.Instance.IsWidgedShowed<PopupHelp>());
		Assert.Null(GameObject.Find("PopupHelp"));
	}

	[Fact]
	public void TheStartOpensTheMainMenuThenTheMapAndShowsAQueuedBonus()
	{
		var widgets = WindowManager.Instance.MenuParent.transform;
		Assert.True(Shown<WindowMain>());
		Assert.Equal("Play", widgets.Find("WindowMain/Play/Play").GetComponent<UILabel>().text);
		// WindowMap already exists under MenuParent but is inactive on the first start.
		Assert.False(widgets.Find("WindowMap").gameObject.activeSelf);

		// The queued award is shown as the daily bonus over the map on the next start scene. Its
		// 15 money added to the starting 30 gives 45, and the string queue is emptied.
		GameDbController.Instance.PushString(new AwardMeta("money", 15).ToString());
		Application.LoadLevel(Scenes.Start);
		Program.RunUntilIdle();
		Assert.True(Shown<WindowMap>() && Shown<PopupAward>());
		Assert.Equal("Daily bonus", Label("PopupName"));
		Assert.Equal(45, GameDbController.Instance.GetMoney());
		Assert.False(GameDbController.Instance.HasStrings());
	}

	[Fact]
	public void PlayGoesToLevelOneFirstThenToTheMapAndBackAsksToQuit()
	{
		// On a fresh start Play loads the game scene straight into level 1.
		Click("Play");
		Assert.Equal(Scenes.Game, Application.loadedLevelName);
		Assert.Equal("1", AppModel.LevelModel.Metadata.Id);
		Assert.NotNull(Object.FindObjectOfType<CandyFieldView>());

		// After starting again, Play opens the map instead of a level.
		StartProgram();
		Click("Play");
		Assert.True(Shown<WindowMap>());
		Click("Back");
		Click("Options");
		Assert.True(Shown<PopupOptions>());
		// Back closes the topmost popup first; with none left, it asks to quit.
		Program.Run("back");
		Assert.False(Shown<PopupOptions>());
		Program.Run("back");
		Assert.True(Shown<PopupExit>());
		Click("Yes");
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void TheMapShowsTheIslandsAndOpensLevelsLocksAndTheShops()
	{
		var db = GameDbController.Instance;
		// Ten levels are recorded with 1 in the third argument, and the map later shows 10 stars.
		for (int level = 1; level <= 10; level++)
			db.UpdateLevelInfo(new LevelInfo(level, 100, 1), false);
		// A later start of a Russian player who has played past level 18: the map, with the offer.
		Application.systemLanguage = SystemLanguage.Russian;
		GameplaySettings.LastPlayedLevel = 19;
		Application.LoadLevel(Scenes.Start);
		Program.RunUntilIdle();
		Assert.True(Shown<WindowMap>());
		// One island for every chapter but one, as counted by GameMapMetaManager.
		Assert.Equal(GameMapMetaManager.Instance.ChaptersCount - 1, Object.FindObjectsOfType<Island>().Length);
		Assert.Equal("30", Label("AmountMoney"));
		Assert.Equal("10", Label("AmountStars"));
		Click("Offer");
		Assert.True(Shown<PopupOffer>());
		// The buy button reads the Russian word followed by the price of the start offer's package
		// in Store.Prices.
		Assert.Equal("Купить " + Store.Prices[AppModel.StartOffer.GetOfferPackage()], Label("BuyButton"));
		Click("Close");
		Click("Level1");
		Assert.True(Shown<PopupTargets>());
		Click("Close");
		// Level 11 comes after the ten recorded levels and opens the lock popup.
		Click("Level11");
		Assert.True(Shown<PopupLock>());
		// With 30 money, Open first sends the player to the money shop. After 10 more it opens
		// level 11 and spends all 40, leaving 0 and recording the level.
		Click("Open");
		Assert.True(Shown<PopupMoney>());
		Click("Close");
		db.AddMoney(10, false);
		Click("Open");
		Assert.True(Shown<PopupTargets>() && !Shown<PopupLock>());
		Assert.Equal(0, db.GetMoney());
		Assert.NotNull(db.GetLevelInfo(11));
		Click("Close");
		// The bonus level after level 10 asks for its price too.
		Click("Level10001");
		// Its price is 30, and with the balance at 0 Open goes to the money shop without recording
		// the level.
		Assert.Equal("30", Label("Price"));
		Click("Open");
		Assert.True(Shown<PopupMoney>());
		Assert.Null(db.GetLevelInfo(10001));
		Click("Close");
		Click("Close");
		Click("Shop");
		Assert.True(Shown<PopupShop>());
		Click("Close");
		Click("Money");
		Assert.True(Shown<PopupMoney>());
		Click("Close");
		// Back from the map returns to the main menu.
		Click("Back");
		Assert.True(Shown<WindowMain>());
	}
}
