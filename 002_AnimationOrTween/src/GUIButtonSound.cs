/*
 * Plays the shared button-click sound whenever this object receives a click event.
 */
using UnityEngine;

public class GUIButtonSound : MonoBehaviour {

	void OnClick() {
		GUISoundManager.PlayButtonClickEffect();
	}
}
