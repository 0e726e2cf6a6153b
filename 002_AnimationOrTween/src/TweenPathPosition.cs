using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens the local position from "from" through the points of path in turn, the last point being
/// the end; each leg takes an equal share of the time.
/// </summary>
public class TweenPathPosition : UITweener
{
	public Vector3 from;
	public List<Vector3> path = new List<Vector3>();

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (path == null || path.Count == 0)
			return;
		var leg = Mathf.Min(Mathf.FloorToInt(factor * path.Count), path.Count - 1);
		var start = leg == 0 ? from : path[leg - 1];
		transform.localPosition = Vector3.Lerp(start, path[leg], factor * path.Count - leg);
	}
}
