/*
 * Drives the in-game window. It places the background for a slide-in, hooks touch input and game
 * events while shown, and shows level targets, time and moves in labels. Each time TouchControl
 * calls its subscribers, OnUpdate first refreshes the time view if a time target set it up. It
 * then routes the touch either to the first active booster or to a candy move. InitTargetsEvent
 * sets the label text and the per-target updates, and LevelFinishedEvent stores results and opens
 * the win or last-chance popup. Show subscribes the handlers; Hide and Destroy remove the same
 * ones, plus the moves listener that a turn target adds.
 */
using System;
using UnityEngine;

public class WindowGame : BaseWindow
{
    private string _targetLabelkey = string.Empty;
    private Action _updateTimeLeft;
    private PartBooster[] _boosters;
    private UISprite _timeProgress;
    private GameObject _back;
    private float _timeLimit;

    public WindowGame()
    {
    }

	protected override void Init()
	{
		base.Init();
        // The background tween runs from a start position chosen by screen resolution to where the
        // layout placed it. The object is moved to that start position so the tween slides it into
        // place.
        _back = Body.transform.FindChild("Background").gameObject;
        Vector3 startPos = ConstantsForResolution.GameStartPosition[GUIResolution.ResolutionIndex];
        var tween = _back.GetComponent<TweenPosition>();
        tween.to = _back.transform.localPosition;
        _back.transform.localPosition = tween.from = startPos;
        
		CreateGroup<PartBooster>(4);
        _boosters = Body.GetComponentsInChildren<PartBooster>();
        _timeProgress = Body.transform.FindChild("Background").FindChild("TimeProgress").GetComponent<UISprite>();
	}

    public override void Show()
    {
        base.Show();
        // Each showing of this window spends one life.
        PlayerLifes.Lifes--;
        TutorManager.LockButton(false);

        EventsBus.AddEventListener(typeof(InitTargetsEvent), OntargetInit);
        EventsBus.AddEventListener(typeof(WrongTimeModeEnabledEvent), OnWrongTimeModeEnabledEvent);
        EventsBus.AddEventListener(typeof(LevelFinishedEvent), OnLevelFinished);
        TouchControl.Instance.Subscribers.Add(OnUpdate);
        _timeProgress.fillAmount = 0f;
        // Resetting to zero lets UpdateTimeView rebuild the limit for the new level from its
        // metadata.
        _timeLimit = 0f;
        
        // The statistics call is queued 0.1 s later in unscaled timeout mode rather than run
        // during Show.
        TaskManager.Instance.AddTask(new RunActionTask(() =>
            {
                Statistic.FirstTimeWindowOpened("WindowGame");
            }), 0.1f,
        null,
        TaskManager.TimeoutMode.Unscaled);
    }

    protected override void Open()
    {
        base.Open();
        Manager.ShowWidget<PopupTask>();
    }

    private void OnUpdate()
    {
        // Check for update time target
        if (_updateTimeLeft != null)
        {
            _updateTimeLeft();
        }


        // Booster
        foreach (var booster in _boosters)
        {
            // Only the first active booster handles input, and finding one returns at once. So no
            // candy move is processed while any booster is active, even when the touch hits no
            // valid index.
            if (!booster.IsActive)
            {
                continue;
            }
            var index = TouchControl.Instance.Processing(TouchContolType.Booster);
            if (TouchControl.Instance.ContainsIndex(index))
            {
                booster.PublishEvent(index);
            }
            return;
        }

        // Move
        var moveIndex = TouchControl.Instance.Processing(TouchContolType.Candy);
        // A move is published only when the touched index holds an item. Its direction comes from
        // the first current touch, and the callback picks the success or failure sound.
        if (TouchControl.Instance.ContainsItem(moveIndex))
        {
            EventsBus.Publish(new MoveActionEvent(moveIndex, InputUtils.Touches()[0].Direction, MoveActionResultCallback));
        }
    }

