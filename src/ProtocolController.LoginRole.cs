/*
 * Turns server packets about the connection, login, role creation and daily resets into client
 * state and on-screen feedback. Each handler reads its fields from the Packet in the fixed order
 * the server writes them, and then updates shared singletons such as Role, Mission, Bag, Warrior,
 * Mall and Society, or opens UI. Role creation is a two-step exchange: a successful name check in
 * Protocol_002_004 calls SendCreatRole on the visible creation screen, and Protocol_002_002 then
 * handles the creation result. Protocol_002_003 is fed by many packets, each tagged with a type
 * byte that selects which block of role data follows. Type 0 runs the request and setup work that
 * enters play.
 */
#define DEBUG_LEVEL_WARN
#define DEBUG_LEVEL_ERROR

using UnityEngine;
using Newtonsoft.Json;

public partial class ProtocolController
{
	//顯示斷線原因
	public void Protocol_001_010(Packet packet)
	{
		// The cause byte picks a caption and message for the disconnect dialog. Several causes
		// share one text id, and any cause not listed falls to the default text.
		byte cause = packet.Get<byte>();
		D.LogWarning("Disconnect !! Cause " + cause);
		
		string caption = Text.Get(2048u);
		string message = string.Empty;
		switch (cause)
		{
		case 1:
			message = Text.Get(2051u);
			break;
		case 2:
			message = Text.Get(2053u);
			break;
		case 3:
			message = Text.Get(2052u);
			break;
		case 4:
			message = Text.Get(2054u);
			break;
		case 5:
			message = Text.Get(2055u);
			break;
		case 6:
			message = Text.Get(2053u);
			break;
		case 7:
			message = Text.Get(2053u);
			break;
		case 8:
			message = Text.Get(2053u);
			break;
		case 9:
			// Causes 9 and 13 return at once, so they skip the dialog, the creation-screen camera
			// switch and the BattleManager stop below.
			RMS.GameVersionError();
			return; // 不用再做下面的事情
		case 13:
			// 授權改過密碼強制要求回到登入畫面。
			Main.DisconnectCheckCallback(UICheckBox.ECheckResult.True, null, false);
			return;
		case 14:
			message = Text.Get(2051u);
			break;
		case 16:
			message = Text.Get(2057u);
			break;
		case 17:
			message = Text.Get(2057u);
			break;
		case 18:
			message = Text.Get(2057u);
			break;
		case 19:
			message = Text.Get(2057u);
			break;
		case 20:
			message = Text.Get(2057u);
			break;
		case 21:
			message = Text.Get(2057u);
			break;
		case 23:
			message = Text.Get(2051u);
			break;
		case 24:
			message = Text.Get(2058u);
			break;
		case 25:
			message = Text.Get(2058u);
			break;
		case 26:
			message = Text.Get(2059u);
			break;
		case 27:
			message = Text.Get(2059u);
			break;
		case 30:
			message = Text.Get(2051u);
			break;
		case 32:
			message = Text.Get(2051u);
			break;
		case 33:
			message = Text.Get(2057u);
			break;
		case 34:
			// Only causes 34 and 35 replace the default caption. The same two causes get the quit
			// callback further down instead of the disconnect callback.
			caption = Text.Get(2064u);
			message = Text.Get(2060u);
			break;
		case 35:
			caption = Text.Get(2064u);
			message = Text.Get(2060u);
			break;
		case 50:
			message = Text.Get(2061u);
			break;
		case 51:
			message = Text.Get(2061u);
			break;
		case 52:
			message = Text.Get(2061u);
			break;
		case 101:
			message = Text.Get(2053u);
			break;
		default:
			message = Text.Get(2057u);

			break;
		}
		
		// Any dialog already open is closed first, so the new one does not stack on an earlier
		// prompt.
		UIs.CloseUI<UICheckBox>();

		// Example: cause 34 gives caption 2064 and message 2060, and confirming calls
		// Main.QuitAppCheckCallback. Cause 5 keeps caption 2048, uses message 2055, and confirming
		// calls Main.DisconnectCheckCallback.
		if (cause == 34 || cause == 35)
		{
			UIs.OpenUI<UICheckBox>(
				new object[] { caption, message, Text.Get(111u), string.Empty, string.Empty, new UICheckBox.CheckCallback(Main.QuitAppCheckCallback) });
		}
		else
		{
			UIs.OpenUI<UICheckBox>(
				new object[] { caption, message, Text.Get(111u), string.Empty, string.Empty, new UICheckBox.CheckCallback(Main.DisconnectCheckCallback) });
		}

		
		if (UIs.GetUI<UICreateRole>() != null && UIs.GetUI<UICreateRole>().gameObject.activeSelf)
		{
			// 当斷線場景是創角,需要主場景,讓他回到登入,不然會停是停在創角畫面
			CameraController.Inst.ShowCamera(false, 0.01f, 1000);
		}
		BattleManager.Inst.Stop();

		
	}
	
