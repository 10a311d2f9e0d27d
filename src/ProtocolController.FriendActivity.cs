/*
 * Handles server replies for friends, achievements, escort runs, leaderboards and daily stage
 * activities. Each Protocol method takes one Packet and reads its fields in a fixed order with
 * typed Get calls, so the order of reads must match the server's layout exactly. Most handlers
 * read a leading result byte, branch on it and log failures, then update shared singletons such as
 * Friends, F_TEAMData, Leaderboard, Society and Role before refreshing any window that is open.
 * Some handlers send follow-up requests: friend changes send a 17/4 request that Protocol_017_004
 * handles, and activity handlers call Send_20_060, whose reply Protocol_020_060 handles. The
 * m_ASDataAy slots are indexed by activity type minus one, and the sweep flag that
 * Protocol_020_063 sets is later cleared by Protocol_020_060.
 */
using System.Net.Sockets;
using System;

public partial class ProtocolController
{
    //--------------------------------------------------------------
    //-----------------------------Packet-01------------------------
    //--------------------------------------------------------------
    //------------------------------------------------------------------
    // 全台統一推送服編號創造角色中 選擇線上線下模式回傳
    //------------------------------------------------------------------
    public void Protocol_012_002(Packet packet)
    {
        // The leading byte picks the outcome. 0 means the server took no action, so only tutorial
        // lesson 1 is re-checked. 1 means a second byte follows with the chosen mode, and any
        // other value does nothing.
        var BackCode = packet.Get((byte)0);
        switch (BackCode)
        {
            case 0: // 沒有任何反應
                Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(1, 0, false);
                break;
            case 1: // 玩家選擇 --> 線上
                {
                    // Read only in case 1, because the mode byte follows only a result of 1; the
                    // same typed Get call moves on to the next byte.
                    var BackCode2 = packet.Get((byte)0);
                    switch ((EGameModeResult)BackCode2)
                    {
                        case EGameModeResult.ToLobby: // 線上
                            CoroutineMgr.StartCoroutineEx(Main.ToLobby());
                            break;
                        case EGameModeResult.ToGame: // 線下
                            // takeTeachFlag is set before either offline route starts, so the game
                            // scene that follows sees the tutorial request.
                            Singleton<Setting>.Inst.takeTeachFlag = true;
                            // During character creation the player is still in the Login scene, so
                            // the login transition is shown and the creation-to-game coroutine
                            // runs. From any other scene the plain ToGame coroutine runs with no
                            // arena team.
                            if (Main.state == EScene.Login)
                            {
                                Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.Login, true);
                                CoroutineMgr.StartCoroutineEx(Main.CreateRoleToGame());
                            }
                            else
                            {
                                CoroutineMgr.StartCoroutineEx(Main.ToGame(EArenaTeamIndex.Non));
                            }
                            break;
                    }
                    // Runs after the mode switch for every value of the second byte, even values
                    // that match neither case, so the skip-battle tutorial step moves on whenever
                    // a mode reply arrives.
                    Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.SkipBattleCheckBox);
                }
                break;
        }
    }
    //--------------------------------------------------------------
    //-----------------------------Packet-015-----------------------
    //--------------------------------------------------------------
    //------------------------------------------------------------------
    // 申請好友結果
    //------------------------------------------------------------------
    public void Protocol_015_002(Packet packet)
    {
        // 0 means the target is already a friend and 1 means the request was accepted; other
        // values are ignored.
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 0:
                D.Log("已經是好友");
                if (UIs.Visible<UIFriends>())
                {
                    // Acts on the request entry currently selected in Friends, and only while the
                    // friends window is shown.
                    Singleton<Friends>.Inst.m_CurApplyData.CloseApplyBtn();
                }
                break;
            case 1: // 成功
                D.Log("成功");
                if (UIs.Visible<UIFriends>())
                {
                    // m_CurApplyRoleId is read from Friends rather than from the packet, so it
                    // must already hold the requested role when this reply arrives. It is recorded
                    // only while the friends window is visible.
                    Singleton<Friends>.Inst.RecordApplyRoleID(Singleton<Friends>.Inst.m_CurApplyRoleId);
                    UIs.AddCenterMessage(Text.Get(400001), false);
                }
                // Each of the three windows is checked on its own, so if more than one is visible
                // the same success message is queued once per visible window.
                if (UIs.Visible<UIF_TEAM>()) { UIs.AddCenterMessage(Text.Get(400001), false); }

                if (UIs.Visible<UIPaging>()) { UIs.AddCenterMessage(Text.Get(400001), false); }
                break;
        }
    }

    //------------------------------------------------------------------
    // 同意邀請結果
    //------------------------------------------------------------------
    public void Protocol_015_003(Packet packet)
    {
        D.Log("[ 同意邀請結果 ]");
        // 0 is success and 1 means no such invitation. 2 and 3 mean the other side's list or the
        // player's own list is full, and each shows its own message.
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 0:
                D.Log("成功");
                UIFeats tmp = UIs.GetUI<UIFeats>();
                // When the achievement window is open, a 17/4 request fetches fresh achievement
                // data, and Protocol_017_004 handles the reply.
                if (tmp != null && tmp.isVisible) { ClientSocket.Send((byte)17, (byte)4, true, true); }
                break;
            case 1:
                D.Log("無此邀請");
                break;
            case 2:
                D.Log("對方人數已滿");
                UIs.AddCenterMessage(Text.Get(400003), false);
                break;
            case 3:
                D.Log("自己人數已滿");
                UIs.AddCenterMessage(Text.Get(400002), false);
                break;
        }
    }
    //------------------------------------------------------------------
    // 刪除好友結果
    //------------------------------------------------------------------
    public void Protocol_015_004(Packet packet)
    {
        // 0 and 1 both refresh achievements, whether the player or the friend removed the link; 2
        // only shows a message.
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 0:
                D.Log("自己刪除");
                UIFeats tmp = UIs.GetUI<UIFeats>();
                if (tmp != null && tmp.isVisible) { ClientSocket.Send((byte)17, (byte)4, true, true); }
                break;
            case 1:
                D.Log("好友刪除");
                // Reuses the tmp variable declared in case 0, because switch sections share one
                // scope; it is assigned again here before use.
                tmp = UIs.GetUI<UIFeats>();
                if (tmp != null && tmp.isVisible) { ClientSocket.Send((byte)17, (byte)4, true, true); }
                break;
            case 2:
                UIs.AddCenterMessage(Text.Get(400010), false);
                break;
        }
    }
    //------------------------------------------------------------------
    // 要求好友列表結果
    //------------------------------------------------------------------
    public void Protocol_015_005(Packet packet)
    {
        // All list parsing is done by Friends.SetFriendList, which is handed the packet at its
        // current read position.
        Singleton<Friends>.Inst.SetFriendList(packet);
    }
    //------------------------------------------------------------------
    // 要求黑名單列表結果
    //------------------------------------------------------------------
    public void Protocol_015_006(Packet packet)
    {
        D.Log("S:15_6  <要求黑名單列表結果>");
        Singleton<Friends>.Inst.SetBlackList(packet);
    }
    //------------------------------------------------------------------
    // 查詢簡易資料結果
    //------------------------------------------------------------------
    public void Protocol_015_007(Packet packet)
    {
        D.Log("S:15_7 <查詢簡易資料結果>");
        // 0 means no such player; on 1 the simple profile follows in the packet.
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 0:
                D.Log("查無此人");
                break;
            case 1:
                D.Log("成功");
                UIFriends tmp = UIs.GetUI<UIFriends>();
                FriendSaveData savedata;
                // The profile is parsed even when the friends window is closed, but it is passed
                // to SearchCallback only while the window is visible.
                FriendSaveData.AnalysePacket(packet, out savedata);
                if (tmp != null && tmp.isVisible) { tmp.SearchCallback(savedata); }
                break;
        }
    }
    //------------------------------------------------------------------
    // 要求申請好友列表結果
    //------------------------------------------------------------------
    public void Protocol_015_008(Packet packet)
    {
        Singleton<Friends>.Inst.SetApplyList(packet);
    }
    //------------------------------------------------------------------
    // 要求系統推薦好友結果( 暫時沒有 )
    //------------------------------------------------------------------
    public void Protocol_015_009(Packet packet)
    {
        Singleton<Friends>.Inst.SetRecommendList(packet);
    }
    //------------------------------------------------------------------
    // 要求點擊友情加成CD時間( 暫時沒有 )
    //------------------------------------------------------------------
    public void Protocol_015_010(Packet packet)
    {
        // C# evaluates arguments left to right, so the byte is read before the ushort.
        Singleton<Social>.Inst.SetFriendAssistCD(packet.Get((byte)0), packet.Get((ushort)0));
    }
    //------------------------------------------------------------------
    // 不同意此人好友
    //------------------------------------------------------------------
    public void Protocol_015_011(Packet packet)
    {
        D.Log("S:15_11 <不同意此人好友>");
        // Both outcomes only log; no list or window is changed here.
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 0:
                D.Log("失敗");
                break;
            case 1:
                D.Log("成功");
                break;
        }
    }
    //------------------------------------------------------------------
    // 刪除邀請
    //------------------------------------------------------------------
    public void Protocol_015_012(Packet packet)
    {
        D.Log("S:15_12 <刪除邀請>");
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 0:
                D.Log("失敗");
                break;
            case 1:
                D.Log("成功");
                break;
        }
    }
    //------------------------------------------------------------------
    // 加黑名單結果
    //------------------------------------------------------------------
    public void Protocol_015_016(Packet packet)
    {
        D.Log("S:15_16  <加黑名單結果>");
        // On success a message is shown and an open paging window relabels its blacklist button;
        // failure only logs.
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 0:
                D.Log("失敗");
                break;
            case 1:
                D.Log("成功");
                UIs.AddCenterMessage(Text.Get(440002), false);

                UIPaging p = UIs.GetUI<UIPaging>();
                if (p != null && p.isVisible) { p.UpdateBtnWord(EBtnType.Black); }
                break;
        }
    }
    //------------------------------------------------------------------
    // 解除黑名單結果
    //------------------------------------------------------------------
    public void Protocol_015_017(Packet packet)
    {
        D.Log("S:15_17  <解除黑名單結果>");
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 0:
                D.Log("失敗");
                break;
            case 1:
                D.Log("成功");
                // Removal shows no message, unlike adding, but refreshes the same button.
                UIPaging p = UIs.GetUI<UIPaging>();
                if (p != null && p.isVisible) { p.UpdateBtnWord(EBtnType.Black); }
                break;
        }
    }
    //------------------------------------------------------------------
    // 更新好友列表內容
    //------------------------------------------------------------------
    public void Protocol_015_021(Packet packet)
    {
        D.Log("S:15_21 <更新好友列表內容>");
        // The type byte comes first, then the slot index. Type 0 removes an entry, and type 1
        // inserts one with the profile following the index.
        var Type = packet.Get((byte)0);
        var Index = packet.Get((byte)0);
        switch (Type)
        {
            case 0:
                D.Log("種類 移除");
                // The friend index is passed on as received, while the apply and blacklist
                // handlers below subtract one first, so the indexes in those two messages are
                // one-based.
                Singleton<Friends>.Inst.RemoveFriend(Index);
                break;
            case 1:
                FriendSaveData tmpData;
                FriendSaveData.AnalysePacket(packet, out tmpData);
                // Arguments are evaluated left to right, so the first extra byte after the profile
                // goes to the third parameter and the second byte to the fourth; swapping the Get
                // calls would swap the values.
                Singleton<Friends>.Inst.AddFriendData(Index, tmpData, packet.Get((byte)0), packet.Get((byte)0));
                break;
        }
    }
    //------------------------------------------------------------------
    // 更新申請好友列表內容
    //------------------------------------------------------------------
    public void Protocol_015_022(Packet packet)
    {
        var Type = packet.Get((byte)0);
        var Index = packet.Get((byte)0);
        switch (Type)
        {
            case 0:
                // Converted to zero-based, so index 1 becomes slot 0. The byte cast wraps, so an
                // index of 0 becomes 255.
                Singleton<Friends>.Inst.RemoveApplyData((byte)(Index - 1));
                break;
            case 1:
                FriendSaveData tmpData;
                FriendSaveData.AnalysePacket(packet, out tmpData);
                Singleton<Friends>.Inst.AddApplyData((byte)(Index - 1), tmpData);
                break;
        }
    }
    //------------------------------------------------------------------
    // 更新黑名單列表內容
    //------------------------------------------------------------------
    public void Protocol_015_023(Packet packet)
    {
        D.Log("S:15_23 <更新黑名單列表內容>");
        var Type = packet.Get((byte)0);
        var Index = packet.Get((byte)0);
        switch (Type)
        {
            case 0:
                D.Log("刪除");
                // Same one-based to zero-based conversion as the apply list.
                Singleton<Friends>.Inst.RemoveBlackData((byte)(Index - 1));
                break;
            case 1:
                D.Log("新增");
                FriendSaveData tmpData;
                FriendSaveData.AnalysePacket(packet, out tmpData);
                Singleton<Friends>.Inst.AddBlackData((byte)(Index - 1), tmpData);
                break;
        }
    }
    //------------------------------------------------------------------
    // 送精力結果
    //------------------------------------------------------------------
    public void Protocol_015_031(Packet packet)
    {
        // 0 is success and is the only case that carries the friend's role ID; 1 to 4 are failures
        // that only log.
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 0:
                var RoleID = packet.Get(0U);
                Singleton<Friends>.Inst.ChangeSendState(RoleID, EPowerSendState.SendEnd);
                // In single-send mode each success shows its own message with a count of 1. In
                // batch mode successes are counted, and one summary message appears when the count
                // reaches m_CurSendPowerCount.
                if (Singleton<Friends>.Inst.m_CurGetSetPowerType == EGetSetPowerType.Once)
                {
                    UIs.AddCenterMessage(string.Format(Text.Get(400014), "1"));
                }
                else
                {
                    Singleton<Friends>.Inst.m_SendPowerCountFromeServer++;
                    // For example, with m_CurSendPowerCount at 3 the third successful reply shows
                    // the message with 3 and resets the counter to 0 for the next batch. Failure
                    // replies do not increment the counter.
                    if (Singleton<Friends>.Inst.m_SendPowerCountFromeServer == Singleton<Friends>.Inst.m_CurSendPowerCount)
                    {
                        UIs.AddCenterMessage(string.Format(Text.Get(400018), Singleton<Friends>.Inst.m_SendPowerCountFromeServer));
                        Singleton<Friends>.Inst.m_SendPowerCountFromeServer = 0;
                    }
                }
                break;
            case 1:
                D.Log("1:失敗,無此好友");
                break;
            case 2:
                D.Log("2:失敗,已增送過");
                break;
            case 3:
                D.Log("3:失敗,已達每日精力贈予上限");
                break;
            case 4:
                D.Log("4:失敗,該玩家在黑名單中");
                break;
        }
    }
    //------------------------------------------------------------------
    // 回收精力結果
    //------------------------------------------------------------------
    public void Protocol_015_032(Packet packet)
    {
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 0:
                var RoleID = packet.Get(0U);
                // Mirrors the send handler, but counts m_GetPowerCountFromeServer against
                // m_CurGetPowerCount.
                Singleton<Friends>.Inst.ChangeGetState(RoleID, EPowerGetState.GetEnd);
                if (Singleton<Friends>.Inst.m_CurGetSetPowerType == EGetSetPowerType.Once)
                {
                    UIs.AddCenterMessage(string.Format(Text.Get(400019), "1"));
                }
                else
                {
                    Singleton<Friends>.Inst.m_GetPowerCountFromeServer++;
                    if (Singleton<Friends>.Inst.m_GetPowerCountFromeServer == Singleton<Friends>.Inst.m_CurGetPowerCount)
                    {
                        // The single and batch paths both use text 400019 and differ only in the
                        // count filled in.
                        UIs.AddCenterMessage(string.Format(Text.Get(400019), Singleton<Friends>.Inst.m_GetPowerCountFromeServer));
                        Singleton<Friends>.Inst.m_GetPowerCountFromeServer = 0;
                    }
                }
                break;
            case 1:
                D.Log("1:失敗,無此好友");
                break;
            case 2:
                D.Log("2:失敗,尚未收到贈送");
                break;
            case 3:
                D.Log("3:失敗,已領取過");
                break;
            case 4:
                D.Log("4:失敗,已達每日精力贈予上限");
                break;
            case 5:
                D.Log("5:失敗,該玩家在黑名單中");
                break;
        }
    }
    //------------------------------------------------------------------
    // 要求玩家詳細資料(武林)回應
    //------------------------------------------------------------------
    public void Protocol_015_033(Packet packet)
    {
        D.Log("S:15_33 <要求玩家詳細資料(武林)回應> ");
        // Here 1 means success and 2 means failure, unlike the friend handlers above, where 0 or 1
        // can mark success.
        var Result = packet.Get((byte)0);
        switch (Result)
        {
            case 1:
                D.Log("成功");
                // Fields are read in the order given by the trailing numbers. The hero block
                // repeats HeroCount times and the two offline bytes come after it, so their
                // position depends on HeroCount.
                var info = new PlayerDetailInfo();
                info.RoleId = packet.Get(0U);//1
                info.Name = packet.Get(string.Empty);//2
                info.Sex = packet.Get((byte)0);//3
                info.HeadId = packet.Get((byte)0);//4
                info.HeadFrameId = packet.Get((byte)0);//5
                info.Level = packet.Get((ushort)0);//6
                info.GuildName = packet.Get(string.Empty);//7
                info.VipLv = packet.Get((byte)0); //8
                info.FightPoint = packet.Get(0U); //9
                info.HeroCount = packet.Get((byte)0);//10
                // HeroCount sizes the array, so a count of 0 gives an empty array and the loop
                // reads nothing.
                info.LeaderHero = new LeaderHeroData[info.HeroCount];
                for (var i = 0; i < info.HeroCount; i++)
                {
                    var leaderInfo = new LeaderHeroData();
                    leaderInfo.HeroLv = packet.Get((ushort)0);//11
                    leaderInfo.HeroID = packet.Get((byte)0);//12
                    leaderInfo.HeroGrade = packet.Get((byte)0);//13
                    info.LeaderHero[i] = leaderInfo;
                }
                info.OfflineMon = packet.Get((byte)0);//14
                info.OfflineDay = packet.Get((byte)0);//15
                // Hands the finished record to Friends, which decides how it is shown.
                Singleton<Friends>.Inst.GetPlayerDetailInfo(info);
                break;
            case 2:
                D.Log("失敗");
                break;
        }
    }
    //------------------------------------------------------------------
    // 回應好友或雇傭兵資料
    //------------------------------------------------------------------
    public void Protocol_015_050(Packet packet)
    {
        // Init is called before any entries are added, and friends and mercenaries are both
        // appended to the same m_PlayerData list.
        Singleton<F_TEAMData>.Inst.Init();
        var friendData = new FriendSaveData();
        var friends = packet.Get<byte>(0);
        // m_Friend stores how many leading entries of m_PlayerData are friends. For example, 2
        // friends and 3 mercenaries give five entries: indexes 0 and 1 are friends and 2 to 4 are
        // mercenaries.
        Singleton<F_TEAMData>.Inst.m_Friend = friends;
        for (byte i = 0; i < friends; i++)
        {
            FriendSaveData.AnalysePacket(packet, out friendData);
            Singleton<F_TEAMData>.Inst.m_PlayerData.Add(friendData);
            // Only friend entries carry a help-times byte, so m_FriendHelpTimes lines up with the
            // first m_Friend entries of m_PlayerData.
            Singleton<F_TEAMData>.Inst.m_FriendHelpTimes.Add(packet.Get((byte)0));
        }
        var merc = packet.Get<byte>(0);
        Singleton<F_TEAMData>.Inst.m_NotFriend = merc;
        for (byte i = 0; i < merc; i++)
        {
            // Mercenary entries have no trailing byte, so this loop reads only the profile.
            FriendSaveData.AnalysePacket(packet, out friendData);
            Singleton<F_TEAMData>.Inst.m_PlayerData.Add(friendData);
        }
    }
    //------------------------------------------------------------------
    // 測試好友
    //------------------------------------------------------------------
    public void Protocol_015_255(Packet packet)
    {
    }
    //--------------------------------------------------------------
    //-----------------------------Packet-017-----------------------
    //--------------------------------------------------------------
    //------------------------------------------------------------------
    // 領取成就
    //------------------------------------------------------------------
    public void Protocol_017_002(Packet packet)
    {
        // 1 means the reward was granted and a reward list follows. 0 and 251 to 254 are failure
        // codes that do nothing or only log, and any other value is logged as unknown.
        var result = packet.Get((byte)0);
        switch (result)
        {
            case 0: break; //十分生氣 完!!
            case 1:
                {
                    byte count = packet.Get((byte)0);
                    D.Log("獎勵資料筆數:" + count);
                    //獎勵區塊
                    for (byte i = 0; i < count; i++)
                    {
                        // The RewardData overload of Get reads one whole record. parameters[1] is
                        // shown as the amount in text 550025, next to the colored name that
                        // Mission builds.
                        RewardData rewardData = packet.Get(default(RewardData));
                        string name = Singleton<Mission>.Inst.InsertColorcode(rewardData);
                        string amount = rewardData.parameters[1].ToString();
                        D.Log(string.Format(Text.Get(550025), name, amount));
                        UIs.AddCenterMessage(string.Format(Text.Get(550025), name, amount));
                    }
                    // GetUI is used without a null check, so this reply expects the achievement
                    // window to exist.
                    UIs.GetUI<UIFeats>().SendDataAward();
                }
                break;
            case 251: D.Log("領取標記失敗!!"); break; //未知錯誤 目前不會發生
            case 252: D.Log("已領過獎勵!!"); break; //再領一次 client基本上檢查過
            case 253: D.Log("未達成領取門檻!!"); break; //很遺憾未達成
            case 254: D.Log("Server找不到對應的成就表!!"); break; //server死爆
            default: D.Log("[成就領獎]尚未設定的型態編號:" + result); break;
        }
    }

    //------------------------------------------------------------------
    // 成就換稱號
    //------------------------------------------------------------------
    public void Protocol_017_003(Packet packet)
    {
        // Only 1 changes the title; 248 to 254 are rejection codes that only log.
        var result = packet.Get((byte)0);
        switch (result)
        {
            case 0: break; //十分生氣  完!!
            case 1:
                {
                    // The achievement window is again used without a null check.
                    UIs.GetUI<UIFeats>().ChangeTitle();
                    D.Log("稱號更換成功!!");
                }
                break;
            case 248: D.Log("設定稱號失敗!!"); break; //未知錯誤 目前不會發生
            case 249: D.Log("Server 沒有該成就表!!"); break; //很生氣 Server外掛或卡bug
            case 250: D.Log("Clinet要求的成就ID <= 0"); break; //好生氣  外掛
            case 251: D.Log("Clinet要求的成就ID > 65535"); break; //好生氣  外掛
            case 253: D.Log("未領取"); break; //沒領取獎勵 client就發送要求換稱號 外掛
            case 254: D.Log("未達成"); break; //未達成條件 client就發送要求換稱號 外掛
            default: D.Log("[成就換稱號]尚未設定的型態編號:" + result); break;
        }
    }

    //------------------------------------------------------------------
    // 成就資料
    //------------------------------------------------------------------
    public void Protocol_017_004(Packet packet)
    {
        D.Log("S:17_4 成就資料");
        // A first byte of 1 means achievement data follows, and AchievementCondition parses the
        // rest of the packet.
        bool IsSucc = (packet.Get((byte)0)) == 1;
        if (IsSucc)
        {
            UIFeats fts = UIs.GetUI<UIFeats>();
            // With no achievement window there is nowhere to store the condition data, so the rest
            // of the packet is left unread.
            if (fts == null) return;
            fts.m_Condition = new AchievementCondition(packet);
            // The jump path runs only when the window is open and m_bool_JumpDay is set. Every
            // other case, including a hidden window, runs SendDataComeback.
            if (fts != null && fts.isVisible && fts.m_bool_JumpDay)
            {
                fts.JumpComeback();
            }
            else
            {
                fts.SendDataComeback();
            }
        }
        else
            D.Log("索取成就資料失敗!!");
    }
    //--------------------------------------------------------------
    //-----------------------------Packet-018-----------------------
    //--------------------------------------------------------------
    //------------------------------------------------------------------
    // 運鏢結果
    //------------------------------------------------------------------
    public void Protocol_018_001(Packet packet)
    {
        D.Log("S:18_01 <要求運鏢結果>");
        // Only 1 acts, refreshing the transport count in an open transport window. 2 to 12 are
        // known failures with no client action, and any other value logs a failure.
        var Result = packet.Get((byte)0);
        D.Log("Res = " + Result);
        switch (Result)
        {
            case 1:	// 成功
                D.Log("成功");
                UITransport ui = UIs.GetUI<UITransport>();
                if (ui != null && ui.isVisible)
                {
                    ui.UpdateTransportCount();
                }
                break;
            case 2:	// 包裹已滿
                break;
            case 3:	// 快馬加鞭時間不足
                break;
            case 4: // 請先升級或解鎖
                break;
            case 5: // 派送次數達到上限
                break;
            case 6: // 劫鏢陣營不為NonTeam
                break;
            case 7: // 護送陣營為NonTeam
                break;
            case 8: // 已有護送陣營
                break;
            case 9: // 該劫鏢玩家不存在
                break;
            case 10: // 該護送玩家不存在
                break;
            case 11: // 該玩家已卡鏢
                break;
            case 12: // 該玩家非護送
                break;
            default:
                D.Log("失敗");
                break;
        }
    }

    //------------------------------------------------------------------
    // 領取鏢金
    //------------------------------------------------------------------
    public void Protocol_018_002(Packet packet)
    {
        // 1 means the escort payment was collected, and an open transport window then reloads its
        // finished tab.
        var result = packet.Get((byte)0);
        if (result == 1)
        {
            UIs.AddCenterMessage("領取成功");
            UITransport tsp = UIs.GetUI<UITransport>();
            if (tsp != null && tsp.isVisible)
            {
                tsp.UpdateLoop(ETansporTopTab.TansportFinish);
            }
        }
        else
        {
            UIs.AddCenterMessage("領取失敗");
        }
    }
    //------------------------------------------------------------------
    // 要求排行榜資料結果
    //------------------------------------------------------------------
    public void Protocol_019_003(Packet packet)
    {
        // Both target lists are cleared before parsing, so each reply replaces earlier rank data
        // instead of adding to it.
        Singleton<Leaderboard>.Inst.Top50List.Clear();
        Singleton<Leaderboard>.Inst.RankKind = packet.Get((byte)0);
        Singleton<Leaderboard>.Inst.OldRankID = packet.Get((ushort)0);
        Singleton<Leaderboard>.Inst.RankID = packet.Get((ushort)0);
        LeaderboardSaveData tmpData;
        ServerGuildRankData tmpServerGuildRankData;
        byte tmpByte = 0;
        Singleton<Society>.Inst.m_GuildRankList.Clear();
        var datacount = packet.Get((byte)0);
        // Each entry starts with a type byte that chooses its layout. 0 is an NPC row with two
        // fields per hero, 1 is a player row with three fields per hero and uint parameters, and 2
        // is a guild row stored in Society instead of Leaderboard.
        for (var i = 0; i < datacount; i++)
        {
            tmpData = new LeaderboardSaveData();
            tmpServerGuildRankData = new ServerGuildRankData();

            tmpData.LeaderboardType = packet.Get((byte)0);
            // tmpByte keeps the type of the last entry read, and after the loop that type alone
            // chooses which window to refresh. With no entries it stays 0, so the leaderboard path
            // runs.
            tmpByte = tmpData.LeaderboardType;
            if (tmpData.LeaderboardType == 0)
            {
                // 排名標籤
                tmpData.NPCID = packet.Get((ushort)0);
                tmpData.CaptainLv = packet.Get((ushort)0);
                tmpData.CaptainSex = packet.Get((byte)0);
                tmpData.CaptainIcon = packet.Get((ushort)0);
                tmpData.PlayerHeroCount = packet.Get((byte)0);
                tmpData.LeaderHero = new LeaderHeroData[tmpData.PlayerHeroCount];
                for (var j = 0; j < tmpData.PlayerHeroCount; j++)
                {
                    // Array elements are filled in place without a new element being created
                    // first. NPC rows carry no hero grade.
                    tmpData.LeaderHero[j].HeroLv = packet.Get((ushort)0);
                    tmpData.LeaderHero[j].HeroID = packet.Get((byte)0);
                }
                // The NPC row's parameter is read as a ushort, while the player row reads
                // parameter and parameter2 as uints.
                tmpData.parameter = packet.Get((ushort)0);
                Singleton<Leaderboard>.Inst.Top50List.Add(tmpData);
            }
            else if (tmpData.LeaderboardType == 1)
            {
                tmpData.RoleId = packet.Get(0U);// 玩家,星數
                tmpData.PlayerName = packet.Get(string.Empty);
                tmpData.parameter = packet.Get(0U);
                tmpData.parameter2 = packet.Get(0U);
                tmpData.PlayerLv = packet.Get((ushort)0);
                tmpData.PlayerSex = packet.Get((byte)0);
                tmpData.PlayerIcon = packet.Get((byte)0);
                tmpData.CaptainBoxIcon = packet.Get((byte)0);
                tmpData.PlayerHeroCount = packet.Get((byte)0);
                tmpData.LeaderHero = new LeaderHeroData[tmpData.PlayerHeroCount];
                for (var j = 0; j < tmpData.PlayerHeroCount; j++)
                {
                    tmpData.LeaderHero[j].HeroLv = packet.Get((ushort)0);
                    tmpData.LeaderHero[j].HeroID = packet.Get((byte)0);
                    tmpData.LeaderHero[j].HeroGrade = packet.Get((byte)0);
                }
                Singleton<Leaderboard>.Inst.Top50List.Add(tmpData);
            }
            else if (tmpData.LeaderboardType == 2)
            {
                tmpServerGuildRankData.GuildName = packet.Get(string.Empty);
                tmpServerGuildRankData.GuildLv = packet.Get((ushort)0);
                tmpServerGuildRankData.BossName = packet.Get(string.Empty);
                tmpServerGuildRankData.MemberCount = packet.Get((ushort)0);
                tmpServerGuildRankData.ShortInfo = packet.Get(string.Empty);
                Singleton<Society>.Inst.m_GuildRankList.Add(tmpServerGuildRankData);
            }

        }
        // A last entry of type 2 means guild rankings, so only an open society window updates its
        // guild rank list. Any other last type hands off to the leaderboard.
        if (tmpByte == 2)
        {
            UISociety age = UIs.GetUI<UISociety>();
            if (age != null && age.isVisible)
            {
                age.m_GuildInfoUI.UpdateRankList();
            }
        }
        else
        {
            Singleton<Leaderboard>.Inst.LeaderBoard_OnLink();
        }
    }
    //--------------------------------------------------------------
    //-----------------------------Packet-020-----------------------
    //--------------------------------------------------------------	
    //------------------------------------------------------------------
    //	 歸零
    //------------------------------------------------------------------
    public void Protocol_020_003(Packet packet)
    {
        // Reads 50 bytes of daily activity counts in one call, then refreshes the activity red
        // dots. Protocol_020_059 indexes this array by activity type minus one.
        Singleton<Role>.Inst.activityTimes = packet.GetBytes(50, false);
        Singleton<ActivityRedDot>.Inst.UpActivityRedDot();
    }
    //------------------------------------------------------------------
    //	 20_59 <要求活動資訊結果>
    //------------------------------------------------------------------
    public void Protocol_020_059(Packet iPacket)
    {
        EActivityType type = (EActivityType)iPacket.Get((byte)0);
        byte times = iPacket.Get((byte)0);
        // Type 1 maps to slot 0, so type values must lie between 1 and the length of
        // activityTimes.
        Singleton<Role>.Inst.activityTimes[(byte)type - 1] = times;
        switch (type)
        {
            case EActivityType.AtkCity:         //攻大都
            case EActivityType.BattleWL:        //征戰武林 
                // The two stage activities use m_ASDataAy slots with the same type-minus-one
                // index, and only they carry the extra reset-count byte.
                Singleton<Role>.Inst.m_ASDataAy[(byte)type - 1].m_AlreadyCount = times;
                Singleton<Role>.Inst.m_ASDataAy[(byte)type - 1].m_ResetCount = iPacket.Get((byte)0);
                //Server那邊 26點的時候已重置 但寫法是會在結算時才重置
                //20_59的時候收到今天在做什麼，進攻大都與征戰武林得播關於關卡字串的資料必須重整，反正25點過了會跑20_60回來
                //但是判斷原本就應該確定是在關卡內，目前Client寫法不可能到那時候的代碼會需要這段
                UIStageInfo tmpUI = UIs.GetUI<UIStageInfo>();
                // While the stage info window is open, a 20/60 request is sent so that
                // Protocol_020_060 can refill this slot with full stage data.
                if (tmpUI != null && tmpUI.isVisible)
                {
                    Singleton<Role>.Inst.Send_20_060((byte)type);
                }
                break;
            default:
                // Checks only that the activity window exists, not that it is visible.
                if (UIs.GetUI<UIActivity>() != null)
                {
                    UIs.GetUI<UIActivity>().UIActivityReset();
                }
                break;
        }
        // Runs for every type after the count is stored, so the red dot reflects the new value.
        Singleton<ActivityRedDot>.Inst.UpActivityRedDot(false, type);
    }
    //------------------------------------------------------------------
    // 20_60 <要求活動資訊結果>
    //------------------------------------------------------------------
    public void Protocol_020_060(Packet iPacket)
    {
        byte Result = iPacket.Get((byte)0);
        if (Result == 1)
        {
            // The activity type picks the layout of the rest of the packet; types with no case
            // here read nothing more.
            byte tmpType = iPacket.Get((byte)0);
            switch ((EActivityType)tmpType)
            {
                case EActivityType.AtkCity:
                case EActivityType.BattleWL:
                    // Same type-minus-one slot as in Protocol_020_059, and the same number is also
                    // cast to EStageInfoType for the slot's m_Type.
                    byte tmpIndex = (byte)(tmpType - 1);

                    Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_Type = (EStageInfoType)tmpType;
                    Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_AlreadyCount = iPacket.Get((byte)0);
                    Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_ResetCount = iPacket.Get((byte)0);
                    Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_Level_History = iPacket.Get((byte)0);
                    Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_Level_Cur = iPacket.Get((byte)0);
                    byte endYear = iPacket.Get((byte)0);
                    byte endMonth = iPacket.Get((byte)0);
                    byte endDay = iPacket.Get((byte)0);
                    byte endHour = iPacket.Get((byte)0);
                    byte endMin = iPacket.Get((byte)0);
                    byte endSec = iPacket.Get((byte)0);

                    // Six zero bytes mean there is no end time, so the remaining seconds are
                    // zeroed and the end time is set to the default DateTime. Otherwise only
                    // m_EndTime changes, and m_RemainSec keeps its earlier value.
                    if (endYear == 0 && endMonth == 0 && endDay == 0 && endHour == 0 && endMin == 0 && endSec == 0)
                    {
                        Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_RemainSec = 0;
                        Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_EndTime = new DateTime();
                    }
                    else
                    {
                        // The year byte is an offset added to 2000. The six parts must form a
                        // valid calendar time, because the DateTime constructor throws on
                        // out-of-range values.
                        Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_EndTime = new DateTime(2000 + endYear, endMonth, endDay, endHour, endMin, endSec);
                    }


                    UIStageInfo tmpUI = UIs.GetUI<UIStageInfo>();

                    if (tmpUI != null && tmpUI.isVisible)
                    {
                        if (tmpUI.GetOpenType() == EStageInfoType.Activity_BattleWL
                            || tmpUI.GetOpenType() == EStageInfoType.Activity_AtkCity)
                        {
                            // m_IsQuick is set by the sweep reply in Protocol_020_063. When the
                            // current and best levels match, the sweep is treated as done: the
                            // flag is cleared and QuickFinish runs. A sweeping slot whose levels
                            // still differ gets no refresh.
                            if (Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_IsQuick && Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_Level_Cur == Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_Level_History)
                            {
                                Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_IsQuick = false;
                                tmpUI.QuickFinish();
                            }
                            else if (!Singleton<Role>.Inst.m_ASDataAy[tmpIndex].m_IsQuick)
                            {
                                // A normal, non-sweep update redraws the stage puzzle, disables
                                // the action button and refreshes the window.
                                tmpUI.ChangeASPuzzle();
                                tmpUI.SetASBtn(false);
                                tmpUI.RefreshUI();
                            }
                        }
                    }

                    break;
                case EActivityType.Steel:
                    // The steel game's play count, high score and reset count are stored in
                    // Twenty, and an open window shows the new high score.
                    Singleton<Twenty>.Inst.m_PlayCount = iPacket.Get((byte)0);
                    Singleton<Twenty>.Inst.m_TodayHighScore = iPacket.Get(0U);
                    Singleton<Twenty>.Inst.m_ResetCount = iPacket.Get((byte)0);

                    UISteel tmpuSteel = UIs.GetUI<UISteel>();

                    if (tmpuSteel != null && tmpuSteel.isVisible)
                    {
                        tmpuSteel.m_LabTodayHightScore.text = Singleton<Twenty>.Inst.m_TodayHighScore.ToString();
                    }
                    break;

                case EActivityType.HeroEatHamburger:
                    UIEyeSight tmp = UIs.GetUI<UIEyeSight>();
                    // The three fields are read only when the window exists. Only the history
                    // score is kept; the other two stay in local variables.
                    if (tmp)
                    {
                        byte remainCount = iPacket.Get<byte>(0);
                        tmp.m_HistoryScore = iPacket.Get<uint>(0);
                        byte RemainTime = iPacket.Get<byte>(0);
                    }
                    break;

                default:
                    break;
            }
        }
        else
        { // 失敗					
            D.Log("20_60 <要求活動資訊結果> 失敗 Result = " + Result);
        }
    }
    //------------------------------------------------------------------
    // 20_61 <要求進入進攻大都關卡結果>
    //------------------------------------------------------------------
    public void Protocol_020_061(Packet iPacket)
    {
        byte Result = iPacket.Get((byte)0);
        if (Result == 1)
        {

            // Both ushorts are read left to right before SetRandomIndex runs, so damage
            // calculation gets the server's values before the stage starts.
            DamageCalculate.SetRandomIndex(iPacket.Get((ushort)0), iPacket.Get((ushort)0));

            UIStageInfo tmpUI = UIs.GetUI<UIStageInfo>();
            if (tmpUI != null && tmpUI.isVisible)
            {
                // Friend data is read from the rest of the packet only when the window reports a
                // friend helper, and it must be read before GoAStage starts the stage.
                if (tmpUI.IsHelpFriend())
                {
                    BattleManager.SetFriendData(iPacket);
                }
                tmpUI.GoAStage();
            }

        }
        else
        { // 失敗
            // On failure, a 20/60 request for type 1 refreshes slot 0 under the type-minus-one
            // rule; Protocol_020_066 does the same with type 2.
            Singleton<Role>.Inst.Send_20_060(1);
            D.Log("20_61 <要求進入進攻大都關卡結果> 失敗 Result = " + Result);
        }
    }
    //------------------------------------------------------------------
    // 20_62 <要求結算進攻大都關卡結果>
    //------------------------------------------------------------------ 
    public void Protocol_020_062(Packet iPacket)
    {
        byte Result = iPacket.Get((byte)0);
        if (Result == 1)
        {
            // A tmpCheck of 1 means a reward list follows the two level bytes; slot 0's levels are
            // updated either way.
            byte tmpCheck = iPacket.Get((byte)0);
            Singleton<Role>.Inst.m_ASDataAy[0].m_Level_History = iPacket.Get((byte)0);
            Singleton<Role>.Inst.m_ASDataAy[0].m_Level_Cur = iPacket.Get((byte)0);

            if (tmpCheck == 1)
            {
                byte rewardCount = iPacket.Get((byte)0);
                RewardData[] tmpRewardData = new RewardData[rewardCount];
                for (int i = 0; i < rewardCount; ++i)
                {
                    // Arguments are read left to right: the reward kind byte, then two uints.
                    tmpRewardData[i] = new RewardData((EReward)iPacket.Get((byte)0),
                                                      iPacket.Get(0U), iPacket.Get(0U));
                }
                // Both branches play the same stage-end show for the city attack activity, and
                // only this branch passes rewards.
                Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, EStageInfoType.Activity_AtkCity, tmpRewardData);
            }
            else
            {
                Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, EStageInfoType.Activity_AtkCity);
            }
        }
        else
        { // 失敗
            D.Log("20_62 <要求結算進攻大都關卡結果> 失敗 Result = " + Result);
        }
    }
    //------------------------------------------------------------------
    // 20_63 <要求掃蕩進攻大都關卡結果>
    //------------------------------------------------------------------ 
    public void Protocol_020_063(Packet iPacket)
    {
        byte Result = iPacket.Get((byte)0);
        if (Result == 1)
        {
            byte endYear = iPacket.Get((byte)0);
            byte endMonth = iPacket.Get((byte)0);
            byte endDay = iPacket.Get((byte)0);
            byte endHour = iPacket.Get((byte)0);
            byte endMin = iPacket.Get((byte)0);
            byte endSec = iPacket.Get((byte)0);
            // The sweep reply stores the end time in slot 0 and sets m_IsQuick, so a later 20/60
            // reply can finish the sweep.
            Singleton<Role>.Inst.m_ASDataAy[0].m_EndTime = new DateTime(2000 + endYear, endMonth, endDay, endHour, endMin, endSec);
            Singleton<Role>.Inst.m_ASDataAy[0].m_IsQuick = true;

            UIStageInfo tmpUI = UIs.GetUI<UIStageInfo>();
            if (tmpUI != null && tmpUI.isVisible)
            {
                // The open window recomputes its remaining time, redraws the puzzle and disables
                // its button.
                tmpUI.SetRemainSec();
                tmpUI.ChangeASPuzzle();
                tmpUI.SetASBtn(false);
            }

        }
        else
        { // 失敗
            D.Log("20_63 <要求掃蕩進攻大都關卡結果> 失敗 Result = " + Result);
        }
    }
    //------------------------------------------------------------------
    // 20_64 <要求重置進攻大都關卡結果>
    //------------------------------------------------------------------   
    public void Protocol_020_064(Packet iPacket)
    {
        byte Result = iPacket.Get((byte)0);
        switch (Result)
        {
            case 1:
                UIs.AddCenterMessage(Text.Get(550029), false);
                // On success only the current level is updated before the window resets its stage
                // display; GetUI is used without a null check.
                Singleton<Role>.Inst.m_ASDataAy[0].m_Level_Cur = iPacket.Get((byte)0);
                UIs.GetUI<UIStageInfo>().ResetASStage();
                break;
            default:
                D.Log("20_64 <要求重置進攻大都關卡結果> 失敗 Result = " + Result);
                break;
        }
    }
    //------------------------------------------------------------------
    // 20_66 <要求進入征戰武林關卡結果>
    //------------------------------------------------------------------
    public void Protocol_020_066(Packet iPacket)
    {
        // Unlike Protocol_020_061, success here reads no random seed or friend data before
        // entering the stage.
        byte Result = iPacket.Get((byte)0);
        if (Result == 1)
        {
            UIStageInfo tmpUI = UIs.GetUI<UIStageInfo>();
            if (tmpUI != null && tmpUI.isVisible)
            {
                tmpUI.GoAStage();
            }
        }
        else
        {
            D.Log("20_66 <要求進入征戰武林關卡結果> 失敗 Result = " + Result);
            // On failure, a 20/60 request for type 2 refreshes slot 1 under the same
            // type-minus-one rule.
            Singleton<Role>.Inst.Send_20_060(2);
        }
    }

}
