/*
 * Checks the progress database behind GameDbController. Values written are read back after
 * Restart, and a stored version other than the current one clears the database in a debug build.
 * Level results merge to the best of each field, and spending or taking fails with nothing written
 * when short. A new database holds 30 coins, which several asserts build on.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataLayerTests : GameTest
{
	[Fact]
	public void ProgressDatabaseIsCreatedAndReadBackAfterRestart()
	{
		var db = GameDbController.Instance;
		Assert.Equal(GameDbController.CurrentDatabaseVersion, db.DBVersion());
		Assert.Equal(30, db.GetMoney());
		Assert.NotNull(db.GetLevelInfo(1));
		Assert.False(db.HasStrings());

		db.SetAppFlag("tutorial_9");
		// After the restart both money values must read 42, the starting 30 plus 12.
		db.AddMoney(12, true);
		db.AddToInventory("booster3", 2);
		db.UpdateLevelInfo(new LevelInfo(2, 1500, 2));
		db.UpdateFriendInfo(new SocialUserInfo("f1", "big", "small", "Ann", "O'Brien"));
		db.UpdateFriendLevelInfos("f1", new List<LevelInfo> { new LevelInfo(2, 900, 1) });
		db.PushString(new AwardMeta("booster7", 1).ToString());
		db.PushUnsyncedEvent("money_changed");
		db.AddNotValidatedInap("coins_1", "key");
		db.UpdatePlayerInfo(new PlayerInfo(false, true, 4, 3));

		Restart();
		db = GameDbController.Instance;
		Assert.True(db.IsAppFlagSet("tutorial_9"));
		Assert.Equal(new KeyValuePair<int, int>(42, 42), db.GetMoneyInfo());
		Assert.Equal(2, db.CountInInventory("booster3"));
		Assert.Equal(1500, db.GetLevelInfo(2).Score);
		Assert.Equal(2, db.GetLastUnlockedLevelIndex());
		Assert.Equal("O'Brien", db.GetFriendInfo("f1").LastName);
		Assert.Equal(900, db.GetFriendLevelInfo("f1", 2).Score);
		// Of two friends furthest on the same level, the one with the higher score leads it.
		db.UpdateFriendInfo(new SocialUserInfo("f2", "big", "small", "Ben", "Lee"));
		db.UpdateFriendLevelInfos("f2", new List<LevelInfo> { new LevelInfo(2, 1200, 2) });
		// Both friends are furthest on level 2, and f2's 1200 beats f1's 900.
		Assert.Equal("f2", db.GetBestFriendsProgress()[2].Value.Id);
		Assert.Equal("booster7", AwardMeta.FromString(db.PopString()).Id);
		Assert.Null(db.PopString());
		int lastId = 0;
		// GetUnsyncedEvents sets lastId through ref, and clearing up to that id leaves no events.
		Assert.Equal(new List<string> { "money_changed" }, db.GetUnsyncedEvents(ref lastId));
		db.ClearUnsyncedEvents(lastId);
		Assert.Empty(db.GetUnsyncedEvents(ref lastId));
		Assert.Single(db.GetNotValidatedInaps());
		var player = db.GetPlayerInfo();
		Assert.False(player.SoundIsEnabled);
		Assert.Equal(4, player.CurentLevelIndex);
	}

	[Fact]
	public void VersionMismatchInDebugBuildClearsTheDatabase()
	{
		GameDbController.Instance.AddMoney(70);
		GameDbController.Instance.CloseAll();
		var access = new DbAccess();
		access.OpenDB(GameDbController.DataBaseName);
		// The version row is rewritten through a separate connection. That connection is closed
		// before the controller opens the database again with the debug flag set.
		access.Update(GameDbController.VersionTableName, new[] { GameDbController.VersionTableFields.Version }, new[] { "7" }, null);
		access.CloseSqlConnection();

		Debug.isDebugBuild = true;
		Assert.Equal(30, GameDbController.Instance.GetMoney());
		Assert.Equal(GameDbController.CurrentDatabaseVersion, GameDbController.Instance.DBVersion());
	}

	[Fact]
	public void LevelMergesKeepTheBestAndMarkOnlyImprovementsForSync()
	{
		var db = GameDbController.Instance;
		db.UpdateLevelInfo(new LevelInfo(3, 1200, 2));
		db.SetLevelsToSynced();
		Assert.Single(db.GetUnsyncedLevelsInfos());
		db.SetLevelsToSynced();

		// A lower score with more stars merges to 1200 and 3 stars, the best of each, and counts
		// as an improvement to sync. A later result worse in both leaves nothing to sync.
		db.UpdateLevelInfo(new LevelInfo(3, 900, 3));
		var info = db.GetLevelInfo(3);
		Assert.Equal(1200, info.Score);
		Assert.Equal(3, info.StarsCount);
		Assert.Single(db.GetUnsyncedLevelsInfos());
		db.SetLevelsToSynced();
		db.UpdateLevelInfo(new LevelInfo(3, 100, 1));
		Assert.Empty(db.GetUnsyncedLevelsInfos());
		// A loss after an improvement not yet synced keeps the level to sync.
		db.UpdateLevelInfo(new LevelInfo(3, 1300, 3));
		// Recording a loss must not clear the sync mark left by the unsynced 1300 result.
		db.IncrementLevelLooses(3);
		Assert.Single(db.GetUnsyncedLevelsInfos());
		// Levels 1 to 3 must sum to 3 stars, matching level 3's three, and a range with no results
		// gives 0.
		Assert.Equal(3, db.StarsCount(1, 3));
		Assert.Equal(0, db.StarsCount(20, 30));
	}

	[Fact]
	public void SpendingAndTakingFailWithNothingWrittenWhenShort()
	{
		var db = GameDbController.Instance;
		// 31 is one over the 30 held, so that spend fails. Spending all 30 succeeds and leaves 0,
		// while the last synced amount stays 30.
		Assert.False(db.SpendMoney(31));
		Assert.True(db.SpendMoney(30));
		Assert.Equal(0, db.GetMoney());
		Assert.Equal(30, db.GetLastSyncedMoney());

		var changed = new List<string>();
		// A failed take reports nothing, so the two entries come from the add and the successful
		// take.
		db.UpdateInventoryAction = changed.Add;
		Assert.False(db.GetFromInventory("booster4", 1));
		db.AddToInventory("booster4", 1);
		Assert.True(db.GetFromInventory("booster4", 1));
		Assert.Equal(0, db.CountInInventory("booster4"));
		Assert.Equal(new List<string> { "booster4", "booster4" }, changed);
	}
}
