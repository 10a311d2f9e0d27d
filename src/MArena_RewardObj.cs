/*
 * Shows one rank row of the arena reward list: silver, cash and arena-coin amounts, plus a medal
 * icon for rows 1 to 3 and a visible rank label for later rows.
 */
using UnityEngine;

public class MArena_RewardObj : MonoBehaviour {
    public UISprite m_RankPic;
    public System.Collections.Generic.List<UISprite>m_RewardPicList;
    public System.Collections.Generic.List<UILabel>m_RewardNumList;

    string[] m_RewardPic = new string[] { "ICON_128", "ICON_130", "ICON_129" };

    public void IntoData(int iIndex, System.UInt32 iSilverCount, System.UInt32 iCashCount, System.UInt32 iArenaCoinCount)
    {
        m_RewardNumList[0].text = iSilverCount.ToString();
        m_RewardNumList[1].text = iCashCount.ToString();
        m_RewardNumList[2].text = iArenaCoinCount.ToString();
        // iIndex is the 1-based row number. Rows 1 to 3 take their icons from m_RewardPic; later
        // rows share one icon and show the rank label.
        if (iIndex <= m_RewardPic.Length)
        {
            m_RankPic.spriteName = m_RewardPic[iIndex - 1];
        }
        else 
        { 
            m_RankPic.spriteName = "ICON_125";
        }
        
        m_RewardNumList[3].SetActive((iIndex > m_RewardPic.Length));
    }

    public void RankRange(ushort iOn, ushort iDown)
    {
        if (iOn == iDown)
        {
            m_RewardNumList[3].text = iOn.ToString();
        }
        else
        {
            // A range of 4 to 10 shows as "4~10"; equal bounds show a single number.
            m_RewardNumList[3].text = iOn.ToString() + "~" + iDown.ToString();
        }
    }
}
