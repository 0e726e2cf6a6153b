global using briveRaUtils;

using System.Collections.Generic;
using UnityEngine;

namespace briveRaUtils
{
	/// <summary>
	/// Touch input helpers. A swipe's direction is what a move carries to the board.
	/// </summary>
	public static class InputUtils
	{
		public enum TouchDirection
		{
			None,
			Top,
			Right,
			Bottom,
			Left
		}

		/// <summary>
		/// A touch of this frame with where its finger went down, in screen pixels.
		/// </summary>
		public struct TouchInfo
		{
			public TouchPhase Phase;
			public Vector2 Position;
			public Vector2 StartPosition;
			/// <summary>
			/// Pixels from the start position.
			/// </summary>
			public float Distance;
			/// <summary>
			/// The main axis of the way from the start position; screen up is Top.
			/// </summary>
			public TouchDirection Direction;
		}

		private static readonly Dictionary<int, Vector2> StartPositions = new Dictionary<int, Vector2>();

		public static TouchInfo[] Touches()
		{
			var touches = Input.touches;
			var result = new TouchInfo[touches.Length];
			for (var i = 0; i < touches.Length; i++)
			{
				var touch = touches[i];
				Vector2 start;
				if (touch.phase == TouchPhase.Began || !StartPositions.TryGetValue(touch.fingerId, out start))
					start = StartPositions[touch.fingerId] = touch.position;
				var delta = touch.position - start;
				result[i] = new TouchInfo
				{
					Phase = touch.phase,
					Position = touch.position,
					StartPosition = start,
					Distance = delta.magnitude,
					Direction = delta == Vector2.zero ? TouchDirection.None
						: Mathf.Abs(delta.x) > Mathf.Abs(delta.y) ? (delta.x > 0 ? TouchDirection.Right : TouchDirection.Left)
						: (delta.y > 0 ? TouchDirection.Top : TouchDirection.Bottom)
				};
			}
			return result;
		}
	}
}