	//每日更新資訊
	public void Protocol_001_011(Packet packet)
	{
		//--after 00:00 new day event
		VipData vipData;
		// The whole day-change refresh runs only when the role's current vip and level both have
		// table entries. If either lookup fails, nothing below is reset.
		if (!Singleton<Data>.Inst.vipData.TryGetValue((ushort)Singleton<Role>.Inst.roleData.vip, out vipData))
			return;
		LVData lvData;
		if (!Singleton<Data>.Inst.lvData.TryGetValue(Singleton<Role>.Inst.roleData.level, out lvData))
			return;

		// A fresh 50-byte array puts every activity count back to zero for the new day.
		Singleton<Role>.Inst.activityTimes = new byte[50];

        Singleton<ActivityRedDot>.Inst.UpActivityRedDot(true);


		if (UIs.GetUI<UIActivity>() != null)
		{
			// Clearing this flag on an open activity UI marks it for rebuilding with the reset
			// counts.
			UIs.GetUI<UIActivity>().m_IsResetUI = false;
		}
		
		//公會活動,重新從伺服器請求資料
		Singleton<Society>.Inst.IsRestartGuildActivity = true;


		
		Singleton<MTenshaDanData>.Inst.InitData(false);
		UIActivity_Pinjiu.m_Data.GetPinJinData();
		//--商作相關

		Singleton<Mall>.Inst.buyRecords = new BuyRecord().items;
		Singleton<Mall>.Inst.vipBuyRecords = new VipBuyRecords().items;
		Singleton<Mall>.Inst.CollectShop();
		//--對背包受到一般物品交易次數請求
		Singleton<Mall>.Inst.Send_UISellInfoQuery();
		//--每日登入次數增加
		Singleton<Role>.Inst.roleData.dailyAwardFlag = 0;
		Singleton<Role>.Inst.roleData.dailyLoginDays++;
		Singleton<Role>.Inst.roleData.continueLoginDays++;
		
		if (UIs.Visible<UILoginAward>())
		{
			UILoginAward ui = UIs.GetUI<UILoginAward>();
			ui.CrossDayActionUpdateUI();
		}
		
		//----- 獲得公會建設情報
		Singleton<Role>.Inst.Send_20_060((byte)eEventID.GUILD_BUILD);
		Singleton<Role>.Inst.Send_20_060((byte)eEventID.GUILD_CONTINUE);

//      公會建設次數更新
		UISociety UISociety = UIs.GetUI<UISociety>();
		if (UISociety != null && UISociety.isVisible)
		{
			UISociety.m_GuildBuildUI.UpdateConsumeInfo();
		}

		UIFeats UIFeats = UIs.GetUI<UIFeats>();
		if (UIFeats != null && UIFeats.isVisible)
		{
			// The request is sent only while the feats UI is open, so that a visible screen gets
			// current data.
			ClientSocket.Send(17,4);
		}
		

		//直購販賣店商品重新整理
		if (UIs.Visible<UIMain>() && UIMain.m_SecneNpcList.ContainsKey(EInterFaceKind.Direct_Purchase_Store))
		{
			UIMain.SceneNpcData sceneNpcData = UIMain.m_SecneNpcList[EInterFaceKind.Direct_Purchase_Store];
			ModelController mctl = UIMain.m_SecneNpcList[EInterFaceKind.Direct_Purchase_Store].m_ModelController;
			GameObject go = mctl.m_Model;
			Singleton<Warrior>.Inst.DirectPurchaseUpdate();
			ushort id = Singleton<Warrior>.Inst.m_DirectPurchaseID;
			UINpcData uiData = Singleton<Data>.Inst.m_UINpcData[Singleton<Data>.Inst.npcData[mctl.m_RoleController.appearance.npcId].AIID];
			// The NPC's UI table decides whether its HUD shows at all. A zero HUDShow means
			// hidden.
			bool isshow = uiData.HUDShow == 0 ? false : true;
			// An id of zero means there is no offer today, so the hero model is not rebuilt.
			if (id != 0)
			{
				if (go.GetComponent<MNewRoleManager>() == null)
				{
					// The component is added only if it is missing, so a repeated day change
					// reuses the one already on the model.
					go.AddComponent<MNewRoleManager>();
				}
				go.GetComponent<MNewRoleManager>().m_RoleStar = (byte)Singleton<Data>.Inst.npcData[mctl.m_RoleController.npcId].scale;
				go.GetComponent<MNewRoleManager>().Init((int)id, EModelKind.Hero, go.transform, 8);
				int s = Singleton<Data>.Inst.npcData[mctl.m_RoleController.npcId].scale;
				float size = 1f;
				// The skeleton size factor is multiplied by the NPC scale taken as a percent.
				// Example: a Big skeleton with scale 150 gives 1.2 * 1.5 = 1.8, so the HUD anchor
				// sits at appearance.height * 1.8.
				switch (Singleton<Data>.Inst.m_HeroData[(byte)id].AnimatorIndex)
				{
				case ESkeleton.Big:
					size = 1.2f;
					break;
				case ESkeleton.Man:
					size = 1.05f;
					break;
				case ESkeleton.Woman:
					size = 1.0f;
					break;
				default:
					size = 1f;
					break;
				}
				size *= s / 100f;
				mctl.m_RoleController.hudAnchor.transform.localPosition = Vector3.up * (mctl.m_RoleController.appearance.height * size);
				mctl.m_RoleController.appearance.name = Function.GetHeroName(id);
			}
			// With no offer, HUDShow is written back as zero in the shared UI table entry, and the
			// store NPC is deactivated.
			if (Singleton<Warrior>.Inst.m_DirectPurchaseID == 0)
			{
				uiData.HUDShow = 0;
				isshow = false;
			}
			sceneNpcData.m_IsActive = isshow;
			sceneNpcData.SetActive(isshow, uiData.HUDShow);
		}
	}
	
