/*
 * Handles server responses for several game features: each method reads fields from the Packet in
 * a fixed order, then updates shared singletons or open UI windows. The code relies on each Get
 * call consuming the next field, so changing which reads happen, or their order, shifts every
 * value read after it. Most methods read a leading result or kind byte and switch on it, and most
 * failure codes are only logged. State is shared through Singleton instances such as Twenty,
 * MTenshaDanData, CArenaData and GuildChallengeSingleton, and through windows looked up with UIs.
 * Many UI updates run only while the target window is visible.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class ProtocolController
{
    /// <summary>
    /// Signature shared by every Protocol_ method here: each takes the received Packet and returns
    /// nothing.
    /// </summary>
    public delegate void ProtocolHandler(Packet packet);

    //22
    public void Protocol_022_031(Packet packet)
    {
        // The first byte selects the sub-response and each branch reads its own fields; a kind not
        // listed here reads nothing more and changes nothing.
        byte kind = packet.Get<byte>();
        D.Log("S:22_31 <百煉成鋼回應> Kind = " + kind);
        switch (kind)
        {
            case (byte)EProtocolKind.GAME_OPEN:
                D.Log("類型:開遊戲");

                // On SUCCESS the UISteel window is opened; FAIL and any unlisted code only log.
                byte GameOpenResult = packet.Get<byte>();
                switch ((EMsgKind)GameOpenResult)
                {
                    case EMsgKind.SUCCESS:
                        D.Log("成功");
                        UIs.OpenUI<UISteel>();
                      
                        break;
                    case EMsgKind.FAIL:
                        D.Log("失敗");
                        break;
                };
                break;
            case (byte)EProtocolKind.GET_REWARD:
                //取得獎勵回應
                byte GetRewardResult = packet.Get<byte>();
                switch ((EMsgKind)GetRewardResult)
                {
                    case EMsgKind.SUCCESS:
                        D.Log("成功");
                        // The reward count is a single byte, so at most 255 RewardData entries can
                        // follow.
                        byte RewardCount = packet.Get<byte>();
                        RewardData[] RewardDatas = new RewardData[RewardCount];
                        Singleton<Twenty>.Inst.m_CurRewards = new RewardData[RewardCount];

                        int mustFinishCube = 0;

                        // Scans CubeReachArray from the last index down to index 1 (index 0 is
                        // never compared) for the entry equal to m_RecordMaxNum, and stores that
                        // position plus one as m_TitleIndex. Example: length 5 with a match at
                        // index 3 gives 4; no match leaves 0.
                        for (int i = Singleton<Twenty>.Inst.CubeReachArray.Length - 1; i > 0; i--)
                        {
                            if (Singleton<Twenty>.Inst.CubeReachArray[i] == Singleton<Twenty>.Inst.m_RecordMaxNum)
                            {
                                mustFinishCube = i + 1;
                                break;
                            }
                        }
                        Singleton<Twenty>.Inst.m_TitleIndex = mustFinishCube;

                        for (int i = 0; i < RewardCount; i++)
                        {
                            // Each entry is read into a fresh RewardData, in the order the server
                            // sent them.
                            RewardDatas[i] = packet.Get<RewardData>(new RewardData());
                        }

                        Singleton<Twenty>.Inst.m_CurRewards = RewardDatas;

                        // Keeps the larger of the recorded game score and today's high score as
                        // m_CurMaxCount; SendSteelTodayScore is called only after that value is
                        // set.
                        Singleton<Twenty>.Inst.m_CurMaxCount = (uint)Mathf.Max(Singleton<Twenty>.Inst.m_RecordGameScore, Singleton<Twenty>.Inst.m_TodayHighScore);
                        Singleton<Twenty>.Inst.SendSteelTodayScore();
                        break;
                    // The remaining codes only log, and Twenty is left unchanged on these paths.
                    case EMsgKind.GET_REWARD_LIMIT:
                        D.Log("失敗, 今天領獎次數已用完");
                        break;
                    case EMsgKind.HAVE_NOT_ACTIVITY:
                        D.Log("失敗, 無此活動或不是活動時間");
                        break;
                    case EMsgKind.ENOUGH_GOLD_LEAF:
                        D.Log("失敗, 金葉消費失敗");
                        break;
                    case EMsgKind.SUBTRACTION_ENERGY:
                        D.Log("失敗, 扣精力失敗");
                        break;
                };
                break;
            case (byte)EProtocolKind.RESET:
                D.Log("類型:重置次數");

                byte ResetResult = packet.Get<byte>();
                switch ((EMsgKind)ResetResult)
                {
                    case EMsgKind.SUCCESS:
                        D.Log("成功");
                        break;
                    case EMsgKind.FAIL:
                        D.Log("失敗");
                        break;
                };
                break;
            case (byte)EProtocolKind.ENTER_RANKING_CONDITION:
                // _score1 is read only to move past that field. The scores shown come from
                // Twenty's m_RecordGameScore and m_CurMaxCount, while MaxCount and rankdate come
                // from the packet.
                uint _score1 = packet.Get<uint>();
                uint MaxCount = packet.Get<uint>();
                string rankdate = packet.Get<string>();
                // The callback is bound to the existing UISteel instance's GetRewardCallBack, so
                // UISteel must already exist when this response arrives.
                UIs.OpenUI<UIScores_Activities>(EActivityType.Steel, Singleton<Twenty>.Inst.m_RecordGameScore.ToString(), Singleton<Twenty>.Inst.m_CurMaxCount.ToString(), new UIScores_Activities.GetRewardCallBack(UIs.GetUI<UISteel>().GetRewardCallBack), rankdate, MaxCount);
                break;
            case (byte)EProtocolKind.ADD_ATTACK_TIME:
                D.Log("扣百鍊結果");

                // On SUCCESS, Twenty.SendSteelOpenUI is called; the listed failure codes only log.
                byte Add_Result = packet.Get<byte>();
                switch ((EMsgKind)Add_Result)
                {
                    case EMsgKind.SUCCESS:
                        D.Log("成功");
                        Singleton<Twenty>.Inst.SendSteelOpenUI();
                        break;
                    case EMsgKind.GET_REWARD_LIMIT:
                        D.Log("失敗, 今天領獎次數已用完");
                        break;
                    case EMsgKind.HAVE_NOT_ACTIVITY:
                        D.Log("失敗, 無此活動或不是活動時間");
                        break;
                    case EMsgKind.ENOUGH_GOLD_LEAF:
                        D.Log("失敗, 扣精力失敗");
                        break;
                }
                break;
        }
    }

    public void Protocol_022_041(Packet iPacket)
    {
        // Only logs the outcome; no code changes any state.
        byte l_Result = iPacket.Get<byte>();

        switch (l_Result)
        {
            case (byte)EProtocolCode.Success_Set_Story_Hint1:
                D.Log("Set hint successful");
                break;
            case (byte)EProtocolCode.Success_Set_Story_Hint2:
                D.Log("Set story successful");
                break;
            case (byte)EProtocolCode.Error_Unknow_kind:
                D.Log("Client send error kind");
                break;
            case (byte)EProtocolCode.Error_Protocol:
                D.Log("Error");
                break;
        }
    }

    public void Protocol_022_042(Packet iPacket)
    {
        byte l_Result = iPacket.Get<byte>();

        switch (l_Result)
        {
            case (byte)EProtocolCode.Success:
                // Both uints are read only while UIClickAddOne is visible. C# evaluates arguments
                // left to right, so the first uint read becomes UpdateAction's first argument.
                if (UIs.Visible<UIClickAddOne>())
                    UIs.GetUI<UIClickAddOne>().UpdateAction(iPacket.Get<uint>(), iPacket.Get<uint>());
                break;
        }
    }

    public void Protocol_022_043(Packet iPacket)
    {
        byte l_Result = iPacket.Get<byte>();

        switch (l_Result)
        {
            // Only Success opens the window; each listed error is logged and unlisted codes are
            // ignored.
            case (byte)EProtocolCode.Success:
                UIs.OpenUI<UIClickAddOne>();
                break;
            case (byte)EProtocolCode.Error_Role_EnergyNotEnough:
                D.Log("Energy not enough");
                break;
            case (byte)EProtocolCode.Unsuccessful_Role_PlayCountOver:
                D.Log("Play count over");
                break;
            case (byte)EProtocolCode.Fail_Activity_NotInTime:
                D.Log("Not in time");
                break;
            case (byte)EProtocolCode.Fail_Activity_LevelNotReach:
                D.Log("Level not reach");
                break;
            case (byte)EProtocolCode.Error_Server:
                D.Log("Server error");
                break;
        }
    }

    public void Protocol_022_044(Packet iPacket)
    {
        byte l_Result = iPacket.Get<byte>();

        switch (l_Result)
        {
            case (byte)EProtocolCode.Success:
                // All three fields are read before the visibility check. l_TotalScore only
                // advances past its field, and ShowGameResult gets just the date and the best
                // score.
                uint l_TotalScore = iPacket.Get<uint>();
                uint l_BestScore = iPacket.Get<uint>();
                string l_Date = iPacket.Get<string>();
                if (UIs.Visible<UIClickAddOne>())
                    UIs.GetUI<UIClickAddOne>().ShowGameResult(l_Date, l_BestScore);
                break;
            case (byte)EProtocolCode.Error_Activity_PlayerLvBelow:
                D.Log("Player level error");
                break;
            case (byte)EProtocolCode.Error_Server:
                D.Log("Server error");
                break;
        }
    }

    public void Protocol_022_045(Packet iPacket)
    {
        byte l_Result = iPacket.Get<byte>();
        D.Log("_Result = " + l_Result);

        switch (l_Result)
        {
            case (byte)EProtocolCode.Success:

                // Stays -1 when no achievement in the list is complete.
                int l_CompletedAchievementID = -1;

                byte l_RewardCount = iPacket.Get<byte>();
                D.Log("_RewardCount = " + l_RewardCount);

                RewardData[] l_RewardDatas = new RewardData[l_RewardCount];

                for (int i = 0; i < l_RewardCount; ++i)
                    l_RewardDatas[i] = iPacket.Get<RewardData>(new RewardData());

                bool[] l_CompletedList = UIFeats.CheckAchievementMatk(EAchievementkind.ClothesFraction);

                // Later matches overwrite earlier ones, so the highest completed index wins.
                // Example: [false, true, true] gives 2.
                for (int i = 0; i < l_CompletedList.Length; ++i)
                {
                    if (l_CompletedList[i])
                    {
                        l_CompletedAchievementID = (int)i;

                    }
                }
                  

                // The rewards and achievement index reach OpenRewardPage only while
                // UIScores_Activities is visible; otherwise the parsed data is dropped.
                if (UIs.Visible<UIScores_Activities>())
                    UIs.GetUI<UIScores_Activities>().OpenRewardPage(l_RewardDatas, l_CompletedAchievementID);
                break;
            case (byte)EProtocolCode.Error_Activity_RunOutOf:
                D.Log("over times");
                break;
            case (byte)EProtocolCode.Error_Activity_PlayerLvBelow:
                D.Log("Player level error");
                break;
            case (byte)EProtocolCode.Error_Server:
                D.Log("Server error");
                break;
        }
    }

    //	22_23回應( 天下單使用回覆)
    public void Protocol_022_023(Packet packet)
    {

        byte l_ResultType = packet.Get<byte>();
        // Success defers to MTenshaDanData.UseTenShaDanSuccess. Only the use-limit code shows a
        // message to the player; the other errors only log.
        switch (l_ResultType)
        {
            case (byte)EProtocolCode.Success:
                Singleton<MTenshaDanData>.Inst.UseTenShaDanSuccess();
                break;
            case (byte)EProtocolCode.Error_BroadItem_UseLimited:
                UIs.AddCenterMessage(Text.Get(2361), false);
                break;
            case (byte)EProtocolCode.Error_BroadItem_ItemIsNull:
                D.Log("身上可扣天下丹物品數量不足");
                break;
            case (byte)EProtocolCode.Error_BroadItem_HaveNoUseCount:
                D.Log("身上天下丹使用次數不足");
                break;
            case (byte)EProtocolCode.Error_BroadItem_ErrorTimeAdd:
                D.Log("無法加撼動天下寶箱");
                break;
            case (byte)EProtocolCode.Error_Protocol:
                D.Log("意外錯誤");
                break;
        }

    }
    //22_24回應（同步所有在線玩家的天下丹列表）
    public void Protocol_022_024(Packet packet)
    {
        List<MTenshaDanData.FanDanSave> m_LocalFanDanList = new List<MTenshaDanData.FanDanSave>();
        // The entry count is a ushort; each entry is id, name, minute offset, level and icon, read
        // in that order.
        ushort l_Count = packet.Get<ushort>();
        ushort l_minute = 0;
        MTenshaDanData.FanDanSave m_Local;
        m_Local = new MTenshaDanData.FanDanSave();
        // The reference time is built with ChangeDateTime from the current server hour and minute,
        // with 0 as the third value. Each entry's m_Time is this reference plus the entry's minute
        // offset.
        DateTime ServerTime = Role.Inst.serverDateTime.ChangeDateTime(Role.Inst.serverDateTime.Hour, Role.Inst.serverDateTime.Minute, 0);
        for (ushort i = 0; i < l_Count; i++)
        {
            m_Local.m_Id = packet.Get<uint>();
            m_Local.m_Name = packet.Get<string>();
            l_minute = packet.Get<ushort>();
            m_Local.m_Time = ServerTime.AddMinutes(l_minute);
            m_Local.m_Lv = packet.Get<ushort>();
            m_Local.m_Icon = packet.Get<byte>();
            // The same m_Local variable is filled and added on each pass. The finished list goes
            // to GroupServerFanDan in one call.
            m_LocalFanDanList.Add(m_Local);
        }
        Singleton<MTenshaDanData>.Inst.GroupServerFanDan(m_LocalFanDanList);
    }
    //22_25回應（天下丹對別人使用回應）
    public void Protocol_022_025(Packet packet)
    {

        int l_Result = packet.Get<byte>();
        // Result codes here are compared as the raw numbers 1, 2, 3 and 255, not as EProtocolCode
        // values.
        switch (l_Result)
        {
            case 1:
                if (UIs.Visible<UITenshaDan>())
                {
                    // GetDanReward runs only when UITenshaDan is visible; otherwise a success
                    // changes nothing.
                    UIs.GetUI<UITenshaDan>().GetDanReward();
                }
                break;
            case 2:
                UIs.AddCenterMessage(Text.Get(2364), false);
                break;
            case 3:
                D.Log("擂鼓寶袋增加失敗");
                break;
            case 255:
                D.Log("意外錯誤");
                break;
        }
    }

    //22_26回應(請求他人使用弟中弟廣播)
    public void Protocol_022_026(Packet packet)
    {

        string l_AvaName = packet.Get<string>();
        string l_BroadMsg = packet.Get<string>();
        // Broadcasts whose name equals the local avatar's name are not queued. Once
        // m_ListSaveDanme holds 200 entries, further messages are dropped; older ones are never
        // replaced.
        if (l_AvaName != Role.Inst.appearanceData.name)
        {
            if (Singleton<MTenshaDanData>.Inst.m_ListSaveDanme.Count < 200)
            {
                // The name is wrapped in a color tag and joined to the message with a colon.
                Singleton<MTenshaDanData>.Inst.m_ListSaveDanme.Add(string.Format("[FFAF60]{0}[-]:{1}", l_AvaName, l_BroadMsg));
            }
        }
        // m_BoradTime is reset to 1.5 for every broadcast, including skipped ones.
        Singleton<MTenshaDanData>.Inst.m_BoradTime = 1.5f;
    }
    //23
    //小遊戲記錄回應
    public void Protocol_023_010(Packet packet)
    {
    }
    //倒數計時回應
    public void Protocol_023_011(Packet packet)
    {
        UInt32 EachBCount = packet.Get<UInt32>();
        // Up to 60, the count is shown as received using one text. Above 60 it is divided by 60
        // with integer division, so 150 shows 2 and the remainder is dropped.
        if (EachBCount <= 60)
        {
            UIs.AddCenterMessage(String.Format(Text.Get(38224), EachBCount), false);
        }
        else
        {
            UIs.AddCenterMessage(String.Format(Text.Get(38223), EachBCount / 60), false);
        }
    }
    public void Protocol_030_001(Packet packet)
    {
        D.Log("Re Protocol_030_001");

        // Letter.SetMail parses the rest of the packet.
        Singleton<Letter>.Inst.SetMail(packet);
    }

    public void Protocol_030_002(Packet packet)
    {
        // The two change-state responses share GetChangeStateProtocol and differ only in the
        // boolean passed.
        Singleton<Letter>.Inst.GetChangeStateProtocol(packet, true);
    }

    public void Protocol_030_003(Packet packet)
    {
        Singleton<Letter>.Inst.GetChangeStateProtocol(packet, false);
    }

    public void Protocol_030_004(Packet packet)
    {
        UIMain uiMain = UIs.GetUI<UIMain>();
        // The red dot is shown only if UIMain exists and is visible; otherwise the notification is
        // ignored.
        if (uiMain != null && uiMain.isVisible)
        {
            uiMain.OpenMailRedDot();
        }
    }

    public void Protocol_030_255(Packet packet)
    {
        D.Log("RE Protocol_030_255");
    }

    //31
    public void Protocol_031_001(Packet packet)
    {
        // The leading byte is the result code; only Success reads the remaining fields.
        switch (packet.Get<byte>())
        {
            case (byte)EProtocolCode.Success:

                // The two ushorts are passed to DamageCalculate.SetRandomIndex in the order they
                // are read.
                DamageCalculate.SetRandomIndex(packet.Get<ushort>(), packet.Get<ushort>());

                ushort stageId;
                byte l_AreanIndex = packet.Get<byte>();
                // Random.Range with int bounds excludes the upper bound, so 1 to 4 is added within
                // a block of 5 ids per arena index. Example: index 2 gives 54100 + 5 + 1..4, i.e.
                // 54106 to 54109.
                stageId = (ushort)(54100 + UnityEngine.Random.Range(1, 5) + (l_AreanIndex - 1) * 5);
                Singleton<Stage>.Inst.ChangeStage(stageId);

                // The ToGame coroutine is started before the rest of the packet is read.
                CoroutineMgr.StartCoroutineEx(Main.ToGame((EArenaTeamIndex)l_AreanIndex));

                // The user count byte is consumed but not used, so SetArenaData starts at the
                // field after it.
                byte iUsercount = packet.Get<byte>();
                BattleManager.SetArenaData(packet, l_AreanIndex);
                // Enters the stage chosen above. ProtocolIndex 31, 2 matches the numbering of
                // Protocol_031_002 below, which handles the battle result.
                BattleManager.EnterStage((ushort)stageId, new ProtocolIndex(31, 2), EVerifier.Client, 3);

                break;
            case (byte)EProtocolCode.Error_Battle_CDError:
                D.Log("失敗, 戰鬥CD中");
                break;
            case (byte)EProtocolCode.Error_Battle_ChallengeCountError:
                D.Log("失敗, 沒挑戰次數");
                break;
            case (byte)EProtocolCode.Error_Battle_ChallengeRankError:
                D.Log("失敗, 競技索引或對手索引錯誤 " );
                break;
            case (byte)EProtocolCode.Error_Battle_RankReporting:
                D.Log("失敗, 排名結算中");
                break;
        }
        // Logged for every result code, including unlisted ones.
        D.Log("Re Protocol_031_001 (競技場-挑戰回應)");
    }

    public void Protocol_031_002(Packet packet)
    {
        // The camera is frozen before CArenaData parses the result.
        Singleton<Stage>.Inst.FreezeCamera();
        byte Team = packet.Get<byte>();
        Singleton<CArenaData>.Inst.ProtocolBack_31_002(packet, Team);
        D.Log("Re Protocol_031_002 (競技場-戰鬥結果回應)");
    }

    public void Protocol_031_003(Packet packet)
    {
        switch (packet.Get<byte>())
        {
            case (byte)EProtocolCode.Success:
                // The Success branch skips one byte before the inner result; the other two
                // branches read the inner result directly.
                packet.Get<byte>();
                byte result = packet.Get<byte>();
                switch (result)
                {
                    case (byte)EMsgKind.SUCCESS:
                        // This branch only checks that UIArena exists, while the other two also
                        // require it to be visible.
                        if (UIs.GetUI<UIArena>() != null)
                        {
                            UIs.GetUI<UIArena>().TimeUPResetEffect();
                            UIs.GetUI<UIArena>().ResetArenaTImes();
                        }
                        D.Log("補滿次數 成功");
                        break;
                    case (byte)EMsgKind.FAIL:
                        D.Log("補滿次數 失敗");
                        break;
                }
                break;
            case (byte)EProtocolCode.Arena_Reset_CD:
                // result is declared in the Success section. Switch sections share one scope, so
                // here it is only assigned.
                result = packet.Get<byte>();
                switch (result)
                {
                    case (byte)EMsgKind.SUCCESS:
                        if (UIs.GetUI<UIArena>() != null && UIs.Visible<UIArena>())
                        {
                            UIs.GetUI<UIArena>().TimeUPResetEffect();
                            UIs.GetUI<UIArena>().NewInfoData();
                        }
                        D.Log("消除CD 成功");
                        break;
                    case (byte)EMsgKind.FAIL:
                        D.Log("消除CD 失敗");
                        break;
                }
                break;
            case (byte)EProtocolCode.Arena_Exchange_Enemy:
                result = packet.Get<byte>();
                switch (result)
                {
                    case (byte)EMsgKind.SUCCESS:
                        if (UIs.GetUI<UIArena>() != null && UIs.Visible<UIArena>())
                        {
                            UIs.GetUI<UIArena>().ChangeEnemyEffect();
                            UIs.GetUI<UIArena>().CloseEnemyObj();
                            UIs.GetUI<UIArena>().NewEnemyData();
                            UIs.GetUI<UIArena>().NewInfoData();
                        }
                        D.Log("更換對手 成功");
                        break;
                    case (byte)EMsgKind.FAIL:
                        // A failed opponent exchange is the only case here that shows a message to
                        // the player.
                        UIs.AddCenterMessage(Text.Get((uint)700176), false);
                        D.Log("更換對手 失敗");
                        break;
                }
                break;
        }
        D.Log("Re Protocol_031_003 (競技場-介消回應)");
    }
    public void Protocol_031_004(Packet packet)
    {
        byte l_Head = packet.Get<byte>();
        // l_iType is read before the head is checked, so it is consumed even on failure; on
        // success it is passed along.
        byte l_iType = packet.Get<byte>();
        switch (l_Head)
        {
            case (byte)EMsgKind.SUCCESS:
                // CArenaData parses the rest of the packet before the UI is refreshed.
                Singleton<CArenaData>.Inst.ProtocolBack_31_004(packet, l_iType);
                if ((UIs.GetUI<UIArena>()) != null && UIs.Visible<UIArena>())
                {
                    UIs.GetUI<UIArena>().IntoEnemyData();
                }
                D.Log("成功");

                break;
            case (byte)EMsgKind.FAIL:
                D.Log("失敗");
                break;
        }
        D.Log("Re Protocol_031_004 (競技場-取得對手資訊回應)");
    }

    public void Protocol_031_005(Packet packet)
    {
        Singleton<Mall>.Inst.Protocol_RecPVPGoods(packet);
        D.Log("Re Protocol_031_005 (競技場-競技商店資訊回應)");
    }

    public void Protocol_031_006(Packet packet)
    {
        byte l_bTeam = packet.Get<byte>();
        byte Board_Index = packet.Get<byte>();
        // The second byte picks the receiver: MainTeam passes the packet to UIArena_Pool, and
        // PvpTeam passes it to CArenaData with the first byte as the team. Any other value reads
        // nothing more.
        switch (Board_Index)
        {
            case (byte)EArenaTeamIndex.MainTeam:
                if (UIs.GetUI<UIArena_Pool>())
                    UIs.GetUI<UIArena_Pool>().ProtocolBack_31_006(packet);
                break;
            case (byte)EArenaTeamIndex.PvpTeam:
                Singleton<CArenaData>.Inst.ProtocolBack_31_006(packet, l_bTeam);
                // While UIArena_Hall is visible nothing else happens; UIArena.TeamSet runs only
                // when the hall is not visible and UIArena is.
                if (UIs.GetUI<UIArena_Hall>() != null && UIs.Visible<UIArena_Hall>())
                {

                }
                else if ((UIs.GetUI<UIArena>()) != null && UIs.Visible<UIArena>())
                {
                    UIs.GetUI<UIArena>().TeamSet();
                }
                break;
        }
        D.Log("Re Protocol_031_006 (競技場-取得排名資訊回應)");
    }

    //32,1
    public void Protocol_032_001(Packet packet)
    {
        // The result byte is read, but FirstTimeShareCheck runs whenever UIRecord exists, whatever
        // the result.
        byte l_Result = packet.Get<byte>();

        UIRecord l_UIShare = UIs.GetUI<UIRecord>();

        if (l_UIShare != null)
        {
            l_UIShare.FirstTimeShareCheck();
        }
    }

    //32,2
    public void Protocol_032_002(Packet packet)
    {
        byte l_Result = packet.Get<byte>();

        switch (l_Result)
        {
            case (byte)EProtocolCode.Success:



                // Speak_id is read to consume its field and is not used further.
                ushort Speak_id = packet.Get<ushort>();

                if (UIs.Visible<UIRecord>())
                {

                    // m_NowState is read again after EnterScroll, so if EnterScroll sets it to
                    // InsideUI, SetInsideData also runs in the same call.
                    if (UIs.GetUI<UIRecord>().m_NowState == UIRecord.RecordState.OutSideUI)
                    {
                        UIs.GetUI<UIRecord>().EnterScroll();
                    }

                    if (UIs.GetUI<UIRecord>().m_NowState == UIRecord.RecordState.InsideUI)
                    {
                        UIs.GetUI<UIRecord>().SetInsideData();
                    }
                }

                break;
            // A literal 2 is matched alongside the enum case and shows a center message.
            case 2:
                UIs.AddCenterMessage(Text.Get((uint)2322), false);
                break;
        }
    }

    public void Protocol_033_001(Packet iPacket)
    {
        // The 33 responses hand the whole packet to UIBloody_Octagon or its subsystems, which do
        // the parsing, so that window must exist when these arrive.
        UIs.GetUI<UIBloody_Octagon>().m_EnemyInfoSystem.ReceiveProtocol_EnterBattleResult(iPacket);
    }

    public void Protocol_033_003(Packet iPacket)
    {
        UIs.GetUI<UIBloody_Octagon>().ReceiveProtocol_OtherSettingResult(iPacket);
    }

    public void Protocol_033_004(Packet iPacket)
    {
        UIs.GetUI<UIBloody_Octagon>().ReceiveProtocol_BattleLiveData(iPacket);
    }

    public void Protocol_033_005(Packet iPacket)
    {
        UIs.GetUI<UIBloody_Octagon>().m_RankingSystem.ReceiveProtocol_RankingData(iPacket);
    }

    //40
    public void Protocol_040_001(Packet iPacket)
    {
        // The first byte selects the broadcast page; each page reads its own fields.
        byte l_PageKind = iPacket.Get<Byte>();

        switch (l_PageKind)
        {
            case (byte)EProtocolCode._0x01:
                {
                    byte l_MsgType = iPacket.Get<byte>();
                    string l_Msg = string.Empty;
                    // Type 1 carries the text itself and type 2 a text id; any other type shows an
                    // empty message.
                    if (l_MsgType == 1)
                    {
                        l_Msg = iPacket.Get<string>();
                    }
                    else if (l_MsgType == 2)
                    {
                        uint l_strID = iPacket.Get<uint>();
                        l_Msg = Text.Get(l_strID);
                    }
                    UIs.AddTopSysMessage(l_Msg, UIMessage.ETopMsgType.System);
                }
                break;
            case (byte)EProtocolCode._0x02:
                {
                    string l_sPlayerName = iPacket.Get<string>();
                    byte l_byteRewardType = iPacket.Get<byte>();
                    ushort l_ushortItemID = iPacket.Get<ushort>();
                    ushort l_ushortLuckyBagIndex = iPacket.Get<ushort>();
                    RewardData l_RewardData = iPacket.Get<RewardData>();
                    string l_sRewardFromMsg = string.Empty;

                    // Reward type 1 names the source by item id when the id is above 0, otherwise
                    // by lucky bag index. Any other type looks up the same ushort as a stage id. A
                    // failed lookup leaves the source text empty.
                    if (l_byteRewardType == 1)
                    {
                        if (l_ushortItemID > 0)
                        {
                            l_sRewardFromMsg = ItemUtil.SetItemNameAndColor(l_sRewardFromMsg, l_ushortItemID);
                        }
                        else
                        {
                            LuckyBagData l_LuckyBagData;
                            if (Data.Inst.luckyBagData.TryGetValue(l_ushortLuckyBagIndex, out l_LuckyBagData))
                                l_sRewardFromMsg = Text.Get(l_LuckyBagData.name);
                        }
                    }
                    else
                    {
                        StageData l_StageData;
                        if (Data.Inst.stageData.TryGetValue(l_ushortLuckyBagIndex, out l_StageData))
                            l_sRewardFromMsg = Text.Get(l_StageData.m_Name);
                    }

                    string l_sRewardItem = string.Empty;

                    ItemData l_RewardItem;
                    if (Data.Inst.itemData.TryGetValue(l_RewardData.itemId, out l_RewardItem))
                        l_sRewardItem = ItemUtil.SetItemNameAndColor(l_sRewardItem, l_RewardItem.Id);

                    // Shown as a Battle message when the player name equals the local avatar's
                    // name, and as System otherwise.
                    UIs.AddTopSysMessage(string.Format(Text.Get(2241), l_sPlayerName, l_sRewardFromMsg, l_sRewardItem, l_RewardData.stackCount), (string.Compare(Role.Inst.appearanceData.name, l_sPlayerName) == 0 ? UIMessage.ETopMsgType.Battle : UIMessage.ETopMsgType.System));
                }
                break;
            case (byte)EProtocolCode._0x03:
                {
                    string l_sPlayerName = iPacket.Get<string>();
                    ushort AchCategory = iPacket.Get<ushort>();
                    uint l_iPlayerID = iPacket.Get<uint>();
                    D.Log(string.Format("成就類廣播:[ 玩家名稱:{0} 成就ID:{1} 玩家ID:{2} ]", l_sPlayerName, AchCategory, l_iPlayerID));
                    AchievementData2 achData;
                    if (Data.Inst.achievementData2.TryGetValue(AchCategory, out achData))
                    {
                        // The same formatted text goes to the top system message and to chat.
                        UIs.AddTopSysMessage(string.Format(Text.Get(550046), l_sPlayerName, Text.Get(achData.ChildTabID), Text.Get(achData.PicId)), UIMessage.ETopMsgType.System);
                        Singleton<Chat>.Inst.Chat_SystemMsg(string.Format(Text.Get(550046), l_sPlayerName, Text.Get(achData.ChildTabID), Text.Get(achData.PicId)));
                    }
                    else
                    {
                        D.Log("成就類廣播，找不到對應的索引資料!!");
                    }
                }
                break;
            case (byte)EProtocolCode._0x04:
                {
                    ushort AchCategory = iPacket.Get<ushort>();

                    AchievementData2 achData;
                    if (Data.Inst.achievementData2.TryGetValue(AchCategory, out achData))
                    {
                        // Only achievements whose Leve is below 11 show the center message.
                        if (achData.Leve < 11)
                        {
                            D.Log(string.Format(Text.Get(550065), Text.Get(achData.ChildTabID)));
                            UIs.AddCenterMessage(string.Format(Text.Get(550065), Text.Get(achData.ChildTabID)));
                        }
                    }
                    else
                    {
                        D.Log("成就達成通知，找不到對應的索引資料!!");
                    }
                }
                break;
            case (byte)EProtocolCode._0x05:
                {
                    ushort iQuestIndex = iPacket.Get<ushort>();
                    MissionData l_Data;
                    Data.Inst.missionData.TryGetValue(iQuestIndex, out l_Data);
                    uint l_CompleteTitle = l_Data.Name;
                    // The mission's name text is formatted with its Fraction value.
                    UIs.AddCenterMessage(string.Format(Text.Get(l_CompleteTitle), l_Data.Fraction));
                }
                break;
            case (byte)EProtocolCode._0x06:
                {
                    string l_sPlayerName = iPacket.Get<string>();
                    ushort iQuestIndex = iPacket.Get<ushort>();
                    MissionData l_Data;
                    if (Data.Inst.missionData.TryGetValue(iQuestIndex, out l_Data))
                    {
                        // The colored reward text is built from l_Data.Reward. The same message
                        // goes to the top bar and to chat.
                        string ItemForm = Singleton<Mission>.Inst.InsertColorcode(l_Data.Reward);

                        string passpart = l_Data.Reward.parameters[1].ToString();

                        UIs.AddTopSysMessage(
                            string.Format(Text.Get(550022), l_sPlayerName, l_Data.Fraction, ItemForm),
                            UIMessage.ETopMsgType.System);

                        Singleton<Chat>.Inst.Chat_SystemMsg(string.Format(Text.Get(550022), l_sPlayerName, l_Data.Fraction, ItemForm));
                    }
                }
                break;
            case (byte)EProtocolCode._0x07:
                {
                    string l_strAlertName = iPacket.Get<string>();
                    byte iBroadType = iPacket.Get<byte>();
                    Singleton<MTenshaDanData>.Inst.TenShaDanChannel(l_strAlertName, iBroadType);
                }
                break;
            case (byte)EProtocolCode._0x08:
                {
                    string l_strAlertName = iPacket.Get<string>();
                    byte iPoptype = iPacket.Get<byte>();
                    // iTimeType is 1 only when the byte equals 1, otherwise 0. iTopScoreType packs
                    // pop type and time type into one index into TopThreeIds. Example: pop type 2
                    // with byte 1 gives (2 - 1) * 2 + 1 = 3.
                    int iTimeType = (iPacket.Get<byte>() + 1 == 2 ? 1 : 0);
                    int iTopScoreType = (iPoptype - 1) * 2 + iTimeType;

                    // With stageId 0 the text is always queued and m_BoradTime becomes 999.
                    // Otherwise it is queued with 1.5 only when CheckCanSave returns false; a true
                    // result returns without queuing.
                    if (Singleton<Stage>.Inst.stageId == 0)
                    {
                        Singleton<MTenshaDanData>.Inst.m_BoradTime = 999;
                    }
                    else
                    {
                        if (!Singleton<MTenshaDanData>.Inst.CheckCanSave())
                        {
                            Singleton<MTenshaDanData>.Inst.m_BoradTime = 1.5f;
                        }
                        else
                        {
                            return;
                        }
                    }


                    Singleton<MTenshaDanData>.Inst.m_ListSaveDanme.Add(string.Format(Text.Get((uint)Singleton<MTenshaDanData>.Inst.TopThreeIds[iTopScoreType]), l_strAlertName));
                }
                break;
            case (byte)EProtocolCode._0x09:
                {
                    string l_strAlertName = iPacket.Get<string>();
                    byte l_AddKind = iPacket.Get<byte>();
                    byte l_itemCount = iPacket.Get<byte>();
                    ItemData l_ItemLocalData;
                    string l_byData;

                    // Both ushorts of each pair are read before any check, so skipping an item
                    // with continue keeps the stream aligned for the next item.
                    for (byte i = 0; i < l_itemCount; i++)
                    {
                        ushort itemCode = iPacket.Get<ushort>();
                        ushort addCount = iPacket.Get<ushort>();
                        if (Data.Inst.itemData.ContainsKey(itemCode))
                        {
                            Data.Inst.itemData.TryGetValue(itemCode, out l_ItemLocalData);
                        }
                        else
                        {
                            D.Log("Error: Get Itemdata Error!! Not index");
                            continue;
                        }


                        // continue inside this switch moves on to the next item. Since l_AddKind
                        // is the same for all items, an unknown kind skips every item while still
                        // reading them.
                        switch ((EGashaponKind)l_AddKind)
                        {
                            case EGashaponKind.VipBox:
                                l_byData = Text.Get(620016);
                                break;
                            case EGashaponKind.HeroBox:
                                l_byData = Text.Get(620017);
                                break;
                            case EGashaponKind.TaelBox:
                                l_byData = Text.Get(620018);
                                break;
                            default:
                                continue;
                        }
                        // While UIGashapon's m_GetMarioRunning is set, the local player's own
                        // message is held through WaitMarioStop; in every other case it is shown
                        // at once.
                        if (UIs.GetUI<UIGashapon>() != null && UIs.GetUI<UIGashapon>().m_GetMarioRunning)
                        {
                            if (l_strAlertName == Role.Inst.appearanceData.name)
                            {
                                // The count is appended to the format text before formatting, so
                                // it ends the message as " X count".
                                string m_toalString = string.Format(Text.Get(620045) + " X " + addCount, l_strAlertName, l_byData, Singleton<Mission>.Inst.InsertColorcode(l_ItemLocalData));
                                UIs.GetUI<UIGashapon>().WaitMarioStop(m_toalString);
                            }
                            else
                            {
                                UIs.AddTopSysMessage(string.Format(Text.Get(620045) + " X " + addCount, l_strAlertName, l_byData, Singleton<Mission>.Inst.InsertColorcode(l_ItemLocalData)), UIMessage.ETopMsgType.System);
                            }
                        }
                        else
                        {
                            UIs.AddTopSysMessage(string.Format(Text.Get(620045) + " X " + addCount, l_strAlertName, l_byData, Singleton<Mission>.Inst.InsertColorcode(l_ItemLocalData)), UIMessage.ETopMsgType.System);
                        }
                    }
                }
                break;
        }
    }

    public void Protocol_200_100(Packet iPacket)
    {
        // The result byte is read and nothing follows.
        byte l_Result = iPacket.Get<byte>();
    }

    public void Protocol_200_101(Packet iPacket)
    {
        byte l_NowState = iPacket.Get<byte>();
        byte l_LastState = iPacket.Get<byte>();

        // m_ServerReturnState takes the last state unless that is NoData, in which case the
        // current state is used.
        if (l_LastState == (byte)EProtocolCode.NoData)
        {
            Singleton<GuildChallengeSingleton>.Inst.m_ServerReturnState = l_NowState;
        }
        else
        {
            Singleton<GuildChallengeSingleton>.Inst.m_ServerReturnState = l_LastState;
        }

        if (UIs.Visible<UIGuildChallengeMain>())
            UIs.GetUI<UIGuildChallengeMain>().SpecailState(Singleton<GuildChallengeSingleton>.Inst.m_ServerReturnState);
    }

    public void Protocol_200_102(Packet iPacket)
    {
        // The state is reset to NoData before the challenge data is parsed.
        Singleton<GuildChallengeSingleton>.Inst.m_ServerReturnState = (byte)EProtocolCode.NoData;
        Singleton<GuildChallengeSingleton>.Inst.ReceiveGuildChallengeData(iPacket);
    }

    public void Protocol_200_104(Packet iPacket)
    {
        byte l_Result = iPacket.Get<byte>();
        byte l_EventID = iPacket.Get<byte>();
        byte l_PlayerIndex = iPacket.Get<byte>();
        // All four bytes are read before the result is checked. PurchaseCallBack runs only on
        // Success with UIGuildChallengePlayerList visible.
        byte l_GotBuff = iPacket.Get<byte>();

        switch (l_Result)
        {
            case (byte)EProtocolCode.Success:
                if (UIs.Visible<UIGuildChallengePlayerList>())
                    UIs.GetUI<UIGuildChallengePlayerList>().PurchaseCallBack(l_EventID, l_PlayerIndex, l_GotBuff);
                break;
        }
    }

    public void Protocol_200_106(Packet iPacket)
    {
        // Both bytes are read and nothing else happens.
        byte l_Result = iPacket.Get<byte>();
        byte l_PlayerCount = iPacket.Get<byte>();
    }

    public void Protocol_200_107(Packet iPacket)
    {
        byte l_Result = iPacket.Get<byte>();

        switch (l_Result)
        {
            case (byte)EProtocolCode.Success:
                {
                    // The read order is current HP, ranking, last HP, total damage. The call below
                    // passes them as ranking, current HP, total damage, last HP, so argument order
                    // differs from read order.
                    uint l_BossCurrentHP = iPacket.Get<uint>();
                    uint l_myRanking = iPacket.Get<uint>();
                    uint l_BossLastHp = iPacket.Get<uint>();
                    uint l_totalDamage = iPacket.Get<uint>();
                    Singleton<GuildChallengeSingleton>.Inst.ReceiveGuildChallengeRankData(l_myRanking, l_BossCurrentHP, l_totalDamage, l_BossLastHp);
                }
                break;
        }
    }
}
