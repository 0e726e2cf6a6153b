/*
 * Signs in to each network and checks the stored leaderboard, that the sign-in survives a restart,
 * and the sign-out. It then checks how synchronisation merges levels, money, inventory and events
 * with the server's record of the player, and that a refused token sends nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests : SocialTest
{
	/// <summary>
	/// Each row gives a network, level 1's leaderboard as name:score in stored order, and how many
	/// friend profiles were fetched.
	/// </summary>
	[Theory]
	[InlineData("vk", "Vera:2500 Boris:1500", 4)]
	[InlineData("ok", "Polina:1800", 3)]
	[InlineData("fb", "Nina:1200", 1)]
	public void SigningInStoresTheFriendsWhoPlayForTheLeaderboardAndIsKeptForTheNextStart(string network, string rows, int friends)
	{
		bool? completed = null;
		System.Action<bool> onCompleted = ok => completed = ok;
		SocialButtons.AuthorizationCompleted += onCompleted;
		SignIn(network);
		SocialButtons.AuthorizationCompleted -= onCompleted;

		Assert.True(completed);
		var leaderboard = GameDbController.Instance.GetFriendsLevelInfosWithProfiles(1, 15);
		Assert.Equal(rows, string.Join(" ", leaderboard.Select(r => r.Value.FirstName + ":" + r.Key.Score)));
		Assert.Equal(friends, RemoteService.FriendsProfiles.Length);

		Restart();
		Assert.Equal(network, SocialNetwork.CurrentNetworkId);
		Assert.True(SocialNetwork.Get.IsLoggedIn);
		// Clicking the signed-in network's button signs out and clears the current network id.
		Click(network.ToUpper());
		Assert.False(SocialNetwork.GetNetwork(network).IsLoggedIn);
		Assert.Equal("", SocialNetwork.CurrentNetworkId);
	}

	[Fact]
	public void SynchronisationSendsProgressAndEventsAndKeepsLocalChangesOnTopOfTheServersAmounts()
	{
		var db = GameDbController.Instance;
		db.UpdateLevelInfo(new LevelInfo(3, 700, 2));
		db.AddMoney(5);
		db.AddToInventory("booster3", 2);
		SyncGameService.Instance.ToString();
		EventsBus.Publish(new PlayerMoneyChangedEvent(5));
		SignIn("vk");

		var player = Server.GetPlayer("vk", "1");
		Assert.Equal(new[] { 700, 2 }, player.Levels[3]);
		Assert.Empty(db.GetUnsyncedLevelsInfos());
		// The server holds 35, the starting 30 plus the 5 added locally.
		Assert.Equal(35, player.Money);
		Assert.Equal(2, player.Inventory["booster3"]);
		Assert.Equal(new List<string> { "money_changed&delta=5" }, player.Events);
		Assert.Equal(new KeyValuePair<int, int>(35, 35), db.GetMoneyInfo());

		// Another device of the player's spent money; this one spends and gets a booster meanwhile.
		player.Money = 20;
		player.Inventory["booster3"] = 1;
		db.SpendMoney(10);
		db.AddToInventory("booster3", 1);
		Synced(SyncGameService.Instance.Synchronize);
		Assert.Equal(new KeyValuePair<int, int>(10, 10), db.GetMoneyInfo());
		Assert.Equal(2, db.CountInInventory("booster3"));
		int last = 0;
		Assert.Empty(db.GetUnsyncedEvents(ref last));
	}

	[Fact]
	public void SyncWithATokenTheServerRefusesEndsWithoutSending()
	{
		GameDbController.Instance.UpdateLevelInfo(new LevelInfo(3, 700, 2));
		// Autorize signs in without a sync. With the token then refused, level 3 never reaches the
		// server and stays unsynced locally.
		SocialNetwork.GetNetwork("vk").Autorize();
		SocialUsers.ExpireTokens("vk");
		Synced(SyncGameService.Instance.Synchronize);
		Assert.Empty(Server.GetPlayer("vk", "1").Levels);
		Assert.NotEmpty(GameDbController.Instance.GetUnsyncedLevelsInfos());
	}
}
