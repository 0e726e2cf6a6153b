using System;
using UnityEngine;

public class GameNotificationsManager : MonoBehaviour
{
    public const string LastNotificationTimeKey = "LastLifesNotificationTimeKey";


    private void Start()
    {
        // Start and resume clear pending reminders so none fire while the game is open.
        GameNotificationService.ClearLocalNotifications();
    }


    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SetupLifesNotification();
        }
        else
        {
            GameNotificationService.ClearLocalNotifications();
        }
    }

    private void OnApplicationQuit()
    {
        SetupLifesNotification();
    }

    /// <summary>
    /// Full lives clears reminders. Otherwise a new one is scheduled only when no time is stored or
    /// the stored restore time has passed, so repeated pauses do not reschedule.
    /// </summary>
    private void SetupLifesNotification()
    {
        var lifesIsMax = PlayerLifes.Lifes >= PlayerLifes.LifesMax;
        if (lifesIsMax)
        {
            GameNotificationService.ClearLocalNotifications();
        }
        else if (!PlayerPrefs.HasKey(LastNotificationTimeKey) ||
                 DateTime.Parse(PlayerPrefs.GetString(LastNotificationTimeKey)) < DateTime.Now)
        {
            var restoreTime = DateTime.Now.AddSeconds(PlayerLifes.TimeToFullLifesRestore);
            GameNotificationService.ScheduleLifesRestoredNotification(restoreTime);
            // Written with ToString and read back with DateTime.Parse, both using the current
            // culture.
            PlayerPrefs.SetString(LastNotificationTimeKey, restoreTime.ToString());
        }
    }
}
