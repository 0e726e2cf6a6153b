/*
 * Fail popup for a lost level. Each Show records the loss in the game database and raises the
 * bonus-time factor on time-limited levels. It also reports statistics, syncs, and refreshes every
 * target part. Replay sets a flag that Close reads once the popup is closed, and that flag decides
 * between showing PopupTargets and loading the start scene with a preloader. Replay with zero
 * lives opens PopupLifes instead and leaves the flag unset.
 */
using UnityEngine;
using System;

public class PopupFail : PopupRecord
{
    PartTargetShow[] _targets;

    bool _isReplay;

    #region Base Popup

    protected override void Init()
    {
        base.Init();

        // Creates one PartTargetShow for every TargetType value but one; for example, an enum with
        // five values yields four parts. The array is then gathered from the created children.
        CreateGroup<PartTargetShow>(Enum.GetValues(typeof(TargetType)).Length - 1);
        _targets = Body.GetComponentsInChildren<PartTargetShow>();
    }

    public override void Show()
    {
        base.Show();

        // Reset on every Show, so a true left from an earlier showing cannot send this Close to
        // PopupTargets.
        _isReplay = false;
        GameDbController.Instance.IncrementLevelLooses(GameplaySettings.Level);

        if (AppModel.LevelModel.Metadata.IsTimeLimitedLevel)
        {
            TimeLevelsPrefs.IncreaseBonusTimeFactor(GameplaySettings.Level);
        }

        LevelInfo level = GameDbController.Instance.GetLevelInfo(GameplaySettings.Level);
        // Zero when the database has no record for the level.
        int costomLooses = level == null ? 0 : level.LooseCount;
        Statistic.LevelLoosed(GameplaySettings.Level, Mathf.RoundToInt(Time.time - AppModel.LevelModel.StartLevelTime),
            GameplaySettings.CurrentLevelResult.CandyMoves, costomLooses, CandyColorHelper.ActivePolicy.Name);

        foreach (var target in _targets)
        {
            target.Show();
        }

        Statistic.FirstTimeWindowOpened("PopupFail");

        SyncGameService.Instance.Synchronize();
    }

    protected override void Open()
    {
        base.Open();

        GUISoundManager.PlayGameLooseEffect();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["LevelName"].text = GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level) ?
            Translator.Translate("failPopupBonusName") + " " + GameMapMetaManager.Instance.GetBonusLevelNumber(GameplaySettings.Level)
            : Translator.Translate("failPopupName") + " " + GameplaySettings.Level;
        Labels["Message"].text = Translator.Translate("failMessage");
    }

    protected override void Close()
    {
        base.Close();

        // Set only by the Replay button; otherwise Close falls through to loading the start scene.
        if (_isReplay)
        {
            Manager.ShowWidget<PopupTargets>();
            return;
        }

        LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.StartSceneName);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupFail>();
                Manager.HideWidget<WindowGame>();
                break;
            case "Replay":
                if (PlayerLifes.Lifes == 0)
                {
                    Manager.ShowWidget<PopupLifes>();
                    break;
                }

                _isReplay = true;
                Manager.HideWidget<PopupFail>();
                break;
            default:
                SocialButtons.OnClick();
                break;
        }
    }

    #endregion
}
