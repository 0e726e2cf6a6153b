// Stand-in for NGUI's UIPanel: the depth and alpha of a group of widgets and its clip region
// (centre and size in baseClipRegion, moved by clipOffset); nothing is drawn or clipped.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public Vector4 baseClipRegion;
	public Vector2 clipSoftness;
	public Vector2 clipOffset;
	private float _alpha = 1f;

	public override float alpha
	{
		get { return _alpha; }
		set { _alpha = Mathf.Clamp01(value); }
	}

	/// <summary>The clip region's corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			float x0 = clipOffset.x + baseClipRegion.x - 0.5f * baseClipRegion.z;
			float y0 = clipOffset.y + baseClipRegion.y - 0.5f * baseClipRegion.w;
			float x1 = x0 + baseClipRegion.z;
			float y1 = y0 + baseClipRegion.w;
			var t = transform;
			return new[] { t.TransformPoint(new Vector3(x0, y0)), t.TransformPoint(new Vector3(x0, y1)), t.TransformPoint(new Vector3(x1, y1)), t.TransformPoint(new Vector3(x1, y0)) };
		}
	}
}
