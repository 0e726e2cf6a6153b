using System;

/// <summary>
/// Asks the player to confirm a step (ConfirmType); Yes hides the popup and runs the step, No only
/// hides it.
/// </summary>
public class PopupExit : BasePopup
{
    static ConfirmType _type;
    static Action _onConfirm;

    public static void Show(ConfirmType type, Action onConfirm)
    {
        _type = type;
        _onConfirm = onConfirm;
        WindowManager.Instance.ShowWidget<PopupExit>();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["Message"].text = Translator.Translate("exitMessage" + _type);
        Labels["Yes"].text = Translator.Translate("exitBtnYes");
        Labels["No"].text = Translator.Translate("exitBtnNo");
    }

    protected override void OnClick()
    {
        var onConfirm = _onConfirm;
        _onConfirm = null;
        Manager.HideWidget<PopupExit>();
        if (UIButton.current.name == "Yes" && onConfirm != null)
        {
            onConfirm();
        }
    }
}
