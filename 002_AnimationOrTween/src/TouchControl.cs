/*
 * Routes touch input on the candy field through a swappable state object and runs per-frame
 * callbacks for whichever tutorial screen registered last. Callers ask Processing for the touched
 * cell. It returns the (-100, -100) index when the game is paused, nothing is touched or the field
 * view is busy, and otherwise defers to the current state. The State setter swaps in a fresh state
 * object, and Start puts the Default one in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TouchControl : MonoBehaviour
{
    public delegate bool BoosterControl(Index2D index);

    public enum StateType
    {
        Default = 0,
        Tutor = 1,
        TutorBooster = 2
    }

    private static TouchControl _instance;
    private ITouchControlState _state;
    private CandyFieldView _fieldView;
    private List<Action> _subscribers;

    public static TouchControl Instance
    {
        // Created on first access by adding the component to the WindowManager's GameObject;
        // OnDestroy clears the reference, so the next access makes a new one.
        get { return _instance ?? (_instance = FindObjectOfType<WindowManager>().gameObject.AddComponent<TouchControl>()); }
    }

    private void Start()
    {
        _fieldView = FindObjectOfType<CandyFieldView>();
        State = StateType.Default;
    }

    private void Update()
    {
        // Only the most recently added subscriber runs each frame, so a newly shown tutorial
        // screen takes over from the one below it.
        if (Subscribers.Count == 0)
            return;
        Subscribers[Subscribers.Count-1].Invoke();
    }

    public Index2D Processing(TouchContolType type)
    {
        if (PauseController.Paused || InputUtils.Touches().Length == 0 || _fieldView.HasActiveWork)
            return new Index2D(-100, -100);
        return _state.Processing(type);
    }

    public bool ContainsItem(Index2D index)
    {
        // Needs both the index to be on the field and a non-null view there; tutorial screens
        // check every Processing result with this before acting on it.
        return _fieldView.CandyViews.Contains(index) && _fieldView.CandyViews.GetItem(index) != null;
    }

    public bool ContainsIndex(Index2D index)
    {
        return _fieldView.CandyViews.Contains(index);
    }

    private void OnDestroy()
    {
        _instance = null;
    }
    
    public StateType State
    {
        set
        {
            // Each assignment builds a new state object, so any touch progress held by the old
            // state is dropped.
            switch (value)
            {
                case StateType.Default:
                    _state = new DefaultTouchControl();
                    break;
                case StateType.Tutor:
                    _state = new TutorDefaultTouchControl();
                    break;
                case StateType.TutorBooster:
                    _state = new TutorBoosterTouchControl();
                    break;
            }

        }
    }

    public List<Action> Subscribers
    {
        get { return _subscribers ?? (_subscribers = new List<Action>()); }
        set
        {
            if (_subscribers == null)
                _subscribers = new List<Action>();
            _subscribers = value;
        }
    }
}
