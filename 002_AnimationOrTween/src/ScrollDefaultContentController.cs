/*
 * Centres one child of this container inside the enclosing UIPanel by springing the container
 * toward a computed position. Start collects the children and subscribes to each child's drag-stop
 * event. When a drag stops, the container either springs back to the current target or asks
 * ScrollController to step one page. The subscriptions are removed again in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;


public class ScrollDefaultContentController : MonoBehaviour
{
    /// <summary>
    /// Horizontal distance, in container local units, that a drag must move the content away from
    /// its target before the page changes.
    /// </summary>
    private const float SwitchingDistance = 150f;
	
	private ScrollController _controller;
	private List<Transform> _content;
	private UIPanel _panel;
	private Vector3 _centerObjectPosition;
	private int _count;
    
    protected Transform Container;
    protected bool IsHide;

    protected virtual void Start()
	{
		Container = transform;
		_controller = GetComponentInParent<ScrollController>();
		_panel = GetComponentInParent<UIPanel>();
		
		_content = new List<Transform>();
		_count = Container.childCount;
		for (int i = 0; i < _count; i++)
		{
			Transform child = Container.GetChild(i);
			_content.Add(child);
			
			child.GetComponent<GUIDragObject>().OnDragStop += FindCenterChild;
		}
	}
	
	protected virtual void OnDestroy()
	{
		if (_content == null)
			return;
		
		foreach (Transform child in _content)
		{
			child.GetComponent<GUIDragObject>().OnDragStop -= FindCenterChild;
		}		
	}
	
	public void UpdateView(int index)
	{
		if (Container == null)
		    return;

		// Subtracting the child's horizontal offset from the panel centre places that child at the
		// centre. The index must be a valid child index.
		_centerObjectPosition = Container.localPosition - LocalOffset(_content[index].position, PalelCenter());
		SpringPanel.Begin(Container.gameObject, _centerObjectPosition, 8f);
		
		HideInActive(index);
	}
	
	private void FindCenterChild()
	{
		// Only the x axis counts, because LocalOffset zeroes y and z.
		float distance = Mathf.Abs(_centerObjectPosition.x - Container.localPosition.x);
		if (distance < SwitchingDistance)
		{
			SpringPanel.Begin(Container.gameObject, _centerObjectPosition, 8f);
			return;
		}
		
		// If the target lies to the right of the content, the content was dragged left, so the
		// page steps forward (Next(true)), and the reverse steps back.
		_controller.Next(_centerObjectPosition.x > Container.localPosition.x);
	}
	
	private Vector3 PalelCenter()
	{
		Vector3[] corners = _panel.worldCorners;
		// Midpoint of two opposite corners of the panel's world rectangle.
		return (corners[2] + corners[0]) * 0.5f;
	}
	
	private Vector3 LocalOffset(Vector3 position, Vector3 panelCenter)
    {
        Vector3 offset = Container.InverseTransformPoint(position) - Container.InverseTransformPoint(panelCenter);
        offset.y = 0f;
        offset.z = 0f;
        return offset;
    }

	/// <summary>
	/// When IsHide is set, only the page and its direct neighbours stay active. For index 3 that is
	/// children 2, 3 and 4.
	/// </summary>
	protected void HideInActive(int index)
	{
		if (!IsHide)
			return;
		
		for (int i = 0; i < _count; i++)
		{
			_content[i].gameObject.SetActive(i == index || i == index - 1 || i == index + 1);
		}
	}

	public float Lenght(int index)
	{
		// Returns 0 before Start has collected the children.
		return _content == null ? 0f : _content[index].localPosition.x;
	}
}
