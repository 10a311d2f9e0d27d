/*
 * Dispatches incoming server packets for the role, its attributes, scene entry, movement, skills
 * and bag items, one public handler per message code. Each handler reads fields from the packet in
 * a fixed order, so every read has to match the server's layout exactly, and a field that is
 * skipped shifts every value after it. Most handlers write the values into shared singletons such
 * as Role, Stage, Bag and Mall, then refresh only the UI windows that exist and are visible.
 * Several handlers only pass the packet on to a singleton's own receive method, and a few read
 * nothing at all.
 */
#define DEBUG_LEVEL_ERROR
using UnityEngine;

public partial class ProtocolController
{
	#region 資料更新
	public void Protocol_002_032(Packet packet)
	{//每日抽獎結果
		D.Log("Protocol_002_032");
		// The first byte picks the outcome, and only the success branch reads further fields, in
		// this order: award flag, state, reward.
		byte result = packet.Get<byte>();
		D.Log("result = " + result);
		switch(result)
		{
			case 0://失敗
				UIs.AddCenterMessage(Text.Get(550038), false);
				break;
			case 1://成功
				Singleton<Role>.Inst.roleData.dailyAwardFlag = packet.Get<byte>();
				byte state = packet.Get<byte>();
				RewardData rewardData = packet.Get<RewardData>();
				// Both strings start empty, so an item id that is missing from the item table
				// gives an empty name, and a state other than 1 or 2 sends an empty message to
				// chat and the center display.
				string itemName = string.Empty;	
				string Meg = string.Empty;
				// The lookup is guarded so that an unknown reward id leaves the name blank instead
				// of throwing on the dictionary indexer.
				if(Singleton<Data>.Inst.itemData.ContainsKey(rewardData.itemId))
				{
					itemName = Text.Get(Singleton<Data>.Inst.itemData[rewardData.itemId].name);
				}
				// State 1 formats the item name and stack count into the text, while state 2 uses
				// a fixed text with no arguments.
				if(state == 1)
				{
					Meg = string.Format(Text.Get(550025),itemName,rewardData.stackCount);
				}
				else if(state == 2)
				{
					Meg = Text.Get(550024);
				}
				Singleton<Chat>.Inst.Chat_SystemMsg(Meg);
				UIs.AddCenterMessage(Meg, false);
				// The login award window is redrawn only when it is on screen, after the new award
				// flag has already been stored in roleData.
				if(UIs.Visible<UILoginAward>())
				{
					UILoginAward ui = UIs.GetUI<UILoginAward>();
					ui.ActionUpdateUI();
				}
				break;
			case 2://不可超出背包上限
				UIs.AddCenterMessage(Text.Get(550035), false);
				break;
			case 3://已抽獎
				UIs.AddCenterMessage(Text.Get(550036), false);
				break;
			case 4://請先成為VIP
				UIs.AddCenterMessage(Text.Get(550037), false);
				break;
			case 255://未知錯誤
				UIs.AddCenterMessage(Text.Get(550038)+"....", false);
				break;
		}
		// This runs after every result code, failures included, so a visible login award window
		// always switches to the ContinueLogin view.
		if(UIs.Visible<UILoginAward>())
		{
			UIs.GetUI<UILoginAward>().ActionChangeBool(ELoginreward.ContinueLogin);
		}
	}
	#region VIP
	#region 詢問VIP相關資訊
	public void Protocol_002_040(Packet packet)
	{
		Singleton<Item>.Inst.Protocol_RecQueryVipInfo(packet);
	}
	#endregion

	#region 領取VIP相關獎勵
	public void Protocol_002_041(Packet packet)
	{
		Singleton<Item>.Inst.Protocol_RecGetVipAward(packet);
	}
	#endregion
	#endregion
	#region 理財存款
	//實領理財存款
	public void Protocol_002_045(Packet packet)
	{
		// The fields are read as a uint purchase flag, then exactly three ushort fund flags, then
		// a double date, and this order is fixed by the packet layout.
		Singleton<Role>.Inst.m_DepositBuyFlag = packet.Get<uint>();
		for (int i = 0; i < 3; i++)//所有類型基金是否開啟 
			Singleton<Role>.Inst.m_FoundationFlag[i] = packet.Get<ushort>();
		// The double is treated as an OLE Automation date, a count of days with a fractional time
		// of day, and DateTime.FromOADate turns it into a DateTime.
		Singleton<Role>.Inst.m_MonthDueDate = System.DateTime.FromOADate(packet.Get<double>());
		if(UIs.Visible<UIDeposit>()) UIs.GetUI<UIDeposit>().UpdateAction();

		// While the welfare window is visible, it rebuilds its main page, the growth fund item
		// frames are recalculated, and then the red dots are reset, so the dots reflect the flags
		// stored above.
		if(UIs.Visible<UIWelfare_Surprise>())
		{
			UIWelfare_Surprise ui = UIs.GetUI<UIWelfare_Surprise>();
			ui.MainPageGroup();
            Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.GetComponent<MGrowing_Fund>().SetItemFrame(); //計算升級基金
			ui.ReSetRedDot();
		}
	}
	//購買升級基金
	public void Protocol_002_046(Packet packet)
	{
		// Result 1 means success; every other value goes to the failure branch.
		byte result = packet.Get<byte>();
		if(result == 1)
		{
			UIs.AddCenterMessage(Text.Get(611149), false);
			UIWelfare_Surprise ui = UIs.GetUI<UIWelfare_Surprise>();
			ui.m_GrowingUpObj.GetComponent<MGrowing_Fund>().UpDateGrowingFunndUI();
			ui.m_GrowingUpObj.GetComponent<MGrowing_Fund>().RedDot_SetActive();
		}
		else
		{
			// For result 5 an extra message is queued first, and the general failure message below
			// is shown as well, so two messages appear.
			if(result == 5) UIs.AddCenterMessage(Text.Get(611014), false);    //已經有升級基金 並提示前往恢復GemCash
			UIs.AddCenterMessage(Text.Get(611150), false);
		}
	}
	#endregion

