using System;
using System.Globalization;
using UnityEngine;

public class GameNotificationsManager : MonoBehaviour
{
    public const string LastNotificationTimeKey = "LastLifesNotificationTimeKey";


    private void Start()
    {
        // Start and resume clear pending reminders so none fire while the game is open.
        GameNotificationService.ClearLocalNotifications();
        PlayerPrefs.DeleteKey(LastNotificationTimeKey);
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
            PlayerPrefs.DeleteKey(LastNotificationTimeKey);
        }
    }

    private void OnApplicationQuit()
    {
        SetupLifesNotification();
    }

    /// <summary>
    /// Full lives clears reminders. Otherwise a new one is scheduled only when no time is stored or
    /// the stored restore time has passed, so a quit right after a pause does not reschedule; coming
    /// back clears the stored time with the reminders.
    /// </summary>
    private void SetupLifesNotification()
    {
        var lifesIsMax = PlayerLifes.Lifes >= PlayerLifes.LifesMax;
        if (lifesIsMax)
        {
            GameNotificationService.ClearLocalNotifications();
        }
        else if (!PlayerPrefs.HasKey(LastNotificationTimeKey) ||
                 DateTime.Parse(PlayerPrefs.GetString(LastNotificationTimeKey), CultureInfo.InvariantCulture) < DateTime.Now)
        {
            var restoreTime = DateTime.Now.AddSeconds(PlayerLifes.TimeToFullLifesRestore);
            GameNotificationService.ScheduleLifesRestoredNotification(restoreTime);
            // Written with ToString and read back with DateTime.Parse, both in the invariant
            // culture, so a change of the device's language or region between them reads it alike.
            PlayerPrefs.SetString(LastNotificationTimeKey, restoreTime.ToString(CultureInfo.InvariantCulture));
        }
    }
}
