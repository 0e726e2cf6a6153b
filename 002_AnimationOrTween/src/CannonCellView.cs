using System;
using UnityEngine;

/// <summary>
/// A cannon on its cell: it turns and shoots a jelly to a cell of the board.
/// </summary>
public class CannonCellView : BaseCellView
{
	/// <summary>
	/// The jelly flies from the cannon to target (a point of the field) and is handed to onStriked
	/// where it lands. A star jelly spins on its way.
	/// </summary>
	public void StrikeJelly(BaseCellView jelly, Vector3 target, Action<BaseCellView> onStriked, bool isStar)
	{
		var field = transform.parent.parent;
		new RotateTween().Start(gameObject, FieldSettings.CannonRotationSpeed, new Vector3(0f, 0f, FieldSettings.CannonShellRotationAngle), GameTweenManager.Instance.LinearCurve);
		jelly.transform.parent = field;
		jelly.transform.localPosition = field.InverseTransformPoint(transform.position);
		jelly.gameObject.SetActive(true);
		if (isStar)
			new RotateTween().Start(jelly.gameObject, FieldSettings.CannonStrikeTimeout, new Vector3(0f, 0f, FieldSettings.CannonShellRotationAngle), GameTweenManager.Instance.LinearCurve);
		var time = FieldSettings.CannonBaseStrikeTime * Vector3.Distance(jelly.transform.localPosition, target);
		new MoveTween().Start(jelly.gameObject, FieldSettings.CannonStrikeTimeout, time, target, GameTweenManager.Instance.LinearCurve, go => onStriked(jelly));
	}
}
