// Stand-in for the ELAN local-notification plug-in's manager (ELANManager): keeps the notifications
// scheduled, one an ID (a later one with the same ID replaces it), until they are cancelled.
using System.Collections.Generic;

public static class ELANManager
{
	public static List<ELANNotification> scheduled = new List<ELANNotification>();

	public static void Schedule(ELANNotification notification)
	{
		scheduled.RemoveAll(n => n.ID == notification.ID);
		scheduled.Add(notification);
	}

	public static void CancelAllNotifications()
	{
		scheduled.Clear();
	}
}