	public void Protocol_001_012(Packet packet)
	{

		// On logout, on-screen messages and bullet comments are cleared so nothing carries over to
		// the next session.
		UIMessage UImessage = UIs.GetUI<UIMessage>();
		if (UImessage != null)
		{
			UImessage.ClearCenterMsg();
			UImessage.ClearTopMsg();
			UImessage.DestroyAllDammu();
		}
		Singleton<Role>.Inst.m_CurPuzzleID = 0;
		// Nulling every daily mission entry matters later. Protocol_002_003 type 4 shows change
		// messages only for entries that are not null, so the first mission load after a relogin
		// shows none.
		for (int i=0;i<Singleton<Mission>.Inst.GetDailyMissionData.Length;i++)
		{
			if(Singleton<Mission>.Inst.GetDailyMissionData[i] != null)
			{
				Singleton<Mission>.Inst.GetDailyMissionData[i] = null;
			}
		}
		//判斷戰鬥中斷線不存檔
		RMSGlobal.m_IsCheckSaveStage = false;

		//登出紀錄
		Singleton<SDKFunction>.Inst.SendEvent("Logout", "logout", JsonConvert.SerializeObject(new LogData(Singleton<Role>.Inst.loginAccount, Singleton<Role>.Inst.serverDateTime.ToString())));
	}
	
	//顯示跑馬燈訊息
	public void Protocol_001_016(Packet packet)
	{
		string text = string.Empty;
		//client text id            
		uint id = packet.Get<uint>();
		// A nonzero id means a client text template. A byte count of uint parameters follows, at
		// most 255, and they are merged into the template. An id of zero means the full text
		// follows as a string instead.
		if(id > 0){
			byte size = packet.Get<byte>(); //block size
			uint[] block = new uint[size];
			for(int i=0;i<block.Length;i++){ //block data
				block[i] = packet.Get<uint>();
			}
			text = Function.ParseMailContent(Text.Get(id),block);
		}else{
			text = packet.Get<string>();
		}
		UIs.AddCenterMessage(text);
	}
	
	//GM 改變連接位置
	public void Protocol_001_018(Packet packet)
	{
		// Builds a single server entry with Id 0 from the address and port in the packet. The
		// client then reconnects to it.
		var server = new ServerData();
		server.Id = 0;

		server.address = packet.Get<string>();
		server.port = packet.Get<int>();
		
		// Resetting the login kind and check code makes the reconnect go through a normal login.
		Singleton<Role>.Inst.loginKind = ELogin.Login;
		Singleton<Role>.Inst.loginCheckCode = 0;
		
		// The socket is reset before the new server is added and before Connect is called, so the
		// connection uses the entry built here.
		MonoSingleton<ClientSocket>.Inst.Reset();
		
		MonoSingleton<ClientSocket>.Inst.serverList.Add(server);
		
		MonoSingleton<ClientSocket>.Inst.Connect(true);
	}
	
	//回傳原因
	public void Protocol_001_021(Packet packet)
	{
		int error = packet.Get<int>();
		// A code of 1 is ignored. Any other value opens a dialog showing the raw number, and
		// confirming it takes the disconnect path.
		if (error == 1) return;
		
		UIs.OpenWaitUI<UICheckBox>(
			new object[] { Text.Get(848u), "error code : " + error, Text.Get(801u), string.Empty, string.Empty, new UICheckBox.CheckCallback(Main.DisconnectCheckCallback) });
	}
	
	//---------------------------------------------------------------------------------------
	
	//通知創角
	public void Protocol_002_001(Packet packet)
	{
		CoroutineMgr.StartCoroutineEx(Main.ToCreateRole());
	}
	
	//創角結果
	public void Protocol_002_002(Packet packet)
	{
		// Result 1 is success. It plays the creation effect and sends a CreateRole analytics event
		// with the account and server time.
		byte result = packet.Get<byte>();
		switch (result)
		{
		case 1:
			
			UIs.GetUI<UICreateRole>().PlayGenderParticl(false);
			Singleton<SDKFunction>.Inst.SendEvent("CreateRole", "CreateRole", JsonConvert.SerializeObject(new LogData(Singleton<Role>.Inst.loginAccount, Singleton<Role>.Inst.serverDateTime.ToString())));
				
			break;
		case 2:
			UIs.AddCenterMessage(Text.Get(2020u), false);
			break;
		case 3:
			UIs.AddCenterMessage(Text.Get(2019u), false);
			break;
		// Results 4, 6 and 7 show no message. They still reach the camera restore below.
		case 4:
			// 角色名稱過長
			break;

		case 6:
			// 服務器角色已經滿了
			break;
		case 7:
			// 服務器角色禁止創建
			break;
		case 8:
			UIs.AddCenterMessage(Text.Get(2021u), false);
			break;

		default:
			D.Log("Role create fail !! Cause " + result);
			break;
		}
		// On any failure the camera is shown again so that the creation screen stays usable for
		// another try.
		if (result != 1)
		{
			CameraController.Inst.ShowCamera(true, 0.01f, 1000);
		}

		
		
	}
	
