/*
 * Last-chance offer shown on a failed level, offering three choices: buy a booster of time or
 * moves, watch a video ad for the same booster free, or exit. The booster kind, its id (booster25
 * or booster26) and the icon names all follow whether the level is time-limited. Show subscribes
 * the money label to MoneyService updates, and Close and Destroy unsubscribe it. Only the Close
 * button sets IsExit, and only then does Close open PopupFail; buying or a successful ad hides the
 * popup without it.
 */
using UnityEngine;
using System;

public class PopupLastChance : BasePopup
{
    /// <summary>
    /// True only after the Close button. A hide caused by buying, an ad or the back action leaves
    /// it false, so PopupFail is not shown.
    /// </summary>
    bool IsExit;
    PartTargetShow[] _targets;
    UISprite _icon;
    UISprite _iconShow;

    #region Base Popup

    protected override void Init()
    {
        base.Init();

        var bodyTransform = Body.transform.FindChild("Body");
        var panelTransform = Body.transform.FindChild("Panel").gameObject;
        var tween = panelTransform.GetComponent<TweenPosition>();
        var from = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];

        bodyTransform.GetComponent<TweenPosition>().from = from;

        // Read before the panel is moved below, so the tween ends at the panel's laid-out position
        // and both Panel and Body begin at the resolution's start position.
        var to = panelTransform.transform.localPosition;
        tween.to = to;
        tween.from = from;
        panelTransform.transform.localPosition = from;

        bodyTransform.localPosition = from;

        CreateGroup<PartTargetShow>(Enum.GetValues(typeof(TargetType)).Length - 1);
        _targets = Body.GetComponentsInChildren<PartTargetShow>();
        _icon = Buttons["Buy"].transform.FindChild("BtnIcon").GetComponentInChildren<UISprite>();
        _iconShow = Buttons["Show"].transform.FindChild("BtnIcon").GetComponentInChildren<UISprite>();
    }

    public override void Show()
    {
        base.Show();
        IsExit = false;


        // The ad button and the fallback message are shown exclusively, both decided by current ad
        // availability.
        Buttons["Show"].gameObject.SetActive(AdColonyManager.IsAdAvailable());
        Labels["Message2"].gameObject.SetActive(!AdColonyManager.IsAdAvailable());

        // For example, on a time-limited level the buy icon becomes BoosterIconTime and the ad
        // icon BoosterIconTimeFree.
        _icon.spriteName = "BoosterIcon"+(AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "Time" : "Moves");
        _icon.MakePixelPerfect();
        _iconShow.spriteName = "BoosterIcon" + (AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "Time" : "Moves") + "Free";
        _iconShow.MakePixelPerfect();
        foreach (var target in _targets)
        {
            target.Show();
        }

        Labels["AmountMoney"].text = GameDbController.Instance.GetMoney().ToString();
        // The balance can change while the popup is open, for instance after buying coins in
        // PopupMoney; the handler rewrites the label.
        MoneyService.UpdateMoneyAction += UpdateMoneyLabel;

        Statistic.FirstTimeWindowOpened("PopupLastChance");
        Debug.Log("Show AD is available " + AdColonyManager.IsAdAvailable());

    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["ShowLabel"].text = Translator.Translate("lastButtonAd");
        Labels["Message2"].text = Translator.Translate("lastMessageAd");

        if (AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
        {
            Labels["PopupName"].text = Translator.Translate("lastPopupNameTime");
            Labels["Message"].text = Translator.Translate("lastMessageTime");
            Labels["Cost"].text = MoneyService.GetPrice("booster25", 1).ToString();
        }
        else
        {
            Labels["PopupName"].text = Translator.Translate("lastPopupNameMove");
            Labels["Message"].text = Translator.Translate("lastMessageMove");
            Labels["Cost"].text = MoneyService.GetPrice("booster26", 1).ToString();
        }
    }

    protected override void Close()
    {
        // Removed here and again in Destroy; removing a delegate that is not attached leaves the
        // event unchanged.
        MoneyService.UpdateMoneyAction -= UpdateMoneyLabel;
        base.Close();

        if (!IsExit)
        {
            return;
        }

        Manager.ShowWidget<PopupFail>();
    }

    public override void Destroy()
    {
        MoneyService.UpdateMoneyAction -= UpdateMoneyLabel;
        base.Destroy();
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Money":
                Manager.ShowWidget<PopupMoney>();
                break;
            case "Close":
                IsExit = true;
                Manager.HideWidget<PopupLastChance>();
                break;
            case "Buy":
                // If BuyItem returns false, PopupMoney opens and this popup stays open.
                if (
                    !MoneyService.BuyItem(
                        AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "booster25" : "booster26", 1))
                {
                    Manager.ShowWidget<PopupMoney>();
                    break;
                }

                // The paid path passes false as the final argument, while the ad path passes true.
                EventsBus.Publish(new ApplyBoosterEvent(AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? Boosters.Time25 : Boosters.Moves25, null, null, false));
                Manager.HideWidget<PopupLastChance>();
                Statistic.LastChanceUsed(GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name, false);
                break;
            case "Show":
                Debug.Log("Show AD " + AdColonyManager.IsAdAvailable());
                // The booster is granted only in OnVideoAdShowed. The statistic below is sent on
                // pressing, before the ad result is known.
                AdColonyManager.ShowVideoAD(OnVideoAdShowed);
                Statistic.LastChanceUsed(GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name, true);
                break;
        }
    }

    private void OnVideoAdShowed(bool status)
    {
        if (status)
        {
            EventsBus.Publish(new ApplyBoosterEvent(AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? Boosters.Time25 : Boosters.Moves25, null, null, true));
            Manager.HideWidget<PopupLastChance>();
        }
        else
        {
            // A failed ad hides the ad button for the rest of this showing and reveals Message2,
            // as Show does when no ad is available.
            Buttons["Show"].gameObject.SetActive(false);
            Labels["Message2"].gameObject.SetActive(true);
            Manager.ShowWidget<PopupAdFail>();
        }
    }

    void UpdateMoneyLabel()
    {
        Labels["AmountMoney"].text = GameDbController.Instance.GetMoney().ToString();
    }

    /// <summary>
    /// Back hides without setting IsExit, so PopupFail does not follow.
    /// </summary>
    public override void OnBackAction()
    {
        Manager.HideWidget<PopupLastChance>();
    }

    #endregion
}
