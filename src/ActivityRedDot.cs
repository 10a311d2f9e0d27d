/*
 * Recomputes which configured activities should show a red-dot notice and how many attempts each
 * one has left. UpActivityRedDot clears the per-kind counters, the total and the per-activity
 * flags. It then walks the activity table from Data, which is keyed from 1. It skips guild
 * activities, activities above the player's level, unavailable ones and exhausted ones. It tests
 * the rest against a server-day window, or against a date, weekday and time-of-day schedule.
 * Qualifying entries go through RedCount and IsRemoveActivity, which count a dot in the generic
 * case or compute a special remaining count. All time checks read the same server clock in Role,
 * so results depend on when the methods run.
 */
using System;
using UnityEngine;
public class ActivityRedDot : Singleton<ActivityRedDot>
{
#region 欄位屬性


    private const byte m_ChangeDataTime = 5;
    /// <summary>
    /// Incremented by AddRed and decremented by SubRed; reset to 0 at the start of each
    /// UpActivityRedDot pass.
    /// </summary>
    public byte m_RedDot = 0; //紅點總和
    /// <summary>
    /// Indexed by activity kind minus one, so kinds 1 to 6 use slots 0 to 5.
    /// </summary>
    public byte[] m_AllKindDot = new byte[6]; //活動項目紅點數量
    /// <summary>
    /// Indexed by activity Id minus one; RedDotTimeKind reads it to decide whether to add or remove
    /// that activity's dot.
    /// </summary>
    public bool[] m_IsActivity = new bool[50];

    /// <summary>
    /// 0 means not yet computed, which makes the next UpActivityRedDot fill it in.
    /// </summary>
    public int m_ServerStartD = 0; //初始化日期
    /// <summary>
    /// Start and end years in activity data are offsets; m_isYMD adds this base before comparing
    /// with the server year.
    /// </summary>
    ushort m_BaseYear = 2000;

#endregion

