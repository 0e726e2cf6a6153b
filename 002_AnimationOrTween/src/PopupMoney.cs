/*
 * Coin shop. Init counts the in-app rows in the grid, and Show fills price and amount labels at
 * once and again whenever InapsLoader reports loaded prices, starting a load if none has finished.
 * Hide drops that subscription. Each button starts a purchase of one MoneySet with a preloader,
 * and a successful result credits the set for the returned product id and hides the popup.
 */
using UnityEngine;
using briveRaUtils;

public class PopupMoney : BasePopup
{
    int _inappsAmount;

    #region Base Popup

    protected override void Init()
    {
        base.Init();

        _inappsAmount = Body.GetComponentInChildren<UIGrid>().transform.childCount;
    }

    public override void Show()
    {
        base.Show();

        SetLabels();

        InapsLoader.OnInapsLoaded += SetLabels;
        if (!InapsLoader.IsLoaded)
        {
            InapsLoader.LoadInnaps();
        }

        Statistic.AddMoneyPressed();
        Statistic.FirstTimeWindowOpened("PopupMoney");
    }

    public override void Hide()
    {
        InapsLoader.OnInapsLoaded -= SetLabels;

        base.Hide();
    }

    protected void SetLabels()
    {
        for (int i = 0; i < _inappsAmount; i++)
        {
            // Label index i reads set index i with the first and last swapped; with 4 rows, labels
            // 0, 1, 2, 3 show sets 3, 1, 2, 0.
            var index = i == 0 ? _inappsAmount - 1 : (i == _inappsAmount - 1 ? 0 : i);
            var meta = MoneyService.GetInapMeta((MoneySet)index);
            var info = PriceList.GetMoneyInfo((MoneySet)index);
            Labels["Price" + i].text = info.Price;
            Labels["Amount" + i].text = "x" + meta.Amount;
            // Only some rows have a Bonus label, so it is looked up first.
            if (Labels.ContainsKey("Bonus" + i))
            {
                Labels["Bonus" + i].text = meta.BonusAmount.ToString();
            }
        }
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("moneyPopupName");
        Labels["Description"].text = Translator.Translate("moneyPopupDescription");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupMoney>();
                break;
            case "Inapp0":
                ByuMoneySet(MoneySet.coins4);
                break;
            case "Inapp1":
                ByuMoneySet(MoneySet.coins2);
                break;
            case "Inapp2":
                ByuMoneySet(MoneySet.coins3);
                break;
            case "Inapp3":
                ByuMoneySet(MoneySet.coins1);
                break;
        }
    }

    void ByuMoneySet(MoneySet set)
    {
        MonetizationHelper.PurchaseItemWithPreloader(PriceList.GetMoneyInfo(set).Package, OnPurchaseComplete);
        // The statistic is sent when the purchase starts, not when it completes.
        Statistic.BuyMoneyPressed(MoneyService.GetInapMeta(set).TotalAmount);
    }

    void OnPurchaseComplete(bool status, string productId)
    {
        // A failed purchase only reports the product id and leaves the popup open.
        if (!status)
        {
            Statistic.MoneyPurchasheNotValid(productId);
            return;
        }

        MoneyService.PurchaseMoney(PriceList.GetMoneySet(productId));
        Manager.HideWidget<PopupMoney>();
    }

    #endregion
}
