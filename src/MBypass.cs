/*
 * Shows the channel list for the current stage and lets the player switch channel. Init toggles
 * the panel: a hidden panel sends request 4_9, and a shown panel is hidden. ShowBypass takes the
 * channel count and per-channel status bytes, resizes the scroll view and shows the panel. The
 * scroll view built in Start calls OnDownDragUI to fill each pooled BypassData item. LRSwitching
 * pages the clip window three columns at a time and shows or hides the arrow buttons, and
 * SendBypass sends request 4_1 for a chosen item unless it is the current channel.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBypass : MonoBehaviour
{
    /// <summary>
    /// 顯示目前分流
    /// </summary>
    public UILabel m_LabelCurrentlyBypass;

    /// <summary>
    /// 列表
    /// </summary>
    public Transform m_DragUI;
    /// <summary>
    /// Replaced in Start by a component added at runtime, so an inspector value does not survive.
    /// It is null until Start has run, which ShowBypass checks.
    /// </summary>
    public UIScrollViewEx m_ScrollView;
    /// <summary>
    /// One status byte per channel, indexed from zero by data index; 0 draws a green icon and any
    /// other value red. Entries missing from a null or short array are drawn red.
    /// </summary>
    private byte[] m_BypassLights;
    /// <summary>
    /// Pooled item components, passed by ref to the scroll view's Init; OnDownDragUI addresses it
    /// by pooled object index, not by channel index.
    /// </summary>
    List<BypassData> m_DragUIData = new List<BypassData>();
    
    /// <summary>
    /// 顯示分流數量 (寬)
    /// </summary>
    private int m_ShowNumber_W = 3;

    /// <summary>
    /// 顯示分流數量 (長)
    /// </summary>
    private int m_ShowNumber_H = 4;

    /// <summary>
    /// 分流總數
    /// </summary>
    public int m_RoleNumber = 20;

    /// <summary>
    /// 左右按鈕
    /// </summary>
    public Transform[] m_LRBtn = new Transform[2];

    /// <summary>
    /// 一次長度
    /// </summary>
    private int m_SwitchingOffset = (125 * 3);


    void Start ()
    {
        Transform lTable = m_DragUI.gameObject.FindChild("Table").transform;
        m_ScrollView = m_DragUI.gameObject.AddComponent<UIScrollViewEx>();
        // The scroll view gets two more columns than are shown (5 instead of 3), with 125-wide
        // cells stepping 50 downward. It is sized for the default count of 20 until ShowBypass
        // calls RsInit.
        m_ScrollView.Init<BypassData>(m_ShowNumber_W + 2, m_ShowNumber_H, new Vector2(125, -50), lTable.localPosition, m_RoleNumber, lTable, OnDownDragUI, ref m_DragUIData);
    }	
	
	void Update () 
    {
	}

    public void Init()
    {
        // A hidden panel only sends the request and stays hidden, since SetActive(true) happens in
        // ShowBypass.
        if (this.gameObject.activeSelf == false)
        {
            SendGetBypass();            
        }
        else
        {
            this.SetActive(false);
        }
    }

    #region -UI Btn-
    /// <summary>
    /// 關閉UI
    /// </summary>
    public void OnClick_ReturnUI()
    {
        this.SetActive(false);
    }
    #endregion

    #region -方法-
    /// <summary>
    /// 顯示分流
    /// </summary>
    public void ShowBypass(ushort iStageId, ushort iBypassNum, byte[] iBypassLights)
    {
        // The current channel shown comes from the Stage singleton's zoneId.
        m_LabelCurrentlyBypass.text = Text.Get(437) + Singleton<Stage>.Inst.zoneId.ToString();
        m_RoleNumber = iBypassNum;
        m_BypassLights = iBypassLights;
        
        if (m_ScrollView != null)
        {   
            // Skipped when Start has not yet created the scroll view.
            m_ScrollView.RsInit(m_RoleNumber);
        }

        // With no button given, LRSwitching only updates which arrows are visible for the new
        // count and the current offset.
        LRSwitching();
        SpringPanel l_Panel = m_DragUI.GetComponent<SpringPanel>();
        // Stops any spring motion still running on the list so it cannot move the content after
        // the panel is shown.
        l_Panel.enabled = false;
        this.SetActive(true);
    }

    /// <summary>
    /// 設定列表項目
    /// </summary>
    public void OnDownDragUI(int iDataIndex, int iObjIndex)
    {
        // Slots at or past the channel count are hidden; with 20 channels, data index 20 and above
        // deactivate their object.
        if (iDataIndex < m_RoleNumber)
        {
            m_DragUIData[iObjIndex].m_UILabel = m_DragUIData[iObjIndex].GetComponent<UILabel>("Btn/Animation/Label");
            // Channels are numbered from one on screen: data index 0 shows text 438 followed by 1.
            m_DragUIData[iObjIndex].m_UILabel.text = Text.Get(438) + (iDataIndex + 1);
            m_DragUIData[iObjIndex].m_UISprite = m_DragUIData[iObjIndex].GetComponent<UISprite>("Btn/Animation/Background");

            if (m_BypassLights != null && iDataIndex < m_BypassLights.Length)
            {
                m_DragUIData[iObjIndex].m_UISprite.spriteName = "ICON_" + (m_BypassLights[iDataIndex] == 0 ? "Green" : "Red");
            }
            else
            {
                m_DragUIData[iObjIndex].m_UISprite.spriteName = "ICON_Red";
            }

            m_DragUIData[iObjIndex].gameObject.SetActive(true);
        }
        else
        {
            m_DragUIData[iObjIndex].gameObject.SetActive(false);
        }
    }
    

    /// <summary>
    /// 左右切換
    /// </summary>
    /// <param name="iTraf">按下的左右按鈕</param>
    public void LRSwitching(Transform iTraf = null)
    {
        UIPanel l_Panel = m_DragUI.GetComponent<UIPanel>();
        SpringPanel l_SpringPanel = m_DragUI.GetComponent<SpringPanel>();
        // A page holds 3 × 4 = 12 channels, and m_SwitchingOffset (375) is three 125-wide columns.
        int l_ShowTotal = m_ShowNumber_W * m_ShowNumber_H;
        int l_MaxOffsetX = (m_RoleNumber / l_ShowTotal * l_ShowTotal) + (m_RoleNumber % l_ShowTotal == 0 ? 0 : 1);

        if (iTraf == null)
        {
            // 提示頁面SetActive時不做任何動作
        }
        else if (iTraf == m_LRBtn[0])
        {
            l_SpringPanel.enabled = false;
            // The left arrow moves the clip window back one page, clamped at 0.
            if (l_Panel.clipOffset.x - m_SwitchingOffset <= 0)
            { // 左邊最大值
                l_Panel.clipOffset = Vector2.zero;
            }
            else
            {
                l_Panel.clipOffset = new Vector2(l_Panel.clipOffset.x - m_SwitchingOffset, 0);
            }
            // The panel moves opposite to its clip offset so the window and the content stay
            // aligned; a clip offset of 375 puts the panel at x = -375.
            l_Panel.transform.localPosition = new Vector3(l_Panel.clipOffset.x * -1f, l_Panel.clipOffset.y * -1f, l_Panel.transform.localPosition.z);
        }
        else if (iTraf == m_LRBtn[1])
        {
            l_SpringPanel.enabled = false;
            // The right limit is (count / 12) × 375, less 125 when a partial page remains. With 20
            // channels that is 1 × 375 − 125 = 250, and with 24 it is 750; a press that would pass
            // it lands exactly on it.
            if (l_Panel.clipOffset.x + m_SwitchingOffset >= ((m_RoleNumber / l_ShowTotal) * m_SwitchingOffset - (m_RoleNumber % l_ShowTotal == 0 ? 0 : 125)))
            {// 右邊最大值
                l_Panel.clipOffset = new Vector2(((m_RoleNumber / l_ShowTotal) * m_SwitchingOffset) - (m_RoleNumber % l_ShowTotal == 0 ? 0 : 125), 0);
            }
            else
            {
                l_Panel.clipOffset = new Vector2(l_Panel.clipOffset.x + m_SwitchingOffset, 0);
            }
            l_Panel.transform.localPosition = new Vector3(l_Panel.clipOffset.x * -1f, l_Panel.clipOffset.y * -1f, l_Panel.transform.localPosition.z);
        }

        // Arrow visibility is recomputed on every call, including the null case. With 8 channels
        // the right limit is −125, so the right arrow stays hidden.
        if (l_Panel.clipOffset.x <= 0f)
        {
            m_LRBtn[0].SetActive(false);
        }
        else
        {
            m_LRBtn[0].SetActive(true);
        }

        if (l_Panel.clipOffset.x >= (m_RoleNumber / l_ShowTotal) * m_SwitchingOffset - (m_RoleNumber % l_ShowTotal == 0 ? 0 : 125))
        {
            m_LRBtn[1].SetActive(false);
        }
        else
        {
            m_LRBtn[1].SetActive(true);
        }
    }

    /// <summary>
    /// 發送目前在哪一個分流 4_9
    /// </summary>
    public void SendGetBypass()
    {
        D.Log("------------送4_9協定--------------");
        Packet lPacket = new Packet();
        // The request carries only the current stage id.
        lPacket.Add(Singleton<Stage>.Inst.stageId);
        ClientSocket.Send(4, 9, lPacket, true, true);
    }

    /// <summary>
    /// 發送要求更換分流 4_1
    /// </summary>
    public void SendBypass(GameObject iObg)
    {
        // The item name must be a decimal integer (int.Parse throws otherwise) holding the
        // zero-based index. Adding one gives the channel number, so picking the current channel
        // shows message 2070 and sends nothing.
        if (int.Parse(iObg.name) + 1 == Singleton<Stage>.Inst.zoneId)
        {
            UIs.AddCenterMessage(Text.Get(2070), false);
            return;
        }

        D.Log("------------送4_1協定--------------");
        Packet lPacket = new Packet();
        lPacket.Add(Singleton<Stage>.Inst.stageId);
        // The channel goes out as a ushort after the stage id; an item named 4 requests channel 5.
        lPacket.Add((ushort)(int.Parse(iObg.name) + 1));
        D.Log("------------ID: " + Singleton<Stage>.Inst.stageId.ToString() + " ; 分流: " + (int.Parse(iObg.name) + 1).ToString() + " ; 目前分流: " + Singleton<Stage>.Inst.zoneId.ToString());
        ClientSocket.Send(4, 1, lPacket, true, false);
    }

    #endregion
}

/// <summary>
/// Per-item holder for the label and background sprite that OnDownDragUI looks up and stores on
/// each refresh.
/// </summary>
public class BypassData : MonoBehaviour
{
    public UILabel m_UILabel;
    public UISprite m_UISprite;
}
