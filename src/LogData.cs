/*
 * Serializable record pairing a role id string with a time string.
 */
using UnityEngine;

[System.Serializable]
public class LogData {
    public string m_RoleID;
    public string m_Time;

    public LogData(string iID, string iTime) {
        m_RoleID = iID;
        m_Time = iTime;
    }
}
