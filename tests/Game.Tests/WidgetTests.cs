using UnityEngine;
using Xunit;

/// <summary>
/// WindowManager's rules, through the game's own popups on the start scene that the host builds.
/// </summary>
public class WidgetTests : GameTest
{
	public WidgetTests()
	{
		StartProgram();
	}

	[Fact]
	public void APopupComesInWithItsAnimationAndGoesWhenClosed()
	{
		var manager = WindowManager.Instance;
		manager.ShowWidget<PopupOptions>();
		var popup = GameObject.Find("PopupOptions");
		var tween = popup.transform.Find("Body").GetComponent<TweenPosition>();
		Assert.Same(manager.MenuParent.transform, popup.transform.parent);
		Assert.True(tween.enabled);
		Program.RunUntilIdle();
		Assert.False(tween.enabled);
		Assert.True(manager.IsWidgedShowed<PopupOptions>());

		Assert.True(Program.Click("Back"));
		Assert.False(manager.IsWidgedShowed<PopupOptions>());
		// It goes out with its animation played back, and only then leaves the screen.
		Assert.True(popup.activeSelf && tween.enabled);
		Program.RunUntilIdle();
		Assert.False(popup.activeSelf);
	}

	[Fact]
	public void ASceneChangeDropsTheWidgets()
	{
		var manager = WindowManager.Instance;
		manager.ShowWidget<PopupOptions>();
		Program.RunUntilIdle();
		Application.LoadLevel(Scenes.Start);
		Engine.Step();

		Assert.NotSame(manager, WindowManager.Instance);
		Assert.False(WindowManager.Instance.IsWidgedShowed<PopupOptions>());
		WindowManager.Instance.HideWidget<PopupOptions>();
		WindowManager.Instance.ShowWidget<PopupOptions>();
		Assert.Same(WindowManager.Instance.MenuParent.transform, GameObject.Find("PopupOptions").transform.parent);
	}
}
