// Stand-in for NGUI's layout helpers: UIGrid (lays its children out in cells), UIAnchor (puts its
// object at a point of the screen), UIScrollView, UICenterOnChild (springs its panel to the child
// nearest the panel's centre) and SpringPanel (moves a panel to a point over frames). Nothing is
// drawn; widgets have no drawn bounds.
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	private void Start()
	{
		Reposition();
	}

	/// <summary>Puts the children in rows (or columns) of cells, in their order, from the grid's origin downwards.</summary>
	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in transform)
		{
			if (hideInactive && !t.gameObject.activeSelf)
				continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center
	}

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
	public bool runOnlyOnce = true;

	private void Update()
	{
		var cam = uiCamera;
		if (cam == null)
		{
			var ui = FindObjectOfType<UICamera>();
			cam = ui != null ? ui.camera : null;
		}
		if (cam == null)
			return;
		var s = side.ToString();
		var v = new Vector3(s.EndsWith("Left") ? 0f : s.EndsWith("Right") ? 1f : 0.5f,
			s.StartsWith("Bottom") ? 0f : s.StartsWith("Top") ? 1f : 0.5f);
		var p = cam.ViewportToWorldPoint(v + (Vector3)relativeOffset);
		transform.position = new Vector3(p.x, p.y, transform.position.z);
		if (runOnlyOnce)
			enabled = false;
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>True while a press that started on the view is held.</summary>
	public bool isDragging { get; private set; }

	/// <summary>Where the content stands between its ends (0 to 1 on each axis), as last set.</summary>
	public Vector2 dragAmount { get; private set; }

	public void OnPress(bool pressed)
	{
		isDragging = pressed;
	}

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		dragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
	}

	/// <summary>No scroll bars are drawn.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	/// <summary>Springs the enclosing panel so that the active child nearest its centre comes to the centre.</summary>
	public void Recenter()
	{
		var panel = GetComponentInParent<UIPanel>();
		if (panel == null)
			return;
		var corners = panel.worldCorners;
		var center = (corners[2] + corners[0]) * 0.5f;
		var nearest = transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy)
			.OrderBy(t => (t.position - center).sqrMagnitude).FirstOrDefault();
		if (nearest == null)
			return;
		var panelTrans = panel.transform;
		var offset = panelTrans.InverseTransformPoint(nearest.position) - panelTrans.InverseTransformPoint(center);
		offset.z = 0f;
		SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - offset, springStrength);
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	/// <summary>Starts (or retargets) the spring of the object towards a local position.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	private void Update()
	{
		var t = transform;
		var before = t.localPosition;
		var after = Vector3.Lerp(before, target, SpringLerp(strength, Time.unscaledDeltaTime));
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;
		var panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.clipOffset -= (Vector2)(after - before);
	}

	private static float SpringLerp(float strength, float deltaTime)
	{
		int ms = Mathf.RoundToInt(Mathf.Min(deltaTime, 1f) * 1000f);
		float step = 0.001f * strength, cumulative = 0f;
		for (int i = 0; i < ms; ++i)
			cumulative = Mathf.Lerp(cumulative, 1f, step);
		return cumulative;
	}
}
