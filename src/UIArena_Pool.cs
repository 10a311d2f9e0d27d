/*
 * Arena prize-pool window for the three-, six- and nine-person arenas. On load it builds a
 * mode-by-rank reward table from the PVP reward data, clones the reward row template three times
 * and records each hero model's base scale. Choosing a mode checks that the activity is available,
 * highlights its button, asks the server for that arena's info and shows the top three rewards.
 * The 31_006 reply then fills up to three player slots with hero models, names and levels. The
 * chosen mode is kept as 3, 6 or 9 and cleared by Click_Back.
 */
using System;
using UnityEngine;

public class UIArena_Pool : UIController {
    const byte	m_ShowRewardCount	= 3;			// 顯示獎勵上限數量
    const byte	m_RewardYDistance	= 44;			// 獎勵間距
    const byte	m_ModeCount			= 3;			// 總共模式種類數量
    const byte  m_RankCount			= 3;			// 總共名次數量

    /// <summary>
    /// Mode buttons in the order three, six, nine; a button's position selects both the mode and
    /// the activity in m_eArenaKindArray.
    /// </summary>
    public System.Collections.Generic.List<GameObject> m_BtnList		= new System.Collections.Generic.List<GameObject>();
    public Transform[] m_HeroModelArray;

    public UILabel[] m_PlayerName;
    public UILabel[] m_PlayerLv;

    /// <summary>
    /// Reward row template whose object RewardObjIns clones; the length of its m_ItemCount sets how
    /// many item labels each clone looks up.
    /// </summary>
    public S_ShowReward m_RewardData;
    S_ShowReward[] m_SaveRewardObj;
    string[] m_RewardPic	= new string[]{"ICON_128", "ICON_130", "ICON_129"};
    string[] m_RewardName	= new string[]{"冠軍", "亞軍", "季軍", "獎池", "獎金"};
    readonly uint[] m_RewardSTRID = new uint[] {
        80044,
        80045,
        80045
    };
    ModelController[] m_ModelController = new ModelController[3];
    /// <summary>
    /// Indexed by [arena mode - 1, rank - 1] and filled only for ranks 1 to 3.
    /// </summary>
    ArenaRewardData[,] m_ArenaRewardData;
    
    /// <summary>
    /// 0 until a mode is chosen, then 3, 6 or 9.
    /// </summary>
    int m_SaveArenaMode;
    /// <summary>
    /// Base x scale of each hero model, which ShowModel uses as the size before adjusting for
    /// skeleton.
    /// </summary>
    float[] m_SaveModelSize;

    ActivityData m_Data;
    readonly EActivityType[] m_eArenaKindArray = new EActivityType[] {
        EActivityType.Arena3,
        EActivityType.Arena6,
        EActivityType.Arena9
    };

