// Stand-in for the ELAN local-notification plug-in's notification (ELANNotification): send() hands
// it to ELANManager, which keeps what was scheduled; nothing is shown on a device.
using System;

public class ELANNotification
{
	public int ID;
	public string title;
	public string message;
	public bool useSound;
	public DateTime fireDate;

	public void setFireDate(DateTime date)
	{
		fireDate = date;
	}

	public void send()
	{
		ELANManager.Schedule(this);
	}
}
