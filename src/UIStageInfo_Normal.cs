/*
 * Handles the normal stage buttons: challenge, single sweep or multi-sweep, choosing the leader,
 * editing the team and moving to the previous or next stage. Each action runs its checks in a
 * fixed order and stops at the first failure, which opens a hint or purchase box instead. Before a
 * battle or sweep request, SetPreData saves a snapshot of player and team stats. A challenge sends
 * the team with Send_8_10_SetTeam, and SendChallenge builds the stage entry packet, adding the
 * helper friend data for normal stages.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public partial class UIStageInfo : UIController 
{
    #region 一般
    public void OnClick_Challenge() //挑戰按鈕 *
    {
        if (Singleton<Bag>.Inst.IsBagFull())
        {
            D.Log("背包滿");
            Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
            return;
        }
        else if (!CheckChallengCount())
        {
            D.Log("次數不夠");
            return;
        }
        else if (!CheckPhysical()) //體力確認
        {
            D.Log("體力不夠");
            return;
        }
        SetPreData();
        Send_8_10_SetTeam();
    }

    private void SetPreData()
    {
        // Saves the player's level and experience and each team member's ID, level, experience and
        // star before the battle.
        if (null == Singleton<Role>.Inst.m_PlayerInfo)
            Singleton<Role>.Inst.m_PlayerInfo = new InfoTmpData();
        Singleton<Role>.Inst.m_PlayerInfo.SetData(0, Singleton<Role>.Inst.roleData.level, Singleton<Role>.Inst.roleData.exp, 0); //儲存玩家資訊
        byte iIndex = 0;
        iIndex = (byte)m_Type;
        // MergeInfo reads deploy team 0 like normal stages; other types use the team slot equal to
        // their value.
        if (m_Type == EStageInfoType.MergeInfo)
            iIndex = 0;
        WarriorSaveData iData;
        for (int i = 0; i < 3; i++) //儲存戰鬥隊伍資訊
        {
            if (null == Singleton<Role>.Inst.m_WarriorInfoAy[i])
                Singleton<Role>.Inst.m_WarriorInfoAy[i] = new InfoTmpData();

            iData = Singleton<Warrior>.Inst.GetWarriorByID((ushort)(Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[iIndex].HeroIDAy[i]));
            Singleton<Role>.Inst.m_WarriorInfoAy[i].SetData(iData.npcId, iData.level, iData.exp, iData.star);
        }
    }

    private bool CheckPhysical(byte iCount = 1)
    {
        // The cost is stage energy times the sweep count. If any stamina item is owned, the
        // item-use window opens; otherwise the stamina purchase screen opens. Both paths return
        // false.
        if (Singleton<Role>.Inst.roleData.physical < m_StageData.m_Energy * iCount)
        {
            for (int i = 0; i < Consts.USE_ITEMID_PHYSICAL.Length; i++)
            {
                if (Singleton<Bag>.Inst.GetItemCount(Consts.USE_ITEMID_PHYSICAL[i]) > 0)
                {
                    //1.可以取得食物
                    //2.體力食物不足
                    object[] iParam = { Consts.USE_ITEMID_PHYSICAL, UIObtain.EIntent.UseItem, UIObtain.ELimitKind.StaminaLimit,
									UIObtain.EBonusKind.None, Text.Get(2148), Text.Get(2149) };
                    UIs.OpenUI<UIObtain>(iParam);
                    return false;
                }
            }

            //3.可以購買 or 跳轉到購買界面
            UIs.GetUI<UIMain_interface>().OnClickPhysical();
            return false;
        }
        return true;
    }

    private bool CheckChallengCount()
    {
        // The limit applies only to OtherSegment stages with no challenges left; buying more uses
        // the per-puzzle reset counter at m_PRC_Index.
        if (m_StageData.m_StageTypeToBigorSmall == (byte)EStagePuzzleFunctionKind.OtherSegment && m_RemainCount == 0)
        {
            byte iRestCount = (byte)(Singleton<Data>.Inst.vipData[(ushort)Singleton<Role>.Inst.roleData.vip].resetMissionCount - Singleton<Role>.Inst.m_Flags_PuzzleResetCountAy[m_PRC_Index]);

            string iHintStr = string.Format(Text.Get(2156), iRestCount, Singleton<Data>.Inst.vipData[(ushort)Singleton<Role>.Inst.roleData.vip].resetMissionCount);
            if (0 == iRestCount)
            {
                object[] iParam = { Text.Get(2154), Text.Get(2258), Text.Get(640008), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)Callback_NeedVipLv, null, iHintStr };
                UIs.OpenUI<UICheckBox>(iParam);
                return false;
            }
            else
            {
                uint iPrice = 0;
                byte iNext = Singleton<Role>.Inst.m_Flags_PuzzleResetCountAy[(int) m_PRC_Index];
                // The loop runs for the single value iNext + 1, so the price is the formula result
                // for the next purchase number.
                for (int j = (iNext + 1); j <= (iNext + 1); j++)
                {
                    iPrice += (uint)Function.GetFormulaResult(Singleton<Data>.Inst.uiSellData[EUISell.BuyChallengCount].formulaId, new int[] { j });
                }

                string iStr = string.Format(Text.Get(2155), iPrice);
                object[] iParam = { Text.Get(2154), iStr, Text.Get(111), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)Callback_ChallengCount, iPrice, iHintStr };
                UIs.OpenUI<UICheckBox>(iParam);
                return false;
            }
        }
        return true;
    }

    public void Callback_ChallengCount(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                if (Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, (uint)iParam))
                {
                    Singleton<Mall>.Inst.Send_UIConsume(EUISell.BuyChallengCount, 1, (uint)iParam, new UIConsumerParams[] { new UIConsumerParams(Singleton<Role>.Inst.m_CurPuzzleID, 0) });
                }
                break;
            case UICheckBox.ECheckResult.False:
                break;
            case UICheckBox.ECheckResult.Cancel:
                break;
        }
    }

    private bool CheckQuickItemCount(byte iCount = 1)
    {
        // If fewer items than the sweep count are owned, a box offers one item at its mall price.
        if (m_QuickItemCount < iCount)
        {
            uint iPrice = Singleton<Mall>.Inst.GetUISellPrice(EUISell.BuyQuickItem, (byte)1);
            object[] iParam = { Text.Get(2151), string.Format(Text.Get(2152), iPrice), Text.Get(111), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)Callback_QuickItem, iPrice, null };
            UIs.OpenUI<UICheckBox>(iParam);
            return false;
        }
        return true;
    }

    public void Callback_QuickItem(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                if (Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, (uint)iParam))
                {
                    Singleton<Mall>.Inst.Send_UIConsume(EUISell.BuyQuickItem, 1, (uint)iParam);
                }
                break;
            case UICheckBox.ECheckResult.False:
                break;
            case UICheckBox.ECheckResult.Cancel:
                break;
        }
    }

    public void OnClick_Quick()
    {
        byte iCount = 1;
        switch (UIButton.current.name)
        {
            case "Btn_Quick":
                // Single sweep needs level 9. Multi-sweep needs level 15 and the VIP level from
                // m_QuickMoreNeedVipLv, and the message says which one is missing.
                if (Singleton<Role>.Inst.roleData.level < 9)//開關
                {
                    UIs.AddCenterMessage(Text.Get(2283), false);
                    m_Btn_Quick.ColdDown();
                    return;
                }
                break;
            case "Btn_QuickMore":
                uint iMessageID = 0;
                if (Singleton<Role>.Inst.roleData.level < 15 && Singleton<Role>.Inst.roleData.vip < m_QuickMoreNeedVipLv)
                {
                    iMessageID = 2284;
                }
                else if (Singleton<Role>.Inst.roleData.vip < m_QuickMoreNeedVipLv)
                {
                    iMessageID = 2285;
                }
                else if (Singleton<Role>.Inst.roleData.level < 15)
                {
                    iMessageID = 2286;
                }

                if(0 != iMessageID)
                {
                    m_Btn_QuickMore.ColdDown();
                    UIs.AddCenterMessage(Text.Get(iMessageID), false);
                    return;
                }

                // Small stages sweep 10 times; OtherSegment stages sweep their remaining challenge
                // count; others stay at 1.
                if (m_StageData.m_StageTypeToBigorSmall == (byte)EStagePuzzleFunctionKind.SmallStage)  //小關卡
                {
                    iCount = MAX_QUICK_COUNT;
                }
                else if (m_StageData.m_StageTypeToBigorSmall == (byte)EStagePuzzleFunctionKind.OtherSegment) //一般關卡
                {
                    iCount = m_RemainCount;
                }
                break;
        }

        if (Singleton<Bag>.Inst.IsBagFull())
        {
            D.Log("背包滿");
            Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
            return;
        }
        else if (!CheckQuickItemCount(iCount))
        {
            D.Log("掃蕩令不夠");
            return;
        }
        else if (!CheckChallengCount())
        {
            D.Log("次數不夠");
            return;
        }
        else if (!CheckPhysical(iCount))
        {
            D.Log("體力不夠");
            return;
        }

        SetPreData();

        Packet iTemp = Packet.GetTemp();
        // Sweep request body: count then puzzle ID.
        iTemp.Add(iCount);
        iTemp.Add(Singleton<Role>.Inst.m_CurPuzzleID);
        ClientSocket.Send((byte)10, (byte)58, iTemp); //Pro ID
    }

    public void OnClick_SetLeader(GameObject iObj)
    {
        // The slot index is the part after the first underscore of the frame's name; "Hero_2"
        // gives 2.
        byte iValue = byte.Parse(iObj.name.Split(new char[] { '_' })[1]);
        if (iValue == m_LeaderIndex) return;
        else
        {
            for (int i = 0; i < 3; i++)
            {
                m_TeamHeroAy[i].SetLeader(false);
            }
            m_LeaderIndex = (byte)iValue;
            m_TeamHeroAy[m_LeaderIndex].SetLeader(true);

            // The new leader is only sent to the server when the screen closes through
            // OnClick_Close.
            m_IsLeaderSW = true;
            SetTeamLeaderSkillInfo();

            WarriorSaveData iData = Singleton<Warrior>.Inst.GetWarriorByID((ushort)m_CurTeamAy[m_LeaderIndex]);
            UIs.AddCenterMessage(string.Format(Text.Get(2377), WarriorUtil.NpcName(iData, false)), false);
        }
    }

    public void OnClick_EditorTeam() //開啟編輯隊伍
    {
        // Puts the leader in slot 0 before the team editor opens. BattleWL passes only that one
        // hero.
        SetTeamAy();
        if (m_Type == EStageInfoType.Activity_BattleWL)
        {
            UIs.OpenUI<UITeam>(ETeamIndex.BattleWL, new uint[] { m_CurTeamAy[0] });
        }
        else if (m_Type == EStageInfoType.Activity_AtkCity)
        {
            UIs.OpenUI<UITeam>(ETeamIndex.AtkCity, m_CurTeamAy);
        }
        else
        {
            UIs.OpenUI<UITeam>(ETeamIndex.Stage, m_CurTeamAy);
        }
    }

    public void TeamHeroCallback(uint[] iTeamAy)
    {
        m_LeaderIndex = 0;
        if (m_Type == EStageInfoType.Activity_BattleWL)
        {
            // BattleWL replaces only the leader; other types take the whole returned team. The
            // result is written to deploy team 0 in every case.
            m_CurTeamAy[0] = iTeamAy[0];
        }
        else
        {
            m_CurTeamAy = iTeamAy;
        }
        Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy = m_CurTeamAy;

        // Every type except Puzzle shows only the leader slot after editing.
        SetTeamHero(true, !(m_Type == EStageInfoType.Puzzle));
        SetFireHero();//關係狀態與team同步
        SetTeamLeaderSkillInfo();
        SetRedDot_EditTeam();
    }

    private void SetRedDot_EditTeam()
    {
        // The red dot shows when any team slot is empty (ID 0).
        bool iIsEmpty = false;
        for (int i = 0; i < m_CurTeamAy.Length; i++)
        {
            if (0 == m_CurTeamAy[i])
            {
                iIsEmpty = true;
                break;
            }
        }
        m_RedDot_EditTeam.SetActive(iIsEmpty);
    }

    public void SendChallenge()
    {
        Packet iTemp1 = Packet.GetTemp();
        iTemp1.Add(Singleton<Role>.Inst.m_CurPuzzleID);
        if ((int)m_Type == 0 || m_Type == EStageInfoType.MergeInfo)
        {
            // Normal and MergeInfo stages check the entry level and both prerequisite clear flags;
            // either failure shows a message and sends nothing.
            if (Singleton<Role>.Inst.roleData.level < m_StageData.m_LevelOfEnter)
            {
                UIs.AddCenterMessage(Text.Get(Consts.TEXT_IDAY_NEED_LV[m_StageData.m_HardLevel - 1]), false);
                return;
            }
            else if ((m_StageData.m_PreposStageSignOne > 0 && !Singleton<Role>.Inst.GetRDBFlag(m_StageData.m_PreposStageSignOne)) || (m_StageData.m_PreposStageSignTwo > 0 && !Singleton<Role>.Inst.GetRDBFlag(m_StageData.m_PreposStageSignTwo)))
            {
                UIs.AddCenterMessage(Text.Get(2178), false);
                return;
            }
            iTemp1.Add(m_HelpFriend.m_Index); //Set Friend ID
            // A missing helper friend is sent as role ID 0.
            iTemp1.Add(m_HelpFriend.m_Data != null ? m_HelpFriend.m_Data.roleId : 0);
            iTemp1.Add(m_HelpFriend.m_HeroID); //保險
            ClientSocket.Send(10, 51, iTemp1); //Proto ID

            //好友申請
            if (m_HelpFriend.m_Data != null && m_HelpFriend.m_IsJoin)
            {
                Singleton<Friends>.Inst.SendApplyFriend(m_HelpFriend.m_Data.roleId);
            }
        }
        else if (m_Type == EStageInfoType.Activity_AtkCity)
        {
            // AtkCity sends zero placeholders in the friend fields.
            iTemp1.Add((byte)0);
            iTemp1.Add((uint)0);
            iTemp1.Add((byte)0);
            ClientSocket.Send(20, 61, iTemp1);
        }
        else if (m_Type == EStageInfoType.Activity_BattleWL)
        {
            ClientSocket.Send(20, 66, iTemp1);
        }

        // Records whether the stage was already cleared before this entry.
        Singleton<Role>.Inst.m_IsDialogueSign = Singleton<Role>.Inst.GetRDBFlag(m_StageData.m_StageSign);
    }

    public bool IsHelpFriend()
    {
        if (null != m_HelpFriend.m_Data)
        {
            UIs.AddCenterMessage(string.Format("[3470ca]{0}[-] {1}", m_HelpFriend.m_Data.name, Text.Get(2333)), false);
            return true;
        }
        return false;
    }

    private void SetNextPreBtnActive()
    {
        m_Btn_Pre.SetActive(true);
        m_Btn_Next.SetActive(true);
        // The stage position within its chapter is the ID's last three digits divided by 10; 2034
        // gives 3.
        int iCountCheck = Singleton<Role>.Inst.m_CurPuzzleID % 1000 / 10;
        if (0 == (byte)Singleton<Role>.Inst.m_CurPuzzleLevel)// 第一章 不需要判斷難度
        {
            if (1 == iCountCheck)
            {
                m_Btn_Pre.SetActive(false);
            }
        }
        else
        {
            // On the higher difficulties, positions 3, 4 and 5 have no previous button.
            if (3 == iCountCheck || 4 == iCountCheck || 5 == iCountCheck)
            {
                m_Btn_Pre.SetActive(false);
            }
        }

        if (iCountCheck == Singleton<Role>.Inst.m_CurPuzzleCount)
        {
            m_Btn_Next.SetActive(false);
        }

        // Next is hidden until the current stage has been cleared.
        if (false == Singleton<Role>.Inst.GetRDBFlag(m_StageData.m_StageSign))
        {
            m_Btn_Next.SetActive(false);
        }
    }

    public void OnClick_NextPreBtn()
    {
        bool iIsNext = false;
        switch (UIButton.current.name)
        {
            case "Btn_NextPuzzle":
                iIsNext = true;
                break;
            case "Btn_PrePuzzle":
                iIsNext = false;
                break;
        }
        // If the computed ID is not a stage, nothing changes.
        ushort iChangeID = GetPreNextID(iIsNext);

        StageData iStageData;
        if (Singleton<Data>.Inst.stageData.TryGetValue(iChangeID, out iStageData))
        {
            m_StageData = iStageData;
            Singleton<Role>.Inst.m_CurPuzzleID = iChangeID;
            InitNormalInfo();
            SetNextPreBtnActive();
        }
    }

    private ushort GetPreNextID(bool iIsNext = true)
    {
        int iResult = Singleton<Role>.Inst.m_CurPuzzleID;
        if (0 == (byte)Singleton<Role>.Inst.m_CurPuzzleLevel)
        {
            // On the first difficulty the neighbour is simply 10 IDs away.
            iResult = iIsNext ? iResult + (1 * 10) : iResult - (1 * 10);
        }
        else
        {
            StageData iStageData;
            if (iIsNext)
            {
                // On other difficulties it steps 10 IDs at a time until it finds a stage of type
                // 2, for at most the chapter's stage count going forward or position + 1 steps
                // going back. If none is found, it returns the last ID tried.
                for (int i = 0; i < Singleton<Role>.Inst.m_CurPuzzleCount; i++)
                {
                    iResult += (1 * 10);
                    if (Singleton<Data>.Inst.stageData.TryGetValue((ushort)iResult, out iStageData) && iStageData.m_StageTypeToBigorSmall == 2)
                        break;
                }
            }
            else //前一個
            {
                for (int i = (Singleton<Role>.Inst.m_CurPuzzleID % 1000 / 10); i >= 0; i--)
                {
                    iResult -= 1 * 10;
                    if (Singleton<Data>.Inst.stageData.TryGetValue((ushort)iResult, out iStageData) && iStageData.m_StageTypeToBigorSmall == 2)
                        break;
                }
            }
        }
        return (ushort)iResult;
    }
    #endregion 一般

}
