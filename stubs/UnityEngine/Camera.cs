// Stand-in for Unity's Camera: no drawing; a plain orthographic mapping between world points and
// screen pixels (Screen.width x Screen.height), the camera looking along +z without rotation.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		/// <summary>Half the height of the view in world units.</summary>
		public float orthographicSize = 1f;

		public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var p = transform.position;
			return new Vector3(p.x + (v.x * 2f - 1f) * orthographicSize * aspect, p.y + (v.y * 2f - 1f) * orthographicSize, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			var p = transform.position;
			return new Vector3(((w.x - p.x) / (orthographicSize * aspect) + 1f) * 0.5f, ((w.y - p.y) / orthographicSize + 1f) * 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
