/*
 * Locked-level popup opened through ShowPopup, which stores a static callback. Show displays total
 * stars against the lock's required amount, plus the unlock cost. Open tries to pay with money: on
 * success the callback runs, is cleared and the popup hides; on failure PopupMoney opens.
 */
using System;

public class PopupLock : BasePopup
{
    static Action Callback;

    #region Base Popup

    public override void Show()
    {
        base.Show();

        var lockeMeta = GameMapMetaManager.Instance.GetLockMeta(GameplaySettings.Level);
        // For example, 12 stars collected and a lock needing 30 reads 12/30.
        Labels["Stars"].text = GameDbController.Instance.GetTotalStars() + "/" + lockeMeta.StarsAmount;
        Labels["Price"].text = lockeMeta.UnlockCost.ToString();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("lockPopupName");
        Labels["Message"].text = Translator.Translate("lockMessage");
        Labels["Open"].text = Translator.Translate("lockBtnOpen");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupLock>();
                break;
            case "Open":
                if (!MoneyService.UnlockLevelByMoney(GameplaySettings.Level, GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level)))
                {
                    Manager.ShowWidget<PopupMoney>();
                    break;
                }

                Callback();
                Callback = null;
                Manager.HideWidget<PopupLock>();
                break;
        }
    }

    public static void ShowPopup(Action callback)
    {
        Callback = callback;
        WindowManager.Instance.ShowWidget<PopupLock>();
    }

    #endregion
}
