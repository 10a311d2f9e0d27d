/*
 * A repeating timer that TimeisUP polls. Once the end time has passed, one call runs m_Func and
 * returns true, and the next call starts a fresh countdown of the given milliseconds. The
 * constructor puts the end an hour in the past, so the first poll fires at once.
 */
using System;

public class GetEndTime
{
    private DateTime m_EndTime;
    private bool m_IsGetTime;
    public CallFunction m_Func;
    private double m_Milliseconds;

    public GetEndTime(double iMilliseconds)
    {
        this.m_Milliseconds = iMilliseconds;
        this.m_EndTime = System.DateTime.Now.AddHours(-1);
        this.m_IsGetTime = false;
    }

    private void GetTime()
    {
        this.m_EndTime = System.DateTime.Now.AddMilliseconds(m_Milliseconds);
        this.m_IsGetTime = false;
    }

    public bool TimeisUP()
    {
        if (System.DateTime.Now > this.m_EndTime && this.m_IsGetTime == false)
        {
            this.m_IsGetTime = true;
            if (m_Func != null)
            {
                m_Func();
            }
            return true;
        }

        if (this.m_IsGetTime == true)
            this.GetTime();

        return false;
    }

    public delegate void CallFunction();
}
