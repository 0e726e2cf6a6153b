/*
 * Level-start popup that extends the record leaderboard with stars earned, level targets and
 * booster toggles. Show reads the stored level info, loads the level model, then refreshes the
 * targets and boosters. Play and Close both hide the popup and the game window. Close then uses
 * _isPlay to choose between loading the game scene with the chosen boosters and returning to the
 * start scene. Any other button goes to the social buttons.
 */
using System;

using UnityEngine;

public class PopupTargets : PopupRecord
{
    private UIToggle[] _stars;
    private PartTargetShow[] _targets;
    private PartBonus[] _bonuses;

    private bool _isPlay;

    protected override void Init()
    {
        base.Init();

        _stars = Body.transform.FindChild("Body").FindChild("Background").GetComponentsInChildren<UIToggle>();

        // One target slot fewer than the number of TargetType values.
        CreateGroup<PartTargetShow>(Enum.GetValues(typeof(TargetType)).Length - 1);
        CreateGroup<PartBonus>(4);

        _targets = Body.GetComponentsInChildren<PartTargetShow>();
        _bonuses = Body.GetComponentsInChildren<PartBonus>();
    }

    public override void Show()
    {
        base.Show();

        _isPlay = false;

        var info = GameDbController.Instance.GetLevelInfo(GameplaySettings.Level);
        foreach (var toggle in _stars)
        {
            // Star toggles are named by zero-based index, so with StarsCount 2 toggles "0" and "1"
            // are on and "2" is off.
            toggle.value = int.Parse(toggle.name) < info.StarsCount;
        }

        LevelDataLoader.SetupLevelModel(GameplaySettings.Level);

        foreach (var partTarget in _targets)
        {
            partTarget.Show();
        }

        foreach (var bonus in _bonuses)
        {
            // Each booster toggle's name is parsed as the number passed to ChangeBonus.
            bonus.ChangeBonus(int.Parse(bonus.name));
        }
        
        Statistic.FirstTimeWindowOpened("PopupTargets");
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["LevelName"].text = GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level) ?
            Translator.Translate("targetsPopupBonusName") + " " + GameMapMetaManager.Instance.GetBonusLevelNumber(GameplaySettings.Level) :
            Translator.Translate("targetsPopupName") + " " + GameplaySettings.Level;
        Labels["Play"].text = Translator.Translate("targetsBtnPlay");
        Labels["TaskLabel"].text = Translator.Translate("targetsTask");
        Labels["BoosterLabel"].text = Translator.Translate("targetsBooster");
    }

    protected override void Close()
    {
        base.Close();

        if (_isPlay)
        {
            LoadGameScene();
            return;
        }

        LoadStartScene();
    }

    private void LoadGameScene()
    {
        // Boosters are resolved from inventory before the preloader and scene load start.
        AppModel.LevelModel.Bonuses = SetBonuses();

        Manager.ShowWidget<PopupPreloader>();
        // Bonus levels leave LastPlayedLevel unchanged.
        if (!GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level))
        {
            GameplaySettings.LastPlayedLevel = GameplaySettings.Level;
        }
        LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.GameSceneName);

        // Usage is reported for every active toggle, whether or not the inventory check in
        // SetBonuses succeeded.
        Array.ForEach(_bonuses, bonus =>
        {
            if (bonus.IsActive)
            {
                Statistic.BoosterUsed(bonus.Id, GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name);
            }
        });
    }

    private void LoadStartScene()
    {
        // Without Play, the start scene is loaded only when leaving the game scene; elsewhere the
        // popup just closes.
        if (Application.loadedLevelName == GUIStarter.GameSceneName)
        {
            LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.StartSceneName);
        }
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Play":
                // Set before hiding because Close reads it to decide which scene to load.
                _isPlay = true;
                Manager.HideWidget<PopupTargets>();
                Manager.HideWidget<WindowGame>();
                break;
            case "Close":
                Manager.HideWidget<PopupTargets>();
                Manager.HideWidget<WindowGame>();
                break;
            default:
                SocialButtons.OnClick();
                break;
        }
    }

    private ActivatedBonuses SetBonuses()
    {
        var bonuses = new ActivatedBonuses();

        // Each case sets its flag only when the toggle is active and GetFromInventory(id, 1)
        // returns true. booster1 and booster5 both map to BonusResource, and other ids set
        // nothing.
        foreach (var partBonus in _bonuses)
        {
            switch (partBonus.Id)
            {
                case "booster1":
                case "booster5":
                {
                    if (partBonus.IsActive && GameDbController.Instance.GetFromInventory(partBonus.Id, 1))
                    {
                        bonuses.BonusResource = true;
                    }
                }
                    break;
                case "booster7":
                {
                    if (partBonus.IsActive && GameDbController.Instance.GetFromInventory(partBonus.Id, 1))
                    {
                        bonuses.Twist = true;
                    }
                }
                    break;
                case "booster3":
                {
                    if (partBonus.IsActive && GameDbController.Instance.GetFromInventory(partBonus.Id, 1))
                    {
                        bonuses.Cross = true;
                    }
                }
                    break;
                case "booster4":
                {
                    if (partBonus.IsActive && GameDbController.Instance.GetFromInventory(partBonus.Id, 1))
                    {
                        bonuses.Jocker = true;
                    }
                }
                    break;
            }
        }
        
        return bonuses;
    }
}