    class C_PoolPlayerData{
        public byte m_Kind;
        public UInt16 m_HeroID;
        public byte m_HeroStar;
        public string m_PlayerName;
        public ushort m_NPCID;
        public ushort m_PlayerLV;
    }
    C_PoolPlayerData[] m_PlayerDataArray;
    protected override void OnLoadComplete() {
        base.OnLoadComplete();
        // The reward table and the row clones must exist before OnOpenUI selects a mode, because
        // ShowReward writes into both.
        CatchRewardData();
        m_SaveRewardObj = new S_ShowReward[m_ShowRewardCount];
        RewardObjIns(m_RewardData, m_ShowRewardCount);
        m_SaveModelSize = new float[m_ModeCount];
        SaveModelSize();
    }
    protected override void OnOpenUI(bool callByPrevius, object[] paramList) {
        UIs.current.m_UILightController.SetUILight(transform, 0.75f, 0f, 200f, 0.5f, Consts.UILightColor_Yellow);
        transform.localPosition = new Vector3(0f,0f,0f);
        // With no saved mode, the slots are cleared and the three-person arena is chosen.
        // Otherwise mode 3, 6 or 9 maps back to button 0, 1 or 2 by dividing by 3 and subtracting
        // 1.
        if(m_SaveArenaMode==0){
            for(byte Index=0; Index<m_HeroModelArray.Length; Index++)
                ShowModel(0,0,Index);
            // 第一次進入都先預設為三人競技場(所以切換用編號-1)
            Click_KindBtn(m_BtnList[0]);
        }
        else
            Click_KindBtn(m_BtnList[(m_SaveArenaMode/3)-1]);
        
        RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);
        UIs.GetUI<UIMain_interface>().TopStatus(4);
        base.OnOpenUI(callByPrevius, paramList);
    }

    void SaveModelSize(){
        for(byte Loop=0; Loop<m_SaveModelSize.Length; Loop++)
            if (m_HeroModelArray[Loop] != null)
                m_SaveModelSize[Loop]	= m_HeroModelArray[Loop].localScale.x;
    }

    void RewardObjIns(S_ShowReward iRewardData, byte iCount){
        for(byte Index=0; Index<iCount; Index++){
            // Each clone starts as a copy of the template struct and then gets its own object,
            // icon, name label and item-label array. Clones are placed 44 units apart going down,
            // so the third sits 88 below the template.
            m_SaveRewardObj[Index]	= iRewardData;
            m_SaveRewardObj[Index].m_RewardObj	= NGUITools.AddChild(iRewardData.m_RewardObj.transform.parent.gameObject, iRewardData.m_RewardObj);
            m_SaveRewardObj[Index].m_RewardObj.transform.localPosition = new Vector2(iRewardData.m_RewardObj.transform.localPosition.x, iRewardData.m_RewardObj.transform.localPosition.y - (m_RewardYDistance * Index));
            m_SaveRewardObj[Index].m_RewardObj.SetActive(true);
            // Child paths: ICON0 holds the rank icon, with a Label child for the name;
            // ICON1/Label, ICON2/Label and so on hold the item amounts.
            m_SaveRewardObj[Index].m_RewardPic	= m_SaveRewardObj[Index].m_RewardObj.FindChild("ICON0").GetComponent<UISprite>();
            m_SaveRewardObj[Index].m_RewardPic.spriteName = m_RewardPic[Index];
            m_SaveRewardObj[Index].m_RewardName	= m_SaveRewardObj[Index].m_RewardPic.FindChild("Label").GetComponent<UILabel>();
            m_SaveRewardObj[Index].m_RewardName.text = Text.Get(m_RewardSTRID[Index]);
            m_SaveRewardObj[Index].m_ItemCount	= new UILabel[iRewardData.m_ItemCount.Length];
            for (byte a = 0; a < iRewardData.m_ItemCount.Length; a++)
            {
                m_SaveRewardObj[Index].m_ItemCount[a] = m_SaveRewardObj[Index].m_RewardObj.FindChild("ICON" + (a + 1) + "/Label").GetComponent<UILabel>();
            }
        }
    }

    void CatchRewardData(){
        // Walks reward IDs from 1 to the table count and keeps only entries ranked 1 to 3, with
        // ArenaMode 1 to 3 giving the row. A later entry with the same mode and rank replaces an
        // earlier one, and slots with no entry stay null.
        if (m_ArenaRewardData == null){
            m_ArenaRewardData	= new ArenaRewardData[m_ModeCount,m_ShowRewardCount];
            // 每個都有3個名次的獎勵
            for (byte Loop=0; Loop<Singleton<Data>.Inst.m_DPVPReward.Count; Loop++){
                ArenaRewardData cArenaReward	= Singleton<Data>.Inst.m_DPVPReward[(UInt16)(Loop+1)];
                if( cArenaReward.RankOn>=1 && cArenaReward.RankOn <=m_RankCount )
                    m_ArenaRewardData[(cArenaReward.ArenaMode-1), (cArenaReward.RankOn - 1)]	= cArenaReward;
                else
                    continue;
            }
        }
    }

    void ShowModel(
        UInt16 iHeorID, 
        Byte iHeroStar,
        Int32 iIndex, 
        string iPlayerName = "", 
        UInt16 iPlayerLV = 0
    ){
        // A hero ID of 0 hides the model and returns after the labels are set. An empty name hides
        // the name label, and level 0 hides the level label.
        m_HeroModelArray[iIndex].SetActive((iHeorID!=0));
        m_PlayerName[iIndex].text = iPlayerName;
        m_PlayerName[iIndex].SetActive((iPlayerName != string.Empty));
        m_PlayerLv[iIndex].text	= "LV." + iPlayerLV.ToString();
        m_PlayerLv[iIndex].SetActive((iPlayerLV > 0));
        if (iHeorID == 0) {
            return;
        }    
        var cApperance	= new Appearance(0, EModelKind.Hero, iHeorID);
        cApperance.star = iHeroStar;
        var cKind	= (ESkeleton)cApperance.m_CombineModelParas.m_Skeleton;
        float size = 0f;
        // Larger skeletons are scaled down from the stored base size. With a base of 1.2, Big
        // gives 1.0 and Man about 1.14; other kinds keep the base.
        switch (cKind)
        {
            // 大巨人
        	case ESkeleton.Man:
                size = m_SaveModelSize[iIndex] / 1.05f;
                break;
            // 大英雄
            case ESkeleton.Big:
                size = m_SaveModelSize[iIndex] / 1.2f;
                break;
            // 英雄
            default:
                size = m_SaveModelSize[iIndex];
                break;
        }
        m_HeroModelArray[iIndex].localScale = new Vector3 (size, size, size);
        // The ModelController is added once per slot and reused. Its current model is hidden
        // before the coroutine loads the new appearance.
        if (m_ModelController[iIndex] == null)
            m_ModelController[iIndex] = m_HeroModelArray[iIndex].AddComponent<ModelController>();
        if (m_ModelController[iIndex] != null && m_ModelController[iIndex].m_Model != null)
           m_ModelController[iIndex].m_Model.SetActive(false);
		CoroutineMgr.StartCoroutineEx(m_ModelController[iIndex].UpdateBody(m_HeroModelArray[iIndex], cApperance, EModelUseKind.User2D, EModelMotionKind.Idle, 1f));
    }

    public void Click_Back() {
        UIs.GetUI<UIMain_interface>().TopStatus(3);
        UIs.CloseUI<UIArena_Pool>();
        // Clearing the mode makes the next open start from the three-person arena with empty
        // slots.
        m_SaveArenaMode	= 0;
        D.Log("關起來");
	}

    public void Click_KindBtn(GameObject iObj){
        // 先檢查時間, 有太長就不讓他運作
        for (byte a = 0; a < m_BtnList.Count; a++)
        {
            if (iObj == m_BtnList[a])
            {
                // The activity entry is looked up by the byte value of the mode's EActivityType.
                // If that activity is unavailable, a message is shown and nothing else changes,
                // including the selected mode.
                m_Data = Singleton<Data>.Inst.m_DactivityData[(byte)m_eArenaKindArray[a]];
                if (m_Data.available == 0)
                {
                    UIs.AddCenterMessage(Text.Get(80053), false);
                    return;
                }
            }
        }
        
        for (byte Loop=0; Loop<m_BtnList.Count; Loop++){
			// Every slot model is hidden before the request, and the reply shows the new ones.
			// This loop indexes m_HeroModelArray by button position, so there must be at least as
			// many models as buttons.
			m_HeroModelArray[Loop].SetActive(false);
            // 是存 3 6 9 (+3)
            if(iObj==m_BtnList[Loop]){
                // The request and the reward display use the 1-based arena index Loop + 1; the
                // saved mode is three times that index.
                m_SaveArenaMode	= m_ModeCount * (Loop+1);
                D.Log(m_ModeCount * (Loop+1));
                iObj.GetComponent<UIButton>().normalSprite	= "button_001_D";
                SendProtocol_31_006((byte)(Loop+1));
                ShowReward(Loop+1);
            }
            else
                    m_BtnList[Loop].GetComponent<UIButton>().normalSprite = "button_001_N"; 
        }

        if (iObj == m_BtnList[0]){
            D.Log("三人");
        }
        else if(iObj==m_BtnList[1]){
            D.Log("六人");
        }
        else if (iObj == m_BtnList[2]){
            D.Log("九人");
        }
    }

    public void Click_Reward(){
        // Passes the mode as 3, 6 or 9, which UIArena_Reward uses to pick its list.
        UIs.OpenUI<UIArena_Reward>(m_SaveArenaMode);
    }

    void ShowReward(Int32 iKind){
        
        for (byte a = 0; a < m_ShowRewardCount; a++)
        {
            // Needs a table entry for ranks 1 to 3 of this mode, and at least three item labels in
            // each row.
            ArenaRewardData cRewardData = m_ArenaRewardData[iKind - 1, a];
            m_SaveRewardObj[a].m_ItemCount[0].text = cRewardData.SilverCount.ToString();
            m_SaveRewardObj[a].m_ItemCount[1].text = cRewardData.CashCount.ToString();
            m_SaveRewardObj[a].m_ItemCount[2].text = cRewardData.ArenaCoinCount.ToString();
        }
    }

    /// <summary>
    /// Sends the arena index and an info kind. This window uses kind 1 by default, while CArenaData
    /// asks for kind 2.
    /// </summary>
    void SendProtocol_31_006(Byte iArenaIndex, Byte iInfoKind=1){
        Packet cPacket = new Packet();
        cPacket.Add(iArenaIndex);
        cPacket.Add(iInfoKind);
        ClientSocket.Send (31, 6, cPacket, true, true);
        D.Log ("C:31_6 <競技場-取得資訊> +競技索引:" + iArenaIndex + " +kind:" + iInfoKind);
    }

    public void ProtocolBack_31_006(Packet iPacket=null){
        // Room for three players; the reply's first byte gives the count, so it must not exceed
        // three. Each player is read as kind, hero ID and star, then NPC ID or name, then level,
        // in that order.
        m_PlayerDataArray = new C_PoolPlayerData[3];
        Byte cEnemyCount            = iPacket.Get<Byte>(0);
        for(Int32 Loop=0; Loop<cEnemyCount; Loop++){
            m_PlayerDataArray[Loop] = new C_PoolPlayerData();
            m_PlayerDataArray[Loop].m_Kind              = iPacket.Get<Byte>();
            m_PlayerDataArray[Loop].m_HeroID            = iPacket.Get<UInt16>();
            m_PlayerDataArray[Loop].m_HeroStar          = iPacket.Get<Byte>();
            // 怪物會有該索引的頭
            if(m_PlayerDataArray[Loop].m_Kind==0){
                m_PlayerDataArray[Loop].m_NPCID         = iPacket.Get<UInt16>();
                if (m_PlayerDataArray[Loop].m_NPCID != 0){
                    // NPC names come from Function.GetArenaName, with the slot number 1 to 3 used
                    // as the rank, and only when the NPC ID is nonzero.
                    m_PlayerDataArray[Loop].m_PlayerName = Function.GetArenaName((ushort)(Loop+1));
                }
            }
            else{
                m_PlayerDataArray[Loop].m_NPCID         = 0;
                m_PlayerDataArray[Loop].m_PlayerName    = iPacket.Get<String>();
            }
            m_PlayerDataArray[Loop].m_PlayerLV          = iPacket.Get<UInt16>();
            // Each player is shown in slot Loop as soon as it is read.
            ShowModel(
                m_PlayerDataArray[Loop].m_HeroID, 
                m_PlayerDataArray[Loop].m_HeroStar, 
                Loop,
                m_PlayerDataArray[Loop].m_PlayerName,
                m_PlayerDataArray[Loop].m_PlayerLV);
        }
    }

    [System.Serializable]
    public struct S_ShowReward{
        public GameObject m_RewardObj;
        public UILabel m_RewardName;
        public UISprite m_RewardPic;
        public UILabel[] m_ItemCount;
    }
}
