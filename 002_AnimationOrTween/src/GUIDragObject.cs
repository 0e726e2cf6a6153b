using System;
using UnityEngine;

/// <summary>
/// Moves its target (by default its parent, the scroll content) with the drag along the axes of
/// Scale; OnDragStop is raised when the press ends. GUIDragView or NGUI's messages feed it.
/// </summary>
public class GUIDragObject : MonoBehaviour
{
    public Transform Target;
    public Vector3 Scale = new Vector3(1, 0, 0);

    public event Action OnDragStop;

    private bool _isPressed;

    public void OnPress(bool pressed)
    {
        if (!enabled || _isPressed == pressed)
        {
            return;
        }
        _isPressed = pressed;
        if (!pressed && OnDragStop != null)
        {
            OnDragStop();
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (!enabled)
        {
            return;
        }
        Transform target = Target ?? transform.parent;
        SpringPanel spring = target.GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.enabled = false;
        }
        target.localPosition += new Vector3(delta.x * Scale.x, delta.y * Scale.y, 0);
    }
}
