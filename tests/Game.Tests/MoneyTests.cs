/*
 * Counts MoneyService update notifications from the moment each test is built. The counter is
 * unhooked before the base cleanup. The tests check balance, inventory, lives and that count
 * across purchases, unlocks, paid packs and awards, with costs from the price list and the map.
 */
using System;
using UnityEngine;
using Xunit;

public class MoneyTests : GameTest, IDisposable
{
	/// <summary>
	/// Each test has its own instance, so this count covers only that test.
	/// </summary>
	int _updates;

	public MoneyTests()
	{
		MoneyService.UpdateMoneyAction += CountUpdate;
	}

	void CountUpdate()
	{
		_updates++;
	}

	void IDisposable.Dispose()
	{
		MoneyService.UpdateMoneyAction -= CountUpdate;
		Dispose();
	}

	[Fact]
	public void BuyingSpendsByThePriceListAndGivesTheItem()
	{
		var db = GameDbController.Instance;
		Assert.Equal(MoneyService.StartMoney, db.GetMoney());
		Assert.True(MoneyService.BuyItem("booster3"));
		// Start money of 30 less booster3's price of 20 leaves 10.
		Assert.Equal(10, db.GetMoney());
		Assert.Equal(1, db.CountInInventory("booster3"));
		Assert.Equal(1, _updates);

		// A purchase that is refused still sends an update, which makes 2.
		Assert.False(MoneyService.BuyItem("booster4"));
		Assert.Equal(10, db.GetMoney());
		Assert.Equal(0, db.CountInInventory("booster4"));
		Assert.Equal(2, _updates);

		PlayerLifes.Lifes = 1;
		db.AddMoney(40);
		Assert.Equal(40, MoneyService.GetPrice("life", 4));
		// 10 + 40 = 50, and buying 4 lives at 40 fills the lives from 1 to the maximum and leaves
		// 10.
		Assert.True(MoneyService.BuyItem("life", 4));
		Assert.Equal(PlayerLifes.LifesMax, PlayerLifes.Lifes);
		Assert.Equal(10, db.GetMoney());
	}

	[Fact]
	public void UnlockingALevelSpendsItsCost()
	{
		var db = GameDbController.Instance;
		// Level 10's lock costs 40, which 30 does not cover. After 20 more, 50 − 40 = 10, and
		// level 11 opens.
		Assert.False(MoneyService.UnlockLevelByMoney(10));
		Assert.Null(db.GetLevelInfo(11));
		db.AddMoney(20);
		Assert.True(MoneyService.UnlockLevelByMoney(10));
		Assert.Equal(10, db.GetMoney());
		Assert.NotNull(db.GetLevelInfo(11));
		db.AddMoney(20);
		// 10 + 20 = 30 buys bonus level 10001 and leaves 0.
		Assert.True(MoneyService.UnlockLevelByMoney(10001, true));
		Assert.Equal(0, db.GetMoney());
		Assert.True(db.GetLevelInfo(10001).IsBonus);
	}

	[Fact]
	public void APaidPackAddsItsMoney()
	{
		new GameObject("UI").AddComponent<WindowManager>();
		MoneyService.PurchaseMoney(MoneySet.coins2);
		// Pack coins2 adds 130, the same as the price list's second payment.
		Assert.Equal(MoneyService.StartMoney + 130, GameDbController.Instance.GetMoney());
		Assert.Equal(1, _updates);
		Assert.Equal("money_purchashed_130", FlurryAgent.Instance.Events[FlurryAgent.Instance.Events.Count - 1].Key);
	}

	[Fact]
	public void AwardsGiveMoneyLifesAndItems()
	{
		var db = GameDbController.Instance;
		PlayerLifes.Lifes = 1;
		AwardsService.ApplyAward(new AwardMeta("money", 15), false);
		AwardsService.ApplyAward(new AwardMeta("life", 2), false);
		AwardsService.ApplyAward(new AwardMeta("booster7", 1), true);
		Assert.Equal(MoneyService.StartMoney + 15, db.GetMoney());
		// Only the money award sends an update. The life award takes lives from 1 to 3.
		Assert.Equal(1, _updates);
		Assert.Equal(3, PlayerLifes.Lifes);
		Assert.Equal(1, db.GetInventoryItemInfo("booster7").LastSyncAmount);
	}
}
