using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

// Leaving the game schedules reminders (full stamina, meals and duels still ahead today, the hero
// box) and saves them, so the next start can cancel them before scheduling anew.
public class NotificationTests
{
	[Fact]
	public void RemindersAreScheduledForWhatIsAheadAndSaved()
	{
		Singleton<Setting>.Inst.Load();
		Role role = Singleton<Role>.Inst;
		DateTime now = DateTime.Today.AddHours(11).AddMinutes(20).AddSeconds(15);
		role.serverDateTime = now;
		role.roleData.physicalLimit = 100;
		role.roleData.physical = 97;
		role.physicalRestoreTime = now.AddSeconds(40);
		role.roleData.energyLimit = role.roleData.energy = 50;
		role.BoxTime[1] = now.AddMinutes(90);
		role.BoxTime[0] = now.AddMinutes(-1);
		Singleton<Data>.Inst.eatCookieData = new[]
		{
			new EatCookieData { kind = 1, startTime = 12, endTime = 30 },
			new EatCookieData { kind = 7, startTime = 10, endTime = 0 },
			new EatCookieData { kind = 3, startTime = 20, endTime = 0 },
		};

		Notifications.SetNotificationsTime();

		byte[] saved = RMSGlobal.LoadFile("NotificationsInfo.xml");
		Dictionary<int, Notifications.sNotifications> reminders = JsonConvert.DeserializeObject<Dictionary<int, Notifications.sNotifications>>(StringUtil.ToText(saved));
		// Stamina: 2 * 300 + 40; lunch at 12:30:15; the duel at 20:00:15; the hero box in 90 minutes.
		Assert.Equal(new long[] { 640, 4200, 5400, 31200 }, reminders.Values.Select(r => r.DelayTime).OrderBy(d => d));
	}

	// The next start's login reads the reminders saved when the game was left, cancels them and schedules anew.
	[Fact]
	public void TheNextStartCancelsTheSavedRemindersAndSchedulesAnew()
	{
		Singleton<Setting>.Inst.Load();
		Role role = Singleton<Role>.Inst;
		role.serverDateTime = DateTime.Now;
		role.roleData.physicalLimit = 100;
		role.roleData.physical = 97;
		role.physicalRestoreTime = role.serverDateTime.AddSeconds(40);
		RMSGlobal.SaveFile(StringUtil.ToBytes("{\"424242\":{\"Idx\":424242,\"DelayTime\":60}}"), "NotificationsInfo.xml", false);
		bool init = Notifications.init;
		Notifications.init = false;

		Notifications.Init();

		Dictionary<int, Notifications.sNotifications> reminders = JsonConvert.DeserializeObject<Dictionary<int, Notifications.sNotifications>>(StringUtil.ToText(RMSGlobal.LoadFile("NotificationsInfo.xml")));
		Notifications.init = init;
		Assert.DoesNotContain(424242, reminders.Keys);
		Assert.Contains(640L, reminders.Values.Select(r => r.DelayTime));
	}
}
