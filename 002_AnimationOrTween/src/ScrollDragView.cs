using UnityEngine;

/// <summary>
/// Takes touches and passes them to the ScrollDragTarget.
/// </summary>
public class ScrollDragView : MonoBehaviour
{
	[SerializeField]
	private ScrollDragTarget _target;
	
	/// <summary>
	/// No null check here, so _target must be assigned in the inspector or presses throw.
	/// </summary>
	private void OnPress (bool pressed) { _target.OnPress (pressed); }
	/// <summary>
	/// Only the fact of dragging is passed on; the delta is dropped.
	/// </summary>
	private void OnDrag(Vector2 delta) { _target.OnDrag (); }

}
