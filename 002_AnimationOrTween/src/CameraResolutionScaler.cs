/*
 * Sets the tk2d camera zoom from the GUI resolution index. It then divides the zoom by how far the
 * field's larger side exceeds the default 9 cells, and finally rescales the camera's y position by
 * the resulting zoom.
 */
using System.Linq;
using UnityEngine;

public class CameraResolutionScaler : MonoBehaviour {
	private const float HalfCell = 0.5f;

	private void Awake() {
		var camera = GetComponent<tk2dCamera>();
		Debug.Log("GUIResolution.ResolutionIndex = " + GUIResolution.ResolutionIndex);

		switch(GUIResolution.ResolutionIndex) {
			case 0:
				camera.ZoomFactor = 1.0f;
				transform.position -= new Vector3(0, HalfCell);
				break;
			case 1:
				camera.ZoomFactor = 0.8f;
				break;
			case 2:
				camera.ZoomFactor = 1.0f;
				break;
			case 3:
				camera.ZoomFactor = 1.0f;
				break;
			case 4:
				camera.ZoomFactor = 1.0f;
				break;
		}

		Index2D fieldSize = AppModel.LevelModel.Metadata.GetActualFieldDimensions();
		int maxFieldSize = Mathf.Max(fieldSize.x, fieldSize.y);
		int defMaxFieldSize = Mathf.Max(9, 9);
        // Smaller fields get an extra half cell of margin. Example: a 7x7 field gives max 7.5 and
        // deltaZoom 7.5/9 ≈ 0.833, so zoom 1.0 becomes 1.2. A 10-cell side gives 10/9, so the zoom
        // becomes 0.9.
        float max = maxFieldSize + (maxFieldSize < defMaxFieldSize ? HalfCell : 0);
		float deltaZoom = max / defMaxFieldSize;

		camera.ZoomFactor /= deltaZoom;

        Vector3 cameraPosition = camera.transform.position;
        camera.transform.position = new Vector3(cameraPosition.x, cameraPosition.y / camera.ZoomFactor, cameraPosition.z);
	}
}
