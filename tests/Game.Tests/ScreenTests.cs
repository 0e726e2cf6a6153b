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
