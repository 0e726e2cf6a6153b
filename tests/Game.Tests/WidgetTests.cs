using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TestPopup : BaseWidget
{
	public static TestPopup Last;
	public int Opened, Closed, Destroyed, Frames;

	public TestPopup()
	{
		Last = this;
	}

	protected override void Open()
	{
		Opened++;
		Manager.OnUpdateEvent += CountFrame;
	}

	private void CountFrame()
	{
		Frames++;
	}

	protected override void OnClick()
	{
		if (UIButton.current.name == "Close")
			Manager.HideWidget<TestPopup>();
	}

	protected override void Close()
	{
		Closed++;
		Manager.OnUpdateEvent -= CountFrame;
		base.Close();
	}

	public override void Destroy()
	{
		Destroyed++;
		base.Destroy();
	}

	public override void OnBackAction()
	{
		Manager.HideWidget(GetType());
	}

	public GameObject View { get { return Body; } }
}

public class TestWindowA : BaseWindow
{
	public static TestWindowA Last;

	public TestWindowA()
	{
		Last = this;
	}

	public GameObject View { get { return Body; } }
}

public class TestWindowB : BaseWindow
{
	public override void OnBackAction()
	{
		Manager.OpenPrevious();
	}
}

/// <summary>
/// WindowManager with widgets built through BaseWidget from prefabs in a test Resources folder.
/// </summary>
public class WidgetTests : GameTest, IDisposable
{
	private readonly string _savedRoot = Resources.Root;
	private readonly WindowManager _manager;

	public WidgetTests()
	{
		Resources.Root = Path.Combine(DataPath, "Resources");
		Prefab("TestPopup", "<WidgetAnimationController /><GameObject name=\"Body\"><TweenPosition from=\"0,-100,0\" to=\"0,0,0\" duration=\"0.5\" enabled=\"false\" />" +
			"<GameObject name=\"Close\"><UIButton /><BoxCollider /></GameObject><GameObject name=\"Title\"><UILabel /></GameObject></GameObject>");
		Prefab("Windows/TestWindowA", "");
		Prefab("Windows/TestWindowB", "");
		_manager = BuildScene();
	}

	private void Prefab(string path, string body)
	{
		var file = Path.Combine(Resources.Root, "Prefabs/GUI/" + path + ".prefab");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, "<GameObject name=\"" + Path.GetFileName(path) + "\">" + body + "</GameObject>");
	}

	private static WindowManager BuildScene()
	{
		var manager = new GameObject("WindowManager").AddComponent<WindowManager>();
		manager.MenuParent = new GameObject("UIRoot");
		return manager;
	}

	void IDisposable.Dispose()
	{
		Resources.Root = _savedRoot;
		Dispose();
	}

	[Fact]
	public void PopupShowsWithItsAnimationAndAClickHidesIt()
	{
		_manager.ShowWidget<TestPopup>();
		var popup = TestPopup.Last;
		var body = popup.View.transform.Find("Body");
		Assert.Same(_manager.MenuParent.transform, popup.View.transform.parent);
		Assert.Equal("TestPopup", popup.View.name);
		Assert.Equal(0, popup.Opened);
		Assert.Equal(-100f, body.localPosition.y);

		Engine.Step(20);
		Assert.Equal(1, popup.Opened);
		Assert.Equal(0f, body.localPosition.y);
		Assert.True(popup.Frames > 0);
		Assert.True(_manager.IsWidgedShowed<TestPopup>());

		body.Find("Close").GetComponent<UIButton>().OnClick();
		Assert.False(_manager.IsWidgedShowed<TestPopup>());
		Assert.True(popup.View.activeSelf);
		Engine.Step(20);
		Assert.Equal(1, popup.Closed);
		Assert.False(popup.View.activeSelf);
		Assert.Equal(-100f, body.localPosition.y);
		int frames = popup.Frames;
		Engine.Step(3);
		Assert.Equal(frames, popup.Frames);
	}

	[Fact]
	public void BackKeyGoesToTheTopPopupThenToTheWindow()
	{
		_manager.OpenWindow<TestWindowA>();
		_manager.OpenWindow<TestWindowB>();
		Assert.False(TestWindowA.Last.View.activeSelf);
		_manager.ShowWidget<TestPopup>();
		Engine.Step(20);

		Input.InjectKey(KeyCode.Escape);
		Engine.Step(20);
		Assert.False(_manager.IsWidgedShowed<TestPopup>());
		Assert.True(_manager.IsWidgedShowed<TestWindowB>());

		Input.InjectKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(_manager.IsWidgedShowed<TestWindowA>());
		Assert.False(_manager.IsWidgedShowed<TestWindowB>());
		Assert.True(TestWindowA.Last.View.activeSelf);
		Assert.False(_manager.OpenPrevious());
	}

	[Fact]
	public void SceneChangeDropsTheWidgets()
	{
		_manager.ShowWidget<TestPopup>();
		Engine.Step(20);
		var popup = TestPopup.Last;
		Engine.RegisterScene("Next", () => BuildScene());
		Application.LoadLevel("Next");
		Engine.Step();

		Assert.Equal(1, popup.Destroyed);
		Assert.NotSame(_manager, WindowManager.Instance);
		Assert.False(WindowManager.Instance.IsWidgedShowed<TestPopup>());
		WindowManager.Instance.HideWidget<TestPopup>();
		WindowManager.Instance.ShowWidget<TestPopup>();
		Assert.NotSame(popup, TestPopup.Last);
		Assert.Same(WindowManager.Instance.MenuParent.transform, TestPopup.Last.View.transform.parent);
	}
}
