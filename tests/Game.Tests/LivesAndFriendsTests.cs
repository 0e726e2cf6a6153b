/*
 * Builds a UI root as the WindowManager's menu parent and signs in to the social service. Each
 * test then shows popups directly, presses their buttons with OnClick and pumps until the server
 * or the local state shows the result. Lookups are made by path under that root.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Lives and friends through the screens, signed in to the stand-in VK with its server.
/// </summary>
public class LivesAndFriendsTests : SocialTest, IDisposable
{
	/// <summary>
	/// Every Find path is relative to this root, where the shown widgets are placed.
	/// </summary>
	private readonly Transform _root;

	public LivesAndFriendsTests()
	{
		// The translator is set up before any widget is shown, because the labels are compared
		// with English text.
		Translator.Init();
		_root = new GameObject("UI Root").transform;
		new GameObject("WindowManager").AddComponent<WindowManager>().MenuParent = _root.gameObject;
		SignIn("vk");
	}

	/// <summary>
	/// Lets the friends' pictures that the rows asked for arrive, so that the picture loader is free
	/// for the next test.
	/// </summary>
	void IDisposable.Dispose()
	{
		// The loader's private busy flag is read by reflection, and the pump runs until it is
		// false. Only then does the base cleanup run.
		var busy = typeof(ImageCashService).GetField("_taskIsStarted", BindingFlags.NonPublic | BindingFlags.Static);
		Pump(() => !(bool)busy.GetValue(null));
		Dispose();
	}

	private GameObject Find(string path)
	{
		return _root.Find(path).gameObject;
	}

	private void Press(string path)
	{
		// OnClick is sent with no check that the button is shown. Thirty frames then let the popup
		// react.
		Find(path).SendMessage("OnClick");
		Engine.Step(30);
	}

	private string Label(string path)
	{
		return Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void LeaderboardPutsThePlayerAmongTheFriendsByScore()
	{
		GameplaySettings.Level = 1;
		GameDbController.Instance.UpdateLevelInfo(new LevelInfo(1, 2000, 1), false);
		WindowManager.Instance.ShowWidget<PopupTargets>();
		Engine.Step(30);
		var rows = Find("PopupTargets/Panel/Boxes").GetComponentsInChildren<PartRecord>()
			.Select(row => row.transform.Find("RecordName").GetComponent<UILabel>().text + ":" + row.transform.Find("RecordScore").GetComponent<UILabel>().text);
		// The rows are sorted by score from highest to lowest. The player's 2000 sits between the
		// two friends, and thousands are written with a space.
		Assert.Equal(new[] { "Vera:2 500", "Player:2 000", "Boris:1 500" }, rows);
	}

	[Fact]
	public void LivesAskFriendsAndMailAcceptsAndSendsAll()
	{
		PlayerLifes.Lifes = 3;
		WindowManager.Instance.ShowWidget<PopupLifes>();
		Engine.Step(30);
		// At 3 lives the offer is x2, while at 0 lives it is x5, so the offer makes up the gap to
		// the 5-life maximum.
		Assert.Equal("x2", Label("PopupLifes/Inapp/Amount"));
		Assert.False(Find("PopupLifes/Grid/Social").activeSelf);

		Press("PopupLifes/Grid/Request");
		var names = Find("PopupRequest/Body/Boxes").GetComponentsInChildren<PartRequest>().Select(row => row.UserInfo.FirstName);
		Assert.Equal(new[] { "Boris", "Vera", "Gleb", "Dina" }, names);
		Press("PopupRequest/Body/Request");
		// The pump runs until friend "2" holds the one request that was sent.
		Pump(() => Server.GetPlayer("vk", "2").Requests.Count == 1);
		Assert.False(WindowManager.Instance.IsWidgedShowed<PopupRequest>());

		Server.SendLife("vk", "3", "1");
		// Together with the life sent by "3", this request from "2" makes two mails, so a third
		// row must stay hidden.
		Server.GetPlayer("vk", "1").Requests.Add(new StandInServer.Mail { Id = 99, Type = StandInServer.LifeMail, From = "2" });
		bool updated = false;
		MailService.UpdateMail(() => updated = true);
		Pump(() => updated);
		WindowManager.Instance.ShowWidget<PopupMail>();
		Engine.Step(30);
		Assert.Equal("Vera Sokolova", Label("PopupMail/Body/Grid/Box/Items/0/MailName"));
		Assert.Equal("asks for a life", Label("PopupMail/Body/Grid/Box/Items/1/MailMessage"));
		Assert.False(Find("PopupMail/Body/Grid/Box/Items/2").activeSelf);

		Press("PopupMail/Body/AcceptAll");
		// Accepting all takes the life from "3", so lives go from 3 to 4.
		Pump(() => PlayerLifes.Lifes == 4);
		Assert.True(Find("PopupMail/Body/Grid/Box/Items/0/MailDone").activeSelf);
		Press("PopupMail/Body/SendAll");
		// Sending all answers the request from "2" with one life in its inbox.
		Pump(() => Server.GetPlayer("vk", "2").Inbox.Count == 1);
		Assert.False(WindowManager.Instance.IsWidgedShowed<PopupMail>());
	}
}
