using UnityEngine;
using Xunit;

/// <summary>
/// The screens, reached from the start scene that the host builds, by the buttons a player presses.
/// </summary>
public class ScreenTests : GameTest
{
	public ScreenTests()
	{
		Program.StartGame();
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
		Assert.False(WindowManager.Instance.IsWidgedShowed<PopupOptions>());
		Assert.True(WindowManager.Instance.IsWidgedShowed<WindowCredits>());
		Engine.Wait(10);
		Assert.Equal(0.5f, GameObject.Find("Scroll").GetComponent<UIScrollView>().dragAmount.y, 1);
		Click("License");
		Assert.Equal(Translator.Translate("terms_of_service"), Application.LastOpenedURL);
	}

	[Fact]
	public void HelpTurnsItsThreePages()
	{
		WindowManager.Instance.ShowWidget<PopupHelp>();
		Program.RunUntilIdle();
		var content = GameObject.Find("Content").transform;
		var points = GameObject.Find("Points").transform;
		var dots = new[] { points.Find("0/Dot").gameObject, points.Find("1/Dot").gameObject, points.Find("2/Dot").gameObject };
		Assert.Equal(0f, content.localPosition.x, 1);
		Assert.True(dots[0].activeSelf && !dots[1].activeSelf);
		Assert.Null(GameObject.Find("Left"));

		Click("Right");
		Click("Right");
		Assert.Equal(-1200f, content.localPosition.x, 1);
		Assert.True(dots[2].activeSelf && !dots[0].activeSelf);
		Assert.Null(GameObject.Find("Right"));

		// A drag back past half a page and a release turn one page back.
		var page = GameObject.Find("Page3");
		page.SendMessage("OnPress", true);
		page.SendMessage("OnDrag", new Vector2(300, 0));
		page.SendMessage("OnPress", false);
		Program.RunUntilIdle();
		Assert.Equal(-600f, content.localPosition.x, 1);
		Assert.True(dots[1].activeSelf);

		Click("Close");
		Assert.False(WindowManager.Instance.IsWidgedShowed<PopupHelp>());
		Assert.Null(GameObject.Find("PopupHelp"));
	}
}
