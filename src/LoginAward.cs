/*
 * Builds the lists of login reward IDs the player can currently get, and uses them to decide
 * whether to show a red dot and which claim packets to send. CollactionAward reads the reward
 * table in Data.Inst and sorts entries by kind into per-kind lists, using Role.Inst's login-day
 * count and server time. IsOpenRedDot and SendContinueLoginAction read those lists, so
 * CollactionAward must run first; Init runs it once when the singleton is set up.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginAward : Singleton<LoginAward> {
	
	#region variable
	/// <summary>
	/// Length of one daily-login cycle in days.
	/// </summary>
	private const int RECYCLE_DAYS = 30;
	private const int MOD_NUM = RECYCLE_DAYS+1;
	
	public List<ushort> m_DailyAwardIDList;
	public List<ushort> m_ContinueAwardIDList;
	public List<ushort> m_OnlineAwardIDList;
	public List<ushort> m_ActivityAwardIDList;
	#endregion
	
	/* 
	init
	 */
	protected override void Init()
	{
		m_DailyAwardIDList = new List<ushort>();
		m_ContinueAwardIDList = new List<ushort>();
		
		m_OnlineAwardIDList = new List<ushort>();
		m_ActivityAwardIDList = new List<ushort>();
		
        // Runs before base.Init(), so Data.Inst and Role.Inst must already be loaded when this
        // singleton is first built.
        CollactionAward();
       base.Init();
    }

    /* 
	 * awardData collaction
	 */
    public void CollactionAward()
    {
        //清空資料
        m_DailyAwardIDList.Clear();
        // Clearing first lets this method be called again to refresh the lists without duplicating
        // IDs.
        m_ContinueAwardIDList.Clear();
        m_OnlineAwardIDList.Clear();
        m_ActivityAwardIDList.Clear();
        //數值集中化
        foreach (KeyValuePair<ushort, LoginRewareData> item in Data.Inst.loginRewareData)
        {
            switch (item.Value.kind)
            {
                case ELoginreward.DailyLogin:  //每日登入
                    // Window of reward days for the current cycle, days/30*30 exclusive to +30
                    // inclusive. For days 0..29 it is 1..30; for days 30..59 it is 31..60. The
                    // list order follows the table's enumeration order.
                    int minDate = ((int)Role.Inst.roleData.dailyLoginDays/RECYCLE_DAYS)*RECYCLE_DAYS;
					int maxDate = minDate + RECYCLE_DAYS;	//最大的時間

					{
						//比最小時間多 並且比最大時間小
						if(item.Value.days > minDate)
							if(item.Value.days <= maxDate)
								m_DailyAwardIDList.Add(item.Value.Id);
					}
                    break;
                case ELoginreward.ContinueLogin:  //連續登入
                    // Both bounds are strict, so an entry is skipped when the server time equals
                    // its start or end date exactly.
                    if (Role.Inst.serverDateTime > item.Value.startDate && Role.Inst.serverDateTime < item.Value.endDate)
                    {
                        m_ContinueAwardIDList.Add(item.Value.Id);
                    }
                    break;
            }
        }
    }

    /* 
	 * check facility
	 */
    public bool IsOpenRedDot()
    {
        bool redDot = false;
        LoginRewareData _LoginRewareData;
        // This index assumes the daily list holds one entry per day of the cycle, in table order.
        // For example, dailyLoginDays 35 gives index 5, the sixth entry collected from the 31..60
        // window.
        if (Data.Inst.loginRewareData.TryGetValue(m_DailyAwardIDList[Role.Inst.roleData.dailyLoginDays % RECYCLE_DAYS], out _LoginRewareData))
        {
            // Flag 1 is the free daily claim and flag 2 the extra claim for entries with a nonzero
            // vipLevel; either one unclaimed lights the dot.
            if (!Function.GetFlag(Role.Inst.roleData.dailyAwardFlag, 1))
            {
                redDot = true;
            }
            if ((_LoginRewareData.vipLevel != 0) && !Function.GetFlag(Role.Inst.roleData.dailyAwardFlag, 2))
            {
                redDot = true;
            }
        }
        // The continue-login part counts only while at least one ContinueLogin reward is inside
        // its date range and flag 3 is unset.
        if ((m_ContinueAwardIDList.Count != 0) && !Function.GetFlag(Role.Inst.roleData.dailyAwardFlag, 3)) //是否開放
        {
            redDot = true;
        }
        return redDot;
    }

    /* 
	 * send packet
	 */
    public void SendDailyLoginAction()
    {
        Packet _Packet = new Packet();
        // No payload is added before sending.
        ClientSocket.Send((byte)2, (byte)31, _Packet, true, true);
    }
    /// <summary>
    /// Sends a claim for only the first listed reward whose days equals continueLoginDays + 1. For
    /// example, with continueLoginDays 2 it looks for days 3, and the break stops any further
    /// packet after one match. If nothing matches, nothing is sent.
    /// </summary>
    public void SendContinueLoginAction()
    {
        for (int i = 0; i < Singleton<LoginAward>.Inst.m_ContinueAwardIDList.Count; i++)
        {
            LoginRewareData _LoginRewareData;
            if (Data.Inst.loginRewareData.TryGetValue(Singleton<LoginAward>.Inst.m_ContinueAwardIDList[i], out _LoginRewareData))
            {
                //領取第一筆
                if (_LoginRewareData.days == Role.Inst.roleData.continueLoginDays + 1)
                {
                    Packet _Packet = new Packet();
                    _Packet.Add(_LoginRewareData.Id);
                    _Packet.Add(_LoginRewareData.kind);
                    ClientSocket.Send((byte)2, (byte)32, _Packet, true, true);
                    break; //一經送封包 立刻跳出
                }
            }
        }
    }
}
