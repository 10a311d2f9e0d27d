/*
 * Per-activity stage progress, read by ActivityRedDot for attempts used, resets used and current
 * stage level.
 */
using System;
using UnityEngine;

public struct ActivityStageData
{
    public EStageInfoType m_Type;
    public byte m_AlreadyCount; //已挑戰次數
    public byte m_ResetCount; //當天重置次數
    public byte m_Level_History;
    public byte m_Level_Cur;
    public int m_RemainSec;
    public bool m_IsQuick;
    DateTime EndTime;

    public DateTime m_EndTime
    {
        get
        {
            return EndTime;
        }
        set
        {
            EndTime = value;
        }
    }
}
