/*
 * Schedules Android local notifications for game reminders and stores their ids in a save file.
 * Init runs once: it loads the saved id map, and SetNotificationsTime then cancels each saved
 * notification and clears the map. It then schedules reminders for meal-time cookie windows,
 * stamina and energy recovery, PVP and two box timers, each gated by the player's settings. Every
 * delay is a number of seconds from the current server time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Notifications
{
	private const string mFileName = "NotificationsInfo.xml";
    /// <summary>
    /// Keyed by the id returned from scheduleNotification; the saved copy is what lets a later run
    /// cancel notifications scheduled earlier.
    /// </summary>
    private static Dictionary<int, sNotifications> mNotificationsList = new Dictionary<int, sNotifications>();
	public struct sNotifications
	{
		public int Idx;
		public long DelayTime;
	}
	/// <summary>
	/// Values are compared against the kind field of eatCookieData rows in GetNotificationsTime.
	/// </summary>
	private enum eNotificationsKind : byte
	{
		EatCookieNoon = 1,
		PVPStart = 2,
		PVPLast30Minutes = 3,
		PVPLast10Minutes = 4,
		HeroBox = 5,
		LegendBox = 6,
		EatCookieEvening = 7,
		EatCookieNight = 8,
	}

	/// <summary>
	/// These texts are fetched once by the static initializers, not on each scheduling pass.
	/// </summary>
	static string mTitle = Text.Get(374u);
	static string mPWNoonMsg = Text.Get(611111u);
	static string mPWEveningMsg = Text.Get(611217u);
	static string mPWNightMsg = Text.Get(611218u);
	static string mPhysicalMsg = Text.Get(611134u);
	static string mEnergyMsg = Text.Get(611135u);
    static string mPVPMsg = Text.Get(80071u);
	static string mHeroBoxMsg = Text.Get(612027u);
	static string mLegendBoxMsg = Text.Get(612028u);

	public static bool init = false;

	public static void Init()
	{
		Debug.Log("Notifications init = " + init);
		// Later calls do nothing; rescheduling goes through SetNotificationsTime directly.
		if (init) return;
		LoadNotificationsData();
		SetNotificationsTime();
		init = true;
	}
	static private void LoadNotificationsData()
	{
		if (RMSGlobal.ChkSaveDataHaveAB(mFileName) == true)
		{
			string json = StringUtil.ToText(RMSGlobal.LoadFile(mFileName));
			// Replaces the whole in-memory map with the saved one, keyed by notification id.
			mNotificationsList = JsonConvert.DeserializeObject<Dictionary<int, sNotifications>>(json);
			if (mNotificationsList != null)
				D.Log(mNotificationsList.Count);
			else
				D.Log("mNotificationsListCount = 0");
		}
		Debug.Log("mNotificationsList Count = " + mNotificationsList.Count);
	}
	static private void SaveNotificationsData()
	{
		Debug.Log("mNotificationsList Count = " + mNotificationsList.Count);
		string serialized = JsonConvert.SerializeObject(mNotificationsList, Formatting.Indented);
		RMSGlobal.SaveFile(StringUtil.ToBytes(serialized), mFileName, false);
	}
	static private void ClearAllNotifications()
	{
		if (mNotificationsList == null) return;
		// Cancels from an array copy, then empties the map so ids that were already cancelled are
		// not saved again.
		sNotifications[] notifications = mNotificationsList.Values.ToArray<sNotifications>();
		for (int i = 0; i < notifications.Length; ++i)
		{
			EtceteraAndroid.cancelNotification(notifications[i].Idx);
		}
		mNotificationsList.Clear();
	}

	private static void AddNotifications(long secondsFromNow, string title, string subtitle)
	{
		sNotifications notifi = new sNotifications();
		notifi.Idx = EtceteraAndroid.scheduleNotification(secondsFromNow, title, subtitle, subtitle, string.Empty);
		notifi.DelayTime = secondsFromNow;
		if (mNotificationsList != null)
		{
			// A repeated id is not added again, so the first entry for that id stays.
			if (!mNotificationsList.ContainsKey(notifi.Idx))
				mNotificationsList.Add(notifi.Idx, notifi);
		}
		else
		{
			mNotificationsList = new Dictionary<int, sNotifications>();
			mNotificationsList.Add(notifi.Idx, notifi);
		}
	}

	public static void SetNotificationsTime()
	{
		ClearAllNotifications();
		List<int> time = new List<int>();
		// The cookie reminders follow the GetPhysical setting; the stamina, energy and box helpers
		// check their own settings inside themselves.
		if (Singleton<Setting>.Inst.GetNotification(ENotifications.GetPhysical))
		{
			// 午餐吃饼乾
			time = GetNotificationsTime((int)eNotificationsKind.EatCookieNoon);
			D.Log("eatCookieTime(Noon) = " + time.Count);
			for (int i = 0; i < time.Count; ++i)
			{
				AddNotifications(time[i], mTitle, mPWNoonMsg);
			}
			// 晚餐吃饼乾
			time = GetNotificationsTime((int)eNotificationsKind.EatCookieEvening);
			D.Log("eatCookieTime(Evening) = " + time.Count);
			for (int i = 0; i < time.Count; ++i)
			{
				AddNotifications(time[i], mTitle, mPWEveningMsg);
			}
			// 宵夜吃饼乾
			time = GetNotificationsTime((int)eNotificationsKind.EatCookieNight);
			D.Log("eatCookieTime(Night) = " + time.Count);
			for (int i = 0; i < time.Count; ++i)
			{
				AddNotifications(time[i], mTitle, mPWNightMsg);
			}
		}
		// 体力已恢復
		time = GetPhysicalTime();
		D.Log("physicalTime = " + time.Count);
		for (int i = 0; i < time.Count; ++i)
		{
			AddNotifications(time[i], mTitle, mPhysicalMsg);
		}
		// 精力已恢復
		time = GetEnergyTime();
		D.Log("energyTime = " + time.Count);
		for (int i = 0; i < time.Count; ++i)
		{
			AddNotifications(time[i], mTitle, mEnergyMsg);
		}
		// PVP決鬥資格
		if (Singleton<Setting>.Inst.GetNotification(ENotifications.BattleRank))
		{
			// Only the PVPLast30Minutes kind is scheduled for PVP.
			time = GetNotificationsTime((int)eNotificationsKind.PVPLast30Minutes);
			D.Log("PVPLast30Time = " + time.Count);
			for (int i = 0; i < time.Count; ++i)
			{
				AddNotifications(time[i], mTitle, mPVPMsg);
			}
		}
		// 英雄寶箱開啟
		time = GetHeroBoxTime();
		D.Log("HeroBox = " + time.Count);
		for (int i = 0; i < time.Count; ++i)
		{
			AddNotifications(time[i], mTitle, mHeroBoxMsg);
		}
		// 傳奇寶箱開啟
		time = GetLegendBoxTime();
		D.Log("HeroBox = " + time.Count);
		for (int i = 0; i < time.Count; ++i)
		{
			AddNotifications(time[i], mTitle, mLegendBoxMsg);
		}
		// When nothing was scheduled, the file is not rewritten and still holds the previous ids.
		if (mNotificationsList.Count > 0)
			SaveNotificationsData();
	}
	private static List<int> GetPhysicalTime()
	{
		if (!Singleton<Setting>.Inst.GetNotification(ENotifications.Physical))
			return new List<int>();
		List<int> time = new List<int>();
		// Schedules only while physical is below its limit, using the full recovery time from
		// RecoverHintTime as the delay.
		if (Singleton<Role>.Inst.roleData.physical < Singleton<Role>.Inst.roleData.physicalLimit)
		{
			time.Add(Singleton<RecoverHintTime>.Inst.PhysicalAllTime);
		}
		return time;
	}
	private static List<int> GetEnergyTime()
	{
		if (!Singleton<Setting>.Inst.GetNotification(ENotifications.Energy))
			return new List<int>();
		List<int> time = new List<int>();
		if (Singleton<Role>.Inst.roleData.energy < Singleton<Role>.Inst.roleData.energyLimit)
		{
			time.Add(Singleton<RecoverHintTime>.Inst.EnergyAllTime);
		}
		return time;
	}
	private static List<int> GetHeroBoxTime()
	{
		if (!Singleton<Setting>.Inst.GetNotification(ENotifications.HeroBox))
			return new List<int>();
		// BoxTime[1] serves the hero box and BoxTime[0] the legend box; a box time already passed
		// yields an empty list. Example: box at 12:30:00 and server at 12:00:00 give 1800 seconds.
		if (Singleton<Role>.Inst.serverDateTime > Singleton<Role>.Inst.BoxTime[1])
			return new List<int>();
		List<int> list = new List<int>();
		list.Add((int)Singleton<Role>.Inst.BoxTime[1].Subtract(Singleton<Role>.Inst.serverDateTime).TotalSeconds);
		return list;
	}
	private static List<int> GetLegendBoxTime()
	{
		if (!Singleton<Setting>.Inst.GetNotification(ENotifications.VipBox))
			return new List<int>();
		if (Singleton<Role>.Inst.serverDateTime > Singleton<Role>.Inst.BoxTime[0])
			return new List<int>();
		List<int> list = new List<int>();
		list.Add((int)Singleton<Role>.Inst.BoxTime[0].Subtract(Singleton<Role>.Inst.serverDateTime).TotalSeconds);
		return list;
	}
	private static List<int> GetNotificationsTime(byte iKind)
	{
		List<int> time = new List<int>();
		DateTime currTime = Singleton<Role>.Inst.serverDateTime;
		List<DateTime> tempTime = new List<DateTime>();
		if (Singleton<Data>.Inst.eatCookieData != null)
		{
			for (int i = 0; i < Singleton<Data>.Inst.eatCookieData.Length; ++i)
			{
				if (Singleton<Data>.Inst.eatCookieData[i].kind == iKind)
				{
					// Builds today's date with startTime as the hour and endTime as the minute,
					// keeping the current second; DateTime throws when these fall outside 0-23 or
					// 0-59. Example: server 10:15:20, startTime 12, endTime 0 gives 12:00:20, a
					// delay of 6300 seconds.
					DateTime newTime = new DateTime(currTime.Year, currTime.Month, currTime.Day, (int)Singleton<Data>.Inst.eatCookieData[i].startTime, (int)Singleton<Data>.Inst.eatCookieData[i].endTime, currTime.Second);
					tempTime.Add(newTime);
				}
			}
			for (int i = 0; i < tempTime.Count; ++i)
			{
				// Times not later than the server time are dropped, so a window already passed
				// today gets no reminder.
				if (tempTime[i] > currTime)
				{
					time.Add((int)tempTime[i].Subtract(currTime).TotalSeconds);
				}
			}
		}
		return time;
	}
}
