/*
 * Runs a hero detail screen that hosts several sub-panels, with m_State selecting the active one.
 * On first open, OnOpenUI calls DataUpdate, which reads a positional paramList: [0] son-mode flag,
 * [1] state, [2] role id, [3] index, [4] optional return flag and [5] optional inquire index.
 * DataUpdate then resolves the hero, loads its 3D model and opens the matching panel; later calls
 * reuse the stored state. Browsing by buttons or drags walks the owned-hero array in normal mode,
 * or the overview groups (m_DataInx, m_RoleDataInx) in son mode. ReturnUI hides panels through
 * CloseUI and leaves the screen for UIChat once m_State reads Zero.
 */
#define DEBUG_LEVEL_ERROR

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 武將更多資訊打開UI
/// </summary>
public class UIRoleMoreInfo : UIController
{
    // 角色詳細資訊
    public enum ERoleMoreInfo
    {
        Zero = 0,
        UIMoreInfo = 1,				// 武將總覽
        UIUpgradeInfo = 2,			// 強化
        UIAlchemyInfo = 3,			// 煉丹
        UIOverviewInfo = 4,			// 擁有武將
        UIConnectionInfo = 5,		// 連線
        UISkillInfo = 6,
        UIEquipmentInfo = 7,
    }

    public MMoreInfo m_UIMoreInfo;
    public MUpgradeInfo m_UIUpgradeInfo;
    public MAlchemyInfo m_UIAlchemyInfo;
    public MOverviewInfo m_UIOverviewInfo;
    public MConnectionInfo m_UIConnectionInfo;
    public MSkillInfo m_UISkillInfo;
    public MEquipment m_UIEquipmentInfo;
    /// <summary>
    /// ReturnUI closes the whole screen only if this reads Zero after the panel's Off call has run.
    /// </summary>
    public ERoleMoreInfo m_State;

    public Transform m_RoleTraf;                                        // 模型的位置
    public int m_RoleID;                                                // 武將的essence_id
    /// <summary>
    /// In son mode this is the overview group index used with OverviewData.
    /// </summary>
    public int m_DataInx;                                               // 陣列第幾個
    /// <summary>
    /// In son mode this is the position inside the overview group; otherwise it indexes
    /// m_MyHeroIDAy in OnSwitchingBtn.
    /// </summary>
    public int m_RoleDataInx;                                           // 陣列的單隻ID第幾個
    public byte m_RoleStar = 1;
    public c_AnimatorData m_AnimatorData = new c_AnimatorData();

    public UILabel m_LabelUIName;
    public UILabel m_LabelType;

    public Transform m_RoleName, m_RoleName2;                           // 回主選單 or 總覽列表
    public Transform m_Fighting;                                        // 戰力值底板
    public Transform[] m_SwitchingBtn;                              // 切換武將
    public Transform m_BtnQuestionMark;                                 // QuestionMark Btn


    /// <summary>
    /// While true, DataUpdate reads paramList. DataUpdate clears it at its end, and InitSet and the
    /// Zero path of ReturnUI set it again.
    /// </summary>
    public bool m_IsOpenUISetValue = true;                                                //  用來辨別是第一次開UI(總覽, true); 繼上一次點(  true ));
    /// <summary>
    /// Chooses overview-group browsing (true) over the owned-hero list (false) in DataUpdate,
    /// OnSwitchingBtn and ReturnUI.
    /// </summary>
    public bool _IsSonUI = false;
    /// <summary>
    /// When true, ReturnUI jumps straight to ReturnMain instead of closing one panel.
    /// </summary>
    public bool m_IsCloseUIToReturn = false;                                        // 假如我是出戰武將則改變

    /// <summary>
    /// Anchor x for swipe detection; it is reset on press and after each swipe switch.
    /// </summary>
    public Vector3 m_MousPos = new Vector3();
    private bool _IsDragsLeft;
    private bool _IsDragsRight;

