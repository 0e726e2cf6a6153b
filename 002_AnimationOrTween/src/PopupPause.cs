/*
 * Pause popup during a level, with inverted music and sound toggles like the options popup.
 * Replay, Map and the back action ask for confirmation through PopupExit. A confirmed replay with
 * lives left counts a loss, reports, syncs and hides, after which Close opens PopupTargets. A
 * confirmed exit syncs, counts a loss and loads the start scene. Back or a slice gesture just
 * hides the popup.
 */
using UnityEngine;

public class PopupPause : BasePopup
{
    /// <summary>
    /// Reset in Show, and set only by a confirmed replay with lives left.
    /// </summary>
    bool _isReplay;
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

        _isReplay = false;

        Buttons["Music"].GetComponent<UIToggle>().value = !GameplaySettings.IsMusicOn;
        Buttons["Sound"].GetComponent<UIToggle>().value = !GameplaySettings.IsSoundOn;
    }

    protected override void Open()
    {
        base.Open();

        _sliceControl.OnSlice += OnSlice;
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["BackLabel"].text = Translator.Translate("pauseBtnBack");
        Labels["HelpLabel"].text = Translator.Translate("pauseBtnHelp");
        Labels["MapLabel"].text = Translator.Translate("pauseBtnMap");
        Labels["ReplayLabel"].text = Translator.Translate("pauseBtnReplay");
    }

    public override void Hide()
    {
        _sliceControl.OnSlice -= OnSlice;

        base.Hide();
    }

    protected override void Close()
    {
        base.Close();

        if (_isReplay)
        {
            Manager.ShowWidget<PopupTargets>();
        }
    }

    public override void Destroy()
    {
        _sliceControl.OnSlice -= OnSlice;

        base.Destroy();
    }

    void BackToMenu()
    {
        SyncGameService.Instance.Synchronize();
        // Leaving through the map counts the level as lost.
        GameDbController.Instance.IncrementLevelLooses(GameplaySettings.Level);
        LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.StartSceneName);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Back":
                Manager.HideWidget<PopupPause>();
                break;
            case "Replay":
                PopupExit.Show(ConfirmType.Replay, OnReplay);
                break;
            case "Map":
                // Map shares the back action's path, so both lead to the exit confirmation.
                OnBackAction();
                break;
            case "Music":
                GameplaySettings.IsMusicOn = !GameplaySettings.IsMusicOn;
                break;
            case "Sound":
                GameplaySettings.IsSoundOn = !GameplaySettings.IsSoundOn;
                break;
            case "Help":
                Manager.ShowWidget<PopupHelp>();
                break;
        }
    }

    void OnReplay()
    {
        // With no lives, the pause stays open and PopupLifes is shown instead.
        if (PlayerLifes.Lifes == 0)
        {
            Manager.ShowWidget<PopupLifes>();
            return;
        }

        // This flag is what Close checks to open PopupTargets after the hide below.
        _isReplay = true;

        GameDbController.Instance.IncrementLevelLooses(GameplaySettings.Level);
        Statistic.LevelRestarted(GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name);
        SyncGameService.Instance.Synchronize();
        Manager.HideWidget<PopupPause>();
    }

    void OnSlice()
    {
        Manager.HideWidget<PopupPause>();
    }

    public override void OnBackAction()
    {
        PopupExit.Show(ConfirmType.Exit, BackToMenu);
    }

    #endregion
}