	//通知遊戲開始
	public void Protocol_002_003(Packet packet)
	{
		// The type byte decides which block of fields follows. Each case reads exactly its own
		// block, and unlisted types read nothing more.
		byte type = packet.Get<byte>();
		D.LogWarning("Start Game Result = "+type);
		
		switch (type)
		{
		// Type 0 closes the login UI and sends the queries that enter play. The scene change runs
		// only when coming from the login scene.
		case 0:
			UIs.CloseUI<UILogin>();

			//只有登入時才要執行
			if(Main.state == EScene.Login)
			{
				// If the flag linked to stage 102 is set, the player goes straight to the lobby.
				// Otherwise the game is entered only if lesson 1 is not triggered.
				if(Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray,Singleton<Data>.Inst.stageData[102].m_StageSign))
				{
					//跳過教學
					CoroutineMgr.StartCoroutineEx(Main.ToLobby());
				}
				else if(!Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(1,0))
				{
					//創角進入遊戲
					Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.Login,true,true);
					CoroutineMgr.StartCoroutineEx(Main.CreateRoleToGame());
				}
				Singleton<RedDotMessage>.Inst.InitRedDot();
			}
			
			// These three sends go first and pass false, ahead of the other queries.
			ClientSocket.Send(15,5,false);
			ClientSocket.Send(15,6,false);
			ClientSocket.Send(15,8,false);//架構要求先送流程

			ClientSocket.Send(2, 45);
			Singleton<Mall>.Inst.SendRefreshSecretShop(false);
			Singleton<Item>.Inst.Send_QueryVipInfo();
			Singleton<Society>.Inst.SendGetServerGuildList();
			Singleton<Letter>.Inst.SendGetMail(false);
			Singleton<Society>.Inst.m_GatherGroundOfPeople.GetSingMenCount();

			UIActivity_Pinjiu.m_Data.GetPinJinData();

			UIStar_Activities.InitTitle();
			Singleton<MTenshaDanData>.Inst.InitData(true);
		
			Singleton<Friends>.Inst.m_RecordApplyRoleID.Clear();
			
			Singleton<Society>.Inst.GetServerGuildData();

			Notifications.Init();

			Singleton<SDKFunction>.Inst.SendEvent("Login","Login",JsonConvert.SerializeObject(new LogData(Singleton<Role>.Inst.loginAccount, Singleton<Role>.Inst.serverDateTime.ToString()))); 

			//----- 獲得公會建設情報
			Singleton<Role>.Inst.Send_20_060((byte)eEventID.GUILD_BUILD);
			Singleton<Role>.Inst.Send_20_060((byte)eEventID.GUILD_CONTINUE);

			Singleton<Twenty>.Inst.SendSteelTodayScore();


			// 請求自己推播Token
			MonoSingleton<WLDcGCM>.Inst.SendDeviceTokenToServer();

			Singleton<Role>.Inst.SendPlatform();

			break;
		case 1:
			// Type 1 reads the name and then a gender byte, in that order.
			Singleton<Role>.Inst.appearanceData.name = packet.Get<string>();
			Singleton<Role>.Inst.appearanceData.gender = (EGender)packet.Get<byte>();
			
			break;
		case 2:
			
			// The role data is read into the existing object. Restore times then become absolute,
			// as server time plus the remaining seconds the server sent.
			Singleton<Role>.Inst.roleData = packet.Get<RoleData>(Singleton<Role>.Inst.roleData);
			Singleton<Role>.Inst.physicalRestoreTime = Singleton<Role>.Inst.serverDateTime.AddSeconds(Singleton<Role>.Inst.roleData.physicalRestoreTime);
			Singleton<Role>.Inst.energyRestoreTime = Singleton<Role>.Inst.serverDateTime.AddSeconds(Singleton<Role>.Inst.roleData.energyRestoreTime);
			break;
		case 3:
			
			break;
		case 4:
			///任務資訊

			D.Log("進來了!!!2-3-4");

			// m_TF is set before the loop, so every mission slot that already holds data gets its
			// change messages checked.
			Singleton<Mission>.Inst.m_TF = true;