	#region 玩家更新頭像
	public void Protocol_002_051(Packet packet)
	{
		// Icon and frame bytes follow only when the result is 1; any other result is ignored with
		// nothing more read.
		byte result = packet.Get<byte>();
		if(result == 1)
		{
			byte icon = packet.Get<byte>();
			byte frame = packet.Get<byte>();

			// The comparisons run before the new values are stored, so a notice appears only for
			// the part that actually changed, and sending the same icon and frame again shows
			// nothing.
			if(Singleton<Role>.Inst.roleData.iconID != icon)
				UIs.AddCenterMessage(Text.Get(2128), false);
			if(Singleton<Role>.Inst.roleData.frameID != frame)
				UIs.AddCenterMessage(Text.Get(2127), false);

			Singleton<Role>.Inst.roleData.iconID = icon;
			Singleton<Role>.Inst.roleData.frameID = frame;

			// The system window closes its icon picker and redraws the player info only when it
			// exists and is visible.
			UISystem ui = UIs.GetUI<UISystem>();
			if(ui != null && ui.isVisible)
			{
				ui.OnClick_CloseIconBox(null);
				ui.SetPlayerInfo();
			}
			if(UIs.GetUI<UIMain>().m_HeroFrame != null && UIs.GetUI<UIMain>().isVisible)
				UIs.GetUI<UIMain>().m_HeroFrame.SetPlayRoleInfo();
		}
	}
	#endregion

	#region 自動代理遊戲
	public void Protocol_002_099(Packet packet)
	{
		// Only a byte equal to exactly 1 counts as available; 0 and every other value leave the
		// comeback request unsent.
		bool bAviable = packet.Get<byte>() == 0x1;
		if(bAviable && UIs.GetUI<UISystem>() != null)
		{
			UIs.GetUI<UISystem>().SendSetComeBack();
		}
	}
	public void Protocol_002_100(Packet packet)
	{
		D.Log("Protocol_002_100 result = " + packet.Get<byte>());
	}
	public void Protocol_002_101(Packet packet)
	{
		D.Log("Protocol_002_101 Coming");
	}
	#endregion
	#endregion

