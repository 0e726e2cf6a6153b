/*
 * Covers lives, store prices and purchases, the coin shop window, the start offer, rewarded ads
 * and analytics through the game's static services and PlayerPrefs. Time passes by rewriting
 * stored timestamps rather than by waiting: ShiftLifesRestoreStart moves the lives' restore start,
 * and the offer test writes its first-open time. Purchases go through the test Store, which pays
 * only for a product marked with PayNextPurchase. Validate turns ValidatePurchase's callback into
 * a bool.
 */
using System;
using System.Linq;
using System.Reflection;
using briveRaUtils;
using UnityEngine;
using Xunit;

public class EconomyTests : GameTest
{
	/// <summary>
	/// The restore start is stored as DateTime ticks in a string. A negative shift makes restoring
	/// look as if it began that long ago.
	/// </summary>
	static void ShiftLifesRestoreStart(double seconds)
	{
		var start = new DateTime(long.Parse(PlayerPrefs.GetString(PlayerLifes.RestoreStartKey)));
		PlayerPrefs.SetString(PlayerLifes.RestoreStartKey, start.AddSeconds(seconds).Ticks.ToString());
	}

	[Fact]
	public void LifesRestoreOneAPeriodAndStayAcrossRestart()
	{
		Assert.Equal(PlayerLifes.LifesMax, PlayerLifes.Lifes);
		Assert.Equal(0, PlayerLifes.TimeToFullLifesRestore);
		PlayerLifes.Lifes -= 3;
		Assert.Equal(2, PlayerLifes.Lifes);
		// From 2 lives, moving the start 1.5 periods back restores one whole life, giving 3. Two
		// lives are still missing, so 2 periods minus the 0.5 already elapsed leaves about 1.5
		// periods to a full restore.
		ShiftLifesRestoreStart(-1.5 * PlayerLifes.RestorePeriod);
		Assert.Equal(3, PlayerLifes.Lifes);
		Assert.InRange(PlayerLifes.TimeToFullLifesRestore, 1.5 * PlayerLifes.RestorePeriod - 5, 1.5 * PlayerLifes.RestorePeriod);

		Restart();
		Assert.Equal(3, PlayerLifes.Lifes);
		ShiftLifesRestoreStart(-10 * PlayerLifes.RestorePeriod);
		// Ten periods refill every missing life, and the count stops at LifesMax.
		Assert.Equal(PlayerLifes.LifesMax, PlayerLifes.Lifes);
	}

	[Fact]
	public void StorePricesLoadAndPurchasesStayUnpaidUnlessPaid()
	{
		Store.Prices["com.almero.candy.coins_2"] = "1.99 USD";
		var loaded = 0;
		InapsLoader.OnInapsLoaded += () => loaded++;
		InapsLoader.LoadInnaps();
		Assert.True(InapsLoader.IsLoaded);
		Assert.Equal(1, loaded);
		var info = PriceList.GetMoneyInfo(MoneySet.coins2);
		Assert.Equal("1.99 USD", info.Price);
		Assert.Equal(MoneySet.coins2, PriceList.GetMoneySet(info.Package));

		string key = "none";
		// Without PayNextPurchase the callback gives a null key, and a made-up key fails
		// validation.
		MonetizationManager.Instance.Purchase(info.Package, (id, k) => key = k);
		Assert.Null(key);
		Assert.False(Validate(info.Package, "forged"));

		Store.PayNextPurchase(info.Package);
		MonetizationManager.Instance.Purchase(info.Package, (id, k) => key = k);
		// A paid key validates only for its own product and only once. After that, no purchase
		// waits for validation.
		Assert.False(Validate("com.almero.candy.coins_4", key));
		Assert.True(Validate(info.Package, key));
		Assert.False(Validate(info.Package, key));
		Assert.Empty(GameDbController.Instance.GetNotValidatedInaps());
	}

	[Fact]
	public void EachCoinPackShowsItsPriceAndIsPaidOnlyWhenTheStorePays()
	{
		PlayerPrefs.SetInt("FirstSessionKey", 1);
		StartProgram();
		Assert.True(Program.Click("Play"));
		Program.RunUntilIdle();
		Assert.True(Program.Click("Money"));
		Program.RunUntilIdle();
		Assert.All(Enumerable.Range(0, 4), i => Assert.EndsWith(" USD", GameObject.Find("Price" + i).GetComponent<UILabel>().text));
		// Inapp2 sells coins3.
		Assert.True(Program.Click("Inapp2"));
		Program.RunUntilIdle();
		// The unpaid click leaves money at StartMoney. Once coins3's package is marked paid, the
		// second click adds its amount plus its bonus, and both popups must be closed.
		Assert.Equal(MoneyService.StartMoney, GameDbController.Instance.GetMoney());
		var meta = MoneyService.GetInapMeta(MoneySet.coins3);
		Store.PayNextPurchase(PriceList.GetMoneyInfo(MoneySet.coins3).Package);
		Assert.True(Program.Click("Inapp2"));
		Program.RunUntilIdle();
		Assert.Equal(MoneyService.StartMoney + meta.Amount + meta.BonusAmount, GameDbController.Instance.GetMoney());
		Assert.False(WindowManager.Instance.IsWidgedShowed<PopupPreloader>() || WindowManager.Instance.IsWidgedShowed<PopupMoney>());
	}

