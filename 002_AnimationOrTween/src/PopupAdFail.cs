/// <summary>
/// Tells the player that the rewarded video could not be shown.
/// </summary>
public class PopupAdFail : BasePopup
{
    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("adFailPopupName");
        Labels["Message"].text = Translator.Translate("adFailMessage");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
            case "Ok":
                Manager.HideWidget<PopupAdFail>();
                break;
        }
    }
}
