using UnityEngine;

/// <summary>
/// Скрипт для оффа и онфа звуков при свертывании игры (если при этом происходит Pause)
/// </summary>
public class PauseOnSuspend : MonoBehaviour
{
    // Use this for initialization
    void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void OnApplicationPause(bool pauseStatus)
	{// Если приостановили игру
		// Reacts only to going to the background; skips the popup if the game is already paused or
		// a tutorial is showing.
		if(pauseStatus && !PauseController.Paused && !TutorManager.Instance.IsTutorShow)
		{
			WindowManager.Instance.ShowWidget<PopupPause>();
		}
	}
}