	//更新玩家屬性
	public void Protocol_003_000(Packet packet)
	{
		// The ushort type code picks which attribute follows, and each case reads only its own
		// payload. Codes 8, 10, 49 and 55 read nothing more.
		ushort type = packet.Get<ushort>();
		bool refreshRoleFrame = false;
		// Holds the balance from before the update for the money and cash cases; every other case
		// leaves it at 0.
		uint preMoney = 0;
		switch(type)
		{
		case 3://exp
			Singleton<Role>.Inst.roleData.exp = packet.Get<uint>();
			refreshRoleFrame = true;
			break;
		case 4://level
			// The old level is captured before it is overwritten, because the threshold checks and
			// the level-up effect below compare old and new.
			ushort oldLevel = Singleton<Role>.Inst.roleData.level;
			Singleton<Role>.Inst.roleData.level = packet.Get<ushort>();
			// The completion call is sent only when the new level equals the configured level
			// exactly, so a jump past that level does not send it.
			if(Singleton<Role>.Inst.roleData.level == Singleton<SDKFunction>.Inst.m_FreeMycardCompleteLevel)
				Singleton<SDKFunction>.Inst.SendFreeMyCardComplete();

			//開啟週開服紅包等滾動活動按鈕
			if( Singleton<Data>.Inst.m_DactivityData.ContainsKey( (byte) 1 ) )
			{
				if( Singleton<Role>.Inst.roleData.level >= Singleton<Data>.Inst.m_DactivityData[ (byte) 1 ].requireLv )
				{
					// Rolling activities 1 and 2 are requested only when this update crosses
					// requireLv. With requireLv 20, going from 19 to 20 sends both requests, but
					// going from 20 to 21 sends neither.
					if( oldLevel < Singleton<Data>.Inst.m_DactivityData[ (byte) 1 ].requireLv )
					{
						Singleton<Role>.Inst.Send_20_060( 1 );
						Singleton<Role>.Inst.Send_20_060( 2 );
					}
				}
				if(Singleton<Role>.Inst.roleData.level >= Singleton<Data>.Inst.m_DactivityData[ (byte) 3 ].requireLv)
					UIActivity_Pinjiu.m_Data.GetPinJinData();
			}
			// From level 32 upward, every level update refreshes the transport dot on the main
			// window.
			if(Singleton<Role>.Inst.roleData.level >=32)
			{
				UIMain ui = UIs.GetUI<UIMain>();
				if(ui != null)
					ui.UpdateTransportDot();
			}

			bool canShowLevelUpEffect = true;
			System.Type ui_exceptionType = null;
			// If any window listed in Consts.UILevelUpExceptionUI is visible, the level-up effect
			// is suppressed for this update. The match is made on the type's ToString name.
			for(int i=0; i<Consts.UILevelUpExceptionUI.Length; ++i)
			{
				ui_exceptionType = Consts.UILevelUpExceptionUI[i];
				if(UIs.Visible(ui_exceptionType.ToString()) == true)
				{
					canShowLevelUpEffect = false;
					break;
				}
			}

			// The effect runs only when the level actually rose, so an equal or lower level from
			// the server shows nothing. Reaching level 2 also refreshes the mystery scroll red
			// dot.
			if(canShowLevelUpEffect && oldLevel < Singleton<Role>.Inst.roleData.level)
			{
				if(Singleton<Role>.Inst.roleData.level == 2){ //角色升級2級，刷新神秘卷軸紅點
					Singleton<RedDotController>.Inst.SendMessage(ERedDotInfo.MysteryScrollPoint);
				}
				CoroutineMgr.StartCoroutineEx( UILevelUp.ShortPauseForLevelUp(oldLevel) );
			}
			refreshRoleFrame = true;
			break;
		case 5://money
			preMoney = Singleton<Role>.Inst.roleData.money;
			Singleton<Role>.Inst.roleData.money = packet.Get<uint>();
			break;
		case 7://GemCash
			// Case 7 carries two uints, deposit cash then handsel cash, and preMoney keeps the
			// combined cash value from before both are written.
			preMoney = Singleton<Role>.Inst.roleData.cash;
			Singleton<Role>.Inst.roleData.DepositCash = packet.Get<uint>();
			Singleton<Role>.Inst.roleData.HandselCash = packet.Get<uint>();
			break;
		case 8://VIP_GemCash
			break;
		case 9://achievement
			Singleton<Role>.Inst.appearanceData.achievementId = packet.Get<ushort>();
			D.Log("成就圖ID:"+Singleton<Role>.Inst.appearanceData.achievementId);
			// The achievement is pushed to the local player's stage controller only when the own
			// roleId is present in Stage.roles; otherwise only appearanceData changes.
			if(Singleton<Stage>.Inst.roles.ContainsKey(Singleton<Role>.Inst.roleId))
			{
				BaseRoleController brc = Singleton<Stage>.Inst.roles[Singleton<Role>.Inst.roleId];
				brc.Achievement = Singleton<Role>.Inst.appearanceData.achievementId;
			}
			else
			{
				D.Log("roles找不到自己的roleId!!:");
			}
			break;
		case 10://achievementPoint
			refreshRoleFrame = true;
			break;
		case 11://vipLevel
			Singleton<Role>.Inst.roleData.vip = packet.Get<byte>();
			// A change in VIP level rebuilds the secret store list, because that list is built
			// from roleData.vip.
			Singleton<Mall>.Inst.SetSecretStoreList();//更新神秘商店
			break;
		case 12://physical
			Singleton<Role>.Inst.roleData.physical = packet.Get<ushort>();
			break;
		case 13://physicalLimit
			Singleton<Role>.Inst.roleData.physicalLimit = packet.Get<ushort>();
			break;
		case 14://physicalRestoreTime
			Singleton<Role>.Inst.roleData.physicalRestoreTime = packet.Get<ushort>();
			// The restore time arrives as seconds from now and is turned into an absolute time
			// from the server clock, so 300 gives serverDateTime plus five minutes.
			Singleton<Role>.Inst.physicalRestoreTime = Singleton<Role>.Inst.serverDateTime.AddSeconds(Singleton<Role>.Inst.roleData.physicalRestoreTime);
			break;
		case 15://vipSavePoint
			Singleton<Item>.Inst.vipstoredValue = packet.Get<uint>();
			break;
		case 20://bagLimit
			Singleton<Bag>.Inst.bagLimit = packet.Get<ushort>();
			// The bag view redraws only when it exists and is visible, so a hidden bag picks up
			// the new limit the next time it draws.
			if(UIs.GetUI<UIBag>() != null && UIs.GetUI<UIBag>().isVisible)
			{
				UIs.GetUI<UIBag>().UpdateScrollView();
			}
			break;
		case 30://activitySavePoint
			Singleton<Role>.Inst.roleData.activitySavePoint = packet.Get<uint>();
			break;
		case 31://activitySpendPoint
			Singleton<Role>.Inst.roleData.activitySpendPoint = packet.Get<uint>();
			break;
		case 32://firstSavePoint
			Singleton<Role>.Inst.roleData.firstSavePoint = packet.Get<bool>();
			break;
		case 33://savePointGetCoundDaily
			// The number of bytes read is the length of the array that already exists, so the
			// packet must carry exactly one byte for each slot.
			for(int i=0; i<Singleton<Role>.Inst.roleData.savePoiteGetRewardCount.Length; ++i)
				Singleton<Role>.Inst.roleData.savePoiteGetRewardCount[i] = packet.Get<byte>();
			break;
		case 44://newInviteCount
			Singleton<Social>.Inst.newInviteCount = packet.Get<byte>();
			break;
		case 47://passStageChance
			Singleton<Role>.Inst.passStageChance = packet.Get<ushort>();
			break;
		case 48://commonFlag
			byte commonFlagindex = packet.Get<byte>();
			bool commonFlagValue = packet.Get<bool>();
			// Writes one bit of Role.commonFlag, using the received index and value.
			Function.SetFlag(Singleton<Role>.Inst.commonFlag, commonFlagindex, commonFlagValue);
			// Flag index 28 also re-runs the Protocol_002_012 handler, which gets null in place of
			// a packet.
			if(commonFlagindex == 28)
				Protocol_002_012(null);
			break;
		case 49://totalSavePoint
			break;
		case 55://zenyAccelerate
			break;
		case 60://energy
			Singleton<Role>.Inst.roleData.energy = packet.Get<ushort>();
			break;
		case 61://energyLimit
			Singleton<Role>.Inst.roleData.energyLimit = packet.Get<ushort>();
			break;
		case 62://energyRestoreTime
			Singleton<Role>.Inst.roleData.energyRestoreTime = packet.Get<ushort>();
			// Works like the physical restore time: received seconds are added to serverDateTime
			// to get the absolute energy restore time.
			Singleton<Role>.Inst.energyRestoreTime = Singleton<Role>.Inst.serverDateTime.AddSeconds(Singleton<Role>.Inst.roleData.energyRestoreTime);
			break;
		case 63:
			Singleton<Role>.Inst.roleData.totalDepositCash = packet.Get<uint>();
			break;
		case 64:
			WarriorSaveData warriorData = packet.Get<WarriorSaveData>();
			// The slot is found from the npcId in the received data, and the whole saved record
			// replaces that slot.
			Singleton<Warrior>.Inst.SetWarriorData(Singleton<Warrior>.Inst.GetWarriorIndex(warriorData.npcId), warriorData);
			if(UIs.GetUI<UITeamHero>() != null && UIs.Visible<UITeamHero>())
				UIs.GetUI<UITeamHero>().ProtocolBack_3_0_24();
			break;
		case 65:
			Singleton<Role>.Inst.roleData.m_GuildMoney = packet.Get<uint>();
			break;
		case 66:
			Singleton<Role>.Inst.roleData.m_GuildReputation = packet.Get<uint>();
			break;
		case 67:
		case 68:	
			// Codes 67 and 68 share one body. 67 maps to VipBox and 68 to HeroBox, and the enum
			// value minus one is the index into the accumulation array.
			EGashaponKind kingType = (type == 67)?(EGashaponKind.VipBox):(EGashaponKind.HeroBox);
			Singleton<Mall>.Inst.m_GashaponAccumulation[(int)kingType-1] = packet.Get<byte>();
			break;
		case 69:
			Singleton<Role>.Inst.roleData.m_Arenacoin = packet.Get<uint>();
			break;
        case 70://運氣王
            Singleton<Welfare_Surprise>.Inst.m_IsMoneyTreeOpen = packet.Get<bool>();     //是否開啟運氣王
            // Case 70 reads a bool, then a start date and an end date, each as an OLE Automation
            // double.
            Singleton<Welfare_Surprise>.Inst.m_MoneyTreeStartTime = System.DateTime.FromOADate(packet.Get<double>());
            Singleton<Welfare_Surprise>.Inst.m_MoneyTreeEndTime = System.DateTime.FromOADate(packet.Get<double>());
            break;
        case 71://剩餘可唸咒次數
            Singleton<MTenshaDanData>.Inst.m_CanUseCount = packet.Get< byte >();

            // The open window refreshes only the page this field affects: the Tensha page for
            // codes 71 and 72, and the HelpPower page for code 73.
            if( UIs.GetUI<UITenshaDan>() )
                UIs.GetUI<UITenshaDan>().GetPageDetail( UITenshaDan.DanPage.Tensha );
            break;
        case 72://登入時間表
            // The ushort is a number of seconds that is added to the server clock to give an
            // absolute end time.
            Singleton<MTenshaDanData>.Inst.m_ServerSurplusTime = Singleton<Role>.Inst.serverDateTime.AddSeconds( packet.Get< ushort >() );

            if( UIs.GetUI<UITenshaDan>() )
                UIs.GetUI<UITenshaDan>().GetPageDetail( UITenshaDan.DanPage.Tensha );
            break;
        case 73://上線領取助力玉S數
            Singleton<MTenshaDanData>.Inst.m_HaveReceivedDanCount = packet.Get< ushort >();

            if( UIs.GetUI<UITenshaDan>() )
                UIs.GetUI<UITenshaDan>().GetPageDetail( UITenshaDan.DanPage.HelpPower );
            break;
            //開寶箱 倒數欄位 新增
        case 76:
            // Codes 76, 77 and 78 fill box timer slots 0, 1 and 2 in that order, each from one OLE
            // Automation date.
            Singleton<Role>.Inst.BoxTime[0] = System.DateTime.FromOADate(packet.Get<double>());
            break;
        case 77:
            Singleton<Role>.Inst.BoxTime[1] = System.DateTime.FromOADate(packet.Get<double>());
            break;
        case 78:
            Singleton<Role>.Inst.BoxTime[2] = System.DateTime.FromOADate(packet.Get<double>());
            break;
		}

		if(refreshRoleFrame)
		{
			UIMain ui = UIs.GetUI<UIMain>();
			if(ui != null && ui.isVisible)
			{
			}
		}

		// The hero frame on the main window is redrawn only for level (4) and VIP (11) changes,
		// and only while its GameObject is active.
		if(UIs.GetUI<UIMain>() != null && UIs.GetUI<UIMain>().gameObject.activeSelf )
        {
            if(type == 4 || type == 11)//當Level or Vip有改變
            {
                UIs.GetUI<UIMain>().m_HeroFrame.SetPlayRoleInfo();
            }
        }

		if( UIs.GetUI<UIMain_interface>() != null && UIs.GetUI<UIMain_interface>().gameObject.activeSelf )
		{
			// The top bar is refreshed only for the currency, stamina and energy codes listed
			// here; other codes leave it as it is.
			if(type == 5 || type == 7 || type == 12 || type == 13 || type == 14 || type == 60 || type == 61 || type == 62 || type == 65 || type == 69)
			{
				UIs.GetUI<UIMain_interface>().UpdateTopFeatures();
			}
		}

		//Mall
		UIWelfare_Surprise ui_Welfare_Surprise = UIs.GetUI<UIWelfare_Surprise>();
		// This check runs after every attribute type, so an open growth fund page recalculates its
		// item frames whatever field changed.
		if(ui_Welfare_Surprise != null && ui_Welfare_Surprise.isVisible)
		{
			if(ui_Welfare_Surprise.m_CurrentType == EMallEventType.Growup || ui_Welfare_Surprise.m_CurrentType == EMallEventType.GrowupEX)
			{
				Singleton<Welfare_Surprise>.Inst.m_Growing_Fund.GetComponent<MGrowing_Fund>().SetItemFrame();
			}
		}
	}

