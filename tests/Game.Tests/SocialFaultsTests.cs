/*
 * Signs in and out through the main menu's network buttons on the started program. It checks what
 * is left after switching networks, after a sync meets an expired VK token and after a VK request
 * fails on the network.
 */
using System.Linq;
using Xunit;

/// <summary>
/// Signing in and out by the main menu's network buttons, on the program as host/ starts it.
/// </summary>
public class SocialFaultsTests : SocialTest
{
	public SocialFaultsTests()
	{
		StartProgram();
	}

	[Fact]
	public void SigningInWithAnotherNetworkLeavesOnlyItsFriendsOnTheLeaderboard()
	{
		SignInFromTheMenu("VK");
		// A second VK click signs out, so after the OK sign-in only OK's friend remains on level
		// 1's leaderboard.
		Assert.True(Program.Click("VK"));
		SignInFromTheMenu("OK");
		Assert.Equal(new[] { "Polina" }, GameDbController.Instance.GetFriendsLevelInfosWithProfiles(1).Select(r => r.Value.FirstName));
	}

	[Fact]
	public void ASyncCutShortByTheExpiredVkTokenEndsSoTheNextSignInSynchronises()
	{
		SignInFromTheMenu("VK");
		// With the token expired, the sync still ends and signs VK out. A level recorded meanwhile
		// reaches the server on the next sign-in.
		SocialUsers.ExpireTokens("vk");
		Synced(SyncGameService.Instance.Synchronize);
		Assert.False(SocialNetwork.Get.IsLoggedIn);
		GameDbController.Instance.UpdateLevelInfo(new LevelInfo(2, 800, 1));
		SignInFromTheMenu("VK");
		Assert.Equal(new[] { 800, 1 }, Server.GetPlayer("vk", "1").Levels[2]);

		// A VK request that fails on the network ends the synchronisation too.
		var closed = new LocalServer();
		closed.Dispose();
		VkManager.I.ApiUrl = closed.Url;
		Synced(SyncGameService.Instance.Synchronize);
	}

	[Fact]
	public void VkAppRequestGetsItsIdAndAPhotoIsAttachedAsOwnerUnderscoreId()
	{
		SignInFromTheMenu("VK");
		string id = "none";
		SocialNetwork.Get.SendAppRequest("2", "Hi", "life", AppRequestType.Request, s => id = s);
		Pump(() => id != "none");
		lock (SocialUsers.Lock)
			Assert.Equal((SocialUsers.Sent.FindIndex(s => s.StartsWith("vk apps.sendRequest")) + 1).ToString(), id);

		// A photo with owner 1 and id 456 is sent as photo1_456.
		VKUnity.WallPost("Level 5!", new AttachmentList().Add(AttachmentType.photo, "1", "456"));
		Assert.True(WasSent(s => s.StartsWith("vk wall.post") && s.Contains("attachments=photo1_456")));
	}
}
