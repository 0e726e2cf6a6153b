using UnityEngine;

/// <summary>
/// Maps board indexes to points of the field view and back. A cell is one unit wide; the field of
/// fieldDimensions cells is centred on the field view, row 0 on top. The field view stands at the
/// world's origin, so its points are world points too.
/// </summary>
public static class GameFieldHelper
{
	/// <summary>
	/// dx and dy shift the point in cells: -0.5, -0.5 is the cell's top left corner.
	/// </summary>
	public static Vector3 IndexToWorld(this Index2D index, Vector2 fieldDimensions, float dx = 0f, float dy = 0f)
	{
		return new Vector3(index.x + 0.5f + dx - fieldDimensions.x * 0.5f, fieldDimensions.y * 0.5f - index.y - 0.5f - dy, 0f);
	}

	public static Index2D WorldToIndex(Vector3 point, Vector2 fieldDimensions)
	{
		return new Index2D(Mathf.FloorToInt(point.x + fieldDimensions.x * 0.5f), Mathf.FloorToInt(fieldDimensions.y * 0.5f - point.y));
	}
}