			//特殊任務
			Singleton<Mission>.Inst.SetSpecialMission = packet.Get<SpecialMission>();
			//一般任務
			for(int i=0;i<Singleton<Mission>.Inst.GetDailyMissionData.Length;i++)
			{
				Mission.DailyMissionData data = new Mission.DailyMissionData();
				data.index = (ushort)(i+1);
				data.DailyMission = packet.Get<DailyMission>();
				
				//每日任務播一般跳字
				if(Singleton<Mission>.Inst.m_TF && Singleton<Mission>.Inst.GetDailyMissionData[i] != null)
					Singleton<Mission>.Inst.CheckMunberDoShowMessage(data); 
				
				Singleton<Mission>.Inst.GetDailyMissionData[i] = data;
			}
			//每日任務:可以領取次數
			Singleton<Mission>.Inst.SetRefreshCount = packet.Get<byte>();
			//每日任務:完成數
			Singleton<Mission>.Inst.SetCompleteCount = packet.Get<byte>();
			//目前總積分
			Singleton<Mission>.Inst.SetScore = packet.Get<ushort>();

			D.Log("Server 傳來的總積分 = "+Singleton<Mission>.Inst.GetScore);
			
			//Remark : 刷新每日積分UI
			if (UIs.GetUI<UIMission>() != null)
				UIs.GetUI<UIMission>().UpUIMissionData();
			
			break;


		case 5:
			//任務更新

			break;
		case 11:
			///野外地圖相關資訊
			break;
		case 15:
			///城鎮相關資訊
			Singleton<Role>.Inst.towns.Clear();
			byte townNumber = packet.Get<byte>();
			for (byte i = 0; i < townNumber; i++)
			{
				Singleton<Role>.Inst.SetTown((byte)(i + 1), packet.Get<byte>());
			}
			break;
			
		case 20:

			//背包資訊
			Singleton<Bag>.Inst.Reset();
			Singleton<Bag>.Inst.bagLimit = packet.Get<ushort>();
			byte size = packet.Get<byte>();
			
			// Each section has an item count, and each item is a slot byte followed by its
			// ItemSaveData. Example: with sections of 2 and 1 items, the first two items go to
			// section 1 and the third to section 2.
			for (int i = 0; i < size; i++)
			{
				byte itemNumber = packet.Get<byte>();
				for (int j = 0; j < itemNumber; j++)
				{
					//左括號:背包位置  右括號:道具
					//1~72:一般區 73~144:物品區
					Singleton<Bag>.Inst.AddBagItem((byte)(i + 1), packet.Get<byte>(), packet.Get<ItemSaveData>(new ItemSaveData()));
				}
			}
			// The maximum limit comes after all items, then the bag is sorted.
			Singleton<Bag>.Inst.bagLimitMax = packet.Get<ushort>();
			Singleton<Bag>.Inst.SortBag();


			// An existing but hidden bag UI is only flagged to rebuild the next time it opens.
			if (UIs.GetUI<UIBag>() != null && !UIs.Visible<UIBag>())
				UIs.GetUI<UIBag>().m_IsNeedInit = true;

			break;
		case 21:
			//礼品商城商品資訊
			Singleton<Mall>.Inst.Protocol_RecBlackInfo(packet);
			break;
		case 22:
			///武將資訊
			
			Singleton<Warrior>.Inst.warriors.Clear();
			Singleton<Warrior>.Inst.warriorFightPoint.Clear();

			ushort warriorSize = packet.Get<ushort>();
			// Each warrior is a save record followed at once by its bag record. Both are keyed by
			// the record's npcId.
			for (int i = 0; i < warriorSize; i++)
			{
				var saveData = packet.Get<WarriorSaveData>(); //武將資訊 
				var saveBagData = packet.Get<WarriorSaveBagData>();	//武將背包 

				Singleton<Warrior>.Inst.AddWarrior(saveData.npcId, saveData);
				Singleton<Warrior>.Inst.AddWarriorBag(saveData.npcId, saveBagData);
			}
			break;
		case 23:
			///武將銅板資訊
			Singleton<Warrior>.Inst.ResetWarriorCoin();
			
			ushort coinSize = packet.Get<ushort>();
			for (int i = 0; i < coinSize; i++)
			{
				// The arguments read the coin id and then the amount, left to right. The last
				// argument is true only on the final entry, when i+1 equals coinSize.
				Singleton<Warrior>.Inst.SetWarriorCoin(packet.Get<ushort>(), packet.Get<ushort>(), false, i + 1 == coinSize);
			}
			break;
		case 24:
			///武將陣容資訊
			Singleton<Warrior>.Inst.SetWLDeploy(packet.Get<DeploySaveData>());
			break;
		case 28:
			//特賣商城商品資訊
			Singleton<Mall>.Inst.Protocol_RecBlackGoods(packet);
			break;
		case 29:
			//限量商品購買紀錄
			Singleton<Mall>.Inst.Protocol_RecBuyRecords(packet);
			break;
		case 31:
			//公會資訊
			Singleton<Society>.Inst.SetPlayerGuildInfo(packet);
			break;
		case 38:
			//插畫資料
			Singleton<Bag>.Inst.Init_IndianaShardData(packet);
			break;
		case 43:
			//給予他人錢幣資訊
			byte num = packet.Get<byte>();
			GiveOtherMoneyData.GiveOtherMonetyMen[] money = new GiveOtherMoneyData.GiveOtherMonetyMen[num];
			byte[] temp = new byte[num];
			for(int i=0;i<num;i++)
			{
				money[i] = new GiveOtherMoneyData.GiveOtherMonetyMen(packet.Get<byte>(),packet.Get<byte>());
			}
			
