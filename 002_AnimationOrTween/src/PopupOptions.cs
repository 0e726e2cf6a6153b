/*
 * Options popup that starts its body at the resolution's options position. Show mirrors the music
 * and sound settings into inverted toggles, and each click on them flips the setting. A slice
 * gesture, subscribed in Open, hides the popup just like Back. Hide and Destroy both stop the
 * social buttons and remove the slice handler.
 */
using UnityEngine;

public class PopupOptions : BasePopup
{
    SliceControl _sliceControl;

    #region Base Popup

    protected override void Init()
    {
        base.Init();

        var bodyTransform = Body.transform.FindChild("Body");
        var from = ConstantsForResolution.OptionsStartPosition[GUIResolution.ResolutionIndex];

        _sliceControl = Body.GetComponentInChildren<SliceControl>();
        bodyTransform.GetComponent<TweenPosition>().from = from;
        bodyTransform.localPosition = from;
    }

    public override void Show()
    {
        base.Show();

        SocialButtons.Start(Buttons);

        // Toggles are inverted: a checked toggle means the setting is off.
        Buttons["Music"].GetComponent<UIToggle>().value = !GameplaySettings.IsMusicOn;
        Buttons["Sound"].GetComponent<UIToggle>().value = !GameplaySettings.IsSoundOn;
    }

    protected override void Open()
    {
        base.Open();

        _sliceControl.OnSlice += OnSlice;
    }

    public override void Hide()
    {
        SocialButtons.Stop();
        _sliceControl.OnSlice -= OnSlice;

        base.Hide();
    }

    public override void Destroy()
    {
        SocialButtons.Stop();
        _sliceControl.OnSlice -= OnSlice;

        base.Destroy();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["BackLabel"].text = Translator.Translate("optionsBtnBack");
        Labels["HelpLabel"].text = Translator.Translate("optionsBtnHelp");
        Labels["CreditsLabel"].text = Translator.Translate("optionsBtnAbout");
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Back":
                Manager.HideWidget<PopupOptions>();
                break;
            case "Credits":
                // Credits opens its window and then hides this popup.
                Manager.OpenWindow<WindowCredits>();
                Manager.HideWidget<PopupOptions>();
                break;
            case "Help":
                Manager.ShowWidget<PopupHelp>();
                break;
            case "Music":
                GameplaySettings.IsMusicOn = !GameplaySettings.IsMusicOn;
                break;
            case "Sound":
                GameplaySettings.IsSoundOn = !GameplaySettings.IsSoundOn;
                break;
            // Names not matched above go to the social buttons.
            default:
                SocialButtons.OnClick();
                break;
        }
    }

    void OnSlice()
    {
        Manager.HideWidget<PopupOptions>();
    }

    public override void OnBackAction()
    {
        Manager.HideWidget<PopupOptions>();
    }

    #endregion
}
