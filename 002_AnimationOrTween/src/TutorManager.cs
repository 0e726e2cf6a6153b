/*
 * Runs a level's tutorial as a sequence of steps read from TutorXMLReader, showing one popup at a
 * time and recording completion in an app flag. Show clones the current step's data and opens the
 * widget class named Tutor_<level>_<step> if it is a TutorMessage subclass, or the plain
 * TutorMessage otherwise. Hide advances the step. From the first Hide until the last step, Show
 * also listens for StartNextTutorEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Reflection;

public class TutorManager
{
    private static TutorManager _instance;
    private int _step;
    private Type _currentTutorType;
    private string _currentTutorId;
    private readonly List<Type> _tutorClasses;
    private bool _isActiveAction;

    private TutorManager()
    {
        var myBaseType = typeof (TutorMessage);

        // Collects every subclass of TutorMessage in its assembly once, so that Show and Hide can
        // test whether a step has its own widget class.
        _tutorClasses = Assembly.GetAssembly(myBaseType).GetTypes()
                .Where(xType => xType.IsSubclassOf(myBaseType)).ToList();
    }

    public static TutorManager Instance
    {
        get { return _instance ?? (_instance = new TutorManager()); }
    }

    public static bool IsTutorialFinished(int level)
    {
        return GameDbController.Instance.IsAppFlagSet("Tutor" + level);
    }

    public TutorStep Data { get; private set; }
    public bool IsTutorPopupShow { get; private set; }
    public bool IsTutorShow { get; private set; }

    public void Show(IEvent @event = null)
    {
        // An event opens the next step only when its IsActiveAction matches the flag left by the
        // previous step. For example, after a step with no candies the flag is true, so the
        // StartNextTutorEvent(true) published by TutorMessage.Close opens the next step.
        if (@event != null && _isActiveAction != ((StartNextTutorEvent)@event).IsActiveAction)
            return;
        if (IsTutorPopupShow || !TutorXMLReader.Instance.Data.ContainsKey(GameplaySettings.Level) || IsTutorialFinished(GameplaySettings.Level))
            return;
        if (_step == 0)
            LockButton(false);
        IsTutorShow = IsTutorPopupShow = true;
        // Cloned so that screens which add cells to Data.Candies do not change the reader's stored
        // step.
        Data = TutorXMLReader.Instance.Data[GameplaySettings.Level].Steps[_step].Clone();
        _currentTutorId = "Tutor_" + GameplaySettings.Level + "_" + (_step + 1);
        // For example, level 13 with _step 1 gives "Tutor_13_2".
        _currentTutorType = Type.GetType(_currentTutorId);
        _isActiveAction = Data.Candies.Count <= 0;
        if (Data.RandomSeed >= 0)
            UnityEngine.Random.seed = Data.RandomSeed;
        Statistic.TutorialStarted(_currentTutorId);
        if (_tutorClasses.Contains(_currentTutorType))
        {
            WindowManager.Instance.ShowWidget(_currentTutorType);
            return;
        }
        WindowManager.Instance.ShowWidget<TutorMessage>();
    }

    public void Hide()
    {
        if (!IsTutorPopupShow)
            return;
        
        Statistic.TutorialFinished(_currentTutorId);
        
        if (_tutorClasses.Contains(_currentTutorType))
        {
            WindowManager.Instance.HideWidget(_currentTutorType);
        }
        else
        {
            WindowManager.Instance.HideWidget<TutorMessage>();
        }

        if (_step == 0)
            EventsBus.AddEventListener(typeof(StartNextTutorEvent), Show);
        
        ++_step;
        IsTutorPopupShow = false;
        // Example with two steps: the first Hide moves _step to 1 and returns; the second reaches
        // 2, re-enables the buttons and marks the level done.
        if (_step != TutorXMLReader.Instance.Data[GameplaySettings.Level].Steps.Count)
        {
            return;
        }
        _step = 0;
        EventsBus.RemoveEventListener(Show);
        LockButton(true);

        IsTutorShow = false;
        if (!Debug.isDebugBuild)
            GameDbController.Instance.SetAppFlag("Tutor" + GameplaySettings.Level, true);
    }

    public static void LockButton(bool enabled)
    {
        var boosters = GameObject.Find("WindowGame").GetComponentsInChildren<BoxCollider>();
        foreach (var b in boosters)
        {
            b.enabled = enabled;
        }
    }
}