			byte useCount = packet.Get<byte>();
			byte year = packet.Get<byte>();
			byte month = packet.Get<byte>();
			byte day = packet.Get<byte>();
			byte hour = packet.Get<byte>();
			byte minute = packet.Get<byte>();
			byte second = packet.Get<byte>();
			
			
			System.DateTime resetTime;
			// A zero year means no reset time is set, so one day before server time is used.
			// Otherwise the year byte is added to 2000.
			if(year == 0)
			{
				resetTime = Singleton<Role>.Inst.serverDateTime.AddDays(-1);
			}else{
				resetTime = new System.DateTime(2000 + year,month,day,hour,minute,second);
			}
			
			Singleton<Society>.Inst.m_GiveOtherMoney.Init(money,useCount,resetTime);
			break;
		case 44:
			//有關師徒資料
			uint charid = packet.Get<uint>();
			string charname = packet.Get<string>();
			byte charlevel = packet.Get<byte>();
			byte charavatar = packet.Get<byte>();
			
			year = packet.Get<byte>();
			month = packet.Get<byte>();
			day = packet.Get<byte>();
			hour = packet.Get<byte>();
			minute = packet.Get<byte>();
			second = packet.Get<byte>();
			
			if(year == 0)
			{
				resetTime = Singleton<Role>.Inst.serverDateTime.AddDays(-1);
			}else{
				resetTime = new System.DateTime(2000 + year,month,day,hour,minute,second);
			}
			
			byte usecount = packet.Get<byte>();
			byte jointhreeArriveTime = packet.Get<byte>();
			
			Singleton<Society>.Inst.m_MasterTeachMe.Init(charid,charname,charlevel,charavatar,resetTime,usecount,jointhreeArriveTime);
			break;
		case 45:
			// The old levels are copied first so that rises can be found after the 6 level bytes,
			// 2 point bytes and 3 active bytes are read.
			byte[] tempLevel = new byte[6];
			for (int i=0; i<tempLevel.Length; i++)
			{
				byte level = Singleton<Role>.Inst.m_MysteryScrollLevel[i];
				tempLevel[i] = level;
			}

			for (int i=0; i<6; i++)
			{
				Singleton<Role>.Inst.m_MysteryScrollLevel[i] = packet.Get<byte>();
			}
			for (int i=0; i<2; i++)
			{
				Singleton<Role>.Inst.m_MysteryScrollPoint[i] = packet.Get<byte>();
			}
			for (int i=0; i<3; i++)
			{
				Singleton<Role>.Inst.m_MysteryScrollActive[i] = packet.Get<byte>();
			}

			Singleton<RedDotController>.Inst.SendMessage(ERedDotInfo.MysteryScrollPoint);
			if(UIs.Visible<UIMysteryScroll>())
			{
				for (int i=0; i<tempLevel.Length; i++)
				{
					// A message is shown for each series whose level went up, naming the skill at
					// the new level minus one. Example: going from 2 to 3 uses entry [i][2].
					if(tempLevel[i] < Singleton<Role>.Inst.m_MysteryScrollLevel[i])
					{
						int FrontKind = Singleton<Role>.Inst.m_MysteryScrollLevel[i];
						SkillData FrontSkillData = UIs.GetUI<UIMysteryScroll>().m_SkillData_AllSeries[i][FrontKind - 1];
						UIs.AddCenterMessage(string.Format(Text.Get(21014u),Text.Get(FrontSkillData.name)));
					}
				}
			}
			
			break;
		case 50:
			// The action-flag dictionary is rebuilt from the array entries whose event id is
			// nonzero. Lesson caches are then refreshed to match.
			Singleton<Role>.Inst.m_RDBFlagS = packet.Get<RDBFlagS>(Singleton<Role>.Inst.m_RDBFlagS);
			Singleton<Role>.Inst.m_DicActionFlag.Clear();
			for(int i=0;i<Singleton<Role>.Inst.m_RDBFlagS.m_FlagRDBFlagTmpTypeArray.Length;i++)
			{
				if(Singleton<Role>.Inst.m_RDBFlagS.m_FlagRDBFlagTmpTypeArray[i].m_EventID != 0)
				Singleton<Role>.Inst.m_DicActionFlag.Add(Singleton<Role>.Inst.m_RDBFlagS.m_FlagRDBFlagTmpTypeArray[i].m_EventID,Singleton<Role>.Inst.m_RDBFlagS.m_FlagRDBFlagTmpTypeArray[i].m_EventStatus);
			}
			Singleton<RookieGuideMgr>.Inst.RefreshLessonCacheArrays();
			break;
		case 51:
			ushort flid = packet.Get<ushort>();
			uint flvalue = packet.Get<uint>();
			
			// Ids up to 3000 are bits in the flag byte array and may move an active lesson
			// forward. Larger ids, such as 3001, go to the action-flag dictionary with their full
			// value.
			if(flid <= 3000)
			{
				Function.SetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray,flid,flvalue > 0 ? true : false);
				
