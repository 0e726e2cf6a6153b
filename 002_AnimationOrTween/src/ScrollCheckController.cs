/*
 * Keeps the page-indicator points in step with the scroll index. When the Points array is empty at
 * Start, it is filled from ScrollPoint children.
 */
using UnityEngine;

public class ScrollCheckController : MonoBehaviour
{
    [SerializeField] private ScrollController _controller;
    private UIGrid _grid;
    
    [HideInInspector] public ScrollPoint[] Points;


    private void Awake()
    {
        _grid = GetComponent<UIGrid>();
    }

    private void Start()
    {
        if (Points.Length == 0)
        {
            Points = GetComponentsInChildren<ScrollPoint>();
        }
    }

    /// <summary>
    /// Each point decides for itself whether it matches the index.
    /// </summary>
    public void UpdateView(int index)
    {
        if (Points == null)
            return;
        foreach (var point in Points)
        {
            point.Activation(index);
        }
    }
}
