using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the stand-in server, points the settings at it and builds the social bridges as the
/// start scene holds them.
/// </summary>
public abstract class SocialTest : GameTest, IDisposable
{
	protected readonly StandInServer Server = new StandInServer();

	protected SocialTest()
	{
		RemoteSettings.ServerHost = Server.Url;
		// A synchronisation the last test left running died with its world.
		typeof(SyncGameService).GetField("_isSyncing", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SyncGameService.Instance, false);
		var go = new GameObject("SocialBridges");
		go.SetActive(false);
		go.AddComponent<VkManager>().ApiUrl = Server.Url + "method/";
		var vk = go.AddComponent<VKBridge>();
		vk.AppId = "5001";
		vk.Requirements = new[] { "friends", "wall" };
		var ok = go.AddComponent<OKBridge>();
		ok.AppId = "6001";
		go.AddComponent<FBBridge>().Requirements = new[] { "user_friends" };
		go.SetActive(true);
		Engine.Step(1);
	}

	/// <summary>Runs frames until the condition holds, while the server answers on its threads.</summary>
	protected static void Pump(Func<bool> done)
	{
		for (int i = 0; i < 2000 && !done(); i++)
		{
			Engine.Step(1);
			Thread.Sleep(2);
		}
		Assert.True(done());
	}

	/// <summary>Waits, bounded, for the stand-ins to record something the game sent through a network.</summary>
	protected static bool WasSent(Func<string, bool> match)
	{
		Func<bool> sent = () => { lock (SocialUsers.Lock) return SocialUsers.Sent.Any(match); };
		Pump(sent);
		return sent();
	}

	/// <summary>Taps a social button, as a screen hands the tap on to SocialButtons.</summary>
	protected static void Click(string name)
	{
		UIButton.current = new GameObject(name).AddComponent<UIButton>();
		SocialButtons.OnClick();
		UIButton.current = null;
	}

	/// <summary>Runs the action and waits for the synchronisation it starts to end.</summary>
	protected static void Synced(Action action)
	{
		bool synced = false;
		Action onSynced = () => synced = true;
		SyncGameService.Instance.OnPlayerSynced += onSynced;
		action();
		Pump(() => synced);
		SyncGameService.Instance.OnPlayerSynced -= onSynced;
	}

	/// <summary>Taps the network's button on the main menu and waits for the synchronisation.</summary>
	protected static void SignInFromTheMenu(string button)
	{
		Synced(() => Assert.True(Program.Click(button)));
		Program.RunUntilIdle();
	}

	/// <summary>Taps the network's button on a screen and waits for the synchronisation.</summary>
	protected void SignIn(string networkId)
	{
		SocialButtons.Start(new Dictionary<string, UIButton>());
		Synced(() => Click(networkId.ToUpper()));
	}

	public new void Dispose()
	{
		Server.Dispose();
		base.Dispose();
	}
}
