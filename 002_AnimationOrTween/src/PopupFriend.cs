/*
 * Friend popup whose Close, Ok and Send buttons all do the same thing: hide this popup and show
 * PopupWin.
 */
using UnityEngine;

public class PopupFriend : BasePopup
{
    #region Base Popup

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
            case "Ok":
                Manager.HideWidget<PopupFriend>();
                Manager.ShowWidget<PopupWin>();
                break;
            case "Send":
                Manager.HideWidget<PopupFriend>();
                Manager.ShowWidget<PopupWin>();
                break;
        }
    }

    #endregion
}
