using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the map camera up and down the islands, stacked from the first at the bottom: a finger's
/// drag scrolls it, kept within the map. The "coming soon" sign follows the top of the last
/// island on the UI.
/// </summary>
public class MapScroller
{
    private readonly Camera _mapCamera;
    private readonly Camera _uiCamera;
    private readonly List<Island> _islands;
    private readonly Transform _commingSoon;

    public MapScroller(Camera mapCamera, Camera uiCamera, List<Island> islands, Transform commingSoon)
    {
        _mapCamera = mapCamera;
        _uiCamera = uiCamera;
        _islands = islands;
        _commingSoon = commingSoon;
    }

    /// <summary>
    /// Refreshes the islands' levels and brings the level last played, or else the last open one,
    /// into the middle of the screen.
    /// </summary>
    public void Show()
    {
        foreach (Island island in _islands)
        {
            island.UpdateLevels();
        }
        int level = GameplaySettings.LastPlayedLevel > 0 ? GameplaySettings.LastPlayedLevel : GameDbController.Instance.GetLastUnlockedLevelIndex();
        Transform button = null;
        foreach (Island island in _islands)
        {
            button = button ?? island.transform.FindChild("Level" + level);
        }
        MoveTo(button != null ? button.position.y : _mapCamera.transform.position.y);
    }

    public void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Moved)
            {
                // The map follows the finger: the camera goes against the drag.
                MoveTo(_mapCamera.transform.position.y - touch.deltaPosition.y * _mapCamera.orthographicSize * 2 / Screen.height);
            }
        }
    }

    private void MoveTo(float y)
    {
        float bottom = _islands.Count > 0 ? _islands[0].transform.position.y : 0;
        Island last = _islands.Count > 0 ? _islands[_islands.Count - 1] : null;
        float top = last != null ? last.transform.position.y + last.Height : 0;
        float half = _mapCamera.orthographicSize;
        y = Mathf.Max(bottom + half, Mathf.Min(y, top - half));

        Vector3 position = _mapCamera.transform.position;
        _mapCamera.transform.position = new Vector3(position.x, y, position.z);
        Vector3 sign = _uiCamera.ViewportToWorldPoint(_mapCamera.WorldToViewportPoint(new Vector3(0, top, 0)));
        _commingSoon.position = new Vector3(_commingSoon.position.x, sign.y, _commingSoon.position.z);
    }
}
