/*
 * Help popup with three pages. Init starts the body at the resolution-specific start position,
 * builds one ScrollPoint per page and limits the scroll controller to page indexes 0 through 2.
 */
using UnityEngine;

public class PopupHelp : BasePopup
{
    const int PageCount = 3;

    ScrollController _scrollControllerLevels;

    #region Base Popup

    protected override void Init()
    {
        base.Init();

        var bodyTransform = Body.transform.FindChild("Body");
        var from = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];
        // The tween's from and the current position are set to the same point, so the body sits
        // where its tween begins.
        bodyTransform.GetComponent<TweenPosition>().from = from;
        bodyTransform.localPosition = from;

        CreateGroup<ScrollPoint>(PageCount);
        _scrollControllerLevels = Body.GetComponentInChildren<ScrollController>();
        _scrollControllerLevels.MaxIndex = PageCount - 1;
        // Content starts offset 1000 units along x.
        _scrollControllerLevels.ContentController.transform.localPosition = new Vector3(1000, 0, 0);
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("helpPopupName");
        Labels["Message1"].text = Translator.Translate("helpMessage1");
        Labels["Message2"].text = Translator.Translate("helpMessage2");
        Labels["Message3"].text = Translator.Translate("helpMessage3");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupHelp>();
                break;
        }
    }

    #endregion
}
