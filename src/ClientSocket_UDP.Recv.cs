/*
 * Decodes server replies for the ProtocolController class. Each Protocol_0XX_0YY method takes a
 * Packet, pulls its fields with successive Get calls, then updates shared client state or opens,
 * closes and refreshes UI windows. Most handlers read a leading result byte and read further
 * fields only on the success branch, so the order of reads in each branch must match the packet
 * layout. State lives in singletons: Singleton<Role> holds a stage record at m_ASDataAy[1] and a
 * flag array, Singleton<Society> holds guild data and guild-activity objects, and UIs looks up
 * windows. Several guild handlers pass the rest of the packet straight to a Society method, and a
 * few send follow-up requests through ClientSocket.Send, so one reply can start the next exchange.
 */
#define DEBUG_LEVEL_ERROR

using System;

public partial class ProtocolController
{
  public void Protocol_020_067(Packet iPacket)
  {
    // Result byte: any value other than 1 ends the handler after the log line, so none of the
    // later fields are read.
    byte index1 = iPacket.Get<byte>((byte) 0);
    if ((int) index1 != 1)
    {
      D.Log("20_67 <要求結算征戰武林關卡結果> 失敗 Result = " + (object) index1, new object[0]);
    }
    else
    {
      // This flag is read before the two level bytes and decides below whether a reward list
      // follows them.
      byte num = iPacket.Get<byte>((byte) 0);
      // Both levels go into slot 1 of m_ASDataAy, the same record the sweep and reset replies
      // below update.
      Singleton<Role>.Inst.m_ASDataAy[1].m_Level_History = iPacket.Get<byte>((byte) 0);
      Singleton<Role>.Inst.m_ASDataAy[1].m_Level_Cur = iPacket.Get<byte>((byte) 0);
      if ((int) num == 1)
      {
        // Reward list layout: a count byte, then per entry one byte cast to EReward and two uints.
        // A count of 0 yields an empty array, which is still passed to the stage-end show.
        byte index2 = iPacket.Get<byte>((byte) 0);
        RewardData[] group = new RewardData[(int) index2];
        for (int index3 = 0; index3 < (int) index2; ++index3)
          group[index3] = new RewardData((EReward) iPacket.Get<byte>((byte) 0), iPacket.Get<uint>(0U), iPacket.Get<uint>(0U));
        // With rewards the show gets two arguments, the stage type and the array; the else branch
        // passes the stage type alone.
        Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, new object[2]{ (object) EStageInfoType.Activity_BattleWL, (object) group });
      }
      else
        Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, new object[1]
        {
          (object) EStageInfoType.Activity_BattleWL
        });
    }
  }

  public void Protocol_020_068(Packet iPacket)
  {
    // Only result 1 carries the six time bytes; other values stop after logging.
    byte index = iPacket.Get<byte>((byte) 0);
    if ((int) index != 1)
    {
      D.Log("20_68 <要求掃蕩征戰武林關卡結果> 失敗 Result = " + (object) index, new object[0]);
    }
    else
    {
      // The year byte is an offset added to 2000. DateTime's constructor throws
      // ArgumentOutOfRangeException when the month, day or time bytes are out of range, for
      // example a month of 0.
      byte year = iPacket.Get<byte>((byte) 0);
      byte mon = iPacket.Get<byte>((byte) 0);
      byte day = iPacket.Get<byte>((byte) 0);
      byte hour = iPacket.Get<byte>((byte) 0);
      byte minute = iPacket.Get<byte>((byte) 0);
      byte second = iPacket.Get<byte>((byte) 0);
      Singleton<Role>.Inst.m_ASDataAy[1].m_EndTime = new DateTime(2000 + (int) year, (int) mon, (int) day, (int) hour, (int) minute, (int) second);
      // m_IsQuick is set to true in the same record as the end time, before any window is touched.
      Singleton<Role>.Inst.m_ASDataAy[1].m_IsQuick = true;
      UIStageInfo ui = UIs.GetUI<UIStageInfo>();
      // The stored record changes even when the window is closed; the refresh below runs only when
      // UIStageInfo exists and is visible.
      if (!((UnityEngine.Object) ui != (UnityEngine.Object) null) || !ui.isVisible)
        return;
      // The window updates in this order: remaining seconds, then the puzzle view, then the button
      // set to false.
      ui.SetRemainSec();
      ui.ChangeASPuzzle();
      ui.SetASBtn(false);
    }
  }

  public void Protocol_020_069(Packet iPacket)
  {
    byte index = iPacket.Get<byte>((byte) 0);
    if ((int) index != 1)
    {
      D.Log("20_69 <要求重置征戰武林關卡結果> 失敗 Result = " + (object) index, new object[0]);
    }
    else
    {
      // The center message is shown first, then the new current level is stored and the stage
      // window is reset after it.
      UIs.AddCenterMessage(Text.Get(550029U), false);
      // Only m_Level_Cur is replaced; m_Level_History and m_EndTime in the same record keep their
      // values.
      Singleton<Role>.Inst.m_ASDataAy[1].m_Level_Cur = iPacket.Get<byte>((byte) 0);
      UIs.GetUI<UIStageInfo>().ResetASStage();
    }
  }

  public void Protocol_020_071(Packet packet)
  {
    byte index = packet.Get<byte>((byte) 0);
    D.Log("S:20_71 <大俠好眼力回應> Kind = " + (object) index, new object[0]);
    switch (index)
    {
      // Kind 1 closes the main interface and chat windows and opens UIEyeSight; every other kind
      // only reaches the log line.
      case 1:
        D.Log("成功", new object[0]);
        UIs.CloseUI<UIMain_interface>(new object[0]);
        UIs.CloseUI<UIChat>(new object[0]);
        UIs.OpenUI<UIEyeSight>(new object[0]);
        break;
      default:
        D.Log("失敗", new object[0]);
        break;
    }
  }

  public void Protocol_020_072(Packet iPacket)
  {
    byte num1 = iPacket.Get<byte>((byte) 0);
    D.Log("S:20_72 <大俠好眼力遊戲結束回應> " + (object) num1, new object[0]);
    // Result 0 logs, 2 does nothing and 1 reads rewards plus ranking fields; any other value
    // matches no case and nothing more is read.
    switch (num1)
    {
      case 0:
        D.Log("失敗", new object[0]);
        break;
      case 1:
        // Same reward layout as in Protocol_020_067: a count byte, then a kind byte and two uints
        // per entry.
        byte index1 = iPacket.Get<byte>((byte) 0);
        RewardData[] data = new RewardData[(int) index1];
        for (int index2 = 0; index2 < (int) index1; ++index2)
          data[index2] = new RewardData((EReward) iPacket.Get<byte>((byte) 0), iPacket.Get<uint>(0U), iPacket.Get<uint>(0U));
        string str = string.Empty;
        uint num2 = 0;
        // When this flag is 1, two uints and a string follow; num2 takes the second uint and str
        // takes the string, and both keep 0 and empty otherwise.
        byte num3 = iPacket.Get<byte>((byte) 0);
        if ((int) num3 == 1)
        {
          uint num4 = iPacket.Get<uint>(0U);
          num2 = iPacket.Get<uint>(0U);
          str = iPacket.Get<string>(string.Empty);
        }
        // Current and best scores are read from the open UIEyeSight and turned into strings, and
        // its ShowReward method becomes the reward callback, so UIEyeSight has to exist when this
        // reply arrives.
        UIs.OpenUI<UIScores_Activities>(new object[6]{ (object) EActivityType.HeroEatHamburger, (object) UIs.GetUI<UIEyeSight>().m_Score.ToString(), (object) UIs.GetUI<UIEyeSight>().m_HistoryScore.ToString(), (object) new UIScores_Activities.GetRewardCallBack(UIs.GetUI<UIEyeSight>().ShowReward), (object) str, (object) num2 });
        // The reward array is handed to UIEyeSight only after the scores window has been opened.
        UIs.GetUI<UIEyeSight>().GetRewardData(data);
        break;
      case 2:
        break;
    }
  }

  public void Protocol_020_100(Packet packet)
  {
  }

  public void Protocol_021_000(Packet packet)
  {
    D.Log("S:21_0 <回報幫會資訊結果> 結果(1)", new object[0]);
    UISociety ui = UIs.GetUI<UISociety>();
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      case 0:
        break;
      // Only result 1 has follow-up work: the apply list is requested, UISociety is reopened with
      // the stored guild type and origin when m_IsOpenUI is set, and the packet goes on to
      // SetPlayerGuildInfo.
      case 1:
        D.Log("成功 - 有幫會", new object[0]);
        Singleton<Society>.Inst.SendApplyList();
        if (Singleton<Society>.Inst.m_IsOpenUI)
          UIs.OpenUI<UISociety>(new object[2]{ (object) Singleton<Society>.Inst.m_SelectGuildType, (object) Singleton<Society>.Inst.m_CurFromUI });
        // SetPlayerGuildInfo receives the packet after the result byte has already been consumed
        // here.
        Singleton<Society>.Inst.SetPlayerGuildInfo(packet);
        break;
      case 2:
        break;
    }
  }

  public void Protocol_021_001(Packet packet)
  {
    D.Log("S:21_1 <回報創建幫會> + 結果(1)", new object[0]);
    byte a = packet.Get<byte>((byte) 0);
    D.Log((object) a, new object[0]);
    // Codes 0 to 9 are handled; only codes 1, 5, 7, 8 and 9 show a center message, the rest are
    // only logged.
    switch (a)
    {
      case 0:
        D.Log("失敗", new object[0]);
        break;
      case 1:
        D.Log("創建幫會成功", new object[0]);
        UISociety ui = UIs.GetUI<UISociety>();
        // The guild-list input is cleared before UISociety closes, and both happen only when the
        // window exists and is visible.
        if ((UnityEngine.Object) ui != (UnityEngine.Object) null && ui.isVisible)
        {
          D.Log("2 - 關閉UI", new object[0]);
          ui.m_GuildListUI.ClearInput();
          UIs.CloseUI<UISociety>(new object[0]);
        }
        // After a successful creation, guild info is requested again with Info and Main and then
        // the success text is shown.
        Singleton<Society>.Inst.SendGetGuildInfo(EGuildChildUIType.Info, EWhereToGuild.Main);
        UIs.AddCenterMessage(Text.Get(510017U), false);
        break;
      case 2:
        D.Log("已有幫會", new object[0]);
        break;
      case 3:
        D.Log("創建人等級不符", new object[0]);
        break;
      case 4:
        D.Log("金錢不足", new object[0]);
        break;
      case 5:
        UIs.AddCenterMessage(Text.Get(510008U), false);
        D.Log("名字重複", new object[0]);
        break;
      case 6:
        D.Log("有申請加入幫會", new object[0]);
        break;
      case 7:
        UIs.AddCenterMessage(Text.Get(510040U), false);
        D.Log("退出幫會一小時內無法創健", new object[0]);
        break;
      case 8:
        UIs.AddCenterMessage(Text.Get(50970U), false);
        D.Log("檢查名字不", new object[0]);
        break;
      case 9:
        D.Log("9幫會數量到達上限", new object[0]);
        UIs.AddCenterMessage(Text.Get(510009U), false);
        break;
    }
  }

  public void Protocol_021_002(Packet packet)
  {
    D.Log("S:21_2 <回報加入幫會> ", new object[0]);
    byte a = packet.Get<byte>((byte) 0);
    D.Log((object) a, new object[0]);
    switch (a)
    {
      case 0:
        D.Log("失敗", new object[0]);
        // A failed join sends a new request for the server guild list, so the list is rebuilt from
        // the server.
        Singleton<Society>.Inst.SendGetServerGuildList();
        break;
      case 1:
        D.Log("成功", new object[0]);
        UIs.AddCenterMessage(Text.Get(510001U), false);
        break;
      case 2:
        D.Log("已有幫會", new object[0]);
        UIs.AddCenterMessage(Text.Get(510183U), false);
        break;
      case 3:
        D.Log("已送出邀請", new object[0]);
        UIs.AddCenterMessage("已送出邀請", false);
        break;
      case 4:
        D.Log("一小時內無法送出邀請", new object[0]);
        UIs.AddCenterMessage(Text.Get(510024U), false);
        break;
      case 5:
        D.Log("已申請五個", new object[0]);
        break;
    }
  }

  public void Protocol_021_003(Packet packet)
  {
    D.Log("S:21_3 <回報此人入會結果>", new object[0]);
    byte num = packet.Get<byte>((byte) 0);
    D.Log("結果 = " + (object) num, new object[0]);
    switch (num)
    {
      case 0:
        D.Log("失敗", new object[0]);
        UIs.AddCenterMessage("測試:入會失敗", false);
        break;
      case 1:
        // Codes 1 and 2 each show their own text and both request the apply list again so it is
        // rebuilt from the server.
        UIs.AddCenterMessage(Text.Get(510004U), false);
        Singleton<Society>.Inst.SendApplyList();
        break;
      case 2:
        UIs.AddCenterMessage(Text.Get(510005U), false);
        Singleton<Society>.Inst.SendApplyList();
        break;
      case 3:
        break;
      case 4:
        D.Log("無邀請記錄", new object[0]);
        break;
    }
  }

  public void Protocol_021_004(Packet packet)
  {
    D.Log("S:21_4 <回報此人拒絕入會結果>", new object[0]);
    byte a = packet.Get<byte>((byte) 0);
    D.Log((object) a, new object[0]);
    // Here 1 only logs success; any other value requests the apply list again and shows a message.
    if ((int) a == 1)
    {
      D.Log("成功", new object[0]);
    }
    else
    {
      D.Log("失敗", new object[0]);
      Singleton<Society>.Inst.SendApplyList();
      UIs.AddCenterMessage(Text.Get(52202U), false);
    }
  }

  public void Protocol_021_005(Packet packet)
  {
    byte num = packet.Get<byte>((byte) 0);
    // Code 0 is only logged and 1 does nothing; 2 and 3 each show a center message, code 3 using
    // the same text id as result 8 of Protocol_021_001.
    switch (num)
    {
      case 0:
        D.Log((object) num, new object[0]);
        break;
      case 1:
        break;
      case 2:
        UIs.AddCenterMessage(Text.Get(50128U), false);
        break;
      case 3:
        UIs.AddCenterMessage(Text.Get(50970U), false);
        break;
    }
  }

  public void Protocol_021_006(Packet packet)
  {
    D.Log("S:21_6 <回報編輯公告結果>", new object[0]);
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      case 0:
        D.Log("失敗", new object[0]);
        break;
      case 1:
        D.Log("成功", new object[0]);
        break;
    }
  }

  public void Protocol_021_007(Packet packet)
  {
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      case 0:
        D.Log((object) num, new object[0]);
        break;
      case 1:
        break;
    }
  }

  public void Protocol_021_008(Packet packet)
  {
    D.Log("S:21_8 <回報逐出幫會>", new object[0]);
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      case 0:
        D.Log("失敗", new object[0]);
        break;
      case 1:
        D.Log("成功", new object[0]);
        UIs.AddCenterMessage(Text.Get(510033U), false);
        break;
    }
  }

  public void Protocol_021_009(Packet packet)
  {
    D.Log("S:21_9 <回報退出幫會>", new object[0]);
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      case 0:
        D.Log("失敗", new object[0]);
        break;
      case 1:
        D.Log("成功", new object[0]);
        // Leaving replaces the player's guild data with a fresh PlayerGuildInfo before UISociety
        // is closed.
        Singleton<Society>.Inst.m_PlayerGuildData = new PlayerGuildInfo();
        UIs.CloseUI<UISociety>(new object[0]);
        // GetUI is asked again after CloseUI; if it still returns an object, OnClick_Return is
        // called on it.
        UISociety ui = UIs.GetUI<UISociety>();
        if (!((UnityEngine.Object) ui != (UnityEngine.Object) null))
          break;
        ui.OnClick_Return();
        break;
      case 2:
        UIs.AddCenterMessage(Text.Get(510039U), false);
        break;
    }
  }

  public void Protocol_021_010(Packet packet)
  {
    D.Log("S:21_10 <回報查詢幫會結果>", new object[0]);
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      case 0:
        D.Log("失敗", new object[0]);
        break;
      case 1:
        D.Log("成功", new object[0]);
        ServerGuildData serverGuildData = new ServerGuildData();
        serverGuildData.GuildID = packet.Get<uint>(0U);
        serverGuildData.GuildName = packet.Get<string>(string.Empty);
        serverGuildData.GuildLv = packet.Get<ushort>((ushort) 0);
        serverGuildData.BossName = packet.Get<string>(string.Empty);
        serverGuildData.MemberNum = packet.Get<byte>((byte) 0);
        serverGuildData.Prestige = packet.Get<uint>(0U);
        serverGuildData.Year = packet.Get<byte>((byte) 0);
        serverGuildData.Mon = packet.Get<byte>((byte) 0);
        serverGuildData.Day = packet.Get<byte>((byte) 0);
        serverGuildData.Hour = packet.Get<byte>((byte) 0);
        serverGuildData.Min = packet.Get<byte>((byte) 0);
        serverGuildData.Sec = packet.Get<byte>((byte) 0);
        serverGuildData.ShortInfo = packet.Get<string>(string.Empty);
        break;
    }
  }

  public void Protocol_021_011(Packet packet)
  {
    D.Log("21_11 <回報更動結果>", new object[0]);
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      case 0:
        D.Log("失敗", new object[0]);
        break;
      case 1:
        D.Log("成功", new object[0]);
        // The reply carries only the result, so the message is chosen from m_CurChangeKind held on
        // the Society singleton; values 1 to 3 each have a text, and any other value shows
        // nothing.
        switch (Singleton<Society>.Inst.m_CurChangeKind)
        {
          case 1:
            D.Log("讓位成功", new object[0]);
            UIs.AddCenterMessage(Text.Get(510032U), false);
            break;
          case 2:
            D.Log("任命成功", new object[0]);
            UIs.AddCenterMessage(Text.Get(510031U), false);
            break;
          case 3:
            D.Log("降階成功", new object[0]);
            UIs.AddCenterMessage(Text.Get(510034U), false);
            break;
        }
        break;
      case 2:
        D.Log("副幫主數已達上限", new object[0]);
        break;
    }
  }

  public void Protocol_021_013(Packet packet)
  {
    byte num1 = packet.Get<byte>((byte) 0);
    switch (num1)
    {
      case 0:
        break;
      case 1:
        byte num2 = packet.Get<byte>((byte) 0);
        // On result 1 UISociety is closed and guild info is requested again with Info and Main,
        // the same request made after creating a guild.
        UIs.CloseUI<UISociety>(new object[0]);
        Singleton<Society>.Inst.SendGetGuildInfo(EGuildChildUIType.Info, EWhereToGuild.Main);
        break;
    }
  }

  public void Protocol_021_014(Packet packet)
  {
    // No result byte is read: receiving this packet alone clears the player's guild data, returns
    // out of a visible UISociety and shows a message.
    Singleton<Society>.Inst.m_PlayerGuildData = new PlayerGuildInfo();
    UISociety ui = UIs.GetUI<UISociety>();
    if ((UnityEngine.Object) ui != (UnityEngine.Object) null && ui.isVisible)
      ui.OnClick_Return();
    UIs.AddCenterMessage(Text.Get(510019U), false);
  }

  public void Protocol_021_021(Packet packet)
  {
    // These handlers read nothing themselves and pass the whole packet to a Society method, so all
    // field parsing for them happens inside Society.
    Singleton<Society>.Inst.SetServerGuildList(packet);
  }

  public void Protocol_021_022(Packet packet)
  {
    Singleton<Society>.Inst.SetGuildApplyList(packet);
  }

  public void Protocol_021_030(Packet packet)
  {
    Singleton<Society>.Inst.UpdateApplyList(packet);
  }

  public void Protocol_021_031(Packet packet)
  {
    Singleton<Society>.Inst.UpdateServerGuildList(packet);
  }

  public void Protocol_021_032(Packet packet)
  {
    Singleton<Society>.Inst.UpdatePlayerGuildInfo(packet);
  }

  public void Protocol_021_033(Packet packet)
  {
    D.Log("S:21_33 <幫會留言結果>", new object[0]);
    byte num = packet.Get<byte>((byte) 0);
    if ((int) num == 1)
    {
      D.Log("成功", new object[0]);
      // Only on result 1 is the packet passed on, positioned after the result byte.
      Singleton<Society>.Inst.ReciveSendMessaggeSucess(packet);
    }
    else
      D.Log("失敗", new object[0]);
  }

  public void Protocol_021_034(Packet packet)
  {
    Singleton<Society>.Inst.SetMessageBoard(packet);
  }

  public void Protocol_021_035(Packet packet)
  {
    D.Log("S:21_35 <回應幫會建築>", new object[0]);
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      // Only code 1 carries data: a kind byte, a level byte and a uint experience, read in that
      // order into ServerBuildData; codes 2 to 7 are only logged.
      case 1:
        D.Log("成功", new object[0]);
        ServerBuildData serverBuildData = new ServerBuildData();
        serverBuildData.m_KindNum = packet.Get<byte>((byte) 0);
        serverBuildData.m_Level = packet.Get<byte>((byte) 0);
        serverBuildData.m_Exp = packet.Get<uint>(0U);
        Singleton<Society>.Inst.UpdateDataFromServer(serverBuildData);
        break;
      case 2:
        D.Log("失敗 - 無幫會", new object[0]);
        break;
      case 3:
        D.Log("失敗 - 無建築", new object[0]);
        break;
      case 4:
        D.Log("失敗 - 建築已滿等", new object[0]);
        break;
      case 5:
        D.Log("失敗 - 幫會等級不足", new object[0]);
        break;
      case 6:
        D.Log("失敗 - 已達今日建築上限", new object[0]);
        break;
      case 7:
        D.Log("失敗 - 給獎失敗(?)蛤", new object[0]);
        break;
    }
  }

  public void Protocol_021_041(Packet packet)
  {
    packet.Get<uint>(0U);
    packet.Get<string>(string.Empty);
    packet.Get<uint>(0U);
    packet.Get<string>(string.Empty);
  }

  public void Protocol_021_042(Packet packet)
  {
    packet.Get<string>(string.Empty);
    packet.Get<byte>((byte) 0);
  }

  public void Protocol_021_051(Packet packet)
  {
  }

  public void Protocol_021_052(Packet packet)
  {
    // This kind byte picks the sub-operation: kinds 1 and 2 each check a further result byte, and
    // kind 3 carries one byte for Init.
    byte index = packet.Get<byte>((byte) 0);
    switch (index)
    {
      case 1:
        byte num1 = packet.Get<byte>((byte) 0);
        if ((int) num1 == 1)
        {
          // On success bit 2801 of the role flag array is set and a guild chat line is formatted
          // with the player's name before the request below is built.
          Function.SetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2801, true);
          Singleton<Chat>.Inst.Chat_GuildMsg(string.Format(Text.Get(514037U), (object) Singleton<Role>.Inst.appearanceData.name));
          // The follow-up 21/52 request carries a single byte 3, the same kind value that case 3
          // of this handler reads; the red point is cleared before it is sent.
          Packet temp = Packet.GetTemp();
          temp.Add((object) (byte) 3);
          Singleton<RedDotMessage>.Inst.SetActivityRedPoint(EActivityType.GatherGroundOfPeople, false);
          ClientSocket.Send((byte) 21, (byte) 52, temp, false, true);
          break;
        }
        break;
      case 2:
        byte num2 = packet.Get<byte>((byte) 0);
        if ((int) num2 == 1)
        {
          Function.SetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2802, true);
          // num3 starts at 1, outside the 30 to 33 range scanned below, so it stays out of range
          // when no entry matches and the guard after the loop stops the handler.
          int num3 = 1;
          // The activity panel is refreshed before the reward check, so it updates even when the
          // guard below stops the handler.
          UIs.GetUI<UIGuildActivity>().m_ClassGatherGroundOfPeople.UpdateUI();
          // Entries 30 to 33 each give a minimum in condition[0] and a maximum in condition[1];
          // the last entry whose range contains m_SingMenCount wins. Example: ranges 1-4, 5-9,
          // 10-19, 20-99 with a count of 12 leave num3 at 32.
          for (int index1 = 30; index1 < 34; ++index1)
          {
            if (Singleton<Data>.Inst.guildActivityRewardData[index1].condition[0] <= Singleton<Society>.Inst.m_GatherGroundOfPeople.m_SingMenCount && Singleton<Data>.Inst.guildActivityRewardData[index1].condition[1] >= Singleton<Society>.Inst.m_GatherGroundOfPeople.m_SingMenCount)
              num3 = index1;
          }
          if (num3 < 30 || num3 > 33)
          {
            D.Log("錯誤,或者沒達成條件", new object[0]);
            break;
          }
          // Only reward entries whose parameters[1] is non-zero are announced to the system
          // channel.
          for (int index1 = 0; index1 < Singleton<Data>.Inst.guildActivityRewardData[num3].rewardData.Length; ++index1)
          {
            if (Singleton<Data>.Inst.guildActivityRewardData[num3].rewardData[index1].parameters[1] != 0U)
              UIGuildActivity.AddSystemChannel(Singleton<Data>.Inst.guildActivityRewardData[num3].rewardData[index1]);
          }
          // Case 2 sets the red point to true after the announcements, while case 1 sets it to
          // false.
          Singleton<RedDotMessage>.Inst.SetActivityRedPoint(EActivityType.GatherGroundOfPeople, true);
          break;
        }
        break;
      case 3:
        byte b = packet.Get<byte>((byte) 0);
        // Init receives the byte even when no window is open; the panel is refreshed only when
        // UIGuildActivity exists.
        Singleton<Society>.Inst.m_GatherGroundOfPeople.Init(b);
        if ((UnityEngine.Object) UIs.GetUI<UIGuildActivity>() != (UnityEngine.Object) null)
        {
          UIs.GetUI<UIGuildActivity>().m_ClassGatherGroundOfPeople.UpdateUI();
          break;
        }
        break;
    }
  }

  public void Protocol_021_053(Packet packet)
  {
  }

  public void Protocol_021_054(Packet packet)
  {
  }

  public void Protocol_021_055(Packet packet)
  {
  }

  public void Protocol_021_057(Packet packet)
  {
    byte index = packet.Get<byte>((byte) 0);
    switch (index)
    {
      case 1:
        // Nested result: 1 reads two more bytes for DonatedSuccess and then clears the red point,
        // 4 shows a message, and other values do nothing.
        byte num1 = packet.Get<byte>((byte) 0);
        switch (num1)
        {
          case 1:
            byte kind = packet.Get<byte>((byte) 0);
            byte num2 = packet.Get<byte>((byte) 0);
            Singleton<Society>.Inst.m_GiveOtherMoney.DonatedSuccess(kind, num2);
            Singleton<RedDotMessage>.Inst.SetActivityRedPoint(EActivityType.GiveOtherMoney, false);
            break;
          case 4:
            UIs.AddCenterMessage(Text.Get(512028U), false);
            break;
        }
        break;
      case 2:
        byte num3 = packet.Get<byte>((byte) 0);
        if ((int) num3 == 1)
        {
          // Member list: a count byte, then one byte per entry; each entry is built from that byte
          // and 0.
          byte index1 = packet.Get<byte>((byte) 0);
          GiveOtherMoneyData.GiveOtherMonetyMen[] men = new GiveOtherMoneyData.GiveOtherMonetyMen[(int) index1];
          for (int index2 = 0; index2 < (int) index1; ++index2)
            men[index2] = new GiveOtherMoneyData.GiveOtherMonetyMen(packet.Get<byte>((byte) 0), 0);
          // Six bytes after the list form the next request time, the year again offset by 2000,
          // and Refresh gets the list and this time together.
          byte year = packet.Get<byte>((byte) 0);
          byte mon = packet.Get<byte>((byte) 0);
          byte day = packet.Get<byte>((byte) 0);
          byte hour = packet.Get<byte>((byte) 0);
          byte minute = packet.Get<byte>((byte) 0);
          byte second = packet.Get<byte>((byte) 0);
          DateTime nextRequestTime = new DateTime(2000 + (int) year, (int) mon, (int) day, (int) hour, (int) minute, (int) second);
          Singleton<Society>.Inst.m_GiveOtherMoney.Refresh(men, nextRequestTime);
        }
        break;
    }
  }

  public void Protocol_021_058(Packet packet)
  {
    // The first byte picks branch 1 or 2, each of which reads a further result byte; any other
    // first byte does nothing.
    byte num1 = packet.Get<byte>((byte) 0);
    if ((int) num1 == 1)
    {
      byte num2 = packet.Get<byte>((byte) 0);
      if ((int) num2 == 1)
      {
        Singleton<Society>.Inst.m_MasterTeachMe.SetZendean(1);
      }
      else if ((int) num2 == 7)
      {
        // Result 7 shows a message and sends a 21/62 request with no body, the same numbers as
        // Protocol_021_062 below, which reinitializes m_MasterTeachMe.
        UIs.AddCenterMessage(Text.Get(513024U), false);
        ClientSocket.Send((byte) 21, (byte) 62, false, true);
      }
    }
    else if ((int) num1 == 2)
    {
      byte num2 = packet.Get<byte>((byte) 0);
      if ((int) num2 == 1)
      {
        // In branch 2, result 1 sets the value to 1 and refreshes the panel through
        // UIGuildActivity, which is fetched without a check.
        Singleton<Society>.Inst.m_MasterTeachMe.SetBaijin(1);
        UIs.GetUI<UIGuildActivity>().m_ClassMasterTeachMe.UpdateUI();
      }
    }
  }

  public void Protocol_021_059(Packet packet)
  {
  }

  public void Protocol_021_062(Packet packet)
  {
    // No result byte here: the packet starts with a uint, a name string, two level bytes, then six
    // time bytes and two more bytes, read in this order.
    uint result_ExpireTime = packet.Get<uint>(0U);
    string result_Name = packet.Get<string>(string.Empty);
    byte result_Lv = packet.Get<byte>((byte) 0);
    byte result_VipLv = packet.Get<byte>((byte) 0);
    byte num1 = packet.Get<byte>((byte) 0);
    byte num2 = packet.Get<byte>((byte) 0);
    byte num3 = packet.Get<byte>((byte) 0);
    byte num4 = packet.Get<byte>((byte) 0);
    byte num5 = packet.Get<byte>((byte) 0);
    byte num6 = packet.Get<byte>((byte) 0);
    DateTime result_ZhendeanEndTime;
    // A year byte of 0 means no end time; the value is then set two days before serverDateTime so
    // it already lies in the past. Otherwise the year is 2000 plus the byte.
    if ((int) num1 != 0)
      result_ZhendeanEndTime = new DateTime((int) num1 + 2000, (int) num2, (int) num3, (int) num4, (int) num5, (int) num6);
    else
      result_ZhendeanEndTime = Singleton<Role>.Inst.serverDateTime.AddDays(-2.0);
    byte result_TeachType = packet.Get<byte>((byte) 0);
    byte result_TodayCount_Teach = packet.Get<byte>((byte) 0);
    Singleton<Society>.Inst.m_MasterTeachMe.Init(result_ExpireTime, result_Name, result_Lv, result_VipLv, result_ZhendeanEndTime, result_TeachType, result_TodayCount_Teach);
    UIFunctionColumns ui1 = UIs.GetUI<UIFunctionColumns>();
    UISociety ui2 = UIs.GetUI<UISociety>();
    UIGuildActivity ui3 = UIs.GetUI<UIGuildActivity>();
    // Each window is touched only when the cast to bool is true, which is false for null or
    // destroyed Unity objects, and only when its gameObject is active.
    if ((bool) ((UnityEngine.Object) ui3) && ui3.gameObject.activeSelf)
      ui3.m_ClassMasterTeachMe.UpdateUI();
    // The activity red point is cleared whether or not any window is open.
    Singleton<RedDotMessage>.Inst.SetActivityRedPoint(EActivityType.MasterTeachMe, false);
    // On UISociety the red dot object is found by child path under tab button 2 and switched off.
    if ((bool) ((UnityEngine.Object) ui2) && ui2.gameObject.activeSelf)
      Singleton<RedDotMessage>.Inst.SetRedDot(Extension.FindChild(ui2.m_TabBtnAry[2], "Animation/Sprite_ChatTip"), ERedDotInfo.ActivityGuild, false, 0);
    // UIFunctionColumns is refreshed last; the handler returns early when it is missing or
    // inactive.
    if (!(bool) ((UnityEngine.Object) ui1) || !ui1.gameObject.activeSelf)
      return;
    ui1.UpdateProtocolMessage(EFunctionColumns.SecretSociety);
  }

  public void Protocol_021_063(Packet packet)
  {
    byte index = packet.Get<byte>((byte) 0);
    // Only code 1 does more than log: it calls GetSalary on UIGuildActivity; codes 2 to 5 only
    // log.
    switch (index)
    {
      case 1:
        D.Log("領取成功", new object[0]);
        UIs.GetUI<UIGuildActivity>().GetSalary();
        break;
      case 2:
        D.Log("今天已領過", new object[0]);
        break;
      case 3:
        D.Log("聲譽還沒超過200", new object[0]);
        break;
      case 4:
        D.Log("未達最低等級限制", new object[0]);
        break;
      case 5:
        D.Log("無幫會", new object[0]);
        break;
    }
  }

  public void Protocol_021_064(Packet packet)
  {
    byte num = packet.Get<byte>((byte) 0);
    // Any value but 1 is only logged; 1 shows a center message.
    if ((int) num != 1)
    {
      D.Log((object) num, new object[0]);
    }
    else
    {
      UIs.AddCenterMessage(Text.Get(52555U), false);
    }
  }

  public void Protocol_021_100(Packet packet)
  {
    D.Log("S:21_100 <回報一鍵申請幫會> ", new object[0]);
    byte a = packet.Get<byte>((byte) 0);
    // Only codes 1 and 5 show a center message; 0, 2, 3 and 4 are only logged.
    switch (a)
    {
      case 0:
        D.Log("訊息 : 失敗", new object[0]);
        break;
      case 1:
        D.Log("訊息 : 申請多個幫會成功", new object[0]);
        UIs.AddCenterMessage(Text.Get(510003U), false);
        break;
      case 2:
        D.Log("訊息 : 玩家已有幫會", new object[0]);
        break;
      case 3:
        D.Log("訊息 : 已送出邀請", new object[0]);
        break;
      case 4:
        D.Log("訊息 : 一小時內無法送出邀請", new object[0]);
        break;
      case 5:
        UIs.AddCenterMessage(Text.Get(510182U), false);
        break;
    }
  }

  public void Protocol_022_015(Packet packet)
  {
    byte num1 = packet.Get<byte>((byte) 0);
    // Code 1 opens the star window with UIActivity_Pinjiu's callback and code 2 opens dialog 30009
    // with its dialog callback, so both need UIActivity_Pinjiu to exist; 254 and 255 only log.
    switch (num1)
    {
      case 1:
        UIs.OpenUI<UIStar_Activities>(new object[2]{ (object) EActivityType.PinJiu, (object) new UIStar_Activities.UIStarCallBack(UIs.GetUI<UIActivity_Pinjiu>().UIStarCallback) });
        break;
      case 2:
        UIs.OpenUI<UIDialog>(new object[4]{ (object) (ushort) 30009, (object) 0U, (object) new UIDialog.UIDialogCallback(UIs.GetUI<UIActivity_Pinjiu>().Dialogcallbakc), (object) false });
        break;
      case 254:
        D.Log("kind 非 1 或 2 的錯誤", new object[0]);
        break;
      case 255:
        D.Log("意外錯誤", new object[0]);
        break;
    }
  }

  public void Protocol_022_016(Packet packet)
  {
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      case 1:
        // C# evaluates arguments left to right, so the first uint read becomes Init's first
        // parameter and the second its second.
        UIActivity_Pinjiu.m_Data.Init(packet.Get<uint>(0U), packet.Get<uint>(0U));
        break;
      case 255:
        break;
    }
  }

  public void Protocol_022_017(Packet packet)
  {
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      case 1:
        UIs.OpenUI<UIActivity_Pinjiu>(new object[0]);
        break;
      case 250:
        D.Log("今日可遊玩次數超過限制", new object[0]);
        break;
    }
  }

  public void Protocol_022_018(Packet packet)
  {
    byte num = packet.Get<byte>((byte) 0);
    if ((int) num == 1)
    {
      D.Log("成功", new object[0]);
      uint result_Score = packet.Get<uint>(0U);
      uint num1 = 0;
      string empty = string.Empty;
      // A score of 0 ends the reads; otherwise a uint and a string follow and become the last two
      // arguments of the scores window, keeping 0 and empty when absent.
      if (result_Score != 0U)
      {
        num1 = packet.Get<uint>(0U);
        empty = packet.Get<string>(string.Empty);
      }
      // The best score shown is the larger of the stored m_MaxHeightScore and this game's m_Score,
      // both widened to long; stored 120 and current 150 show 150.
      UIs.OpenUI<UIScores_Activities>(new object[6]{ (object) EActivityType.PinJiu, (object) UIs.GetUI<UIActivity_Pinjiu>().m_ClassPinjiuGame.m_Score.ToString(), (object) System.Math.Max((long) UIActivity_Pinjiu.m_Data.m_MaxHeightScore, (long) UIs.GetUI<UIActivity_Pinjiu>().m_ClassPinjiuGame.m_Score).ToString(), (object) new UIScores_Activities.GetRewardCallBack(UIs.GetUI<UIActivity_Pinjiu>().GetReward), (object) empty, (object) num1 });
    }
  }

  public void Protocol_022_019(Packet packet)
  {
    byte num1 = packet.Get<byte>((byte) 0);
    switch (num1)
    {
      case 0:
        D.Log("失敗", new object[0]);
        break;
      case 1:
        // A count byte, then each reward read whole through Get<RewardData>, unlike the
        // field-by-field reward layout of Protocol_020_067.
        byte num2 = packet.Get<byte>((byte) 0);
        RewardData[] result_RewardDatas = new RewardData[(int) num2];
        int num3 = 0;
        for (int index = 0; index < (int) num2; ++index)
          result_RewardDatas[index] = packet.Get<RewardData>(new RewardData());
        // Titles are scanned from last to first; the first whose ConditionParamete[0] is at most
        // m_Combo sets num3 to index + 1 and stops. Example: thresholds 10, 30, 50 and a combo of
        // 35 stop at index 1 and give 2; a combo under 10 leaves 0.
        for (int index = UIStar_Activities.m_DicTitle[EActivityType.PinJiu].Length - 1; index >= 0; --index)
        {
          if (UIs.GetUI<UIActivity_Pinjiu>().m_Combo >= (long) Singleton<Data>.Inst.achievementData2[UIStar_Activities.m_DicTitle[EActivityType.PinJiu][index]].ConditionParamete[0])
          {
            num3 = index + 1;
            break;
          }
        }
        UIs.GetUI<UIScores_Activities>().OpenRewardPage(result_RewardDatas, num3);
        // After the reward page opens with the rewards and num3, GetPinJinData is called on the
        // stored data.
        UIActivity_Pinjiu.m_Data.GetPinJinData();
        break;
      case 2:
        break;
    }
  }

  public void Protocol_022_021(Packet packet)
  {
    // The window and its MMoneyTree component are fetched before the result byte is read, so
    // UIWelfare_Surprise must exist even for failure results.
    UIWelfare_Surprise ui = UIs.GetUI<UIWelfare_Surprise>();
    MMoneyTree component = ui.m_MoneyTreeObj.GetComponent<MMoneyTree>();
    byte num = packet.Get<byte>((byte) 0);
    switch (num)
    {
      case 0:
        UIs.AddCenterMessage("蝦灰~~失敗啦!!", false);
        break;
      case 1:
        // Success reads a ushort, a byte and a uint in this order, then rebuilds the tree, runs
        // GetLeaf and shows the message, in that order.
        component.m_GetMoney = packet.Get<ushort>((ushort) 0);
        D.Log("///獲得金葉數量 = " + (object) component.m_GetMoney, new object[0]);
        component.m_MoneyStage = packet.Get<byte>((byte) 0);
        D.Log("///現在階段 = " + (object) component.m_MoneyStage, new object[0]);
        component.m_TotalMoney = packet.Get<uint>(0U);
        D.Log("///目前累積金葉數 = " + (object) component.m_TotalMoney, new object[0]);
        component.SetInitMoneyTree();
        component.GetLeaf();
        component.SetActive_Msg();
        break;
      case 2:
        // Code 2 stores the stage byte sent by the server and shows it; codes 3 to 5 show fixed
        // text, and unknown codes show their number.
        component.m_MoneyStage = packet.Get<byte>((byte) 0);
        UIs.AddCenterMessage("階段錯誤 現階段 = " + (object) component.m_MoneyStage, false);
        break;
      case 3:
        UIs.AddCenterMessage("活動截止", false);
        break;
      case 4:
        UIs.AddCenterMessage("當日儲值點數未達該階段金額噢", false);
        break;
      case 5:
        UIs.AddCenterMessage("金葉不足", false);
        break;
      default:
        UIs.AddCenterMessage("失敗 Res = " + (object) num, false);
        break;
    }
  }
}
