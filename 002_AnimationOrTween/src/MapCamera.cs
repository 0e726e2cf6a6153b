using UnityEngine;

/// <summary>
/// Marks the camera that the map's islands are seen through; MapScroller moves it.
/// </summary>
public class MapCamera : MonoBehaviour
{
}