	static bool Validate(string productId, string key)
	{
		bool? status = null;
		InapsValidation.ValidatePurchase(productId, key, s => status = s);
		// Value throws if status is still null, so ValidatePurchase must answer before Validate
		// returns.
		return status.Value;
	}

	[Fact]
	public void StartOfferRunsTwoDaysFromItsFirstShowUntilBought()
	{
		var offer = AppModel.StartOffer;
		Assert.False(offer.IsOfferShow);
		// The offer is hidden before these two settings are made and shown after them.
		Application.systemLanguage = SystemLanguage.Russian;
		GameplaySettings.LastPlayedLevel = 19;
		Assert.True(offer.IsOfferShow);
		Assert.False(offer.IsTimeOff);
		// A first-open time two days and one minute ago makes the offer time off and hides it.
		PlayerPrefs.SetString("StartOfferFirstOpenTimeKey", DateTime.Now.AddDays(-2).AddMinutes(-1).ToString());
		Assert.True(offer.IsTimeOff);
		Assert.False(offer.IsOfferShow);

		Restart();
		Assert.False(offer.IsOfferShow);
		// The timer-off mark outlasts the restart. Deleting it brings the offer back until
		// SetOfferBuyed, which must log its purchase event last.
		PlayerPrefs.DeleteKey("StartOfferTimerOffKey");
		Assert.True(offer.IsOfferShow);
		offer.SetOfferBuyed();
		Assert.False(offer.IsOfferShow);
		Assert.Equal("start_offer_purchashed", FlurryAgent.Instance.Events[FlurryAgent.Instance.Events.Count - 1].Key);
	}

	[Fact]
	public void RewardedVideoRewardsOnlyAWatchedAvailableAd()
	{
		var go = new GameObject("Ads");
		// While the object is inactive, the component's Awake waits until SetActive(true), which
		// comes after the private zone id has been set by reflection.
		go.SetActive(false);
		var manager = go.AddComponent<AdColonyManager>();
		typeof(AdColonyManager).GetField("_androidZoneId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, "zone");
		go.SetActive(true);
		Assert.Equal(TrackedBundleVersion.current.version, AdColony.AppVersion);

		bool? rewarded = null;
		Assert.False(AdColonyManager.IsAdAvailable());
		// With no ad available the callback never runs, so rewarded stays null. With false the ad
		// rewards false, and with true it rewards true and is used up.
		AdColonyManager.ShowVideoAD(r => rewarded = r);
		Assert.Null(rewarded);

		AdColony.MakeAdAvailable("zone", false);
		AdColonyManager.ShowVideoAD(r => rewarded = r);
		Assert.False(rewarded);

		AdColony.MakeAdAvailable("zone", true);
		Assert.True(AdColonyManager.IsAdAvailable());
		AdColonyManager.ShowVideoAD(r => rewarded = r);
		Assert.True(rewarded);
		Assert.False(AdColonyManager.IsAdAvailable());

		// On an iOS device the iOS zone is asked.
		typeof(AdColonyManager).GetField("_iOSZoneId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, "ios-zone");
		AdColony.MakeAdAvailable("ios-zone", true);
		// Availability is read while the platform is iOS. Android is restored before the assert,
		// so a failing assert cannot leave iOS set.
		Application.platform = RuntimePlatform.IPhonePlayer;
		var available = AdColonyManager.IsAdAvailable();
		Application.platform = RuntimePlatform.Android;
		Assert.True(available);
	}

	[Fact]
	public void StatisticReachesTheAnalytics()
	{
		var statistic = new GameObject("Statistic").AddComponent<Statistic>();
		statistic.AndroidFlurryKey = "flurry-key";
		Engine.Step(1);
		Assert.True(FlurryAgent.Instance.InSession);
		Assert.Equal("flurry-key", FlurryAgent.Instance.ApiKey);

		// A start and a restart of level 7 leave its play event last, with count 2 and restarted
		// 1. Pausing the application then ends the session.
		Statistic.LevelStarted(7, "easy");
		Statistic.LevelRestarted(7, "easy");
		var events = FlurryAgent.Instance.Events;
		Assert.Equal("LEVEL_7_PLAY", events[events.Count - 1].Key);
		Assert.Equal("2", events[events.Count - 1].Value["count"]);
		Assert.Equal("1", events[events.Count - 1].Value["restarted"]);

		Engine.SendToAll("OnApplicationPause", true);
		Assert.False(FlurryAgent.Instance.InSession);
	}
}
