/*
 * Drives one selectable hero card in the team screen. ShowHero must be called first because
 * m_HeroID reads the stored hero data. IntoTeam toggles the mask, order badge and status text. The
 * card state in m_IsInTeam, m_SaveIndex and m_IsTransport is shared by the handlers, and a card in
 * transport ignores clicks and recommendation updates. Click_Seletc asks UITeam to swap or add
 * members, then redraws the card and the leader skill info.
 */
using UnityEngine;

// UI選擇的武將資料

public class MTeam : MonoBehaviour
{
    public UISprite m_HeadPic;
    public GameObject m_PlayObj,m_Mask;
    public UILabel m_PlayLabel;     
	public GameObject m_OrderObj;   // 順序背景
    public UILabel m_OrderNum;      // 順序數字
    public GameObject m_SelectBox;
    public UILabel m_HeroType;      // 選擇武將的類型
    public UILabel m_Reaommend;     // 選擇推薦
    private GameObject m_HeadPicObj;  
    private WarriorSaveData m_HeroData; 
    private bool m_IsInTeam;
    public int m_SaveIndex;
    private bool m_IsTransport;
    
    // 武將類型顏色設定
    Color[] m_HeroKindColor = new Color[] {
        new Color32(251, 239, 104, 255),
        new Color32(215, 040, 055, 255), 
        new Color32(095, 180, 255, 255), }; // 順序照類型StrIndex
    /// <summary>
    /// Base string index for hero kinds; the kind's offset from it picks the color.
    /// </summary>
    uint m_KindFirstNum = Consts.HeroFeatureStrIndex[1]; 

    // 儲存的英雄
    public ushort m_HeroID { get { return m_HeroData.npcId; } }
    
	/// <summary>
    /// 顯示選擇的武將資料
    /// </summary>
    /// <param name="iHeroData"></param>
    public void ShowHero(WarriorSaveData iHeroData)
    {
        m_HeroData = iHeroData;
        ShowHeroState();
        // npcId is narrowed to byte for the icon ID.
        SetHaedPic(m_HeadPic.gameObject, (byte)m_HeroData.npcId, m_HeroData.level);
    }

    // 顯示頭像框跟頭像
    void SetHaedPic(GameObject iObj, byte iICONID, ushort iLV)
    {
        // The frame object is fetched once and reused on later ShowHero calls.
        if (m_HeadPicObj == null) 
        {
            m_HeadPicObj = UIs.GetUI<UIFrame>().GetHeroFrameObj(); 
        }

        // The frame is placed as a sibling at the portrait's position so it overlays the portrait,
        // and its collider is turned off.
        m_HeadPicObj.transform.parent      = iObj.transform.parent;
        m_HeadPicObj.transform.localScale    = Vector3.one;
        m_HeadPicObj.transform.localPosition = iObj.transform.localPosition;
        m_HeadPicObj.GetComponent<BoxCollider>().enabled        = false;
        m_HeadPicObj.GetComponent<UIHeroFrame>().m_LVLabel.text = iLV.ToString();
        // The level badge is hidden when the level is 0.
        m_HeadPicObj.GetComponent<UIHeroFrame>().m_LVObj.SetActive(iLV > 0);
        m_HeadPicObj.GetComponent<UIHeroFrame>().SetRelationHeroPic(iICONID,true, false); 
        m_HeadPicObj.SetActive(true);
    }

    // 顯示武將類型
    void ShowHeroState() 
    {
        uint v_kind     = Singleton<Data>.Inst.m_HeroData[(byte)m_HeroID].KindStrIndex;
        string v_KindStr = Text.Get(v_kind);

        // Only the first character of the kind text is shown.
        m_HeroType.text = v_KindStr[0].ToString();
        // For example, a kind one past m_KindFirstNum takes the second color. Any offset outside
        // the three colors logs a warning and keeps the previous color.
        if (v_kind - m_KindFirstNum < 0 || v_kind - m_KindFirstNum >= m_HeroKindColor.Length ) 
        { D.LogWarning("顏色有調整"); return; }
        m_HeroType.color = m_HeroKindColor[v_kind - m_KindFirstNum];

    }