    /// <summary>
    /// Comes from paramList[5] on each DataUpdate and is passed to the skill and equipment panels
    /// in normal mode.
    /// </summary>
    private int m_InquireIndex;

    /// <summary>
    /// init
    /// </summary>
    protected override void OnLoadComplete()
    {
        // These animator defaults reach the model through Load3DModel, which passes m_AnimatorData
        // to MNewRoleManager.Init.
        m_AnimatorData.m_IdleType   = 2f;
        m_AnimatorData.m_Click      = Consts.MecanimT_Attack;
    }

    // 重置UI
    public void InitSet()
    {
        // Clearing the return flag before ReturnMain makes ReturnMain call UIMain.ReturnUI.
        m_IsOpenUISetValue = true;
        m_IsCloseUIToReturn = false;
        if (m_State == ERoleMoreInfo.UIEquipmentInfo)
        {
            m_UIEquipmentInfo.m_MergeInfo.OnBGClicked(null);
        }
        ReturnMain();
        // i runs 1 and 2, so children named Effects1 and Effects2 under the connection button are
        // destroyed if present.
        for (int i = 1; i < 3; i++)
        {
            Transform Temp = this.m_UIMoreInfo.m_BtnConnection.FindChild("Effects" + i);
            if (Temp != null)
            {
                UnityEngine.Object.Destroy(Temp.gameObject);
            }
        }
    }

    /// <summary>
    /// 更新資料
    /// </summary>
    /// <param name="callByPrevius">true:這層開啟; false:上一層傳遞上來</param>
    /// <param name="paramList">要傳入的參數</param>
    public void DataUpdate(bool callByPrevius, params object[] paramList)
    {
        RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);
        // The owned-hero array is refreshed before any index into it is used below or in
        // OnSwitchingBtn.
        Singleton<Warrior>.Inst.UpdateMyHeroIDAy(EMyRolesState.MyRoles);
        ERoleMoreInfo iState = ERoleMoreInfo.Zero;