	public void Protocol_003_010(Packet packet)
	{
	}

	public void Protocol_004_000(Packet packet)
	{
		// The sub-type byte chooses the payload. Types 0 and 1 read nothing more, types 2 and 3
		// read a count followed by that many entries, and type 4 reads three scene fields.
		byte type = packet.Get<byte>();
		D.Log(type);
		switch(type)
		{
			case 0:
				  
				break;
			case 1:
				  
				break;
			case 2:
				  
				ushort roleCount = packet.Get<ushort>();
				for(int i=0; i<roleCount; i++)
					Singleton<Stage>.Inst.DecodeRoleAppear(packet);
				break;
			case 3:
				  
				ushort npcCount = packet.Get<ushort>();
				for(int i=0; i<npcCount; i++)
					Singleton<Stage>.Inst.DecodeNpcAppear(packet, false);
				break;
			case 4:
				  
				Singleton<Stage>.Inst.phase = packet.Get<ushort>();
				// The deploy index is clamped to at least 1, so a received 0 is stored as 1.
				Singleton<Warrior>.Inst.deployIndex = (byte)Mathf.Max( (int)packet.Get<byte>(), 1);
				Singleton<Social>.Inst.assistantName = packet.Get<string>();
                
				break;
		}
	}

	#region 地城進出與傳送點
	//地城資訊
	public void Protocol_004_001(Packet packet)
	{
		// Result 1 carries zone, world and teleport ids; results 2 and 3 only show a message, and
		// result 0 does nothing.
		byte result = packet.Get<byte>();
		switch(result)
		{
			case 0:
				  
				break;
			case 1:
				  
				ushort zoneID = packet.Get<ushort>();
				ushort worldID = packet.Get<ushort>();
				ushort teleportID = packet.Get<ushort>();
				// While in multiplayer, zone id 0 sends the client back to the lobby and the
				// handler stops there.
				if(Main.state == EScene.Multiplayer && zoneID == 0)
				{
					CoroutineMgr.StartCoroutineEx( Main.ToLobby() );
					return;
				}
				// An id that is missing from stageData ends the handler with no scene change and
				// no bypass message.
				if(!Singleton<Data>.Inst.stageData.ContainsKey(zoneID))
				{
					return;
				}


				// The multiplayer callback is attached only when the move starts from the lobby;
				// every other path passes null.
				Main.FinishCallBack callBack = Main.state == EScene.Lobby ?
					(Main.FinishCallBack)Main.MultiplayerCallBack : null;

				bool changeScene = Singleton<WorldMap>.Inst.m_HasCallChangeScene;

				// A scene load starts when coming from the lobby or a game, when the world id
				// differs from the current stage zone, or when a scene change was already asked
				// for through WorldMap. Otherwise the client stays in its current scene.
				if(Main.state == EScene.Lobby || Main.state == EScene.Game || worldID != Singleton<Stage>.Inst.zoneId || changeScene)
				{
					CoroutineMgr.StartCoroutineEx( Main.ToMultiplayer(zoneID, worldID, teleportID, callBack) );
				}
                if(UIs.GetUI<UIMain>().m_MBypass.gameObject.activeSelf)
                {
                    UIs.AddCenterMessage(Text.Get(2066), false);
                }
				break;
			case 2:
				  
				UIs.AddCenterMessage(Text.Get(2065), false);
				break;
			case 3:
				  
				UIs.AddCenterMessage(Text.Get(2071), false);
				break;
		}
	}
	#endregion

