/*
 * Lives popup. Show prices a refill of exactly the missing lives (LifesMax minus Lifes). It then
 * starts the social buttons and applies the login state at once, and applies it again on each
 * AuthorizationCompleted. Hide and Destroy both unsubscribe and stop the social buttons.
 */
using UnityEngine;

public class PopupLifes : BasePopup
{
    UIGrid _grid;
    GameObject _socialBtns;

    #region Base Popup

    protected override void Init()
    {
        base.Init();

        _grid = Body.GetComponentInChildren<UIGrid>();
        // The social buttons are toggled as one group through the VK button's parent.
        _socialBtns = Buttons["VK"].transform.parent.gameObject;
    }

    public override void Show()
    {
        base.Show();

        // For example, LifesMax 5 and Lifes 2 give diff 3, shown as x3 with the price of three
        // lives.
        var diff = PlayerLifes.LifesMax - PlayerLifes.Lifes;
        Labels["Price"].text = MoneyService.GetPrice("life", diff).ToString();
        Labels["Amount"].text = "x" + diff;

        SocialButtons.Start(Buttons);
        SocialButtons.AuthorizationCompleted += AuthorizationCompleted;
        // Called directly so the buttons reflect the current login state without waiting for the
        // event; the argument is not used.
        AuthorizationCompleted(true);
    }

    void AuthorizationCompleted(bool isCorrect)
    {
        // Logged-in players see the Request button and others see the social login group; either
        // way the grid is repositioned afterwards.
        Buttons["Request"].gameObject.SetActive(SocialNetwork.Get.IsLoggedIn);
        _socialBtns.SetActive(!SocialNetwork.Get.IsLoggedIn);

        if (SocialNetwork.Get.IsLoggedIn)
        {
            Buttons["Request"].GetComponent<GuiAnimation>().Play();
        }
        else
        {
            _socialBtns.GetComponent<GuiAnimation>().Play();
        }

        _grid.Reposition();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("lifesPopupName");
        Labels["Description"].text = Translator.Translate("lifesPopupDescription");
        Labels["Request"].text = Translator.Translate("lifesBtnRequest");
    }

    public override void Hide()
    {
        SocialButtons.AuthorizationCompleted -= AuthorizationCompleted;
        SocialButtons.Stop();
        base.Hide();
    }

    public override void Destroy()
    {
        SocialButtons.AuthorizationCompleted -= AuthorizationCompleted;
        SocialButtons.Stop();
        base.Destroy();
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupLifes>();
                break;
            case "Inapp":
                // Recomputes the missing count at click time; a failed purchase opens PopupMoney
                // and keeps this popup open.
                if (!MoneyService.BuyItem("life", PlayerLifes.LifesMax - PlayerLifes.Lifes))
                {
                    Manager.ShowWidget<PopupMoney>();
                    break;
                }

                Manager.HideWidget<PopupLifes>();
                break;
            case "Request":
                Manager.ShowWidget<PopupRequest>();
                break;
            default:
                SocialButtons.OnClick();
                break;
        }
    }

    #endregion
}
