/*
 * Runs the main menu. While shown, it starts the social login buttons. After a successful login it
 * blocks Play behind a preloader until the player is synced. Play goes either to the map or
 * straight into level 1. The first-session flag is read from PlayerPrefs on each Show. On a
 * first-session Play the flag is written and tracked, and if no record for level 2 exists, level 1
 * is set up and the game scene loaded. Opening Options stops the social buttons until that popup
 * hides, then restarts them.
 */
using UnityEngine;

public class WindowMain : BaseWindow
{
    private GameObject _vkGold;
    private GameObject _okGold;
    private GameObject _fbGold;
    private bool _isFirstSession = false;
    private const string FirstSessionKey = "FirstSessionKey";

    public WindowMain()
    {
    }

    protected override void Init()
    {
        base.Init();
        // The AddGold marker under each social button is cached here and turned off on every Show
        // and again after Options closes.
        _vkGold = Buttons["VK"].transform.FindChild("BtnBody").FindChild("AddGold").gameObject;
        _okGold = Buttons["OK"].transform.FindChild("BtnBody").FindChild("AddGold").gameObject;
        _fbGold = Buttons["FB"].transform.FindChild("BtnBody").FindChild("AddGold").gameObject;
    }

    public override void Show()
    {
        base.Show();
        SocialButtons.Start(Buttons);
        TaskManager.Instance.AddTask(new RunActionTask(() =>
            {
                Statistic.FirstTimeWindowOpened("WindowMain");
            }), 0.1f,
        null,
        TaskManager.TimeoutMode.Unscaled);

        _vkGold.SetActive(false);
        _okGold.SetActive(false);
        _fbGold.SetActive(false);

        _isFirstSession = !PlayerPrefs.HasKey(FirstSessionKey);
        SocialButtons.AuthorizationCompleted += SocialButtonsOnAuthorizationCompleted;
    }

    private void SocialButtonsOnAuthorizationCompleted(bool status)
    {
        if (status)
        {
            // Only a successful login waits for the sync; Play stays disabled and the preloader
            // stays up until OnSycnhronized undoes both.
            SyncGameService.Instance.OnPlayerSynced += OnSycnhronized;
            Buttons["Play"].isEnabled = false;
            WindowManager.Instance.ShowWidget<PopupPreloader>();
        }
    }

    private void OnSycnhronized()
    {
        // It unsubscribes itself first so later syncs no longer reach this window.
        SyncGameService.Instance.OnPlayerSynced -= OnSycnhronized;
        WindowManager.Instance.HideWidget<PopupPreloader>();
        Buttons["Play"].isEnabled = true;
    }

    public override void Hide()
    {
        // Hide and Destroy drop every subscription this window may hold, including ones never
        // added, and stop the social buttons.
        SyncGameService.Instance.OnPlayerSynced -= OnSycnhronized;
        PopupManager.HideAction -= HidePopupOptions;
        SocialButtons.AuthorizationCompleted -= SocialButtonsOnAuthorizationCompleted;
        SocialButtons.Stop();
        base.Hide();
    }

    public override void Destroy()
    {
        SyncGameService.Instance.OnPlayerSynced -= OnSycnhronized;
        PopupManager.HideAction -= HidePopupOptions;
        SocialButtons.AuthorizationCompleted -= SocialButtonsOnAuthorizationCompleted;
        SocialButtons.Stop();
        base.Destroy();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["Play"].text = Translator.Translate("mainBtnPlay");
    }

    protected override void OnClick()
    {
        var btnName = UIButton.current.name;
        switch (btnName)
        {
            case "Play":
                if (!_isFirstSession)
                {
                    Manager.OpenWindow<WindowMap>();
                }
                else
                {
                    PlayerPrefs.SetInt(FirstSessionKey, 1);
                    Statistic.CustomEvent("first_start_play");

                    if (SocialButtons.SocialAuthorizedInSession)
                    {
                        Statistic.CustomEvent("first_start_play_after_authorize");
                    }
                    // A stored record for level 2, such as the one a win of level 1 creates, sends
                    // the player to the map instead of starting level 1.
                    if (GameDbController.Instance.GetLevelInfo(2) != null)
                    {
                        Manager.OpenWindow<WindowMap>();
                    }
                    else
                    {
                        GameplaySettings.Chapter = 1;
                        GameplaySettings.Level = 1;
                        LevelDataLoader.SetupLevelModel(GameplaySettings.Level);
                        // Level 1 starts with a new ActivatedBonuses instance rather than any
                        // earlier one.
                        AppModel.LevelModel.Bonuses = new ActivatedBonuses();
                        LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.GameSceneName);    
                    }
                }
                break;

            case "Options":
                SocialButtons.Stop();
                PopupManager.HideAction += HidePopupOptions;
                Manager.ShowWidget<PopupOptions>();
                break;

            default:
                SocialButtons.OnClick();
                break;
        }
    }

    private void HidePopupOptions(string name)
    {
        // PopupManager reports each hidden popup by name, so only the options popup closing is
        // acted on.
        if(name != "PopupOptions") return;
        PopupManager.HideAction -= HidePopupOptions;
        SocialButtons.Start(Buttons);
        _vkGold.SetActive(false);
        _okGold.SetActive(false);
        _fbGold.SetActive(false);
    }

    public override void OnBackAction()
    {
        base.OnBackAction();
        // The back action asks for confirmation before quitting the application.
        PopupExit.Show(ConfirmType.Cloce, Application.Quit);
    }
}