	#region 角色動作
	#region 角色該位
	//移動座標
	public void Protocol_004_002(Packet iPacket)
	{
		uint roleId = iPacket.Get<uint>();
		// An update for the local player's own role returns before the position is read, so only
		// other roles are moved by this message.
		if(Singleton<Role>.Inst.roleId == roleId)
		{
			return;
		}
		Vector3 position = iPacket.Get<HEVector3>().vector3;
		// A visible role walks to the point, while an invisible player is placed at it directly.
		// Ids found in neither dictionary are ignored.
		if(Singleton<Stage>.Inst.roles.ContainsKey(roleId))
		{
			Singleton<Stage>.Inst.roles[roleId].MoveToPosition(position, false, EMoveSender.AI);
		}
		else if(Singleton<Stage>.Inst.invisiblePlayers.ContainsKey(roleId))
		{
			Singleton<Stage>.Inst.invisiblePlayers[roleId].transform.position = position;
		}
	}
	#endregion
	#region 顯示角色
	//顯示人物
	public void Protocol_004_003(Packet packet)
	{
		// Appear messages are dropped during ToGame and Game states and in World-sized towns, and
		// the packet is not decoded in those cases.
		if(Main.state == EScene.ToGame || Main.state == EScene.Game ||
		   Singleton<Stage>.Inst.m_IsTownSize == EStaticScene.World)
		{
			return;
		}

		Singleton<Stage>.Inst.DecodeRoleAppear(packet);
	}
	#endregion
	#region 隱藏角色
	//隱藏人物
	public void Protocol_004_004(Packet packet)
	{
		// C# evaluates arguments from left to right, so the uint role id is read before the
		// disappear reason, which matches the packet order.
		Singleton<Stage>.Inst.RoleDisappear(packet.Get<uint>(), packet.Get<EObjectDisappear>());
	}
	#endregion
	#region 顯示NPC
	//顯示NPC
	public void Protocol_004_005(Packet packet)
	{
		Singleton<Stage>.Inst.DecodeNpcAppear(packet, true);
	}
	#endregion
	#region 顯示技能
	//顯示技能
	public void Protocol_004_006(Packet packet)
	{
		uint instanceId = packet.Get<uint>();
		uint objectId = packet.Get<uint>();
		ushort skillId = packet.Get<ushort>();
		Vector3 position = packet.Get<HEVector3>().vector3;
		Vector3 dest =  packet.Get<HEVector3>().vector3;
		// The received positions are offsets from the caster: when the object is found, its
		// position is added to them, and when it is not found, they are used as absolute
		// positions.
		if(Singleton<Stage>.Inst.roles.ContainsKey(objectId))
		{
			position = Singleton<Stage>.Inst.roles[objectId].position + position;
			dest = Singleton<Stage>.Inst.roles[objectId].position + dest;
		}
		else if(Singleton<Stage>.Inst.invisiblePlayers.ContainsKey(objectId))
		{
			position = Singleton<Stage>.Inst.invisiblePlayers[objectId].position + position;
			dest = Singleton<Stage>.Inst.invisiblePlayers[objectId].position + dest;
		}
		Singleton<Stage>.Inst.SkillAppear(instanceId, objectId, skillId, position);
	}
	#endregion
	#region 隱藏技能
	//隱藏技能
	public void Protocol_004_007(Packet packet)
	{
		
		// Removal runs as a coroutine, so the skill object may stay on screen until that coroutine
		// finishes.
		CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.SkillDisappear(packet.Get<uint>()));
		
	}
	#endregion
	#region 移動技能
	//移動技能
	public void Protocol_004_008(Packet packet)
	{
		uint instanceId = packet.Get<uint>();
		// An instance id that is not tracked returns before the remaining fields are read.
		if(!Singleton<Stage>.Inst.skillObjects.ContainsKey(instanceId))
		{
			return;
		}

		// The ushort is scaled by 0.01, so a value of 150 gives a move time of 1.5.
		float moveTime = 0.01f * packet.Get<ushort>();
		uint targetObjectId = packet.Get<uint>();
		Vector3 position = packet.Get<HEVector3>().vector3;

		// As with skill appear, the position is an offset from the target when the target is
		// known, and absolute otherwise.
		if(Singleton<Stage>.Inst.roles.ContainsKey(targetObjectId))
		{
			position = Singleton<Stage>.Inst.roles[targetObjectId].position + position;
		}
		else if(Singleton<Stage>.Inst.invisiblePlayers.ContainsKey(targetObjectId))
		{
			position = Singleton<Stage>.Inst.invisiblePlayers[targetObjectId].position + position;
		}

		Singleton<Stage>.Inst.skillObjects[instanceId].Move(moveTime, targetObjectId, position);
	}
	#endregion
	#region 怪物間隔數量
	//設置外掛提示
	public void Protocol_004_009(Packet packet)
	{
		ushort intervalTime = packet.Get<ushort>();
		// One ushort count is followed by exactly that many index bytes, and a count of 0 passes
		// an empty array on to the bypass display.
		ushort monsterCount = packet.Get<ushort>(1);
		byte[] indexs = new byte[monsterCount];
		for(int i=0; i<monsterCount; ++i)
			indexs[i] = packet.Get<byte>(2);

		UIs.GetUI<UIMain>().m_MBypass.ShowBypass(intervalTime, monsterCount, indexs);
	}
	#endregion
	#region 改變地裡訊息
	//改變地裡訊息
	public void Protocol_004_012(Packet packet)
	{
		ushort count = packet.Get<ushort>();
		// Each entry is a plant id followed by a visibility bool. Entries whose ids are unknown
		// are still read, which keeps the following pairs aligned.
		for(int i=0; i<count; ++i)
		{
			ushort plantId = packet.Get<ushort>();
			bool visible = packet.Get<bool>();
			if(Singleton<Stage>.Inst.plantObjects.ContainsKey(plantId))
			{
				Singleton<Stage>.Inst.plantObjects[plantId].SetActive(visible);
			}
		}
    }
	#endregion
	#region 角色採集怪物
	public void Protocol_004_013(Packet packet)
	{
		uint roleId = packet.Get<uint>();
		uint npcId = packet.Get<uint>();
		byte rewardCount = packet.Get<byte>();
		RewardData[] rewardData = new RewardData[rewardCount];
		for(int i=0; i<rewardCount; ++i)
			rewardData[i] = packet.Get<RewardData>();
	}
	#endregion
	#region 改變角色狀態
	//改變角色狀態
	public void Protocol_004_020(Packet packet)
	{
		uint roleId = packet.Get<uint>();
		// The target is looked up among visible roles first and then among invisible players. If
		// it is in neither, the handler returns before the change type is read.
		BaseRoleController brc;
		if(Singleton<Stage>.Inst.roles.ContainsKey(roleId))
		{
			brc = Singleton<Stage>.Inst.roles[roleId];
		}
		else if(Singleton<Stage>.Inst.invisiblePlayers.ContainsKey(roleId))
		{
			brc = Singleton<Stage>.Inst.invisiblePlayers[roleId];
		}
		else
		{
			return;
		}

		byte stateChangeType = packet.Get<byte>();
		switch(stateChangeType)
		{
			case 1://心情改變(移動速度改變)
				ushort moveSpeed = packet.Get<ushort>();
				brc.moveSpeed = moveSpeed;
				// Changes to the local player are also copied into Role.appearanceData, so the
				// stored appearance stays in step with the on-stage controller.
				if(roleId == Singleton<Role>.Inst.roleId)
				{
					Singleton<Role>.Inst.appearanceData.moveSpeed = moveSpeed;
				}
				break;
			case 2://屬性改變(真氣改變)
				// The appearance copy reads brc.force after the stage call has run, so it picks up
				// whatever that call left on the controller.
				Singleton<Stage>.Inst.RoleChangeForce(roleId, packet.Get<byte>());
				if(roleId == Singleton<Role>.Inst.roleId)
				{
					Singleton<Role>.Inst.appearanceData.force = brc.force;
				}
				break;
			case 3://新增狀態
				// Arguments are read from left to right: the ushort status id first, then the uint
				// value.
				brc.AddStatus(packet.Get<ushort>(), packet.Get<uint>(), true);
				break;
			case 4://移除狀態
				brc.RemoveStatus(packet.Get<ushort>());
				break;
			case 5://角色改變公會名稱
				brc.GuildName = packet.Get<string>();
				if(roleId == Singleton<Role>.Inst.roleId)
				{
					Singleton<Role>.Inst.appearanceData.guildName = brc.GuildName;
				}
				break;
			case 6://改變成就
				ushort changeAchievement = packet.Get<ushort>();
				brc.Achievement = changeAchievement;
				break;
			case 7://改變頭像
				// Types 7 and 8 read a ushort to keep the packet position correct and change
				// nothing; types 10, 11 and 12 read nothing.
				ushort changeHead = packet.Get<ushort>();
				break;
			case 8://改變頭像框
				ushort changeHeadFrame = packet.Get<ushort>();
				break;
			case 9://改變現在HP(非寵物)
				uint changeCurrentHP = packet.Get<uint>();
				brc.CurrentHP = changeCurrentHP;
				if(roleId == Singleton<Role>.Inst.roleId)
				{
					Singleton<Role>.Inst.appearanceData.currentHp = changeCurrentHP;
				}
				break;
			case 10://改變現在凝氣(非寵物)
				break;
			case 11://改變現在耐力(非寵物)
				break;
			case 12://設定佇列類型(NPC)
				break;
			case 13://設定ownerId
				brc.ownerId = packet.Get<uint>();
				break;
			case 14://死亡(HP = 0)
				// A death notice sets HP to zero and clears all statuses on the controller.
				brc.CurrentHP = 0;
				brc.RemoveAllStatus();
				break;
			case 15:
				ushort heroId = packet.Get<ushort>(1);
		        byte heroRank = packet.Get<byte>(1);
				if(roleId == Singleton<Role>.Inst.roleId)
				{
					Singleton<Role>.Inst.appearanceData.heroID = heroId;
					Singleton<Role>.Inst.appearanceData.heroRank = heroRank;
				}
				// The look changes for any role, but the hero id and rank are stored in
				// appearanceData only for the local player.
				brc.ChangeRoleLook(heroId, heroRank);
				break;
			case 16://改變名稱
				brc.RoleName = packet.Get<string>();
				break;
		}
	}
	#endregion
	#region 強制移動座標
	//強制移動座標
	public void Protocol_004_101(Packet packet)
	{
		uint roleId = packet.Get<uint>();
		Vector3 position = packet.Get<HEVector3>().vector3;
		if(Singleton<Stage>.Inst.roles.ContainsKey(roleId))
		{
			// The role keeps its current height, so only x and z come from the server. Invisible
			// players take the full position, y included.
			position.y = Singleton<Stage>.Inst.roles[roleId].position.y;
			// The true flag and the Server sender set this apart from the ordinary AI-driven move
			// in Protocol_004_002.
			Singleton<Stage>.Inst.roles[roleId].MoveToPosition(position, true, EMoveSender.Server);
		}
		else if(Singleton<Stage>.Inst.invisiblePlayers.ContainsKey(roleId))
		{
			Singleton<Stage>.Inst.invisiblePlayers[roleId].transform.position = position;
		}
	}
	#endregion
	#region 角色瞬間移動
	//角色瞬間移動
	public void Protocol_004_102(Packet packet)
	{
		
		uint roleId = packet.Get<uint>();
		Vector3 position = packet.Get<HEVector3>().vector3;
		// After the position comes a teleport kind, which the role's teleport call receives along
		// with the position.
		EObjectTeleport extraParm = packet.Get<EObjectTeleport>();
		if(Singleton<Stage>.Inst.roles.ContainsKey(roleId))
		{
			Singleton<Stage>.Inst.roles[roleId].TeleportToPosition(position, extraParm);
			switch(extraParm)
			{
				case EObjectTeleport.Skill:     break;
				case EObjectTeleport.StartPoint:    break;
				case EObjectTeleport.WalkObstacle:  break;
			}
		}
		else if(Singleton<Stage>.Inst.invisiblePlayers.ContainsKey(roleId))
		{
			Singleton<Stage>.Inst.invisiblePlayers[roleId].transform.position = position;
		}
	}
	#endregion
	#region 角色停止移動
	//停止角色移動
	public void Protocol_004_104(Packet packet)
	{
		uint roleId = packet.Get<uint>();
		Vector3 position = packet.Get<HEVector3>().vector3;
		if(Singleton<Stage>.Inst.roles.ContainsKey(roleId))
		{
			position.y = Singleton<Stage>.Inst.roles[roleId].position.y;
			// A role the player controls, or one owned by the player, simply stops where it is.
			// Other roles are walked to the position the server sends.
			if(Singleton<Stage>.Inst.roles[roleId].isPlayerControl ||
				Singleton<Stage>.Inst.roles[roleId].ownerIsPlayer)
			{
				Singleton<Stage>.Inst.roles[roleId].StopMove();
			}
			else
			{
				Singleton<Stage>.Inst.roles[roleId].MoveToPosition(position, true, EMoveSender.Server);
			}
		}
		else if(Singleton<Stage>.Inst.invisiblePlayers.ContainsKey(roleId))
		{
			Singleton<Stage>.Inst.invisiblePlayers[roleId].transform.position = position;
		}
	}
	#endregion
	#endregion

	#region 交易
	public void Protocol_005_040(Packet packet)
	{
		
	}
	public void Protocol_005_041(Packet packet)
	{
		// Coin exchange replies are handled entirely by Mall.
		Singleton<Mall>.Inst.Protocol_RecWarriorToWarriorCoin(packet); 
	}
	#endregion

	#region 道具
	//增加道具數量
	public void Protocol_005_050(Packet packet)
	{
		Singleton<Bag>.Inst.Protocol_AddBagItem(packet);
		
	}
	
	//修改道具訊息
	public void Protocol_005_051(Packet packet)
	{
		Singleton<Bag>.Inst.Protocol_ModifyBagItem(packet);
		// After the bag item has been modified, an open gem window reloads its list, so the gems
		// shown match the new item data.
		UIEquipGem ui_gem = UIs.GetUI<UIEquipGem>();
		if(ui_gem != null && ui_gem.isVisible)
		{
			ui_gem.UpdateGemList();
		}
	}
	
	//所有道具
	public void Protocol_005_052(Packet packet)
	{
		D.Log("Protocol_005_052");
		// Nothing is read from this packet; the bag is re-sorted and then each open view that
		// shows bag contents is redrawn.
		Singleton<Bag>.Inst.SortBag();
		if(UIs.Visible<UIBag>())
		{
			UIBag uiBag = UIs.GetUI<UIBag>();
			uiBag.UpdateScrollView();
		}

		// The obtain window refreshes only when it was opened for using an item.
		if(UIs.Visible<UIObtain>() && UIs.GetUI<UIObtain>().m_Intent == UIObtain.EIntent.UseItem)
			UIs.GetUI<UIObtain>().UpdateDataIntoUI();

		UIGashapon uiGashapon = UIs.GetUI<UIGashapon>();
		if(uiGashapon != null && uiGashapon.isVisible)
			uiGashapon.UpdateCouponOrAdjunctHint();
	}
	
	//道具冷卻時間
	public void Protocol_005_057(Packet packet)
	{
		byte result = packet.Get<byte>();
		switch(result)
		{
		case 1:
			break;
		case 2:
			D.Log("5_57_2 not open");
			break;
		case 3:
			D.Log("5_57_3 item not found");
			break;
		case 4:
			D.Log("5_57_4");
			break;
		}
	}
	
	//使用道具
	public void Protocol_005_058(Packet packet)
	{
		byte result = packet.Get<byte>();
		switch(result)
		{
		case 1:
			break;
		case 2:
			D.Log("5_58_2");
			break;
		}
	}
	
	//使用瞬移道具
	public void Protocol_005_059(Packet packet)
	{
		byte result = packet.Get<byte>();
		switch(result)
		{
		// On success three uints are read: coin, AP and advance points. A message is shown only
		// for a value that is not zero.
		case 1:
			uint getCoin = packet.Get<uint>();
			uint getAP = packet.Get<uint>();
			uint getAdvanceDot_1_10 = packet.Get<uint>();
			if(getAP != 0)
				UIs.AddCenterMessage(string.Format(Text.Get(700021), getAP.ToString()), false);		//700021:您已获得{0}点魔力！
			if(getAdvanceDot_1_10 != 0)
				UIs.AddCenterMessage(string.Format(Text.Get(700050), getAdvanceDot_1_10.ToString()), false);
			break;
		case 2:
			break;
		case 3:
			break;
		}
	}
	
	//出售物品
	public void Protocol_005_060(Packet packet)
	{
		// Selling, equipping and removing gems, moving items to the temporary slot, and shard
		// merges are each parsed by the Bag or Item singleton's own receive method.
		Singleton<Bag>.Inst.Protocol_RecSellItem(packet);
	}
	
	//合成道具
	public void Protocol_005_061(Packet packet)
	{
		//無寶石合成
	}
	#endregion

	public void Protocol_005_062(Packet packet)
	{
		
	}

	#region 裝備寶石
	public void Protocol_005_065(Packet packet)
	{
		Singleton<Item>.Inst.Protocol_RecEquipGem(packet);
	}
	#endregion

	#region 移除寶石
	public void Protocol_005_066(Packet packet)
	{
		Singleton<Item>.Inst.Protocol_RecOffGem(packet);
	}
	#endregion

	#region 搬移到臨時格
	public void Protocol_005_067(Packet packet)
	{
		Singleton<Item>.Inst.Protocol_MoveToCashPlace(packet);
	}
	#endregion
	
	public void Protocol_005_070(Packet packet)
	{
	}

	#region 吞併寶物皮片
	public void Protocol_005_072(Packet iPacket)
	{
        D.Log("Protocol_005_072 Enter.");
		Singleton<Bag>.Inst.Modify_IndianaShardData(iPacket);
	}
	#endregion
}
