/*
 * A numbered grid cell that recolors itself from its number and slides along a path of local
 * positions. Setting m_Number updates the label text and, for 1 to 15, the icon color and the
 * label's effect color. StartMove sets m_IsMove, and then Update walks m_PathList point by point
 * until the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUnit : MonoBehaviour {

    public int m_IndexColumn;//目前位置(英雄點擊地點)
    public int m_IndexRow;//目前位置(英雄點擊地點)
    private const byte CYCLE_NUM = 5;//回合限制
    private int Number;
    public int m_Number
    {
        get{ return Number ; }
        set
        {
            Number = value;
            m_NumberLabel.text = Number.ToString();
            // Values outside 1 to 15 change only the text, leaving the previous colors in place.
            switch (Number)
            {
                case 1: m_IconSprite.color = new Color32(209, 172, 21, 255); m_NumberLabel.effectColor = new Color32(197, 139, 33, 255);  break;
                case 2: m_IconSprite.color = new Color32(0, 150, 60, 255); m_NumberLabel.effectColor = new Color32(25, 115, 60, 255); break;
                case 3: m_IconSprite.color = new Color32(255, 95, 159, 255); m_NumberLabel.effectColor = new Color32(182, 25, 65, 255); break;
                case 4: m_IconSprite.color = new Color32(0, 150, 255, 255); m_NumberLabel.effectColor = new Color32(14, 100, 186, 255); break;
                case 5: m_IconSprite.color = new Color32(110, 50, 200, 255); m_NumberLabel.effectColor = new Color32(142, 53, 186, 255); break;
                case 6:m_IconSprite.color = new Color32(231, 225, 44, 255); m_NumberLabel.effectColor = new Color32(219,139,33, 255); break;
                case 7: m_IconSprite.color = new Color32(36, 188, 137, 255); m_NumberLabel.effectColor = new Color32(56, 114, 78, 255); break;
                case 8: m_IconSprite.color = new Color32(255, 60, 80, 255); m_NumberLabel.effectColor = new Color32(160, 30, 30 , 255); break;
                case 9: m_IconSprite.color = new Color32(110, 200, 255, 255); m_NumberLabel.effectColor = new Color32(60, 120, 190, 255); break;
                case 10: m_IconSprite.color = new Color32(163, 88, 202, 255); m_NumberLabel.effectColor = new Color32(157, 28, 159, 255); break;
                case 11: m_IconSprite.color = new Color32(255, 200, 100, 255); m_NumberLabel.effectColor = new Color32(220, 164, 83, 255); break;
                case 12: m_IconSprite.color = new Color32(164, 214, 116, 255); m_NumberLabel.effectColor = new Color32(88, 146, 96, 255); break;
                case 13: m_IconSprite.color = new Color32(186, 0, 65, 255); m_NumberLabel.effectColor = new Color32(189, 0, 4, 255); break;
                case 14: m_IconSprite.color = new Color32(50, 45, 193, 255); m_NumberLabel.effectColor = new Color32(53, 16, 146, 255); break;
                case 15: m_IconSprite.color = new Color32(150, 115, 193, 255); m_NumberLabel.effectColor = new Color32(109, 20, 148, 255); break;
            }
        }
    }
    public bool m_IsFlag;//是否為上次行動(解釋:上回合有打化,下回合就需要低五回合才能再次移動)
    public UILabel m_NumberLabel;//方格數字內容
    public UISprite m_IconSprite;//預設方格
    /// <summary>
    /// Targets are local positions, consumed from the front of the list.
    /// </summary>
    public List<Vector3> m_PathList = new List<Vector3>();

    private bool IsMove;
    public bool m_IsMove
    {
        get { return IsMove; }
        set { IsMove = value; }
    }

    void Update()
    {
        if (m_IsMove)
        {
            if (m_PathList.Count > 0)
            {
                // A point within 0.1 units is removed that frame without any move; otherwise the
                // cell moves up to 30 local units toward it. From x=0 to a point at x=100 this
                // gives 30, 60, 90, 100, then removal, and m_IsMove turns false on the next frame.
                if (Vector3.Distance(transform.localPosition, m_PathList[0]) < 0.1f)
                {
                    m_PathList.RemoveAt(0);
                }
                else
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, m_PathList[0], 30.0f);
            }
            else m_IsMove = false;
        }
    }

    /// <summary>
    /// Fill m_PathList before calling this; with an empty list, Update clears m_IsMove on the next
    /// frame.
    /// </summary>
    public void StartMove()
    {
        m_IsMove = true;
    }
}
