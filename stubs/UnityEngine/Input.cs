// Stand-in for Unity's Input with Touch, TouchPhase and KeyCode: no device; the host and the tests
// inject touches and keys, which the next frame of Engine.Step sees (and only that frame). The
// mouse follows the first touch, as Unity does on a touch screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319,
		Mouse0 = 323
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		private static readonly List<KeyValuePair<int, Touch>> InjectedTouches = new List<KeyValuePair<int, Touch>>();
		private static readonly List<KeyValuePair<int, KeyCode>> InjectedKeys = new List<KeyValuePair<int, KeyCode>>();
		private static Vector3 _mousePosition;

		/// <summary>Injects a touch for the next frame; a swipe is a Began, Moved… and Ended touch over frames.</summary>
		public static void InjectTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			var previous = touches.Where(t => t.fingerId == fingerId).Select(t => (Vector2?)t.position).FirstOrDefault();
			Forget();
			InjectedTouches.Add(new KeyValuePair<int, Touch>(Time.frameCount + 1, new Touch
			{
				fingerId = fingerId, position = position, phase = phase, tapCount = 1, deltaTime = Time.fixedFrameTime,
				deltaPosition = previous.HasValue ? position - previous.Value : Vector2.zero
			}));
		}

		/// <summary>Injects a key press (down and up) for the next frame.</summary>
		public static void InjectKey(KeyCode key)
		{
			Forget();
			InjectedKeys.Add(new KeyValuePair<int, KeyCode>(Time.frameCount + 1, key));
		}

		/// <summary>Forgets what was injected, for a fresh start of the engine.</summary>
		internal static void Reset()
		{
			InjectedTouches.Clear();
			InjectedKeys.Clear();
		}

		private static void Forget()
		{
			InjectedTouches.RemoveAll(p => p.Key < Time.frameCount || p.Key > Time.frameCount + 1);
			InjectedKeys.RemoveAll(p => p.Key < Time.frameCount || p.Key > Time.frameCount + 1);
		}

		public static Touch[] touches
		{
			get { return InjectedTouches.Where(p => p.Key == Time.frameCount).Select(p => p.Value).ToArray(); }
		}

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return InjectedKeys.Any(p => p.Key == Time.frameCount && p.Value == key);
		}

		public static Vector3 mousePosition
		{
			get
			{
				var t = touches;
				if (t.Length > 0)
					_mousePosition = t[0].position;
				return _mousePosition;
			}
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && touches.Take(1).Any(t => t.phase == TouchPhase.Began);
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && touches.Take(1).Any(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && touches.Take(1).Any(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
		}
	}
}
