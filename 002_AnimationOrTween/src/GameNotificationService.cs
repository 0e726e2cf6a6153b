/*
 * Schedules local notifications through ELANNotification and ELANManager, guarded by a disable
 * flag kept in PlayerPrefs. ScheduleLifesRestoredNotification first clears pending notifications,
 * moves a restore time outside the allowed hours to the next 10:00, and schedules one translated
 * message for that moment.
 */
using System;
using UnityEngine;

public static class GameNotificationService
{
    public const int MinHourInDayToNotifications = 10;
    public const int MaxHourInDayToNotifications = 21;
    public const string LifesRestoredTitleKey = "lifes_restored_title";
    public const string LifesRestoredMessageKey = "lifes_restored_message";
    public const string NotificationsDisabledKey = "NotificationsDisabledKey";
    public const string MainActivity = "com.unity.bridge.UnityVKBridgeActivity";

    public static bool IsDisabled
    {
        get { return PlayerPrefs.GetInt(NotificationsDisabledKey, 0) != 0; }
        // Turning notifications off also cancels anything already scheduled, while turning them on
        // schedules nothing until the next call.
        set
        {
            PlayerPrefs.SetInt(NotificationsDisabledKey, value ? 1 : 0);
            if (value)
            {
                ClearLocalNotifications();
            }
        }
    }

    public static void ScheduleLocalNotification(string message, string title, TimeSpan delay, bool repeat = false)
    {
        if (IsDisabled)
        {
            return;
        }
        var notification = new ELANNotification()
        {
            fullClassName = MainActivity,
            message = message,
            title = title,
            repetition = repeat ? (int)new TimeSpan(24, 0, 0).TotalSeconds : 0,
            delay = (int)delay.TotalSeconds,
            useSound = true,
            useVibration = true
        };

        notification.send();
    }

    public static void ScheduleLifesRestoredNotification(DateTime restoreTime)
    {
        if (IsDisabled)
        {
            return;
        }

        ClearLocalNotifications();

        var now = DateTime.Now;
        // A past time returns after the clear, so only the cancellation takes effect.
        if (restoreTime < now)
        {
            return;
        }

        // Hours 10 through 21 are kept. Example: 03:40 moves to 10:00 the same day, 22:15 moves to
        // 10:00 the next day, and 21:50 stays as it is.
        if (restoreTime.Hour > MaxHourInDayToNotifications || restoreTime.Hour < MinHourInDayToNotifications)
        {
            var day = restoreTime.Hour < MinHourInDayToNotifications ? restoreTime.Date : restoreTime.Date.AddDays(1);
            restoreTime = day.AddHours(MinHourInDayToNotifications);
        }

        var delay = restoreTime - now;
        ScheduleLocalNotification(Translator.Translate(LifesRestoredMessageKey),
            Translator.Translate(LifesRestoredTitleKey), delay);
    }

    public static void ClearLocalNotifications()
    {
        ELANManager.CancelRepeatingNotification();
        ELANManager.CancelAllNotifications();
    }
}
