/*
 * Describes one activity row and decides, from the server start time and the current time, whether
 * the activity is open and how its schedule reads. All three methods first check an optional
 * window of whole days counted from server start. Under AND that window must hold, and under OR it
 * opens the activity on its own. timeMode then picks either a weekly pattern with daily hours (0)
 * or one absolute range from startDate to endDate (1).
 */
using System;

public struct WeekFlag
{
	public byte flag;

	/// <summary>
	/// Positions run from Sunday at 1 to Saturday at 7, which is DayOfWeek plus one.
	/// </summary>
	public bool sunday { get { return Function.GetFlag(flag, 1); } }
	public bool monday { get { return Function.GetFlag(flag, 2); } }
	public bool tuesday { get { return Function.GetFlag(flag, 3); } }
	public bool wednesday { get { return Function.GetFlag(flag, 4); } }
	public bool thursday { get { return Function.GetFlag(flag, 5); } }
	public bool friday { get { return Function.GetFlag(flag, 6); } }
	public bool saturday { get { return Function.GetFlag(flag, 7); } }
}

public struct ActivityData
{
	public byte Id;
	public byte available;
	public uint name;
	public EActivityTag activityKind;
	public ushort requireLv;
	public byte timesLimit;
	public ushort UiSellId;
	public byte leaderboardId;
	public uint ShowInfo;
	public RewardData ActivityNeed;
	[myatt(5)]
	public ushort[] parameter;
	public byte startDays;
	public byte durationDays;
	public WeekFlag weekFlag;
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
	public uint descriptionText;
	[myatt(4)]
	public RewardData[] rewards;
	public string PicID;
	// Not in the table: both stay false and 0, so the day window must hold and the weekly mode
	// applies.
	public bool operatorOR;
	public byte timeMode;

	/// <summary>
	/// The year is an offset from 2000, so startYear 24 means 2024. A zero month or day makes the
	/// DateTime constructor throw.
	/// </summary>
	public DateTime startDate
	{
		get
		{
			return new DateTime(2000 + startYear, startMonth, startDay).AddHours(startHour).AddMinutes(startMinute);
		}
	}

	/// <summary>
	/// An endHour of 24 rolls over to midnight of the next day, which is how an all-day range ends.
	/// </summary>
	public DateTime endDate
	{
		get
		{
			return new DateTime(2000 + endYear, endMonth, endDay).AddHours(endHour).AddMinutes(endMinute);
		}
	}

	public string GetTimeText(DateTime serverStartTime, DateTime now)
	{
		string text = string.Empty;

		if (durationDays > 0)
		{
			// The window runs from startDays to startDays + durationDays - 1, with times dropped.
			// For example, a server start on day D at 15:00 with startDays 2 and durationDays 3
			// gives D+2 through D+4.
			DateTime firstDay = serverStartTime.AddDays(startDays);
			firstDay = new DateTime(firstDay.Year, firstDay.Month, firstDay.Day);
			DateTime lastDay = serverStartTime.AddDays(startDays).AddDays(durationDays - 1);
			lastDay = new DateTime(lastDay.Year, lastDay.Month, lastDay.Day);

			text = string.Format("{0:yyyy/MM/dd} ~ {1:yyyy/MM/dd}", firstDay, lastDay);

			// Under AND only the day window is shown, even though CheckInTime also applies the
			// timeMode test.
			if (!operatorOR)
			{
				return text;
			}

			DateTime today = now.Date;
			if (today >= firstDay && today <= lastDay)
			{
				return text;
			}

			// The text is cleared so that an unknown timeMode returns empty instead of the
			// out-of-range window.
			text = string.Empty;
		}

		bool allDay = startHour == 0 && startMinute == 0 && endHour == 24 && endMinute == 0;

		switch (timeMode)
		{
			case 0:
				// A flag of exactly 127 takes one fixed text, and any other value lists the set
				// days.
				if (weekFlag.flag == 127)
				{
					text = Text.Get(38218u);
				}
				else
				{
					text = Text.Get(38219u);

					// Monday first, Sunday last
					int shownDays = 0;
					for (int day = 1; day <= 7; day++)
					{
						// day % 7 gives DayOfWeek Monday to Saturday for 1 to 6 and Sunday for 7.
						// Adding one gives the WeekFlag position, so day 7 checks position 1.
						if (!Function.GetFlag(weekFlag.flag, day % 7 + 1))
						{
							continue;
						}

						if (shownDays > 0)
						{
							text += "、";
						}

						shownDays++;
						text += Function.GetWeekOfDayText(day % 7);
					}
				}

				if (allDay)
				{
					text += " " + Text.Get(38684u);
				}
				else
				{
					// Hours are unpadded and minutes have two digits, for example 9:05 ~ 21:30.
					text += " " + startHour.ToString() + ":" + startMinute.ToString("00") + " ~ " + endHour.ToString() + ":" + endMinute.ToString("00");
				}
				break;

			case 1:
				if (allDay)
				{
					// An endDate at 24:00 already falls on the next day, so one day is subtracted
					// to show the last covered day.
					text = string.Format("{0:yyyy/MM/dd} ~ {1:yyyy/MM/dd} ", startDate, endDate.AddDays(-1)) + Text.Get(38684u);
				}
				else
				{
					text = string.Format("{0:yyyy/MM/dd HH:mm} ~ {1:yyyy/MM/dd HH:mm}", startDate, endDate);
				}
				break;
		}

		return text;
	}

