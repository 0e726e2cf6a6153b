/*
 * Level-complete popup that extends the leaderboard. Show decides whether a next level can be
 * offered, grants a life, resets the stars and score, and reports level statistics. Open plays
 * sounds and subscribes Result to the manager's update event, which counts the score up over about
 * ScoreTime seconds and lights stars as their thresholds are passed. Buttons set _isClose or
 * _isReplay, or advance the level, before hiding. Close then loads the start scene, reopens
 * PopupTargets, or offers the rating popup, falling back to PopupTargets when the rating is not
 * shown.
 */
using System;

using UnityEngine;

public class PopupWin : PopupRecord
{
    private const float ScoreTime = 3f;

    private UIToggle[] _stars;

    private int _score;
    private float _tempScore;
    private float _scoreStep;
    private bool _nextAvailable;
    private bool _nextEnabled;

    private ScoreAnimation _scoreAnimation;
    private GameObject _nextIcon;

    private bool _isClose;
    private bool _isReplay;

    private RatingABTest _rating;

    protected override void Init()
    {
        base.Init();

        _rating = new RatingABTest();

        _stars = Body.transform.FindChild("Body").FindChild("Background").GetComponentsInChildren<UIToggle>();
        _scoreAnimation = Body.GetComponentInChildren<ScoreAnimation>();
        _nextIcon = Buttons["Next"].transform.FindChild("BtnBody").FindChild("NextIcon").gameObject;
    }

    public override void Show()
    {
        // Next is offered only for a non-bonus level that has stored info for the following level
        // and is not the last level.
        _nextEnabled = !GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level) &&
                       GameDbController.Instance.GetLevelInfo(GameplaySettings.Level + 1) != null &&
                       GameplaySettings.Level != GameMapMetaManager.Instance.LastLevel;

        base.Show();

        PlayerLifes.Lifes++;
        _isReplay = _isClose = false;
        _nextAvailable = true;
        _nextIcon.SetActive(_nextEnabled);

        // Score gained per unscaled second: a TotalScore of 3000 gives 1000 per second, so the
        // count finishes in about three seconds.
        _scoreStep = GameplaySettings.TotalScore / ScoreTime;

        Labels["Score"].text = "0";
        _tempScore = 0;

        foreach (var toggle in _stars)
        {
            toggle.value = false;
        }

        var info = GameDbController.Instance.GetLevelInfo(GameplaySettings.Level);
        // A missing level record counts as zero losses.
        int looseCount = info == null ? 0 : info.LooseCount;
        Statistic.LevelFinished(
            GameplaySettings.Level,
            Mathf.RoundToInt(Time.time - AppModel.LevelModel.StartLevelTime),
            GameplaySettings.CurrentLevelResult.CandyMoves,
            looseCount, 
            GameplaySettings.TotalScore,
            GameplaySettings.Stars,
            CandyColorHelper.ActivePolicy.Name);
        Statistic.FirstTimeWindowOpened("PopupWin");
    }

    protected override void Open()
    {
        base.Open();
        GUISoundManager.PlayFinishLevelEffect();
        GUISoundManager.PlayscorecardEffect();
        Manager.OnUpdateEvent += Result;

        _scoreAnimation.Play();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["LevelName"].text = GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level) ?
            Translator.Translate("winPopupBonusName") + " " + GameMapMetaManager.Instance.GetBonusLevelNumber(GameplaySettings.Level) :
            Translator.Translate("winPopupName") + " " + GameplaySettings.Level;
        Labels["ScoreLabel"].text = Translator.Translate("winScore");
        Labels["MenuLabel"].text = (_nextEnabled ? String.Empty : Translator.Translate("winBtnMenu"));
    }

    protected override void Close()
    {
        // Unsubscribing here stops the count if the popup closes before it finishes.
        Manager.OnUpdateEvent -= Result;

        base.Close();

        if (_isClose)
        {
            LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.StartSceneName);
            return;
        }
        if (_isReplay)
        {
            Manager.ShowWidget<PopupTargets>();
            return;
        }
        if (!_rating.Show())
        {
            Manager.ShowWidget<PopupTargets>();
        }
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                _isClose = true;
                Manager.HideWidget<PopupWin>();
                Manager.HideWidget<WindowGame>();
                break;
            case "Replay":
                _isReplay = true;
                Manager.HideWidget<PopupWin>();
                break;
            case "Next":
                // With no next level, the Next button behaves like Close.
                if (!_nextEnabled)
                {
                    _isClose = true;
                    Manager.HideWidget<PopupWin>();
                    Manager.HideWidget<WindowGame>();
                    break;
                }
                // _nextAvailable stops a second click from advancing Level twice before the popup
                // is gone; Show re-arms it.
                if (!_nextAvailable) break;
                // After this increment, Close offers the rating or PopupTargets for the new level.
                GameplaySettings.Level += 1;
                Manager.HideWidget<PopupWin>();
                _nextAvailable = false;
                break;
            default:
                SocialButtons.OnClick();
                break;
        }
    }

    public override void Destroy()
    {
        Manager.OnUpdateEvent -= Result;
        base.Destroy();
    }

    private void Result()
    {
        // Once the running value reaches the total, the exact total is written and Result
        // unsubscribes itself.
        if (_tempScore < GameplaySettings.TotalScore)
        {
            _tempScore += _scoreStep * Time.unscaledDeltaTime;
        }
        else
        {
            Labels["Score"].text = ScoreFormatting.Formatting(GameplaySettings.TotalScore);
            Manager.OnUpdateEvent -= Result;
            return;
        }

        foreach (var toggle in _stars)
        {
            int index = int.Parse(toggle.name);

            // Toggle names index into ScoreTargets, and each star lights once, when the running
            // score first reaches its target, playing the star sound.
            if (_tempScore < AppModel.LevelModel.Metadata.ScoreTargets[index] || toggle.value) continue;
            toggle.value = true;
            GUISoundManager.PlayStarsScoreEffect();
        }

        Labels["Score"].text = ScoreFormatting.Formatting((int)_tempScore);
    }
}
