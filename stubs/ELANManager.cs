// Stand-in for the ELAN local notifications plugin's ELANManager: it shows nothing and keeps the
// notifications it is given, until they are cancelled, for a test to read.
using System.Collections.Generic;

public static class ELANManager
{
	public static readonly List<ELANNotification> Scheduled = new List<ELANNotification>();
	private static int _lastId;

	public static int SendNotification(ELANNotification notification)
	{
		notification.ID = ++_lastId;
		Scheduled.Add(notification);
		return notification.ID;
	}

	public static void CancelRepeatingNotification()
	{
		Scheduled.RemoveAll(n => n.repetition > 0);
	}

	public static void CancelAllNotifications()
	{
		Scheduled.Clear();
	}
}