	/// <summary>
	/// Under OR a date inside the window returns true at once, and under AND a date outside it
	/// returns false. Otherwise the timeMode test decides, and an unknown mode is closed.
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

			bool inDays = today >= firstDay && today <= lastDay;
			if (operatorOR)
			{
				if (inDays)
				{
					return true;
				}
			}
			else if (!inDays)
			{
				return false;
			}
		}

		switch (timeMode)
		{
			case 0:
				bool openToday = true;
				switch (now.DayOfWeek)
				{
					case DayOfWeek.Sunday: openToday = weekFlag.sunday; break;
					case DayOfWeek.Monday: openToday = weekFlag.monday; break;
					case DayOfWeek.Tuesday: openToday = weekFlag.tuesday; break;
					case DayOfWeek.Wednesday: openToday = weekFlag.wednesday; break;
					case DayOfWeek.Thursday: openToday = weekFlag.thursday; break;
					case DayOfWeek.Friday: openToday = weekFlag.friday; break;
					case DayOfWeek.Saturday: openToday = weekFlag.saturday; break;
				}

				if (!openToday)
				{
					return false;
				}

				if (startYear > 0 && (now < startDate || now > endDate))
				{
					return false;
				}

				// Compares minutes since midnight, inclusive at both ends. For 9:00 to 21:30 the
				// range is 540 to 1290, so 21:30 passes and 21:31 fails. An endHour of 24 gives
				// 1440. Start must not exceed end, or no minute matches.
				int nowMinutes = now.Hour * 60 + now.Minute;
				return nowMinutes >= startHour * 60 + startMinute && nowMinutes <= endHour * 60 + endMinute;

			case 1:
				return now >= startDate && now <= endDate;

			default:
				return false;
		}
	}

	public bool CheckInDay(DateTime serverStartTime, DateTime now)
	{
		DateTime today = now.Date;

		if (durationDays > 0)
		{
			DateTime firstDay = serverStartTime.AddDays(startDays);
			firstDay = new DateTime(firstDay.Year, firstDay.Month, firstDay.Day);
			DateTime lastDay = serverStartTime.AddDays(startDays).AddDays(durationDays - 1);
			lastDay = new DateTime(lastDay.Year, lastDay.Month, lastDay.Day);

			bool inDays = today >= firstDay && today <= lastDay;
			if (operatorOR)
			{
				if (inDays)
				{
					return true;
				}
			}
			else if (!inDays)
			{
				return false;
			}
		}

		// A bound counts only when its year, month and day are all nonzero. This also keeps
		// startDate from being built from a zero month or day.
		if (startYear > 0 && startMonth > 0 && startDay > 0 && today < startDate.Date)
		{
			return false;
		}

		// For an end at 24:00, endDate.Date is the next day. So an end on day E at 24:00 still
		// lets day E+1 pass.
		if (endYear > 0 && endMonth > 0 && endDay > 0 && today > endDate.Date)
		{
			return false;
		}

		return true;
	}
}
