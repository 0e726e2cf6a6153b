/*
 * Static service for the refillable currency. Price tables and in-app packages are loaded once
 * from the Xml/MoneyMobile resource in the static constructor. PurchaseMoney credits the balance
 * through GameDbController, while BuyItem and UnlockLevelByMoney spend from it. Each of these
 * three calls ends in OnMoneyUpdated, which notifies subscribers even when the spend failed.
 */
using System;
using System.Linq;

/** Money - пополняемая валюта. Второй тип валюты - Lifes - единица жизни ("кружочек"). */
public static class MoneyService
{
    #region Fields
    public const int StartMoney = 30;

    private static readonly MoneyMeta _meta;
    #endregion

    #region Events
    public static event Action UpdateMoneyAction;
    #endregion

    #region Constructor

    static MoneyService()
    {
        _meta = MoneyXMLParser.ReadMetaFile("Xml/MoneyMobile");
    }
    #endregion

    #region Methods

    public static void OnMoneyUpdated()
    {
        // Exceptions from subscribers are logged, not propagated, so the caller's purchase path
        // continues. As with any multicast delegate, a throwing handler still skips the handlers
        // after it.
        try {
            if (UpdateMoneyAction != null)
                UpdateMoneyAction.Invoke();
        }
        catch (Exception e) {
            UnityEngine.Debug.LogException(e);
        }
    }

    public static InappMeta GetInapMeta(MoneySet set) {
        MoneyInfo moneyInfo = briveRaUtils.PriceList.GetMoneyInfo(set);
        // The lookup uses the package id from the price list, and Find returns null when no
        // payment has that id.
        return _meta.Payments.Find(meta => meta.Id == moneyInfo.Package);
    }

    public static void PurchaseMoney(MoneySet set)  {
        InappMeta selectedMeta = GetInapMeta(set);
        // A level id is recorded for statistics only in the game scene or while the targets popup
        // is shown; otherwise -1 is used.
        int curLevelId = UnityEngine.Application.loadedLevelName == GUIStarter.GameSceneName || WindowManager.Instance.IsWidgedShowed<PopupTargets>() ? GameplaySettings.Level : -1;
        Statistic.MoneyPurchashed(selectedMeta.Amount + selectedMeta.BonusAmount, curLevelId); // success addition to balance
        
        GameDbController.Instance.AddMoney(selectedMeta.Amount + selectedMeta.BonusAmount, false);
        
        OnMoneyUpdated();
    }

    public static int[] GetItemsAmountsForBuy(string itemId) {
        if (!_meta.Purchases.ContainsKey(itemId))
            return new int[0];

        // These are the price values of the count-to-price table, since the parser stores counts
        // as keys and prices as values.
        return _meta.Purchases[itemId].ItemsPrices.Select(pair => pair.Value).ToArray();
    }

    public static int GetPrice(string itemId, int count = 1) {
        if (!_meta.Purchases.ContainsKey(itemId))
            return 0;

        PriceMeta metaForItem = _meta.Purchases[itemId];
        // A cost entry for count 1 is required, because indexing a Dictionary with a missing key
        // throws KeyNotFoundException. Example: with prices {1:10, 5:40}, count 5 returns 40 and
        // count 3 returns 30.
        int priceForOne = metaForItem.ItemsPrices[1];
        if (count == 1)
            return priceForOne;

        return metaForItem.ItemsPrices.ContainsKey(count) ? metaForItem.ItemsPrices[count] : priceForOne * count;
    }

    public static bool BuyItem(string itemId, int count = 1) {
        // An unknown item returns false without raising UpdateMoneyAction. Otherwise the event
        // fires whether or not the spend succeeded.
        if (!_meta.Purchases.ContainsKey(itemId))
            return false;

        int price = GetPrice(itemId, count);
        bool result = GameDbController.Instance.SpendMoney(price);

        if (result) {
            PriceMeta priceMeta = _meta.Purchases[itemId];
            switch (priceMeta.Type) {
                case PriceMeta.ItemType.Inventory:
                    GameDbController.Instance.AddToInventory(itemId, count, false);
                    break;

                case PriceMeta.ItemType.Lifes:
                    // Lives are clamped to LifesMax after the full price for count has been spent.
                    PlayerLifes.Lifes = UnityEngine.Mathf.Min(PlayerLifes.LifesMax, PlayerLifes.Lifes + count);
                    UnityEngine.PlayerPrefs.SetInt("NeedForceLifesSyncKey", 1);
                    break;
            }
        }
        OnMoneyUpdated();
        return result;
    }

    public static bool UnlockLevelByMoney(int levelId, bool isBonusLevel = false) {
        LockMeta lockMeta = GameMapMetaManager.Instance.GetLockMeta(levelId);
		// A level with no lock metadata costs 0, and the unlock still goes through SpendMoney.
		int unlockCost = lockMeta != null ? lockMeta.UnlockCost : 0;   
        
        bool result = GameDbController.Instance.SpendMoney(unlockCost);
        if (result) {
            // A normal level unlocks the next id, while a bonus level unlocks itself. Example:
            // levelId 12 unlocks 13, but as a bonus level it unlocks 12.
            int unlockLevelId = levelId + (isBonusLevel ? 0 : 1);
			GameDbController.Instance.UpdateLevelInfo(new LevelInfo(unlockLevelId, 0, 0, isBonusLevel, isBonusLevel, 0), false);
        }
        
        OnMoneyUpdated();
        return result;
    }
    #endregion
}
