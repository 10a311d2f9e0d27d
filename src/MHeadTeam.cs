/*
 * Builds the row of small head icons for one team: the template icon becomes the first entry and
 * the others are cloned beside it. Each icon is labelled with its overall play order. The array is
 * cached, so every later call returns the first result and ignores its arguments.
 */
using UnityEngine;

// UI小隊圖示
public class MHeadTeam : MonoBehaviour
{
    const ushort m_SmallHeadXDistance = 55;
    public GameObject m_SmallTeamObj, m_SmallHeadObj, m_SelectParticle;
    /// <summary>
    /// Null until the first m_InstObj call; after that it is never rebuilt.
    /// </summary>
    GameObject[] m_SaveInstObj = null;

    public GameObject[] m_InstObj(byte iCount, byte iOrderIndex)
    {
        // 已經若存在則回傳
        if (m_SaveInstObj != null)
        {
            return m_SaveInstObj; 
        }

        // 實例並設置順序
        m_SaveInstObj = new GameObject[iCount];
        
        for (byte i = 0; i < iCount; i++)
        {
            if (i == 0) // 第一個處理
            {
                m_SmallHeadObj.name = (i + 1).ToString();
                m_SaveInstObj[i]    = m_SmallHeadObj;
                // The label counts across teams, for example iCount 5 and iOrderIndex 2 give 11
                // for the first icon and 15 for the last.
                m_SmallHeadObj.GetComponent<MHeadTeamOrder>().m_PlayOrderLab.text = (i + 1 + (iOrderIndex * iCount)).ToString();

            }

            else    // 第二以後處裡
            {
                // Clones are added under the template's parent so they share its layout space.
                GameObject v_Smallhead  = NGUITools.AddChild(m_SmallHeadObj.transform.parent.gameObject, m_SmallHeadObj);
                MHeadTeamOrder v_Order          = v_Smallhead.GetComponent<MHeadTeamOrder>();
                v_Smallhead.name        = (i + 1).ToString();
                m_SaveInstObj[i]        = v_Smallhead;
                // Each clone is shifted right by 55 per index from the template, so index 2 sits
                // 110 units to the right.
                v_Smallhead.transform.localPosition = new Vector2(
                    m_SmallHeadObj.transform.localPosition.x + (m_SmallHeadXDistance * i),
                    m_SmallHeadObj.transform.localPosition.y);
                v_Order.m_PlayOrderLab.text = (i + 1 + (iOrderIndex * iCount)).ToString();
            }
        }
        return m_SaveInstObj;
    }

}
