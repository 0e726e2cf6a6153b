/*
 * Scales this object uniformly so its renderer bounds cover the whole camera view, taking the
 * larger of the width and height ratios.
 */
using UnityEngine;

public class ScaleToFit : MonoBehaviour 
{
	public Camera Camera;
	private void Awake() 
	{
		var min = Camera.ScreenToWorldPoint(Vector3.zero);
		var max = Camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		var tkCamera = Camera.GetComponent<tk2dCamera>();
		// A tk2dCamera zoom shrinks the factor; ZoomFactor 2 halves it.
		var scale = tkCamera == null ? 1 : 1f / tkCamera.ZoomFactor;
		var width = max.x - min.x;
		var height = max.y - min.y;
		 
		var img = renderer;
		var imgWidth = img.bounds.size.x;
		var height1 = img.bounds.size.y;
		 
		var factorX = scale * width / imgWidth;
		var factorY = scale * height / height1;
		 
var factor = Mathf.Max(factorX, factorY);

transform.localScale = new Vector3(factor, factor, 1);
	}
}
