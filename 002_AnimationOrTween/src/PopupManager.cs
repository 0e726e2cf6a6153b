/*
 * Keeps shown popups in an ordered list and gives each a panel depth of ten times its position. It
 * counts pause requests, so the game stays paused while a pausing popup is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PopupManager
{
  public static event Action<string> HideAction;

  private const int DepthStep = 10;
  private static List<GameObject> _children = null;
  private static int _pauseCounter;

  public static void Add(GameObject popup, bool withPause = true)
  {
    if (_children == null)
    {
      _children = new List<GameObject>();
    }
    if (_children.Contains(popup))
    {
      return;
    }
    if (withPause)
    {
      _pauseCounter++;
      PauseController.Paused = true;
    }
    _children.Add(popup);
    // Positions start at 1, so the third popup gets depth 30; a popup already listed is ignored
    // and adds no pause.
    SetDepth(popup, _children.Count);
  }

  public static void Remove(GameObject popup, bool withUnpause = true)
  {
    if (_children == null || !_children.Contains(popup))
    {
      return;
    }
    bool inc = false;
    // Popups after the removed one shift down a slot: with A, B and C at 10, 20 and 30, removing B
    // sets B to 0 and C to 20.
    for (int index = 0; index < _children.Count; index++)
    {
      if (inc)
      {
        SetDepth(_children[index], index);
      }
      else if (_children[index] == popup)
      {
        inc = true;
        SetDepth(_children[index], 0);
      }
    }
    _children.Remove(popup);
    if (HideAction != null)
    {
      HideAction(popup.name);
    }
    if (withUnpause)
    {
      _pauseCounter--;
      // Unpausing also happens once no popups remain, even if the counter is still above zero.
      if (_pauseCounter <= 0 || _children.Count == 0)
      {
        PauseController.Paused = false;
      }
    }
  }

  private static void SetDepth(GameObject popup, int index)
  {
    int pos = DepthStep * index;
    UIPanel panel = popup.GetComponent<UIPanel>();
    // A popup whose body went with the last scene has no depth left to set.
    if (panel == null)
    {
      return;
    }
    UIPanel[] children = popup.GetComponentsInChildren<UIPanel>();
    panel.depth = pos;
    foreach (UIPanel child in children)
    {
      if (child == panel)
      {
        continue;
      }
      // Nested panels keep their offset below ten, so a child at 23 becomes 13 when its popup
      // moves to depth 10.
      child.depth = child.depth % DepthStep + pos;
    }
  }
}