    public int m_ServerStartDays
    {
        get
        {
            // Counts days since server start, with the first server day as day 1; e.g. start at
            // 10:00 and now 09:00 two days later is a 47-hour span, Days = 1, result 2.
            return new TimeSpan( Singleton<Role>.Inst.serverDateTime.Ticks - Singleton<Role>.Inst.serverStartTime.Ticks ).Days + 1;
        }
    }
    //活動開啟的時間使用
    public void UpActivityRedDot( bool iNextDay = false, EActivityType iActivityKind = EActivityType.None )
    { 
        //如果跨日 更新出事日期
        if( iNextDay || m_ServerStartD == 0 )
        {
            // Only refreshed on a day change or the first call, so the same server day is reused
            // within a day even as the clock advances.
            m_ServerStartD = m_ServerStartDays;
        }
        //重置資料
        for( byte i = 0; i < m_AllKindDot.Length; i++ )
        {
            m_AllKindDot[i] = 0; //活動項目紅點數量
        }

        for( byte i = 0; i < m_IsActivity.Length; i++ )
        {
            m_IsActivity[i] = false;
        }
        // Everything is cleared before recounting, so repeated calls don't accumulate dots.
        m_RedDot = 0; //紅點總和

        //管理活動紅點洲
        ActivityData dataTemp;
        // The loop index is 0-based while the table is keyed from 1, hence the i + 1 lookup; the
        // helper checks below take the same 0-based index.
        for( byte i = 0; i < Singleton<Data>.Inst.m_DactivityData.Count; i++ ) //檢查資料
        {
            m_IsActivity[i] = false;
            dataTemp = Singleton<Data>.Inst.m_DactivityData[(byte)(i + 1)]; //取得設定資料

            if( dataTemp.activityKind != EActivityTag.Guild )
            {
                // Remaining attempts are limit minus used, e.g. limit 5 with 2 used stores 3; this
                // is written before the level, availability and time filters run.
                Singleton<Role>.Inst.ActivityRedPoint[i] = (byte)(dataTemp.timesLimit - Singleton<Role>.Inst.activityTimes[i]); //活動可挑戰次數
            }
            else
            {
                //處理區域外
                continue;
            }
            //等級限制時
            if( Singleton<Role>.Inst.roleData.level < dataTemp.requireLv )
            {
                continue;
            }
            //暫停開啟不顯示
            if( dataTemp.available == 0 )
            {
                continue;
            }
            //三種次數機制活動處理(以挑戰次數來做受限區域) timesLimit==已達該活動挑戰最大次數
            if( Singleton<Role>.Inst.activityTimes[i] >= dataTemp.timesLimit && IsRemoveActivity( dataTemp, false ) )
            {
                continue;
            }
            //遊戲伺服器開時間在活動時間之內時,優先使用相對時間
            if( dataTemp.startDays <= m_ServerStartD && m_ServerStartD <= (dataTemp.durationDays + dataTemp.startDays) )
            {
                // Relative window: open from server day startDays through startDays + durationDays
                // inclusive, e.g. startDays 3 and duration 7 covers days 3 to 10.
                RedCount( dataTemp );
            }
            //以週期計算時間
            else if( dataTemp.startDays == 0 && m_isYMD( i ) && Function.GetFlag( dataTemp.weekFlag.flag, (int)Singleton<Role>.Inst.serverDateTime.DayOfWeek + 1 ) )
            {
                //每日活動欄位是否有開啟
                if( m_isOverDay( i ) )
                {
                    //昨天是否開啟
                    if( m_isOverDayOpen( i ) )
                    {
                        // The weekday test above uses DayOfWeek + 1, so Sunday is bit 1 and
                        // Saturday bit 7; windows that wrap past midnight use m_isOverDayOpen
                        // instead of m_isOpen.
                        RedCount( dataTemp );
                    }
                }
                else
                {
                    //今天是否開啟
                    if( m_isOpen( i ) )
                    {
                        RedCount( dataTemp );
                    }
                }
            }
        }
    }
    //檢查今日活動
    bool m_isOpen( byte iIndex )
    {
        //抓取當前活動時間
        ActivityData m_DataTemp = Singleton<Data>.Inst.m_DactivityData[(byte)(iIndex + 1)];
        // Times are compared as minutes since midnight, e.g. 20:30 is 1230.
        int m_Hm = m_DataTemp.startHour * 60 + m_DataTemp.startMinute; //活動開始時間
        int tempEnd = m_DataTemp.endHour * 60 + m_DataTemp.endMinute;
        // An end of 00:00 means end of day and becomes 1440; both ends of the window are
        // inclusive.
        int m_HmE = (tempEnd == 0 ? 24 * 60 : tempEnd);//活動結束時間

        int m_HmTemp = Singleton<Role>.Inst.serverDateTime.Hour * 60 + Singleton<Role>.Inst.serverDateTime.Minute; //現在時間

        //是否介於兩者之間 則為開啟
        if( m_Hm <= m_HmTemp && m_HmTemp <= m_HmE ) return true;

        return false;
    }
    /// <summary>
    /// For windows that wrap past midnight, the activity is open everywhere except the gap from end
    /// up to start; e.g. 22:00 to 02:00 is open at 01:00, closed at 03:00 and open again at 22:00.
    /// </summary>
    bool m_isOverDayOpen( byte iIndex )
    {
        //抓取當前活動時間
        ActivityData m_DataTemp = Singleton<Data>.Inst.m_DactivityData[(byte)(iIndex + 1)];
        int m_Hm = m_DataTemp.startHour * 60 + m_DataTemp.startMinute; //活動開始時間
        int m_HmE = m_DataTemp.endHour * 60 + m_DataTemp.endMinute; //活動結束時間

        int m_HmTemp = Singleton<Role>.Inst.serverDateTime.Hour * 60 + Singleton<Role>.Inst.serverDateTime.Minute; //現在時間

        //是否介於兩者之間 則為開啟
        if( m_HmE <= m_HmTemp && m_HmTemp < m_Hm ) return false;

        return true;
    }
    /// <summary>
    /// True when start is later than end. An end of 00:00 counts as hour 24, so a window like 22:00
    /// to 00:00 is not treated as wrapping, while 22:00 to 02:00 is.
    /// </summary>
    bool m_isOverDay( byte iIndex )
    {
        //是否過日
        ActivityData m_DataTemp = Singleton<Data>.Inst.m_DactivityData[(byte)(iIndex + 1)];
        byte tempHour = m_DataTemp.endHour;
        if( tempHour == 0 && m_DataTemp.endMinute == 0 )
        {
            tempHour = 24;
        }
        if( m_DataTemp.startHour > tempHour || ( m_DataTemp.startHour == m_DataTemp.endHour && m_DataTemp.startMinute > m_DataTemp.endMinute ) )
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// No end date (all end fields zero) means no date limit. Otherwise year, month and day are
    /// each compared separately with their own start and end values.
    /// </summary>
    bool m_isYMD( byte iIndex )
    {
        ActivityData m_DataTemp = Singleton<Data>.Inst.m_DactivityData[(byte)(iIndex + 1)];
        //沒填日期
        if( m_DataTemp.endYear == 0 && m_DataTemp.endMonth == 0 && m_DataTemp.endDay == 0 ) return true;

        //檢查年
        if( m_DataTemp.startYear + m_BaseYear > Singleton<Role>.Inst.serverDateTime.Year ) return false;
        if( m_DataTemp.endYear + m_BaseYear < Singleton<Role>.Inst.serverDateTime.Year ) return false;

        //檢查月
        if( m_DataTemp.startMonth > Singleton<Role>.Inst.serverDateTime.Month ) return false;
        if( m_DataTemp.endMonth < Singleton<Role>.Inst.serverDateTime.Month ) return false;

        //檢查日
        if( m_DataTemp.startDay > Singleton<Role>.Inst.serverDateTime.Day ) return false;
        if( m_DataTemp.endDay < Singleton<Role>.Inst.serverDateTime.Day ) return false;

        //沒有問題則過濾
        return true;
    }

    /// <summary>
    /// Only the generic path adds a dot here; special cases add their own dot inside
    /// IsRemoveActivity and return false, so they are not counted twice.
    /// </summary>
    void RedCount( ActivityData iDataTemp )
    {
        if( IsRemoveActivity( iDataTemp ) )
        {
            AddRed( iDataTemp );
        }
    }
    /// <summary>
    /// Kind and Id are both 1-based, so each is shifted down by one to index its array.
    /// </summary>
    void AddRed( ActivityData iDataTemp )
    {
        m_AllKindDot[(byte)iDataTemp.activityKind - 1]++;
        m_RedDot++;
        m_IsActivity[iDataTemp.Id - 1] = true;
    }
    /// <summary>
    /// Reverses AddRed; it should follow a matching AddRed, since decrementing a byte counter at 0
    /// wraps to 255.
    /// </summary>
    void SubRed( ActivityData iDataTemp )
    {
        m_AllKindDot[(byte)iDataTemp.activityKind - 1]--;
        m_RedDot--;
        m_IsActivity[iDataTemp.Id - 1] = false;
    }
    /// <summary>
    /// Updates one activity after its used count changes, without a full recount: it adds the dot
    /// once while attempts remain and removes it once the limit is reached, using m_IsActivity to
    /// track which state it is in.
    /// </summary>
    void RedDotTimeKind( EActivityType iActivityKind )
    {
        //宣告活動資料
        ActivityData dataTemp = Singleton<Data>.Inst.m_DactivityData[(byte)iActivityKind];
        int iIndexT = (byte)dataTemp.activityKind - 1;//活動種類Index
        int iIndex = (byte)iActivityKind - 1;//最小活動Index
        //宣告是否加過
        if( m_IsActivity[iIndex] ) //已加過
        {
            if( Singleton<Role>.Inst.activityTimes[iIndex] >= dataTemp.timesLimit ) //次數到了則扣除
            {
                SubRed( dataTemp ); //加扣加總
            }
        }
        else
        {
            if( Singleton<Role>.Inst.activityTimes[iIndex] < dataTemp.timesLimit ) //次數有剩餘時則增加
            {
                AddRed( dataTemp ); //顯示加總
            }
        }
        // The remaining count is refreshed here only for generic activities; special types store
        // their own count inside IsRemoveActivity.
        if( IsRemoveActivity( dataTemp ) )
        {
            Singleton<Role>.Inst.ActivityRedPoint[iIndex] = (byte)(dataTemp.timesLimit - Singleton<Role>.Inst.activityTimes[iIndex]); //活動可挑戰次數
        }
    }
    /// <summary>
    /// True means the activity should be counted by the generic path, and guild activities return
    /// false. The Id is cast to EActivityType. Stage, energy and arena types store their remaining
    /// count in Role.ActivityRedPoint, add a dot when it is positive and return false. With
    /// iIsCalculate false they return false at once, with no side effects.
    /// </summary>
    private bool IsRemoveActivity( ActivityData iDataTemp, bool iIsCalculate = true )
    {
        //與時間無關不檢查
        if( iDataTemp.activityKind == EActivityTag.Guild )
        {
            return false;
        }
        EActivityType activityKind = (EActivityType)System.Enum.ToObject( typeof( EActivityType ), iDataTemp.Id );
        switch( activityKind )
        {
            case EActivityType.AtkCity:
            case EActivityType.BattleWL:
                if( !iIsCalculate )
                {
                    return false;
                }
                //玩家獲得挑戰的次數 = 掃蕩次數 – 已使用次數 + (每天免費重置次數 – 重置次數) * 活動設定的每日挑戰次數
                byte tempAlCout = Singleton<Role>.Inst.m_ASDataAy[iDataTemp.Id - 1].m_AlreadyCount;
                byte tempT = (byte)(iDataTemp.timesLimit - tempAlCout); //活動設定的每日挑戰次數
                byte tempResetCount = Singleton<Role>.Inst.m_ASDataAy[iDataTemp.Id - 1].m_ResetCount; //已使用次數
                ushort tempTimeLimit = (ushort)(iDataTemp.parameter[2] - tempResetCount); //每天免費重置次數

                //順序有問題帶入順序讀表  參數一一>活動設定的最大挑戰關卡 >= 當天剩下的挑戰次數  又可挑戰次數不可為0
                ushort level = iDataTemp.parameter[1];
                // Current stage level is m_Level_Cur offset by parameter[0] - 1, e.g. current 4
                // with parameter[0] 101 gives 104, which is compared with the cap in parameter[1].
                ushort Stagelevel = (ushort)(Singleton<Role>.Inst.m_ASDataAy[iDataTemp.Id - 1].m_Level_Cur + iDataTemp.parameter[0] - 1);
                bool isLevel = Stagelevel >= level;
                byte tempRedPoint = 0;
                // Below the cap, the count is the resets left plus today's attempts left; at the
                // cap only the resets count. E.g. 1 reset left and 2 attempts left gives 3 below
                // the cap and 1 at it.
                tempRedPoint = (byte)(tempTimeLimit + (tempT * Convert.ToInt16( !isLevel )));
                Singleton<Role>.Inst.ActivityRedPoint[iDataTemp.Id - 1] = tempRedPoint; //作為實證使用
                if( tempRedPoint > 0 ) AddRed( iDataTemp );
                return false;
            case EActivityType.Indiana:
                if( !iIsCalculate )
                {
                    return false;
                }
                // Passing false suppresses the message and purchase UI; only energy costs are
                // recognised, and any other kind stores 0.
                if( IsCheckItemCount( iDataTemp.ActivityNeed.kind, iDataTemp.ActivityNeed.parameters[1], false ) )
                {
                    // Runs the current energy affords, e.g. 47 energy at 10 per run gives 4; the
                    // dot is decided before the stored count is capped at 10.
                    ushort tempE = (ushort)(Singleton<Role>.Inst.roleData.energy / iDataTemp.ActivityNeed.parameters[1]);
                    if( tempE > 0 ) AddRed( iDataTemp );
                    if( tempE > 10 ) tempE = 10;
                    Singleton<Role>.Inst.ActivityRedPoint[iDataTemp.Id - 1] = (byte)tempE;
                }
                else
                {
                    Singleton<Role>.Inst.ActivityRedPoint[iDataTemp.Id - 1] = 0;
                }
                return false;

            case EActivityType.Arena3:
            case EActivityType.Arena6:
            case EActivityType.Arena9:
                if( !iIsCalculate )
                {
                    return false;
                }
                byte alTimes = Singleton<Role>.Inst.activityTimes[iDataTemp.Id - 1];
                // Allowed arena attempts come from the VIP table for the player's VIP level, minus
                // those used; e.g. 8 allowed and 3 used gives 5.
                byte maxTimes = (byte)(Singleton<Data>.Inst.vipData[(ushort)Singleton<Role>.Inst.roleData.vip].PVPExtraCount - alTimes);
                byte tempPointP = 0;
                // Outside the weekly or time window, the count is stored as 0 and no dot is added.
                if( !IsActivityOpen( iDataTemp ) )
                {
                    Singleton<Role>.Inst.ActivityRedPoint[iDataTemp.Id - 1] = 0;
                    return false;
                }
                tempPointP = maxTimes;

                Singleton<Role>.Inst.ActivityRedPoint[iDataTemp.Id - 1] = tempPointP;
                if( tempPointP > 0 ) AddRed( iDataTemp );
                return false;
        }
        // Any other non-guild type falls through to the generic path.
        return true;
    }

    /// <summary>
    /// Only energy is handled, and any other kind returns false. If energy is short and iIsShowMsg
    /// is true, it shows a message, opens the energy purchase UI and returns false. If energy is
    /// short and iIsShowMsg is false, it still returns true.
    /// </summary>
    public bool IsCheckItemCount( EReward ieKind, uint iItemCount, bool iIsShowMsg = true ) //是否有足夠的道具
    {
        switch( ieKind )
        {
            case EReward.Energy:
                if( Singleton<Role>.Inst.roleData.energy < iItemCount && iIsShowMsg ) //沒足夠的道具
                {
                    UIs.AddCenterMessage( Text.Get( 307 ) , false );
                    //開啟購買道具介面(活動體力補充藥水)
                    UIs.OpenUI<UIBuy_interface>( EUISell.BuyEnergy ); // 購買釣具介面
                    return false;
                }
                break;
            default:
                return false;
        }
        return true;
    }
    public bool IsActivityOpen( ActivityData iDataTemp )
    {
        int iDayTemp = 0;
        // The day rolls over at 05:00. From 05:00 the offset is 1, giving bits 1 to 7 for Sunday
        // to Saturday. Before 05:00 the offset is 0, so the previous day's bit is tested; on
        // Sunday the offset is 7 instead, which gives Saturday's bit.
        if( Singleton<Role>.Inst.serverDateTime.Hour >= 5 && Singleton<Role>.Inst.serverDateTime.Second >= 0 )
        {
            iDayTemp = 1;
        }
        else if( Singleton<Role>.Inst.serverDateTime.Hour < 5 && Singleton<Role>.Inst.serverDateTime.DayOfWeek == 0 )
        {
            iDayTemp = 7;
        }
        //判斷是否為開啟周次
        if( !Function.GetFlag( iDataTemp.weekFlag.flag, (int)Singleton<Role>.Inst.serverDateTime.DayOfWeek + iDayTemp ) )
            return false;
        // Converted to the same 0-based index UpActivityRedDot uses, because the helpers add 1
        // back.
        byte index = (byte)(iDataTemp.Id - 1);
        //過日跑這線
        if( m_isOverDay( index ) )
        {
            return m_isOverDayOpen( index );
        }
        return m_isOpen( index );  //今日跑這線
    }
    //返回 活動開啟 的等級
    public ushort ActivityOpenLv( EActivityType iActivityKind = EActivityType.None )
    {
        if( iActivityKind == 0 )
        {
            D.LogWarning( "沒給參數" );
            return 0;
        }
        return Singleton<Data>.Inst.m_DactivityData[(byte)iActivityKind].requireLv;
    }
    /// <summary>
    /// Casts the Id to EActivityType and forwards it, so the default of 0 takes the warning path.
    /// </summary>
    public ushort ActivityOpenLv( byte iAvtivityID = 0 )
    {
        return ActivityOpenLv( (EActivityType)iAvtivityID );
    }
}
