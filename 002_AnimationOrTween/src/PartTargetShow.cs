using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One target of the level in the goals, task, last chance and fail popups. The parts are named by
/// index: part "1" shows the level's second target, and parts past the last target are hidden.
/// </summary>
public class PartTargetShow : AdvancedBehaviour
{
    [SerializeField] private UISprite _icon;
    [SerializeField] private UILabel _count;

    public void Show()
    {
        var targets = LevelTargets();
        var index = int.Parse(name);
        gameObject.SetActive(index < targets.Count);
        if (index >= targets.Count)
        {
            return;
        }
        _icon.spriteName = targets[index].Type.ToString();
        _count.text = targets[index].Value.ToString();
    }

    /// <summary>
    /// What is left of the targets of the level being played, or, before it starts, the targets
    /// AppModel.LevelModel begins with.
    /// </summary>
    private static List<Target> LevelTargets()
    {
        var level = FindObjectOfType<LevelController>();
        if (level != null && level.LevelModel == AppModel.LevelModel)
        {
            return ((GameStateController)level.GameStateController).Targets;
        }
        var state = new GameStateController(AppModel.LevelModel, new LevelStats(), new ScoreActionsHub());
        state.Destroy();
        return state.Targets;
    }
}
