/*
 * Base component that runs queued actions once their conditions hold, and fires a one-time
 * level-loaded hook. Each LateUpdate first works through the queue. It then calls OnLevelLoaded
 * the first time LevelLoadedCondition returns true while no level is loading.
 */
using UnityEngine;
using System.Collections.Generic;


public abstract class AdvancedBehaviour : MonoBehaviour
{
    public bool LevelIsLoaded { get { return _levelIsLoaded; } }
    public delegate bool LoadCondition();    

    private bool _levelIsLoaded;

    private class LoadLevelAction
    {
        public readonly System.Action Action;
        public readonly LoadCondition Condition;
        public LoadLevelAction(System.Action action, LoadCondition condition)
        {
            Action = action;
            Condition = condition;
        }
    }
    List<LoadLevelAction> _loadActions;

    public void AddLoadAction(System.Action action, LoadCondition condition)
    {
        if (_loadActions == null)
            _loadActions = new List<LoadLevelAction>();
        _loadActions.Add(new LoadLevelAction(action, condition));
    }

    public void ClearLoadActions()
    {
        _loadActions = null;
    }

    public virtual void OnLevelLoaded()
    {
    }

    public virtual bool LevelLoadedCondition()
    {
        return true;
    }

    void ProcessLoadActions()
    {
        if (_loadActions == null)
            return;
        // The count taken before the loop caps this pass, so actions added by a running action
        // wait for the next frame. With [A, B], if A runs and adds C, A is removed and the count
        // drops to 1, so only B is checked.
        var count = _loadActions.Count;
        for (var i = 0; i < Mathf.Min(count, _loadActions.Count);)
        {
            if (_loadActions[i].Condition())
            {
                _loadActions[i].Action();
                // The action may have cleared the queue.
                if (_loadActions == null)
                    return;
                _loadActions.RemoveAt(i);
                --count;
            }
            else i++;
        }
        if (_loadActions.Count == 0)
            ClearLoadActions();
    }

    public void LateUpdate()
    {
        ProcessLoadActions();

        // _levelIsLoaded latches, so the hook runs once in the component's lifetime.
        if (_levelIsLoaded || !LevelLoadedCondition() || Application.isLoadingLevel)
            return;

        _levelIsLoaded = true;
        OnLevelLoaded();
    }
}
