using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions added from any thread on the main thread, in the order they were added, from
/// Update. Created on first Instance access as a GameObject that survives scene loads.
/// </summary>
public class ActionQueue : MonoBehaviour
{
    private static ActionQueue _instance;

    public static ActionQueue Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("ActionQueue").AddComponent<ActionQueue>();
            }

            return _instance;
        }
    }

    private readonly Queue<Action> _actions = new Queue<Action>();

    public void AddAction(Action action)
    {
        lock (_actions)
        {
            _actions.Enqueue(action);
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        while (true)
        {
            Action action;
            lock (_actions)
            {
                if (_actions.Count == 0)
                {
                    return;
                }
                action = _actions.Dequeue();
            }
            action();
        }
    }
}
