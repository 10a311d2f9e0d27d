/*
 * Holds one announcement with an absolute start and end and an optional window of days counted
 * from server start; CheckInTime requires both to hold.
 */
using System;

public struct AnnouncementData
{
	public ushort Id;
	public byte kind;
	public bool isNew;
	public uint title;
	public uint content;
	public string url;
	public byte startYear;
	public byte startMonth;
	public byte startDay;
	public byte startHour;
	public byte startMinute;
	public byte endYear;
	public byte endMonth;
	public byte endDay;
	public byte endHour;
	public byte endMinute;
	public byte startDays;
	public byte durationDays;

	public DateTime startDate
	{
		get
		{
			return new DateTime(2000 + startYear, startMonth, startDay).AddHours(startHour).AddMinutes(startMinute);
		}
	}

	public DateTime endDate
	{
		get
		{
			return new DateTime(2000 + endYear, endMonth, endDay).AddHours(endHour).AddMinutes(endMinute);
		}
	}

	/// <summary>
	/// There is no OR mode here. When durationDays is nonzero, a date outside the day window is
	/// closed. After that, now must lie within startDate to endDate inclusive, so the date fields
	/// must always form valid dates.
	/// </summary>
	public bool CheckInTime(DateTime serverStartTime, DateTime now)
	{
		if (durationDays > 0)
		{
			DateTime firstDay = serverStartTime.AddDays(startDays);
			firstDay = new DateTime(firstDay.Year, firstDay.Month, firstDay.Day);
			DateTime lastDay = serverStartTime.AddDays(startDays).AddDays(durationDays - 1);
			lastDay = new DateTime(lastDay.Year, lastDay.Month, lastDay.Day);
			DateTime today = new DateTime(now.Year, now.Month, now.Day);

			if (today < firstDay || today > lastDay)
			{
				return false;
			}
		}

		return now >= startDate && now <= endDate;
	}
}