				if(Singleton<RookieGuideMgr>.Inst.IsInLesson)
				{
					Singleton<RookieGuideMgr>.Inst.RcvFlagChage(flid);
				}
			}else{
				Function.SetFlag(Singleton<Role>.Inst.m_DicActionFlag,flid,flvalue);
			}
			break;
		case 60:
			ushort number = packet.Get<ushort>();
			for(int i=0;i<number;i++)
			{
				// The index is evaluated before the right-hand side, so each pair is read as a
				// ushort id and then a byte count.
				Singleton<Role>.Inst.m_Flags_PuzzleResetCountAy[packet.Get<ushort>()] = packet.Get<byte>();
			}
			break;
		case 61:
			break;
		case 62: //城鎮內按下採集材料 或 每日清晨跳出來所獲得的資料
			// WorldMap gets its own Packet built from this one, not the incoming object.
			Packet savePacket = new Packet();
			savePacket.Add(packet,packet.Length);
			Singleton<WorldMap>.Inst.ReceiveProtocol_RandomEventInfo(savePacket);
			break;
		case 63: //運送
			Singleton<Transport>.Inst.GetTransportData(packet);
			break;
		case 64: // 收攤
			Singleton<SaleManager>.Inst.SetSaleData(packet);
			break;
		}
	}
	
	//創角名稱結果
	public void Protocol_002_004(Packet packet)
	{
		byte result = packet.Get<byte>();
		switch (result)
		{
		case 1:
			//可以創角
			UICreateRole RoleInfo = UIs.GetUI<UICreateRole>();
			if (RoleInfo && RoleInfo.isVisible)
			{
				RoleInfo.SendCreatRole();
			}
			UIs.AddCenterMessage(Text.Get(2023u), false);
			break;
		case 2:
			//名稱重複
			UIs.AddCenterMessage(Text.Get(2020u), false);
			break;
		case 3:
			UIs.AddCenterMessage(Text.Get(2019u), false);
			break;
		case 4:
			// 角色名稱過長
			UIs.AddCenterMessage(Text.Get(2021u), false);
			break;
			
		default:
			D.Log("Role name create fail !! Cause " + result);
			break;
		}
	}

	public void Protocol_002_006(Packet packet)
	{
		Singleton<Social>.Inst.sendGiftCount = packet.Get<byte>();
		
	}
	
	// 傳送禮物卡的回應
	public void Protocol_002_007(Packet packet)
	{
		// The first byte is the status. On success, the second byte chooses between two texts:
		// 2130 when it is zero, 2129 otherwise.
		byte first = packet.Get<byte>();
		byte second = packet.Get<byte>();
		switch(first)
		{
		case 0:
			UIs.AddCenterMessage(Text.Get(2177u), false);
			break;
		case 1:
			// 成功
			if (UIs.GetUI<UISystem>() != null)
				UIs.GetUI<UISystem>().OnClick_CloseGiftCard(null);
			UIs.AddCenterMessage(second == 0 ? Text.Get(2130u) : Text.Get(2129u), false);
			break;
		case 2:
		case 3:
			UIs.AddCenterMessage(Text.Get(2174u), false);
			break;
		case 4:
			UIs.AddCenterMessage(Text.Get(2175u), false);
			break;
		case 5:
			UIs.AddCenterMessage(Text.Get(2176u), false);
			break;
		default:
			break;
		}
	}

	//登出結果  server用,client不會收到
	public void Protocol_002_008(Packet packet)
	{
		ushort logOutTime = packet.Get<ushort>();
		byte reason = packet.Get<byte>();

		// Messages appear only when the time field is 1, with reason 1 or 2. All other values do
		// nothing.
		switch (logOutTime){
		    case 1:
				switch(reason){
					case 1:
						UIs.AddCenterMessage(Text.Get(2145u), false);
					    break;
					case 2:
						UIs.AddCenterMessage(Text.Get(2147u), false);
					    break;
					case 3:
					    
					    break;
				}
				break;
		    default:
			    break;
		}

	}
	
	// 要求 SERVER 更換密碼
	public void Protocol_002_011(Packet packet)
	{
		byte result = packet.Get<byte>();
		D.Log(result);
		switch(result)
		{
		case 0:
			// 安控檢查密碼錯誤
			// 交給驗證錯誤時的模塊處理
			break;
		case 1:
			{
				string userID = packet.Get<string>();
				string desPassword = packet.Get<string>();
				// 密碼確認OK
				if (!string.IsNullOrEmpty(userID) && !string.IsNullOrEmpty(desPassword))
				{
					// 更新帳號密碼
					Singleton<Setting>.Inst.RemoveAccount(Singleton<Role>.Inst.loginAccount);
					Singleton<Role>.Inst.loginAccount = userID;
					Singleton<Role>.Inst.loginPassword = desPassword;
					Singleton<Setting>.Inst.SaveAccount(userID, desPassword);
				}
				UIs.AddCenterMessage(Text.Get(5132u), false);
				if (UIs.GetUI<UISystem>() != null)
					UIs.GetUI<UISystem>().OnClick_ClosePassword(null);
				break;
			}
		case 2:
			// 自訂密碼不存在
			break;
		case 3:
			// 自訂密碼為空白
			break;
		}
	}
	
	// 推播服能
	public void Protocol_002_012(Packet packet)
	{
		// The prompt opens only when common flag 28 is set and flag 209 is not.
		if (Function.GetFlag(Singleton<Role>.Inst.commonFlag, 28) && !Function.GetFlag(Singleton<Role>.Inst.commonFlag, 209))
		{
			// 開UI UIMain還沒load完,直接開UICheckBox會被蓋掉
			UIs.OpenTownUI<UICheckBox>(
				 new object[] { Text.Get(50767u), Text.Get(50765u), Text.Get(50766u), Text.Get(112u), string.Empty, new UICheckBox.CheckCallback(Singleton<Role>.Inst.BindingCheckCallback) });
		}
	}
	
	// 檢查認證碼結果
	public void Protocol_002_013(Packet packet)
	{
		byte result = packet.Get<byte>();
		switch(result)
		{
		case 0:
			break;
		case 1:
			UIs.AddCenterMessage(Text.Get(790u), false);
			break;
		case 2:
			UIs.AddCenterMessage(Text.Get(890u), false);
			break;
		}
		
	}
	
	//--序號確認合格與否Recive
	public void Protocol_002_020(Packet packet)
	{
		byte Result = packet.Get<byte>();
		D.Log("Protocol_002_020 result = "+Result);
		switch(Result){
		    case 0:
				//啟動每日一次通知
				ClientSocket.Send(2,45);
			    break;
		    case 1:
				D.Log("password error");
			    break;
		    case 2:
				D.Log("card error");
			    break;
		    case 3:
				D.Log("card already used");
			    break;
		    case 4:
				D.Log("card out date");
			    break;
		    case 5:
				D.Log("server maintain");
			    break;
		    default:
			    break;
		}
	}

	//每日GIFT結果回應
	public void Protocol_002_031(Packet packet)
	{
		D.Log("Protocol_002_031");
		byte result = packet.Get<byte>();
		D.Log("result = "+result);
		switch(result)
		{
		    case 0:
				UIs.AddCenterMessage(Text.Get(550038u), false);
				break;
		    case 1:
				// On success, the packet carries the new award flag, the award type, a remainder
				// byte and the reward, in that order.
				Singleton<Role>.Inst.roleData.dailyAwardFlag = packet.Get<byte>();
				byte Awardtype = packet.Get<byte>();
				byte Remainder = packet.Get<byte>();
				RewardData reward = packet.Get<RewardData>();
			{
				string msg = string.Empty;
				string msg2 = string.Empty;
				// Messages are built only when the reward item's stack is not over its limit. The
				// UI refresh below still runs either way.
				if(!Singleton<Bag>.Inst.IsItemStackOver(reward.itemId))
				{
					if(Awardtype == 0)
					{
						if(Remainder == 1)
						{
							msg = string.Format(Text.Get(550025u),ItemUtil.SetItemNameAndColor(reward.itemId),reward.stackCount);
						}else if(Remainder == 2){
							msg = Text.Get(550024u);
						}
					}else if(Awardtype == 1)
					{
						if(Remainder == 0)
						{
							msg = string.Format(Text.Get(550025u),ItemUtil.SetItemNameAndColor(reward.itemId),reward.stackCount);
						}else if (Remainder == 1)
						{
							// Example: a stackCount of 10 shows 5 in each message. An odd count
							// such as 7 shows 3 in each because of integer division.
							msg = string.Format(Text.Get(550025u),ItemUtil.SetItemNameAndColor(reward.itemId),reward.stackCount / 2);
							msg2 = string.Format(Text.Get(550026u),ItemUtil.SetItemNameAndColor(reward.itemId),reward.stackCount / 2);
						}
					}else if (Awardtype == 2)
					{
						msg = Text.Get(550024u);
					}
					Singleton<Chat>.Inst.Chat_SystemMsg(msg);
					UIs.AddCenterMessage(msg);
					if(msg2 != string.Empty)
					{
						Singleton<Chat>.Inst.Chat_SystemMsg(msg2);
						UIs.AddCenterMessage(msg2);
					}
				}
				//UI更新
				if(UIs.Visible<UILoginAward>())
				{
					UILoginAward UI = UIs.GetUI<UILoginAward>();
					UI.ActionUpdateUI();
				}
			}
			    break;
			case 2:
				//沒有每日回饋
				UIs.AddCenterMessage(Text.Get(550036u), false);
				break;
		    case 3:
				//已領取今日回饋
				UIs.AddCenterMessage(Text.Get(550035u), false);
			    break;
		    case 4:
				UIs.AddCenterMessage(Text.Get(550037u), false);
			    break;
			case 255:
				UIs.AddCenterMessage(Text.Get(550038u)+"....",false);
				break;
		    default:
			    break;
		}
		// Runs after every result, including the failures, so an open login-award UI always
		// receives the daily-login update.
		if(UIs.Visible<UILoginAward>())
		{
			UIs.GetUI<UILoginAward>().ActionChangeBool(ELoginreward.DailyLogin);
		}
	}
}