        // On the first call the state comes from the caller; afterwards the current panel is kept.
        if (m_IsOpenUISetValue)
        {
            _IsSonUI = (bool)paramList[0];
            iState = (ERoleMoreInfo)(int)paramList[1];
        } 
        else
        {
            iState = m_State;
        }
        // The overview data is filled lazily the first time its role list is empty.
        if (m_UIOverviewInfo.m_ShingTianMenRoleID.Count == 0)
        {
            m_UIOverviewInfo.InitSet();
        }
        if (!_IsSonUI)
        {
            if (m_IsOpenUISetValue)
            {
                
                m_RoleID = (int)paramList[2];
                m_RoleDataInx = (int)paramList[3];

                if (paramList.Length > 4)
                {
                    m_IsCloseUIToReturn = (bool)paramList[4];
                }

            }

            // Normal mode reads the star from the owned warrior without the ownership check the
            // son branch uses.
            m_RoleStar = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_RoleID)).star;
        }
        else
        {
            if (m_State == ERoleMoreInfo.Zero)
            {
                // A role id of 0 means choose automatically: the first role, in showing order,
                // whose shard count meets the needed count.
                if (m_IsOpenUISetValue && (int)paramList[2] == 0)
                {
                    List<byte> TempRoleID = new List<byte>(); 
                    m_DataInx = 0;
                    m_RoleDataInx = 0;
                    m_RoleID = 0;
                    for (int i = 0; i < m_UIOverviewInfo.m_ShowSequence.Length; i++)
                    {
                        TempRoleID = m_UIOverviewInfo.OverviewData(i);
                        for (int k = 0; k < TempRoleID.Count; k++)
                        {
                            if (Function.Query_ShardNum(TempRoleID[k]) >= Function.Query_NeedShardNum(TempRoleID[k]))
                            {
                                m_RoleID = TempRoleID[k];
                                m_UIOverviewInfo.HeroInquire((uint)m_RoleID, ref m_DataInx, ref m_RoleDataInx);
                                // Pushing k and i past their bounds ends both loops after the
                                // first match.
                                k = TempRoleID.Count;
                                i = m_UIOverviewInfo.m_ShowSequence.Length;
                            }
                        }
                    }
                    // With no match the indices are still 0, so the first role of group 0 is
                    // shown.
                    if (m_RoleID == 0)
                    {
                        m_RoleID = m_UIOverviewInfo.OverviewData(m_DataInx)[m_RoleDataInx];
                    }
                }
                else if (m_IsOpenUISetValue)
                {
                    m_RoleID = (int)paramList[2];
                    // HeroInquire fills both indices through ref so later browsing starts from
                    // this hero.
                    m_UIOverviewInfo.HeroInquire((uint)m_RoleID, ref m_DataInx, ref m_RoleDataInx);
                }
                if (paramList.Length > 4)
                {
                    m_IsCloseUIToReturn = (bool)paramList[4];
                }
                // An index of 0 is treated as not owned, and the model is shown at star 1.
                if (Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_RoleID) != 0)
                {
                    m_RoleStar = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_RoleID)).star;
                }
                else
                {
                    m_RoleStar = 1;
                }
                m_UIOverviewInfo.m_IsChooseBox = true;
                // Springs the overview list back to its origin whenever it exists.
                if (m_UIOverviewInfo.m_DragUI.GetComponent<SpringPanel>() != null)
                {
                    m_UIOverviewInfo.m_DragUI.GetComponent<SpringPanel>().target = new Vector3(0, 0f, 0f);
                    m_UIOverviewInfo.m_DragUI.GetComponent<SpringPanel>().enabled = true;
                }
            }
            else if (m_IsOpenUISetValue)
            {
                m_RoleID = (int)paramList[2];
                m_RoleDataInx = (int)paramList[3];
                if (paramList.Length > 4)
                {
                    m_IsCloseUIToReturn = (bool)paramList[4];
                }
            }
        }
        // The model is loaded before m_State changes, using the star resolved above.
        Load3DModel(m_RoleStar);
        m_State = iState;

        #region
        // Reset on every call so an old inquire index is not carried over when paramList is
        // shorter.
        m_InquireIndex = 0;
        if (paramList.Length > 5)
        {
            m_InquireIndex = (int)paramList[5];
        }
        #endregion

        // DataFill
        if (!_IsSonUI)
        {
            // Zero opens the info panel in normal mode but the overview in son mode. Upgrade,
            // alchemy and equipment states open no panel in son mode.
            switch (m_State)
            {
                case ERoleMoreInfo.Zero :
                case ERoleMoreInfo.UIMoreInfo:
                    m_UIMoreInfo.OnUIMoreInfo();
                    break;

                case ERoleMoreInfo.UIUpgradeInfo:
                    m_UIUpgradeInfo.OnUIUpgradeInfo();
                    break;

                case ERoleMoreInfo.UISkillInfo:
                    m_UISkillInfo.OnUISkillInfo(m_InquireIndex); 
                    break;

                case ERoleMoreInfo.UIAlchemyInfo:

                    m_UIAlchemyInfo.OnUIAlchemyInfo();
                    break;

                case ERoleMoreInfo.UIConnectionInfo:

                    m_UIConnectionInfo.OnUIConnectionInfo();
                    break;

                case ERoleMoreInfo.UIEquipmentInfo:
                    m_UIEquipmentInfo.OnUIEquipmentInfo(m_InquireIndex);
                    break;
            }
        }
        else
        {
            switch (m_State)
            {
                case ERoleMoreInfo.Zero:
                case ERoleMoreInfo.UIOverviewInfo:

                    m_UIOverviewInfo.OnUIOverviewInfo();
                    break;

                case ERoleMoreInfo.UIMoreInfo:

                    m_UIMoreInfo.OnUIMoreInfo();
                    break;

                case ERoleMoreInfo.UISkillInfo:

                    // Son mode always opens the skill panel at index 0, ignoring m_InquireIndex.
                    m_UISkillInfo.OnUISkillInfo(0);
                    break;

                case ERoleMoreInfo.UIConnectionInfo:

                    m_UIConnectionInfo.OnUIConnectionInfo();
                    break;
            }

        }
        // From here on DataUpdate reuses the stored state and ids until this flag is set again.
        m_IsOpenUISetValue = false;

    }


    /// <summary>
    /// close UI
    /// </summary>
    public void ReturnUI()
    {
        if (m_IsCloseUIToReturn)
        {
            ReturnMain();
        }
        else
        {
            // 必定關閉的區域-----------------------
            CloseUI();

            // 不同狀態做關閉的動作-----------------------
            switch (m_State)
            {
                case ERoleMoreInfo.UIMoreInfo:

                    m_UIMoreInfo.OffUIMoreInfo();
                    // In son mode, leaving the info panel brings the overview list back.
                    if (_IsSonUI)
                    {   
                        m_UIOverviewInfo.OnUIOverviewInfo();
                    }
                    break;

                case ERoleMoreInfo.UIOverviewInfo:

                    m_UIOverviewInfo.OffUIOverviewInfo();
                    break;

                case ERoleMoreInfo.UIUpgradeInfo:

                    m_UIUpgradeInfo.OffUIUpgradeInfo();
                    break;

                case ERoleMoreInfo.UISkillInfo:

                    m_UISkillInfo.OffUISkillInfo();
                    break;
                
                case ERoleMoreInfo.UIAlchemyInfo:

                    m_UIAlchemyInfo.OffUIAlchemyInfo();
                    break;

                case ERoleMoreInfo.UIConnectionInfo:

                    m_UIConnectionInfo.OffUIConnectionInfo();
                    break;

                case ERoleMoreInfo.UIEquipmentInfo:
                    m_UIEquipmentInfo.OffUIEquipmentInfo();
                    break;
            }

            // Checked after the Off calls so their effect on m_State decides whether the whole
            // screen closes.
            if (m_State == ERoleMoreInfo.Zero)
            {
                UIs.CloseUI<UIRoleMoreInfo>();
                UIs.OpenUI<UIChat>();
                m_IsOpenUISetValue = true;
            }
        }
    }


    /// <summary>
    /// 資料填入
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // DataUpdate runs before base.OnOpenUI so the panels are filled when the UI opens.
        DataUpdate(callByPrevius, paramList);

        // UIChat stays closed while this screen is open and is reopened by ReturnUI on the Zero
        // path.
        UIs.CloseUI<UIChat>();
        UIs.current.m_UILightController.SetUILight(transform, 0.75f, 0, 200, 0.5f, Consts.UILightColor_Yellow);

        base.OnOpenUI(callByPrevius, paramList);

        // Lets any pending special lessons waiting on this screen continue.
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.EquipFoundry_02_OpenEquipUI);
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.EquipUpgrade_02_OpenEquipUI);
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.SkillUpgrade_02_OpenHeroInfo);
    }

    /// <summary>
    ///  close UI
    /// </summary>
    /// <param name="paramList"></param>
    protected override bool OnCloseUI(object[] paramList)
    {
        return base.OnCloseUI(paramList);
    }


    //---------------------拖曳部分-----------------------------------

    /// <summary>
    /// 壓背景紀錄點
    /// </summary>
    public void OnPressBackground()
    {
        // Swipes count only while the switch buttons are shown; each press sets a new anchor and
        // clears both direction flags.
        if (m_SwitchingBtn[0].gameObject.activeSelf)
        {
            m_MousPos       = Input.mousePosition;
            _IsDragsLeft    = false;
            _IsDragsRight   = false;
        }
    }
    /// <summary>
    /// 壓背景拉動14/63
    /// </summary>
    public void OnDragBackground()
    {
        if (m_SwitchingBtn[0].gameObject.activeSelf)
        {
            Vector3 TmpPos = Input.mousePosition;
            // A drag of more than 200 px left fires button 0 (step +1), and 200 px or more right
            // fires button 1 (step -1). Example: pressing at x 500 and dragging to 290 gives -210,
            // which switches once. The flag and the new anchor stop a repeat in the same direction
            // until the press resets or the other direction fires.
            if (TmpPos.x - m_MousPos.x < -200 && !_IsDragsLeft)
            {
                _IsDragsLeft    = true;
                _IsDragsRight   = false;
                m_MousPos   = Input.mousePosition;
                OnSwitchingBtn(m_SwitchingBtn[0].gameObject);
            }
            else if (TmpPos.x - m_MousPos.x >= 200 && !_IsDragsRight)
            {
                _IsDragsLeft    = false;
                _IsDragsRight   = true;
                m_MousPos = Input.mousePosition;
                OnSwitchingBtn(m_SwitchingBtn[1].gameObject);
            }
        }
    }

    /// <summary>
    /// 壓NPC 此時開
    /// </summary>
    /// <param name="iObg">按到的物件</param>
    public void OnPressNPC( GameObject iObg )
    {
        m_RoleTraf.GetComponent<MNewRoleManager>().OnPressNPC(iObg);
    }

    /// <summary>
    /// 旋轉NPC
    /// </summary>
    /// <param name="iObg">按到的物件</param>
    public void NPCRotation(GameObject iObg)
    {
        m_RoleTraf.GetComponent<MNewRoleManager>().NPCRotation(iObg);
    }


    //---------------------NPC與Dialog

    /// <summary>
    /// 按下模組會轉變成打同人
    /// </summary>
    /// <param name="iClickModel">按到的模組</param>
    public void OnClickNPC( GameObject  iClickModel )
    {
        if ( !Audio.PlayingDialogSound() )
        {
            // Random.Range with ints excludes the upper bound, so voice entry 0 or 1 is picked.
            Audio.PlayDialogSound(Singleton<Data>.Inst.m_HeroData[(byte)m_RoleID].Voice[UnityEngine.Random.Range(0, 2)]);
        }

        m_RoleTraf.GetComponent<MNewRoleManager>().OnClickNPC(iClickModel);
    }

    /// <summary>
    /// First Close UI 
    /// </summary>
    public void CloseUI()
    {
        // The info panel's own parts are hidden only when it is the current state.
        if (m_State == ERoleMoreInfo.UIMoreInfo)
        {
            m_Fighting      .SetActive(false);
            m_UIMoreInfo.gameObject.SetActive(false);
            m_UIMoreInfo.m_Button.gameObject.SetActive(false);
            m_UIMoreInfo.m_Additional.gameObject.SetActive(false);
        }

        // 解決武將總覽連按的時候，按鈕才消掉的Bug，所以換到Function最前面
        for (int i = 0; i < m_SwitchingBtn.Length; i++)
        {
            m_SwitchingBtn[i].gameObject.SetActive(true);
        }
        m_BtnQuestionMark   .SetActive(true);

        m_UIOverviewInfo    .gameObject.SetActive(false);
        m_UIUpgradeInfo     .gameObject.SetActive(false);
        m_UISkillInfo       .gameObject.SetActive(false);
        m_UIAlchemyInfo     .gameObject.SetActive(false);
        m_UIConnectionInfo  .gameObject.SetActive(false);
        m_UIEquipmentInfo   .gameObject.SetActive(false);
    }

    /// <summary>
    /// 武將資訊到武將總覽，對武將Top名稱做一系列的綁定動作(調整位置、字體大小、等等)
    /// UIs.GetUI<UIRoleMoreInfo>().SetTopLabelData(UIRoleMoreInfo.ERoleMoreInfo.UIMoreInfo, string.Empty, 0, true);
    /// </summary>
    /// <param name="iState">是那個UI進入</param>
    /// <param name="iUIName">是Top上的名稱，不填代表不變目前狀態</param>
    /// <param name="iID">武將的essence_id</param>
    /// <param name="iBool">是否是武將資訊底下的總覽標題下來的</param>
    public void SetTopLabelData(ERoleMoreInfo iState, string iUIName, int iID, bool iBool = false)
    {
		// TypString fills TempStr: [0] is the Label_3 text id, [1] and [2] are the type text ids,
		// and [3] is the icon suffix.
		WarriorSaveData	TempWarrior = new WarriorSaveData();
        uint[]          TempStr    = new uint[4];
        Transform TmpTras = null;

        // 武將名稱 TypIndex
        Function.TypString((byte)iID    , ref TempStr);
        if (!iBool)
        {
            TmpTras         = m_RoleName;
        }
        else
        {
            TmpTras         = m_RoleName2;
        }
        // iBool shows m_RoleName2 and hides m_RoleName, or the reverse. Label_1 of m_RoleName is
        // re-placed either way.
        m_RoleName .gameObject.SetActive(!iBool);
        m_RoleName2.gameObject.SetActive(iBool);
        m_RoleName.FindChild("Label_1").transform.localPosition = new Vector3(-170, 0, 0);

        // 填入新的資料
        if (Singleton<Warrior>.Inst.GetWarriorIndex((ushort)iID) != 0)
        {
            TempWarrior = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)iID));
        } 
        else
        {
            // A hero that is not owned shows level 1 from a fresh WarriorSaveData.
            TempWarrior.level = 1;
        }
        TmpTras.GetComponent<UILabel>("Label_1").text   = Function.GetHeroName((ushort)iID, true, true);
        TmpTras.GetComponent<UILabel>("Label_2").text   = "[fcfad2]" + Text.Get(500039) + ": [fbef66]" + TempWarrior.level;
		TmpTras.GetComponent<UILabel>("Label_3").text   = Text.Get(TempStr[0]);
        m_LabelUIName.text                              = iUIName;
        m_LabelType.text                                = Text.Get(TempStr[1]) + "－" + Text.Get(TempStr[2]) + "  【" + Text.Get( Singleton<Data>.Inst.m_HeroData[(byte)iID].KindStrIndex  ) + "】";

        TmpTras.GetComponent<UISprite>("Sprite").spriteName = "ICON_0" + TempStr[3];
        TmpTras.GetComponent<UISprite>("Sprite").MakePixelPerfect();

        // The lesson search is skipped only for the info panel opened in son mode.
        if (!_IsSonUI || iState != ERoleMoreInfo.UIMoreInfo)
        {
            // 教學觸發
            Singleton<RookieGuideMgr>.Inst.SearchTriggerLesson(EUILink.UIRoleMoreInfo, (byte)iState);
        }
    }

    /// <summary>
    /// Top按鈕切換+-
    /// </summary>
    public void OnSwitchingBtn(GameObject iObj)
    {
        // Button 0 steps +1 and button 1 steps -1; any other object gives a step of 0.
        int TempChange = 0;
        if (iObj == m_SwitchingBtn[0].gameObject)
        {
            TempChange = 1;
        }
        else if (iObj == m_SwitchingBtn[1].gameObject)
        {
            TempChange = -1;
        }

        if (!_IsSonUI)
        {
            // Normal mode: an in-range result becomes the new index, below 0 wraps to the last
            // entry of m_MyHeroIDAy, and past the end wraps to 0. Example: index 0 with step -1
            // gives the last entry.
            if (m_RoleDataInx + TempChange >= 0 && m_RoleDataInx + TempChange < Singleton<Warrior>.Inst.warriors.Count)
            {
                TempChange = m_RoleDataInx + TempChange;
            }
            else if (m_RoleDataInx + TempChange < 0 )
            {
                TempChange = Singleton<Warrior>.Inst.m_MyHeroIDAy.Length - 1 ;

            }
            else
            {
                TempChange = 0 ;
            }

            Audio.StopDialogSound();
            UIs.GetUI<UIRoleMoreInfo>().m_UIMoreInfo.SwitchingDesignationWarrior(false, m_State, (int)Singleton<Warrior>.Inst.m_MyHeroIDAy[TempChange], m_DataInx, TempChange);
        }
        else
        {
            // Son mode walks the overview groups, skipping heroes whose IsOpen is false. The walk
            // is capped at one pass per hero data entry. TmpChange is the step actually applied;
            // after crossing into a new group it is 0, so that group's first or last entry is
            // tested itself.
            int TmpChange = TempChange;
            for (int i = 0; i < Singleton<Data>.Inst.m_HeroData.Count  ; i++)
            {
                List<byte> overviewRoles = m_UIOverviewInfo.OverviewData(m_DataInx);

                // Below the start of a group, move to the previous group, wrapping to the last
                // group, and place the index on its last entry.
                if (m_RoleDataInx + TempChange < 0)
                {
                    D.Log("目前搜尋到陣列: " + m_DataInx + " ; 第: " + m_RoleDataInx + " ; 換上一筆 ");
                    m_DataInx--;
                    if (m_DataInx < 0)
                    {
                        m_DataInx = m_UIOverviewInfo.m_ShowSequence.Length - 1;
                    }
                    m_RoleDataInx = m_UIOverviewInfo.OverviewData(m_DataInx).Count - 1;
                    TmpChange = 0;
                } 
                else if (m_RoleDataInx + TempChange > overviewRoles.Count - 1)
                {
                    D.Log("目前搜尋到陣列: " + m_DataInx + " ; 第: " + m_RoleDataInx + " ; 換下一筆 ");
                    m_DataInx++;
                    if (m_DataInx > m_UIOverviewInfo.m_ShowSequence.Length - 1)
                    {
                        m_DataInx = 0;
                    }
                    m_RoleDataInx = 0;
                    TmpChange = 0;
                } 
                else
                {
                    m_RoleDataInx = m_RoleDataInx + TmpChange;
                    m_RoleID = m_UIOverviewInfo.OverviewData(m_DataInx)[m_RoleDataInx];
                    D.Log("目前搜尋到陣列: " + m_DataInx + " ; 第: " + m_RoleDataInx + " ; ID: " + m_RoleID);

                    if (Singleton<Data>.Inst.m_HeroData[(byte)m_RoleID].IsOpen )
                    {
                        // 代表有找到正確的
                        TempChange = 0;
                        // Zeroing the step and pushing i past the cap ends the search on this
                        // hero.
                        i = Singleton<Data>.Inst.m_HeroData.Count;
                    }
                    else
                    {
                        // 沒找到，改回原先命令
                        TmpChange = TempChange;
                    }

                }
            }
            Audio.StopDialogSound();
            // Passes the last tested hero, which is an open one unless the cap was reached first.
            UIs.GetUI<UIRoleMoreInfo>().m_UIMoreInfo.SwitchingDesignationWarrior(true, m_State, m_RoleID , m_DataInx, m_RoleDataInx);
        }   
    }
    /// <summary>
    /// 點擊QuestionMark
    /// </summary>
    public void OnClick_QuestionMark()
    {
        byte tmpIndex = 0;
        // States not listed open the tutorial with index 0.
        switch (m_State)
        {
            case ERoleMoreInfo.UIMoreInfo:
                tmpIndex = 8;
                break;

            case ERoleMoreInfo.UIUpgradeInfo:
                tmpIndex = 53;
                break;

            case ERoleMoreInfo.UIEquipmentInfo:
                tmpIndex = 9;
                break;

            case ERoleMoreInfo.UIAlchemyInfo:
                tmpIndex = 55;
                break;

            case ERoleMoreInfo.UISkillInfo:
                tmpIndex = 54;
                break;

            case ERoleMoreInfo.UIOverviewInfo:
                tmpIndex = 11;
                break;

        }
        UIs.OpenUI<UITutorial>(tmpIndex);
    }

    /// <summary>
    /// 關閉UI直到第一個UI
    /// </summary>
    public void ReturnMain()
    {
        // The flag is cleared before the loop so the ReturnUI calls below take the closing branch
        // instead of calling back into ReturnMain.
        if (!m_IsCloseUIToReturn)
        {
            UIs.GetUI<UIMain>().ReturnUI();
        }
        m_IsCloseUIToReturn = false;
        UIs.ClearUIStack("UIMyRoles");
        // Closes up to three panel layers, stopping once m_State reads Zero.
        for (int i = 0; i < 3; i++)
        {
            if (m_State != ERoleMoreInfo.Zero)
            {
                ReturnUI();
            }
        }
    }

    /// <summary>
    /// 永丹按鈕
    /// </summary>
    public void OnColock_PermanentRed()
    {
        D.Log("------永丹------");
        UIs.OpenUI<UIPermanentRed>(m_RoleID, m_RoleDataInx);
    }

    /// <summary>
    /// 3D模型載入
    /// </summary>
    /// <param name="iRoleStar">武將星級</param>
    public void Load3DModel(byte iRoleStar)
    {
        // The manager is added once, and m_RoleSize is set only at that point; Init runs on every
        // load.
        if (m_RoleTraf.GetComponent<MNewRoleManager>() == null)
        {
            m_RoleTraf.gameObject.AddComponent<MNewRoleManager>().m_RoleSize = 0.9f;
            m_RoleTraf.GetComponent<MNewRoleManager>().Init(m_RoleID, EModelKind.Hero, m_RoleTraf, 5, m_AnimatorData, iRoleStar , false);
        }
        else
        {
            m_RoleTraf.GetComponent<MNewRoleManager>().Init(m_RoleID, EModelKind.Hero, m_RoleTraf, 5, m_AnimatorData, iRoleStar , false);
        }
        // Set after Init on every load, so the model position is the same for every hero.
        m_RoleTraf.GetComponent<MNewRoleManager>().m_RolePos = new Vector3(0f, -200f, -500f);
    }

    /// <summary>
    /// 根據傳入的bool值來改 Btn的狀態
    /// </summary>
    /// <param name="iObg">要改的物件</param>
    /// <param name="iBool">true:可按, false:不能按</param>
    public void BtnReset(GameObject iObg,bool iBool,int iID)
    {
         // Example: iID 7 with iBool true gives "button_007_N" for all three sprites. false shows
         // the shared grey sprite and disables the collider so the button cannot be clicked.
         UIButton tmpBtn = iObg.GetComponent<UIButton>();
         if (iBool)
         {
             iObg.GetComponent<BoxCollider>().enabled        = true ;
             tmpBtn.normalSprite    = "button_" + iID.ToString("000") + "_N";
             tmpBtn.hoverSprite     = "button_" + iID.ToString("000") + "_N";
             tmpBtn.disabledSprite  = "button_" + iID.ToString("000") + "_N";
         }
         else
         {
             iObg.GetComponent<BoxCollider>().enabled        = false ;
             tmpBtn.normalSprite    = "button_4or5_D";
             tmpBtn.hoverSprite     = "button_4or5_D";
             tmpBtn.disabledSprite  = "button_4or5_D";
         }
    }

    /// <summary>
    /// 武將 Particle 切入
    /// </summary>
    public void RoleParticleShow()
    {
        // The effect uses the same x and y as m_RolePos from Load3DModel.
        Effect.Play(5, false, Consts.Unity_Layer_UI, m_RoleTraf, new Vector3(0, -200f, -450f), Vector3.zero, 0.2f, 1f, 0f, 0, null, 5, false, 3);
        Audio.PlaySound( 5 , null);
    }

}
