// Stand-in for NGUI's UIButton, UIToggle and UICamera. No input is ray-cast: the host or a test
// clicks a widget by calling OnClick (or sending the OnClick message), as NGUI's UICamera does
// when a touch lands on the widget's collider.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick list is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>As in NGUI, a button takes clicks while it is enabled and its collider is.</summary>
	public bool isEnabled
	{
		get
		{
			var col = collider;
			return enabled && col != null && col.enabled;
		}
		set
		{
			var col = collider;
			if (col != null)
				col.enabled = value;
		}
	}

	public void OnClick()
	{
		if (current != null || !isEnabled)
			return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose onChange list is running.</summary>
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] private bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value)
				return;
			mIsActive = value;
			var before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	/// <summary>A click flips the toggle, as in NGUI.</summary>
	public void OnClick()
	{
		if (enabled)
			value = !value;
	}
}

/// <summary>Marks the camera that the NGUI widgets are seen through.</summary>
public class UICamera : MonoBehaviour
{
}
