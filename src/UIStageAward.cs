/*
 * Shows the end-of-stage result screen and runs the reward sequence after a battle. Opening reads
 * the parameter array, plays music, hides both panels and opens UIStageAwardAct. When that effect
 * ends, CallBack_EffectActEnd sets the state to Win or Lose. On a win, the reward arrays are
 * summed into player and warrior values, and the Info state then starts a timed chain: bonus box,
 * level-up, treasure animation and obtained-items list. Each step opens only when needed and calls
 * back into the next, and the Yes button appears at the end of the chain. Closing clears the UI
 * stack according to the open type, hides the models and waits for the move to town before this UI
 * closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UIStageAward : UIController
{
    /// <summary>
    /// Number of failure background textures loaded in OnOpenUI, one per slot of m_FailurTextureAy.
    /// </summary>
    private const byte Max_Texture_Count = 5;
    private const string TreasureObjName = "Obj_4001";

    private enum EState
    {
        None,
        Win,
        Lose,
        Info
    }
    public enum EAwardType
    {
        Win,
        Lose,
        Lose_PVP
    }
    UIPanel m_Panel;
    #region Var
    [SerializeField]
    GameObject m_SussessPanel;
    [SerializeField]
    GameObject m_FailurePanel;

    [SerializeField]
    TweenAlpha m_TweenA_EffBG;

    [SerializeField]
    UIButton m_Btn_Yes;
    [SerializeField]
    UIButton m_Btn_CalculDamage;
    [SerializeField]
    GameObject m_HeroInfoObj;
    [SerializeField]
    UILabel m_Label_Guild;
    [SerializeField]
    UILabel m_Label_MonthCard;
    [SerializeField]
    UIButton m_Btn_View;
    [SerializeField]
    UILabel m_Label_Failure;
    //Playerdata
    [SerializeField]
    MStageAwardData m_PlayerData;
    //道友戰績資料
    RewardData[] m_RewardDataAy;
    /// <summary>
    /// Read from parameter 5 and passed to UIBonusBox together with the bonus-box rewards.
    /// </summary>
    byte m_GetWarriorCount;

    //有獲得獎勵道具
    [SerializeField]
    GameObject[] m_EffectsAy = new GameObject[2];
    //Warriordata
    [SerializeField]
    MStageAwardData[] m_WarriorDataAy = new MStageAwardData[3];
    //數值上升動畫
    [SerializeField]
    MLabelStepUp[] m_NormalStepUp = new MLabelStepUp[3];
    [SerializeField]
    MLabelStepUp[] m_GuildStepUp = new MLabelStepUp[3];
    [SerializeField]
    MLabelStepUp[] m_MonthStepUp = new MLabelStepUp[3];
    //存獲得的物品
    List<RewardData> m_GetItemList = new List<RewardData>();
    UIStageAward.EAwardType m_Type;

    [SerializeField]
    UITexture[] m_FailurTextureAy = new UITexture[5];
    #endregion

    #region LogicVar
    /// <summary>
    /// Totals filled by Function.SiftRewardData across all reward groups. ShowInfo gives index 0 to
    /// the player and index 1 to each warrior, and clears all of them to zero on every win before
    /// summing.
    /// </summary>
    uint[] m_GetValueAy = new uint[3];

    /// <summary>
    /// Set when m_PlayerData calls back CallBackLvUp. BounsBoxEnd_CallBack reads it to decide
    /// whether UILevelUp opens.
    /// </summary>
    bool m_IsLvUp;
    EStageInfoType m_OpenType;
    object[] m_ParamList;

    /// <summary>
    /// Role ID for the arena View button. Zero means there is no one to view, and
    /// OnClick_ViewPlayer ignores clicks in that case.
    /// </summary>
    uint m_ViewPlayerID;    
    #endregion

    /// <summary>
    /// Assigning the state runs its side effects at once: Win and Lose pick a panel and fill it,
    /// and Info schedules Show_ExpAndMoneyEnd after 1.8 seconds. ShowInfo itself assigns Info, so
    /// assigning Win leaves State as Info.
    /// </summary>
    private EState m_State
    {
        get
        {
            return State;
        }
        set
        {
            State = value;
            switch (State)
            {
                case EState.Win:
                    m_SussessPanel.SetActive(true);
                    m_FailurePanel.SetActive(false);
                    ShowInfo();
                    break;
                case EState.Lose:
                    m_SussessPanel.SetActive(false);
                    m_FailurePanel.SetActive(true);
                    ShowLoseInfo();
                    break;
                case EState.Info:
                    Invoke("Show_ExpAndMoneyEnd", 1.8f);
                    break;
                default:
                    break;
            }
        }
    }

    private EState State = EState.None;

    protected override void OnLoadComplete()
    {
        m_Panel = GetComponent<UIPanel>();
        base.OnLoadComplete();
    }

    protected override void OnOpenUI(bool iCallByPrevius, object[] iParamList)
    {
        UIs.CloseUI<UIChat>();
        UIs.current.m_UILightController.SetUILight(transform, 0, 0, 200, 0.5f, Consts.UILightColor_Model);

        m_ParamList = iParamList;
        // Parameter 0 is the open type as an int. With an empty array, the previous m_OpenType
        // stays.
        if (iParamList.Length > 0)
        {
            m_OpenType = (EStageInfoType)((int)iParamList[0]);
        }

        // An arena loss takes priority. Otherwise a normal reward array at index 1 is what marks a
        // win, so a two-element array gives Win and a one-element array gives Lose.
        if (m_OpenType == EStageInfoType.Arena_Lose)
        {
            m_Type = EAwardType.Lose_PVP;
        }
        else
        {
            m_Type = iParamList.Length >= 2 ? EAwardType.Win : EAwardType.Lose;

            //根據開啟UI的種類顯示公會名副名加成
            if (m_OpenType == EStageInfoType.AreaInfo || m_OpenType == EStageInfoType.MergeInfo)
            {
                m_Label_Guild.text = Text.Get(2044);
                m_Label_MonthCard.text = Text.Get(2045);
            }
            else if (m_OpenType == EStageInfoType.Activity_AtkCity
                || m_OpenType == EStageInfoType.Activity_BattleWL)
            {
                // Activity stages show no bonus labels. Other open types keep whatever text the
                // labels already hold.
                m_Label_Guild.text = string.Empty;
                m_Label_MonthCard.text = string.Empty;
            }
        }

        if (m_Type == EAwardType.Win)
        {
            Audio.PlayMusic(7039, 0f);

            // On a win, the three warrior 3D slots are prepared by index before ShowInfo fills
            // them.
            for (int i = 0; i < 3; i++)
                m_WarriorDataAy[i].Init3D((byte)i);
        }
        else
        {
            Audio.PlayMusic(3047, 0f);

            for (int i = 0; i < Max_Texture_Count; i++)
            {
                // Loads the failure backgrounds by consecutive name, from BG_9051 for i = 0 to
                // BG_9055 for i = 4.
                TextureManager.Load(string.Format("BG_{0}", 9051 + i), m_FailurTextureAy[i]);
            }
        }

		// Both panels stay hidden until UIStageAwardAct finishes its effect and
		// CallBack_EffectActEnd sets the state.
		m_SussessPanel.SetActive(false);
        m_FailurePanel.SetActive(false);

        UIs.OpenUI<UIStageAwardAct>(
            (int)m_Type == (int)EAwardType.Win ? true : false,
            new UIStageAwardAct.EndCallBack(CallBack_EffectActEnd));

        // Undoes the alpha 0 and hidden hero info left by CloseUI, so a reopened screen is
        // visible.
        m_Panel.alpha = 1f;
        m_HeroInfoObj.SetActive(true);

        base.OnOpenUI(iCallByPrevius, iParamList);
    }
    
    private void CallBack_EffectActEnd()
    {
        // Called by UIStageAwardAct when its effect ends. The state setter then shows the matching
        // panel.
        m_State = m_Type == EAwardType.Win ? EState.Win : EState.Lose;
    }

    private void ShowInfo()
    {
        RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);
        UIs.current.m_UILightController.SetUILight(transform, 0.5f, 0, 200, 0.3f, Consts.UILightColor_Model);

        // The Yes button stays hidden until the reward chain ends or the 7-second fallback from
        // BounsBoxEnd_CallBack fires.
        m_Btn_Yes.SetActive(false);

        //Reset
        m_GetValueAy[0] = 0;
        m_GetValueAy[1] = 0;
        m_GetValueAy[2] = 0;
        m_GetItemList.Clear();
        m_IsLvUp = false;

        for (int i = 0; i < 3; i++)
        {
            m_NormalStepUp[i].Init(0);
            m_GuildStepUp[i].Init(0);
            m_MonthStepUp[i].Init(0);
        }

        RewardData[] tempAy = null; //過程的暫時陣列(各獎勵種類獲得道具)

        //取出一般獎勵種類的資料
        if (m_ParamList.Length >= 2)
        {
            // Each reward group is optional by array length. SiftRewardData adds into the shared
            // totals and item list and drives that group's step-up labels, so normal, guild and
            // month-card rewards accumulate in that order.
            tempAy = (RewardData[])m_ParamList[1];
            Function.SiftRewardData(ref m_GetValueAy, ref tempAy, ref m_GetItemList, m_NormalStepUp);
        }

        //取出公會獎勵種類的資料
        if (m_ParamList.Length >= 3)
        {
            tempAy = (RewardData[])m_ParamList[2];

            // Empty guild or month-card groups are skipped, which leaves their step-up labels at
            // the zero set above.
            if(tempAy.Length > 0)
            {
                Function.SiftRewardData(ref m_GetValueAy, ref tempAy, ref m_GetItemList, m_GuildStepUp);
            }
        }
            
        //取出休閒獎勵種類的資料
        if (m_ParamList.Length >= 4)
        {
            tempAy = (RewardData[])m_ParamList[3];
            if (tempAy.Length > 0)
            {
                Function.SiftRewardData(ref m_GetValueAy, ref tempAy, ref m_GetItemList, m_MonthStepUp);
            }
        }

        //Bonus box
        if (m_ParamList.Length > 4)
            m_RewardDataAy = (RewardData[])m_ParamList[4];

        // Parameters 4 and 5 are the bonus-box rewards and their count. When they are absent, the
        // fields keep their earlier values, although m_RewardDataAy is cleared after each
        // bonus-box step.
        if (m_ParamList.Length > 5)
            m_GetWarriorCount = (byte)m_ParamList[5];

        //Player
        m_PlayerData.InitData(0, m_GetValueAy[0], CallBackLvUp);
        // The player gets total 0 and the level-up callback, while the warriors only get total 1.
        m_PlayerData.Show(true);

        //Warrior
        for (int i = 0; i < 3; i++)
        {
            m_WarriorDataAy[i].InitData((byte)i, m_GetValueAy[1], null);
            m_WarriorDataAy[i].Show(true);
            // Activity_BattleWL shows only the first warrior slot.
            if (i > 0 && m_OpenType == EStageInfoType.Activity_BattleWL)
            {
                m_WarriorDataAy[i].gameObject.SetActive(false);
            }
        }
        // Entering Info starts the timed reward chain.
        m_State = EState.Info;
    }

    private void ShowLoseInfo()
    {
        if (m_Type == EAwardType.Lose)
        {
            m_Label_Failure.text = Text.Get(2113);
            m_Btn_View.SetActive(false);
        }
        else if (m_Type == EAwardType.Lose_PVP)
        {
            byte index = Singleton<CArenaData>.Inst.m_AwardIndex;
            // m_AwardIndex is treated as 1-based, so index 1 reads m_ShowReward[0].
            CArenaReward Reward = Singleton<CArenaData>.Inst.m_ShowReward[index - 1];
            m_Btn_View.SetActive(true);
            SetViewBtn(Reward.m_PlayerRoleID);
            // The failure text is formatted with the rank from the arena reward.
            m_Label_Failure.text = string.Format(Text.Get(80028), Reward.m_NowRank);
            D.Log("打開UILose_PVP");
        }
    }

    private void SetViewBtn(uint iPlayerID)
    {
        // For an unsigned ID this test is true only at zero, which gets the disabled-looking
        // sprite.
        if (iPlayerID <= 0)
        {
            m_Btn_View.normalSprite = "button_4or5_D";
        }
        else
        {
            m_Btn_View.normalSprite = "button_005_N";
        }
        m_ViewPlayerID = iPlayerID;
        // Turning off the collider blocks clicks entirely when there is no player to view.
        m_Btn_View.GetComponent<BoxCollider>().enabled = iPlayerID != 0;
    }

    public void OnClick_ViewPlayer()
    {
        if (m_ViewPlayerID <= 0)
        {
            D.Log("PlayerID不對唷~");
            return;
        }

        Singleton<Friends>.Inst.SendGetDetailInfo(m_ViewPlayerID, EOpeningUI.DaDoo, ETeamKind.Non);
    }


    private void CallBackLvUp()
    {
        m_IsLvUp = true;
    }

    //經驗值顯示完會到
    private void Show_ExpAndMoneyEnd()
    {
        // Removes any other pending call of this method, so the chain runs once even if Info was
        // entered again.
        CancelInvoke("Show_ExpAndMoneyEnd");
        //Show Box award
        if (m_RewardDataAy != null && m_RewardDataAy.Length > 0)
        {
            // UIBonusBox calls BounsBoxEnd_CallBack when it is done. With no bonus rewards, the
            // step is skipped by calling it directly.
            UIs.OpenUI<UIBonusBox>(m_RewardDataAy, m_GetWarriorCount, new UIBonusBox.EndCallBack(BounsBoxEnd_CallBack));
        }
        else
        {
            BounsBoxEnd_CallBack();
        }
    }


    private void BounsBoxEnd_CallBack()
    {
        //開啟獎勵經驗值，升級
        if (m_IsLvUp)
        {
            // UILevelUp gets the old level from m_PlayerInfo and the new one from roleData, then
            // continues to the item check through CallBack_CloseLevelUpUI.
            UIs.OpenUI<UILevelUp>(Singleton<Role>.Inst.m_PlayerInfo.m_Lv,
                Singleton<Role>.Inst.roleData.level, new UILevelUp.EndCallBack(CallBack_CloseLevelUpUI));
        }
        else
        {
            CallBack_CloseLevelUpUI();
        }
        // Cleared so that a later win without parameter 4 does not show the same box again.
        m_RewardDataAy = null;

        // Fallback: the Yes button appears after 7 seconds even if a later step never calls back.
        Invoke("Invoke_SetCloseBtnActive", 7f);
    }


    private void CallBack_CloseLevelUpUI()
    {
        //檢查是不是有道具
        CheckItems();
    }
    private void CheckItems()
    {
        // With items, the treasure animation plays first and then leads to UIObtain. Without
        // items, the Yes button is shown directly.
        if (m_GetItemList.Count > 0)
        {
            UIs.OpenUI<UI3DTreasureAct>(new UI3DTreasureAct.EndCallBack(CallBack_TreasureActEnd));
        }
        else
        {
            UIObtainCallBack(null);
        }
    }

    private void Invoke_SetCloseBtnActive()
    {
        CancelInvoke("Invoke_SetCloseBtnActive");
        m_Btn_Yes.SetActive(true);
    }

    private void CallBack_TreasureActEnd()
    {
        //獲得UIObtain的操作
        if (m_GetItemList.Count > 0)
        {
            // Lists every collected item. Closing UIObtain calls UIObtainCallBack, which shows the
            // Yes button.
            UIs.OpenUI<UIObtain>(m_GetItemList.ToArray(),
                UIObtain.EIntent.GetReward,
                UIObtain.ELimitKind.None,
                UIObtain.EBonusKind.None,
                string.Empty,
                string.Empty,
                new UIObtain.CloseButtonCallback(UIObtainCallBack));
        }
        else
        {
            m_Btn_Yes.SetActive(true);
        }
    }

    public void UIObtainCallBack(object[] iParam)
    {
        m_Btn_Yes.SetActive(true);
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        // Warrior models are destroyed and the effect UI is closed on every close path, including
        // the failure link buttons.
        DestoryModel();
        UIs.CloseUI<UIStageAwardAct>();
        return base.OnCloseUI(paramList);
    }

    public void OnClick_Close()
    {
        // Each listed open type clears the UI stack by its own screen name before the return to
        // town. Other open types clear nothing here.
        if (m_OpenType == EStageInfoType.AreaInfo)
        {
            UIs.ClearUIStack(typeof(UIStageInfo).ToString());
        }
        else if (m_OpenType == EStageInfoType.MergeInfo)
        {
            UIs.ClearUIStack(typeof(UIBattle).ToString());
        }
        else if (m_OpenType == EStageInfoType.Activity_AtkCity
            || m_OpenType == EStageInfoType.Activity_BattleWL)
        {
            UIs.ClearUIStack(typeof(UIBattle).ToString());
        }
        else if (m_OpenType == EStageInfoType.Arena_Lose)
        {
            UIs.ClearUIStack(typeof(UIBattle_PVP).ToString());
        }

        CoroutineMgr.StartCoroutineEx(CloseUI());
    }

    /// <summary>
    /// Hides the player and warrior displays and the panel, then waits for Stage.ChangeToTown,
    /// whose callback MainFinishCallBack closes this UI.
    /// </summary>
    IEnumerator CloseUI()
    {
        m_PlayerData.Show(false);

        for (int i = 0; i < 3; i++)
        {
            if (m_WarriorDataAy[i] != null)
                m_WarriorDataAy[i].Show(false);
        }

        m_Panel.alpha = 0;
        m_HeroInfoObj.SetActive(false);

        yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeToTown(MainFinishCallBack)).coroutine;

    }

    void MainFinishCallBack()
    {
        UIs.CloseUI<UIStageAward>();
    }

    #region 失敗畫面連結事件
    /// <summary>
    /// The clicked button's name is read from UIButton.current while this click handler runs and is
    /// passed into the coroutine, which uses it only after the close has finished.
    /// </summary>
    public void OnClick_FaileLink()
    {
        //清空最前面的，再開啟的UI
        UIs.ClearUIStack(typeof(UIStageInfo).ToString());
        
        if(m_OpenType == EStageInfoType.Arena_Lose)
           UIs.ClearUIStack(typeof(UIBattle_PVP).ToString());

        //CloseUI跑完，把原本開啟的UIStageInfo關掉 才開啟點連結UI
        CoroutineMgr.StartCoroutineEx(FaileLinkCloseUI(UIButton.current.name));
    }

    IEnumerator FaileLinkCloseUI(string iBtnName)
    {
        // Waits for the full close and town change before opening the linked screen.
        yield return CoroutineMgr.StartCoroutineEx(CloseUI()).coroutine;

        UIs.CloseUI<UIStageAward>();

        switch (iBtnName)
        {
            // Btn_1, Btn_2, Btn_3 and Btn_5 open UIRoleMoreInfo on different tabs for the first
            // hero of deploy team 0. Btn_4 opens UIMysteryScroll, and any other name opens
            // nothing.
            case "Btn_1":
                D.Log("俠客成長");
                UIs.OpenUI<UIRoleMoreInfo>(false, ERoleMoreInfo.UISkillInfo, (int)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0], 0);
                break;
            case "Btn_2":
                D.Log("俠客練武");
                UIs.OpenUI<UIRoleMoreInfo>(false, ERoleMoreInfo.UIAlchemyInfo, (int)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0], 0);
                break;
            case "Btn_3":
                D.Log("裝被強化");
                UIs.OpenUI<UIRoleMoreInfo>(false, ERoleMoreInfo.UIEquipmentInfo, (int)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0], 0);
                break;
            case "Btn_4":
                D.Log("玄天密捲");
                UIs.OpenUI<UIMysteryScroll>();
                break;
            case "Btn_5":
                D.Log("俠客緣份");
                UIs.OpenUI<UIRoleMoreInfo>(false, ERoleMoreInfo.UIConnectionInfo, (int)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0], 0);
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// Destroys the model in each of the three warrior slots.
    /// </summary>
    void DestoryModel()
    {
        for (int i = 0; i < 3; i++)
        {
            m_WarriorDataAy[i].DestoryModel();
        }
    }
}