    private void MoveActionResultCallback(bool moveSuccessed)
    {
        if (moveSuccessed)
        {
            GameSoundsManager.PlayWrightUserActionEffect();
        }
        else
        {
            GameSoundsManager.PlayWrongUserActionEffect();
        }
    }

    public override void Hide()
    {
        TouchControl.Instance.Subscribers.Remove(OnUpdate);
        _updateTimeLeft = null;
        // The moves listener is removed even if no turn target ever added it.
        EventsBus.RemoveEventListener(OnChangeMove);
        EventsBus.RemoveEventListener(OntargetInit);
        EventsBus.RemoveEventListener(OnWrongTimeModeEnabledEvent);
        EventsBus.RemoveEventListener(OnLevelFinished);

        base.Hide();
    }
    public override void Destroy()
    {
        TouchControl.Instance.Subscribers.Remove(OnUpdate);
        _updateTimeLeft = null;
        EventsBus.RemoveEventListener(OnChangeMove);
        EventsBus.RemoveEventListener(OntargetInit);
        EventsBus.RemoveEventListener(OnWrongTimeModeEnabledEvent);
        EventsBus.RemoveEventListener(OnLevelFinished);

        base.Destroy();
    }
    protected override void Translate(IEvent @event = null)
	{
        // Bonus levels show the bonus title followed by their bonus number; other levels show the
        // normal title followed by the level number.
        Labels["LevelName"].text = GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level) ? Translator.Translate("gameBonusName") + " " + GameMapMetaManager.Instance.GetBonusLevelNumber(GameplaySettings.Level) : Translator.Translate("gameName") + " " + GameplaySettings.Level;
        Labels["TargetLabel"].text = Translator.Translate(_targetLabelkey);
	}
    protected override void OnClick()
    {
        var btnName = UIButton.current.name;
        switch (btnName)
        {
            case "Pause":
                Manager.ShowWidget<PopupPause>();
                break;
        }
    }

    private void OnChangeMove(IEvent @event)
    {
        Labels["TargetValue"].text = ((PlayerMovesCountChangedEvent)@event).MovesCountLeft.ToString(); 
    }

    private void OntargetInit(IEvent @event)
    {
        var targets = ((InitTargetsEvent)@event).Targets;
        // The first PartTarget found acts as a template. Each target that is neither time nor turn
        // gets a clone under the template's parent, named by its numeric target type, and the
        // template is destroyed after the loop.
        var partsContainer = Body.GetComponentInChildren<PartTarget>().gameObject;
        foreach (var target in targets)
        {
            switch (target.Type)
            {
                case TargetType.Time:
                    _targetLabelkey = "targetTime";
                    // Translate runs right after the key changes so TargetLabel shows the new
                    // target name.
                    Translate();
                    Labels["TargetValue"].text = target.Value.ToString();
                    // Time targets update the label through UpdateTimeView on every input update
                    // rather than through an event.
                    _updateTimeLeft = UpdateTimeView;
                    break;

                case TargetType.Turn:
                    _targetLabelkey = "targetTurn";
                    Translate();
                    Labels["TargetValue"].text = target.Value.ToString();
                    // Turn targets follow the remaining moves through
                    // PlayerMovesCountChangedEvent.
                    EventsBus.AddEventListener(typeof(PlayerMovesCountChangedEvent), OnChangeMove);
                    break;
                    
                default:
                    var part = NGUITools.AddChild(partsContainer.transform.parent.gameObject, partsContainer).GetComponent<PartTarget>();
                    part.name = ((int)target.Type).ToString();
                    part.Init(target);
                    break;
            }
        }
        
        NGUITools.Destroy(partsContainer);
    }

    /// <summary>
    /// A won level keeps its result and opens the next one, unless a lock closes its sector, before
    /// the win popup; a lost one offers the last chance.
    /// </summary>
    private void OnLevelFinished(IEvent @event)
    {
        if (GameplaySettings.CurrentLevelResult.GameStatus != GameState.Win)
        {
            Manager.ShowWidget<PopupLastChance>();
            return;
        }
        var finished = (LevelFinishedEvent)@event;
        var level = GameplaySettings.Level;
        var isBonus = GameMapMetaManager.Instance.LevelIsBonus(level);
        GameDbController.Instance.UpdateLevelInfo(new LevelInfo(level, finished.Score, finished.Stars, false, isBonus));
        // The next level gets an empty record only if it has none, so its stored score and stars
        // are not overwritten. Bonus levels and the last level open nothing.
        if (!isBonus && level != GameMapMetaManager.Instance.LastLevel && GameMapMetaManager.Instance.GetLockMeta(level) == null && GameDbController.Instance.GetLevelInfo(level + 1) == null)
        {
            GameDbController.Instance.UpdateLevelInfo(new LevelInfo(level + 1, 0, 0));
        }
        // Rating prompts start after a non-bonus win at level 15 or later.
        if (!isBonus && level >= RatingABTest.StartedLevel)
        {
            RatingABTest.IsStarted = true;
        }
        Manager.ShowWidget<PopupWin>();
        LevelAwardMeta award;
        if (GameMapMetaManager.Instance.Meta.Awards.TryGetValue(level, out award))
        {
            // Three or more stars pick Star3Count, exactly two pick Star2Count, and anything else,
            // including zero, picks Star1Count. For example, 2 stars with counts 1/2/3 grant 2.
            var count = finished.Stars >= 3 ? award.Star3Count : finished.Stars == 2 ? award.Star2Count : award.Star1Count;
            AwardsService.ApplyAwardWithDialog(new AwardMeta(award.Id, count), true, "awardsPopupName");
        }
    }

    private void OnWrongTimeModeEnabledEvent(IEvent @event)
    {
        var e = (@event as WrongTimeModeEnabledEvent);
        if (e.IsEnabled)
        {
            // When enabled, the label turns red over 0.3 s and its scale ping-pongs toward 2x.
            // When disabled, it turns white and scales back to normal once over 0.1 s.
            UITweener.Begin<TweenColor>(Labels["TargetValue"].gameObject, 0.3f).to = Color.red;
            var tweenItem = TweenManager.TweenScaleStart(Labels["TargetValue"].gameObject, UITweener.Method.Linear, 0.3f, new Vector3(2, 2, 1));
            tweenItem.style = UITweener.Style.PingPong;
        }
        else
        {
            UITweener.Begin<TweenColor>(Labels["TargetValue"].gameObject, 0.3f).to = Color.white;
            var tweenItem = TweenManager.TweenScaleStart(Labels["TargetValue"].gameObject, UITweener.Method.Linear, 0.1f, Vector3.one);
            tweenItem.style = UITweener.Style.Once;
        }
    }

    private void UpdateTimeView()
    {
        // _timeLimit only grows while the window is shown. It keeps the largest of the level
        // limit, its previous value and the time left, so added time keeps the ratio at or below
        // 1. E.g. limit 60, time raised to 75 → 75; at 30 s left fill is 1 - 30/75 = 0.6.
        _timeLimit = Mathf.Max(AppModel.LevelModel.ViewTimeLeft, Mathf.Max(_timeLimit, AppModel.LevelModel.Metadata.TimeLimit));
        // Rounding up shows a fraction of a second as a whole one; for example, 0.2 s left
        // displays 1.
        var timeLabel = Mathf.Ceil(AppModel.LevelModel.ViewTimeLeft);
        Labels["TargetValue"].text = timeLabel.ToString();
        _timeProgress.fillAmount = 1 - Mathf.Clamp(AppModel.LevelModel.ViewTimeLeft / _timeLimit, 0f, 1f);
    }

    public override void OnBackAction()
    {
        base.OnBackAction();
        // The back action opens the pause popup, the same as the Pause button.
        Manager.ShowWidget<PopupPause>();
    }
}
