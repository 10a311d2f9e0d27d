using System;
using Xunit;

// Events open by a window of days counted from the server's start, and by weekday and hours.
public class ActivityTests
{
	static readonly DateTime ServerStart = new DateTime(2024, 3, 5, 10, 0, 0);

	[Fact]
	public void DayWindowCountsWholeDaysFromServerStart()
	{
		ActivityData activity = new ActivityData { startDays = 2, durationDays = 3 };
		activity.weekFlag.flag = 127;
		activity.endHour = 24;

		Assert.Equal("2024/03/07 ~ 2024/03/09", activity.GetTimeText(ServerStart, ServerStart));
		Assert.False(activity.CheckInTime(ServerStart, new DateTime(2024, 3, 6, 23, 59, 0)));
		Assert.True(activity.CheckInTime(ServerStart, new DateTime(2024, 3, 7, 0, 0, 0)));
		Assert.True(activity.CheckInTime(ServerStart, new DateTime(2024, 3, 9, 23, 59, 0)));
		Assert.False(activity.CheckInTime(ServerStart, new DateTime(2024, 3, 10, 0, 0, 0)));

		// With OR the window alone opens it, even on a day the weekly rule shuts.
		activity.operatorOR = true;
		activity.weekFlag.flag = 0;
		Assert.True(activity.CheckInTime(ServerStart, new DateTime(2024, 3, 8, 3, 0, 0)));
		Assert.False(activity.CheckInTime(ServerStart, new DateTime(2024, 3, 11, 3, 0, 0)));
	}

	[Fact]
	public void WeeklyModeOpensOnFlaggedDaysBetweenInclusiveTimes()
	{
		// Sunday is bit 1, Monday bit 2: open on Mondays 9:05 to 21:30.
		ActivityData activity = new ActivityData { startHour = 9, startMinute = 5, endHour = 21, endMinute = 30 };
		activity.weekFlag.flag = 2;
		DateTime monday = new DateTime(2024, 3, 11);

		Assert.False(activity.CheckInTime(ServerStart, monday.AddHours(9).AddMinutes(4)));
		Assert.True(activity.CheckInTime(ServerStart, monday.AddHours(9).AddMinutes(5)));
		Assert.True(activity.CheckInTime(ServerStart, monday.AddHours(21).AddMinutes(30)));
		Assert.False(activity.CheckInTime(ServerStart, monday.AddHours(21).AddMinutes(31)));
		Assert.False(activity.CheckInTime(ServerStart, monday.AddDays(1).AddHours(12)));

		// Date mode: only the start and end dates count.
		activity = new ActivityData { timeMode = 1, startYear = 24, startMonth = 3, startDay = 1, endYear = 24, endMonth = 3, endDay = 2, endHour = 12 };
		Assert.True(activity.CheckInTime(ServerStart, new DateTime(2024, 3, 2, 11, 0, 0)));
		Assert.False(activity.CheckInTime(ServerStart, new DateTime(2024, 3, 2, 13, 0, 0)));
	}
}
