/*
 * Measures wall-clock time from construction or the last Play until Stop and logs the label with
 * the elapsed seconds.
 */
using UnityEngine;
using System;

public class TimeTools {
    string m_Str_Info;
    DateTime m_StartDT;

    public TimeTools(string iStr) {
        this.Play(iStr);
    }

    public void Play(string iStr) {
        m_Str_Info = iStr;
        m_StartDT = DateTime.Now;
    }

    /// <summary>
    /// Does not reset the start time, so repeated calls each report time since the same Play.
    /// </summary>
    public void Stop() {
        DateTime iStopDT = DateTime.Now;
        TimeSpan iDiff = iStopDT - m_StartDT;
        D.Log(String.Format("{0} {1} = {2}",
                            m_Str_Info,
                            "UseTime",
                            iDiff.TotalSeconds.ToString()));
    }
}
