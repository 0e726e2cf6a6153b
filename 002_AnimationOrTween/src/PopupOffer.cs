/*
 * Start offer with a countdown. Init caches the offer package and hides the Gold background part
 * when there are three or fewer awards. Show loads store prices if needed and subscribes Update to
 * the manager's update event, and Close unsubscribes it. A purchase applies every award, marks the
 * offer bought and hides the popup. Close then walks the awards again through chained dialogs,
 * each opened from the previous one's callback.
 */
using UnityEngine;
using System;

public class PopupOffer : BasePopup
{
    string _package;
    bool _isComplete;
    DateTime _firstOpenTime;

    protected override void Init()
    {
        base.Init();

        _package = AppModel.StartOffer.GetOfferPackage();

        if (AppModel.StartOffer.GetOfferAwards().Count <= 3)
        {
            Body.transform.FindChild("Body").FindChild("Background").FindChild("Gold").gameObject.SetActive(false);
        }
    }

    public override void Show()
    {
        // The Buy label shows the offer's price, which comes with the store's prices.
        if (!InapsLoader.IsLoaded)
        {
            InapsLoader.LoadInnaps();
        }
        base.Show();

        // Reset so a Close without a purchase shows no award dialogs.
        _isComplete = false;
        _firstOpenTime = AppModel.StartOffer.FirstOpenTime;

        Manager.OnUpdateEvent += Update;
    }

    void Update()
    {
        // Remaining time is the offer's lifetime minus the time since first opening. With 1 day 3
        // hours left the label shows days and hours; under an hour it shows minutes and seconds.
        var remain = StartOfferABTest.OfferTime - (DateTime.Now - _firstOpenTime);

        if (remain.Days > 0)
        {
            Labels["TimeLabel"].text = remain.Days + " д. " + remain.Hours + "ч.";
        }
        else if (remain.Hours > 0)
        {
            Labels["TimeLabel"].text = remain.Hours + " ч. " + remain.Minutes + " мин.";
        }
        else if(remain.Minutes > 0 || remain.Seconds > 0)
        {
            Labels["TimeLabel"].text = remain.Minutes + " мин. " + remain.Seconds + " сек.";
        }
        else
        {
            // Once no time remains, BuyOfferEvent is published and Update unsubscribes, so this
            // branch runs once per showing.
            EventsBus.Publish(new BuyOfferEvent());
            Manager.OnUpdateEvent -= Update;
            Labels["TimeLabel"].text = Translator.Translate("offerTimeOff");
        }
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["SaleLabel"].text = Translator.Translate("offerLabelSale");
        Labels["MessageLabel"].text = Translator.Translate("offerMessage");
        Labels["BuyButton"].text = Translator.Translate("offerButtonBuy") + " " + MonetizationManager.Instance.GetProductPriceStr(_package);
    }

    protected override void Close()
    {
        Manager.OnUpdateEvent -= Update;

        base.Close();

        if (!_isComplete)
        {
            return;
        }

        var awards = AppModel.StartOffer.GetOfferAwards();
        AwardsService.ApplyAwardWithDialog(awards[0], false, "awardsPopupName", delegate
        {
            AwardsService.ApplyAwardWithDialog(awards[1], false, "awardsPopupName", delegate
            {
                AwardsService.ApplyAwardWithDialog(awards[2], false, "awardsPopupName", delegate
                {
                    // With exactly three awards the chain stops here; otherwise a fourth dialog
                    // follows.
                    if (awards.Count == 3)
                    {
                        return;
                    }
                    AwardsService.ApplyAwardWithDialog(awards[3], false, "awardsPopupName", null);
                });
            });
        });
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupOffer>();
                break;
            case "Buy":
                MonetizationHelper.PurchaseItemWithPreloader(_package, OnPurchaseComplete);
                break;
        }
    }

    void OnPurchaseComplete(bool status, string productId)
    {
        if (!status)
        {
            return;
        }

        EventsBus.Publish(new BuyOfferEvent());

        foreach (var item in AppModel.StartOffer.GetOfferAwards())
        {
            AwardsService.ApplyAward(item, false);
        }

        // Set before the hide so that Close runs the award dialog chain.
        _isComplete = true;
        AppModel.StartOffer.SetOfferBuyed();
        Manager.HideWidget<PopupOffer>();
    }
}