    /// <summary>
    /// 加入隊伍狀態
    /// </summary>
    /// <param name="iIsClick"></param>
    /// <param name="iOrder"></param>
    /// <param name="iStrId">預設80036, "已加入"</param>
    public void IntoTeam(bool iIsClick, int iOrder = 0, uint iStrId = 80036)
    {
        // The order is stored for TranSportStat and Click_Seletc. Order 0 hides the badge even for
        // a team member.
        m_SaveIndex = iOrder ;
        m_OrderNum.text = iOrder.ToString();
        m_Mask.SetActive(iIsClick);
        m_PlayObj.SetActive(iIsClick);
        m_OrderObj.SetActive(iIsClick && iOrder > 0);
        m_OrderNum.SetActive(iIsClick && iOrder > 0);
        m_Reaommend.SetActive(false);

        m_PlayLabel.text = Text.Get(iStrId);
        m_IsInTeam = iIsClick;
    }

    // 顯示選擇方框
    public void SelectBox(bool IsSW = false) 
    {
        // The selected ID goes to UITeam only when the box turns on from off.
        if (IsSW && !m_SelectBox.activeSelf) 
        {
        UIs.GetUI<UITeam>().m_SetSelectHeroID = m_HeroData.npcId;

        } 
        m_SelectBox.SetActive(IsSW);

    }

    // 顯示派遣狀態
    public void TranSportStat(bool iIsStat = false) 
    {
        m_IsTransport = iIsStat;
        // Members keep string 80036 and others get 550080. IntoTeam then stores the combined flag
        // in m_IsInTeam.
        uint v_ID = (uint)(m_IsInTeam ? 80036 : 550080);
        IntoTeam(m_IsInTeam || iIsStat, m_SaveIndex, v_ID);
    } 

    // 顯示推薦急救
    public void TranSportRecommend(bool iIsStat = false) 
    {
        // While the card is in transport, the recommendation is left unchanged.
        if (m_IsTransport) 
        {
            D.Log("派遣中");
            return;
        }
        m_Reaommend.text = Text.Get(550122);
        m_Reaommend.SetActive(!m_IsInTeam && iIsStat);

    }

    // 選擇的英雄事件
	public void Click_Seletc() 
    {
        // Cards in transport ignore clicks entirely.
        if (m_IsTransport) 
        {
            D.Log("運標中");
            return;
        }

        UIs.GetUI<UITeam>().SetSelectBox(gameObject);

        if (m_IsInTeam) 
        {
			// m_SaveIndex is 1-based and the UITeam select index is 0-based. Clicking the member
			// already in the selected slot only moves the select box.
			if (m_SaveIndex - 1 != 	UIs.GetUI<UITeam>().m_GetNowSelectIndex)   
			{
				// 與點選英雄交換且依照順序
				UIs.GetUI<UITeam>().ChangeMember(m_SaveIndex - 1);  // 因為指標從0開始

				// 整列順序
				int v_HeroOrder = UIs.GetUI<UITeam>().m_HeroOrder(m_HeroData.npcId);
				// The card is redrawn with the order UITeam reports after the swap.
				IntoTeam(m_IsInTeam, v_HeroOrder);

				UIs.GetUI<UITeam>().SetTeamLeaderSkillInfo();
			}
        }

        else 
        {
            UIs.GetUI<UITeam>().ChangeTeamMember(m_HeroData.npcId);
            // The new member takes the selected slot, and +1 turns it into the 1-based display
            // order.
            IntoTeam(true,     UIs.GetUI<UITeam>().m_GetNowSelectIndex + 1);
            UIs.GetUI<UITeam>().DefaultSelect(null);  

            UIs.GetUI<UITeam>().SetTeamLeaderSkillInfo();
        }
      
    }
}
