/*
 * Fills one list row from a ReceiveDanData: hero icon and level, name, merged count, the gift item
 * frame, and the minutes left.
 */
using System;
using System.Linq;

using UnityEngine;

public class MTenshaPlayer : MonoBehaviour
{
    public uint m_id;
    public UIHeroFrame m_HeroFrame;
    public UILabel m_LabName;
    public UIItemFrame m_ItemFrame;
    public UILabel m_ItemCount;
    public UILabel m_LabTime;

    int m_EndTime;

    public void SetData(MTenshaDanData.ReceiveDanData iData)
    {
        this.m_id = iData.m_Id;
        this.m_HeroFrame.SetHeroIconByIconIndex(iData.m_Icon, iData.m_Lv, 255);
        this.m_LabName.text = iData.m_Name;
        this.m_ItemCount.text = "X" + iData.m_ItemCount;
        this.m_ItemFrame.SetCommonInfoItem(MTenshaDanData.m_ItmeId);
        SetTime(iData.m_DateTime);
    }

    /// <summary>
    /// Rounds the remaining time up to whole minutes and caps it at 60. For example, 0h12m05s shows
    /// 13, and 1h00m00s shows 60.
    /// </summary>
    private void SetTime(DateTime iTime)
    {
        TimeSpan sSpace = iTime- Singleton<Role>.Inst.serverDateTime;
        int m_RevolveTime = (sSpace.Hours * 60 + sSpace.Minutes);
        m_RevolveTime = sSpace.Seconds > 0 ? ++m_RevolveTime : m_RevolveTime;
        this.m_LabTime.text = string.Format(Text.Get(2357), Mathf.Min(m_RevolveTime,60));
    }
}
