/*
 * Mixing notice that starts its body at the resolution's start position and shows translated text;
 * it reports itself as not pausable.
 */
using UnityEngine;

public class PopupMixing : BasePopup
{
    #region Base Popup

    protected override void Init()
    {
        base.Init();

        var bodyTransform = Body.transform.FindChild("Body");
        var from = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];
        bodyTransform.GetComponent<TweenPosition>().from = from;
        bodyTransform.localPosition = from;
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("mixingPopupName");
        Labels["Message"].text = Translator.Translate("mixingMessage");
    }

    protected override bool IsPausable
    {
        get { return false; }
    }

    #endregion
}
