/*
 * Calls the VK and OK bridges directly after SignIn and checks wall posts, visit tracking, online
 * friends, token expiry and refresh, the demo screens and the cache of friends' pictures. Pump and
 * WasSent step frames while the server answers on its own threads, so each check waits for its
 * asynchronous callback.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialNetworkExtrasTests : SocialTest
{
	[Fact]
	public void VkPostsToTheWallTracksTheVisitFindsOnlineFriendsAndSignsOutWhenTheTokenExpires()
	{
		SignIn("vk");
		// Signing in to VK also records a stats.trackVisitor call.
		Assert.True(WasSent(s => s == "vk stats.trackVisitor"));

		string posted = null;
		VKBridge.PostToWall("Level 5!", "https://vk.com/app5001?ref=wall", answer => posted = answer);
		Pump(() => posted != null);
		Assert.Contains("post_id", posted);
		Assert.True(WasSent(s => s == "vk wall.post attachments=https://vk.com/app5001?ref=wall message=Level 5!"));

		string[] online = null;
		SocialNetwork.Get.GetOnlineFriends(ids => online = ids, -1, true);
		Pump(() => online != null);
		// Friends 3 and 5 are the ones the server reports online.
		Assert.Equal(new[] { "3", "5" }, online);

		SocialUsers.ExpireTokens("vk");
		string error = null;
		SocialNetwork.Get.GetAppFriends(ids => { }, e => error = e);
		// With the token expired, a friends request signs VK out without calling its error
		// callback.
		Pump(() => !VKBridge.IsLoggined());
		Assert.Null(error);
	}

	[Fact]
	public void OkRefreshesItsTokenEveryTwentyMinutesAndWhenARequestFindsItExpired()
	{
		SignIn("ok");
		var token = OKBridge.AccessToken();
		// Twenty minutes of game time alone replace the OK token.
		Engine.Wait(20 * 60);
		Assert.NotEqual(token, OKBridge.AccessToken());

		token = OKBridge.AccessToken();
		// An OK request that finds its token expired reports PARAM_SESSION_EXPIRED, yet refreshes
		// the token and stays signed in.
		SocialUsers.ExpireTokens("ok");
		string error = null;
		SocialNetwork.Get.GetAppFriends(ids => { }, e => error = e);
		Assert.Contains("PARAM_SESSION_EXPIRED", error);
		Assert.NotEqual(token, OKBridge.AccessToken());
		Assert.True(SocialNetwork.Get.IsLoggedIn);
	}

	[Fact]
	public void DemoScreensDriveTheNetworksThroughTheirButtons()
	{
		var okDemo = new GameObject("OKDemo");
		okDemo.AddComponent<OKDemo>();
		Engine.Step(1);
		Assert.True(GUI.Press("1. Login"));
		Assert.True(GUI.Press("7. Get all frinends"));
		Assert.Contains(GUI.Shown, s => s.Contains("FirstName:Polina") && s.Contains("User authorized 100000000001"));

		Object.Destroy(okDemo);
		SocialNetwork.SetDefaultSocialNetwork("vk");
		new GameObject("VkDemo").AddComponent<VkontakteSDKUsageExample>();
		Engine.Step(1);
		Assert.True(LogConsole.IsInitialized);
		GUI.Press("1. Login");
		GUI.Press("7. Get all friends (10)");
		// The GUI is drawn on every pump because the VK demo's answer arrives asynchronously.
		Pump(() => { GUI.Draw(); return GUI.Shown.Any(s => s.StartsWith("profiles count 4")); });

		// VKTest logs how many users its answer holds.
		var log = new System.IO.StringWriter();
		// Console.Error is swapped for a StringWriter around the one frame VKTest runs in, then
		// restored for later tests.
		var error = System.Console.Error;
		System.Console.SetError(log);
		// The answer holds two users, one keyed by id and one by uid, and both are counted.
		new GameObject("VKTest").AddComponent<VKTest>().data = "{\"response\": [{\"id\": 2, \"first_name\": \"Vera\"}, {\"uid\": 3}]}";
		Engine.Step(1);
		System.Console.SetError(error);
		Assert.Contains("users count 2", log.ToString());
	}

	[Fact]
	public void FriendsPicturesAreCachedAndServedFromTheCacheTheNextTime()
	{
		var url = SocialUsers.Get("vk", "2").Photo(100);
		Texture2D first = null, second = null;
		ImageCashService.GetTexture(url, t => first = t);
		Pump(() => first != null);
		// The first fetch writes exactly one file into ImagesCash.
		Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(DataPath, "ImagesCash")));

		// With the server gone, the second texture can only come from the cache, and it is named
		// after its URL.
		Server.Dispose();
		ImageCashService.GetTexture(url, t => second = t);
		Pump(() => second != null);
		Assert.Equal(url, second.name);
	}
}
