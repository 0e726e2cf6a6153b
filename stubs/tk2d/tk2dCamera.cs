// Stand-in for 2D Toolkit's tk2dCamera: it sets the zoom of the Unity camera on its object; a
// zoom factor of 2 halves the world height that the camera sees.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	private float _zoomFactor = 1f;

	public float ZoomFactor
	{
		get { return _zoomFactor; }
		set
		{
			var cam = camera;
			if (cam != null && value > 0f)
				cam.orthographicSize = cam.orthographicSize * _zoomFactor / value;
			_zoomFactor = value;
		}
	}
}
