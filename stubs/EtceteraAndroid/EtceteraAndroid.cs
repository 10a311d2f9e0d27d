// Stand-in for Prime31's Etcetera plug-in for Android (EtceteraAndroid): local notifications are kept in a table here, as no device shows them.
using System.Collections.Generic;

public static class EtceteraAndroid
{
	static readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();
	static int lastId;

	/// <summary>Schedules a notification secondsFromNow seconds ahead; returns its id, unique for this run.</summary>
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		lastId++;
		scheduled[lastId] = title;
		return lastId;
	}

	public static void cancelNotification(int notificationId)
	{
		scheduled.Remove(notificationId);
	}
}
