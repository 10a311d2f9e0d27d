/*
 * Handles the stage-system replies from the server. Each method reads its fields from the packet
 * in a fixed order and hands them to the Stage, Role, BattleManager or UI singletons. Most
 * stage-end paths finish in Stage.PlayStageShow with an object array, so reordering either the
 * reads or the array changes what the show receives. Protocol_010_051 starts a battle and gives
 * BattleManager.EnterStage the protocol index 10-59. Protocol_010_059 then builds the settlement
 * and, for puzzle 102, may open a bonus box whose end callback is BounsBoxEnd_CallBack. The
 * random-event handlers 10-61 to 10-63 report non-success codes through ProtocolErrorCodeManager
 * before going on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Linq;
using RandomType = DamageCalculate.ERandomType;


public partial class ProtocolController
{
	#region 010-關卡系統 Stage
	/// <summary>
	/// 接收到請求加入單人遊戲協議
	/// </summary>
	public void Protocol_010_001(Packet iPack)
	{
		byte resultValue = iPack.Get<byte>((byte)0);

		D.Log(resultValue);

		switch(resultValue)
		{
		// Only 0x01 acts, starting the Main.ToGame coroutine with no arena team. Any other result
		// is logged and ignored.
		case 0x01:	// 加入遊戲成功
			// 轉入遊戲
			CoroutineMgr.StartCoroutineEx(Main.ToGame(EArenaTeamIndex.Non));
			break;
		}
	}
	
	/// <summary>
	/// 接收進入關卡階段協議
	/// </summary>
	public void Protocol_010_002(Packet iPack)
	{
		// C# evaluates arguments left to right, so the three Get calls read the seed, the camera
		// number and the round count in that packet order. Swapping arguments would swap the
		// values read.
		CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangePhase(
			iPack.Get<ushort>((ushort)0),		//随机种子（不能等于0）
			iPack.Get<ushort>((ushort)0),		//初始阶段相机编号
			iPack.Get<uint>(0)));		//初始阶段回合数
	}

	/// <summary>
	/// 移动队伍完成
	/// </summary>
	public void Protocol_010_003(Packet iPack)
	{
		ushort _stageId = iPack.Get<ushort>((ushort)0);
		SquencerMgr.Skip(_stageId);
	}

	/// <summary>
	/// 接收關卡結算信息
	/// </summary>
	public void Protocol_010_004(Packet iPack)
	{
		ushort stageId = iPack.Get<ushort>((ushort)0);
		// An unknown stage id returns before any further field is read, so no settlement is shown.
		if(!Singleton<Data>.Inst.stageData.ContainsKey(stageId)){	// 确认关卡是否存在
			return;
		}

		uint nBottomshell2 = iPack.Get<uint>(0);	// 扭蛋次數
		uint nBottomshell1 = iPack.Get<uint>(0);	// 轉蛋次數
		uint nGolden = iPack.Get<uint>(0);			// 鐵函次數
		bool _IsFirstPass = iPack.Get<bool>(false);

		byte _OpenNext = iPack.Get<byte>((byte)0);
		// Exactly five RewardData entries follow, with no count field before them, so the array
		// always has length 5.
		RewardData[] rewards = new RewardData[5];
		for(int _j=0;_j<5;_j++)
			rewards[_j] = iPack.Get<RewardData>(default(RewardData));

		// The array order is stageId, nBottomshell2, nGolden, nBottomshell1, _IsFirstPass,
		// _OpenNext, rewards. This differs from the read order, where nBottomshell1 comes before
		// nGolden.
		Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, new object[]{
			stageId,
			nBottomshell2,
			nGolden,
			nBottomshell1,
			_IsFirstPass,
			_OpenNext,
			rewards
        });
	}

	/// <summary>
	/// Protocol_010_005 : S -> C 整場戰鬥結算
	/// </summary>
	public void Protocol_010_005(Packet iPack)
	{
		ushort stageId = iPack.Get<ushort>((ushort)0);
		StageData stageData;
		// An unknown stage id returns before the rest of the packet is read.
		if(!Singleton<Data>.Inst.stageData.TryGetValue(stageId, out stageData)){
			return;
		}
			uint nBottomshell2 = iPack.Get<uint>(0); 		// 扭蛋次數
			uint nBottomshell1 = iPack.Get<uint>(0);		// 轉蛋次數

			byte infoCount = iPack.Get<byte>((byte)0);
			// Maps each uint id to its name, and a repeated id keeps its first name. For example,
			// (7,"A") then (7,"B") leaves 7 mapped to "A". Both entries are still read, so the
			// later fields stay aligned.
			Dictionary<uint, string> take = new Dictionary<uint, string>();
			for (int i = 0; i < (int)infoCount; ++i) 
			{
				uint identif = iPack.Get<uint>(0);
				string name  = iPack.Get<string>(string.Empty);
				if (!take.ContainsKey(identif))
				{
					take.Add(identif, name);
				}
			}

			string sFlag = iPack.Get<string>(string.Empty);
			ushort result = iPack.Get<ushort>((ushort)0);
			byte rewardsCount = iPack.Get<byte>((byte)0);
			// The array is sized from the count byte, so a count of 0 gives an empty array that is
			// still passed on.
			RewardData[] rewards = new RewardData[(int)rewardsCount];
			for (int i = 0; i < (int)rewardsCount; ++i) {
				rewards[i] = iPack.Get<RewardData>(default(RewardData));
			}
		// Passed as stageId, both uint counters, the id-to-name map, the flag string, the ushort
		// result and the rewards.
		Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, new object[]{
			stageId,
			nBottomshell2,
			nBottomshell1,
            take,
            sFlag,
			result,
			rewards
        });
	}

	public void Protocol_010_006(Packet iPack)
	{
	}
	
	/// <summary>
	/// 接收在關卡中出現怪物波次
	/// </summary>
	public void Protocol_010_009(Packet iPack)
	{
		byte waveNumber = iPack.Get<byte>((byte)0);
	}

	/// <summary>
	/// Protocol_010_010 : C -> S 劇情對話請求結束
	/// </summary>
	/// <param name='iPack'>
	/// Packet
	/// </param>
	public void Protocol_010_010(Packet iPack)
	{
		// Every result, listed or not, only has its byte read; nothing else changes.
		byte _Result = iPack.Get<byte>((byte)0);
		switch(_Result)
		{
		case 0x01:	// 請求結束成功
			break;
		case 0x00:	// 請求結束失敗
			break;
		case 0x02:	// 請求的關卡非進行中
			break;
		}
	}

	/// <summary>
	/// 协议10-12 设置关卡成就，S->C
	/// </summary>
	/// <param name="iPack"></param>
	public void Protocol_010_012(Packet iPack)
	{
		// Arguments are evaluated left to right, so the ushort is read before the byte. They reach
		// Role.SetStageAchieve in that order.
		Singleton<Role>.Inst.SetStageAchieve(
			iPack.Get<ushort>((ushort)0), 
			iPack.Get<byte>((byte)0));
	}

	/// <summary>
	/// 协议10-13 一次升1级，S->C
	/// </summary>
	/// <param name="iPack"></param>
	public void Protocol_010_013(Packet iPack)
	{
	}
	
	/// <summary>
	/// 接收离开关卡消息
	/// </summary>
	public void Protocol_010_014(Packet iPack)
	{
		byte result = iPack.Get<byte>((byte)0);
		switch(result)
		{
		case 0x00:	// 離開關卡失敗
			break;
		case 0x01:	// 離開關卡成功
			break;
		}
	}

	/// <summary>
	/// 协议10-15 S->C 活动关卡结算
	/// </summary>
	/// <param name="iPack"></param>
	public void Protocol_010_015(Packet iPack)
	{
		// Fixed field order: success flag, a uint, stage id, reward-stone amount, then a gained
		// block and a lost block, then a byte count of RewardData. Each block is a text id, a byte
		// count and that many uint parameters.
		bool _Success = iPack.Get<bool>(false);
		uint _stringlength = iPack.Get<uint>(0);
		ushort _stageId = iPack.Get<ushort>((ushort)0);
		uint _RewardStone = iPack.Get<uint>(0);

		uint _GetItemParamsTextLength = iPack.Get<uint>(0);
		byte GetItemParamsLength = iPack.Get<byte>((byte)0);
		uint[] GetItemParams = new uint[(int)GetItemParamsLength];
		for(int i=0;i<GetItemParamsLength;i++)
			GetItemParams[i] =  iPack.Get<uint>(0);

		uint _LoseItemParamsTextLength = iPack.Get<uint>(0);
		byte LoseItemParamsLength = iPack.Get<byte>((byte)0);
		uint[] LoseItemParams = new uint[(int)LoseItemParamsLength];
		for(int i=0;i<LoseItemParamsLength;i++)
			LoseItemParams[i] =  iPack.Get<uint>(0);

		byte RewardItemsLength = iPack.Get<byte>((byte)0);

		List<RewardData> RewardItems = new List<RewardData>((int)RewardItemsLength);
		for(int i=0;i<(int)RewardItemsLength;i++) 
			{
				RewardItems.Add(iPack.Get<RewardData>(default(RewardData)));
			}
		
		// Each block's text id goes through Text.Get, and the result is given with its parameters
		// to Function.ParseMailContent. The show receives those results, not the raw ids or
		// arrays.
		Singleton<Stage>.Inst.PlayStageShow(EStageShow.ActivityEnd,new object[]{
			_Success,
			_stringlength,
			_stageId,
			_RewardStone,
			Function.ParseMailContent(Text.Get(_GetItemParamsTextLength), GetItemParams),
            Function.ParseMailContent(Text.Get(_LoseItemParamsTextLength), LoseItemParams),
			RewardItems
			
		});

	}

	/// <summary>
	/// 直接過關
	/// </summary>
	public void Protocol_010_016(Packet iPack)
	{
	}

	/// <summary>
	/// 收到關卡行為指示
	/// </summary>
	public void Protocol_010_020(Packet iPack)
	{
		// The type byte decides which further fields exist. 0x01 reads friend data, 0x03 a uint,
		// 0x04 a ushort, 0x05 a ushort and 0x08 two uints; the other types read nothing more.
		byte _Type = iPack.Get<byte>((byte)0);
		switch(_Type)
		{
		case 0x00:	// 結束關卡
			Singleton<Stage>.Inst.PlayStageShow(EStageShow.Finished);
			break;
		case 0x01:	// 邀請好友許願
			FriendSaveData friend;
			// FriendSaveData.AnalysePacket reads the friend from the rest of the packet. The
			// friend becomes the last element of the UICheckBox argument array, after three
			// localized texts, an empty string and Social.InviteCheckCallback.
			FriendSaveData.AnalysePacket(iPack, out friend);
			UIs.OpenTownUI<UICheckBox>(new object[] { Text.Get(488), Text.Get(111), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(Singleton<Social>.Inst.InviteCheckCallback), friend});
			break;
		case 0x02:	// 邀請好友許願
			break;
		case 0x03:	// 鋼彈轉蛋出現
			// Stage.stageInfo takes a uint here but a ushort under 0x04. The width read differs by
			// type even though both go to the same field.
			Singleton<Stage>.Inst.stageInfo = iPack.Get<uint>(0);
			break;
		case 0x04:	// 實際種族
			Singleton<Stage>.Inst.stageInfo = iPack.Get<ushort>((ushort)0);
			break;
		case 0x05:	// 碎片戰剩餘時間
			// startTime is set back from the server clock by the received seconds. With server
			// time 12:00:00 and a value of 90, it becomes 11:58:30. A visible battle UI then
			// recomputes its time left.
			Singleton<Stage>.Inst.startTime = Singleton<Role>.Inst.serverDateTime.AddSeconds(-1 * iPack.Get<ushort>((ushort)0));
			UIBattle _UI = UIs.GetUI<UIBattle>();
			if(_UI != null && _UI.isVisible){
				_UI.UpdateTimeLeft();
			}
			break;
		case 0x06:	// 氪石碎片戰剩餘時間
			
			break;
		case 0x07:
			break;
		case 0x08:	// 狀態: 使單位消失
			// Arguments are read left to right, so the general id comes before the skill id in the
			// packet.
			Singleton<Stage>.Inst.PlayStageShow(EStageShow.GeneralDisappear, 
			                                    iPack.Get<uint>(0), // general
			                                    iPack.Get<uint>(0)  // skill
			                                   );
			break;
		}
	}
	
	/// <summary>
	/// 线内角色激发场景事件，关卡开启和关闭
	/// </summary>
	/// <param name="packet"></param>
	public void Protocol_010_022(Packet iPack)
	{
		// Only result 0x01 is handled. A plant id missing from Stage.plantObjects returns without
		// effect.
		byte result = iPack.Get<byte>((byte)0);
		switch(result)
		{
		case 0x01:	// 进入
			{
				ushort plantID = iPack.Get<ushort>((ushort)0);
				if(!Singleton<Stage>.Inst.plantObjects.ContainsKey(plantID)){
					return;
				}
				switch(Singleton<Stage>.Inst.plantObjects[plantID].kind)
				{
				case EPlantObject.Trigger:
					// A trigger object is switched to its enterSwitch state before its trigger row
					// is looked up, so it changes even when no row matches.
					Singleton<Stage>.Inst.plantObjects[plantID].SetActive(
						Singleton<Stage>.Inst.plantObjects[plantID].enterSwitch);
					StageTriggerData stageTriggerData;
					// The object's parameter, cast to ushort, keys stageTriggerData. The Flag and
					// Skill kinds match but do nothing.
					if(Singleton<Data>.Inst.stageTriggerData.TryGetValue((ushort)Singleton<Stage>.Inst.plantObjects[plantID].parameter,
					                                                     out stageTriggerData))
					{
						switch(stageTriggerData.kind)
						{
						case  ETriggerEvent.Flag://获得新的场景物件
							break;
						case  ETriggerEvent.Skill://触发特殊技能
							break;
						case  ETriggerEvent.EarthQuake://隕石
							// parameters[0] is passed as a float together with a fixed Vector3 of
							// 0.2 on each axis.
							CameraController.Inst.RandomShakeCamera((float)stageTriggerData.parameters[0], new Vector3(0.2f, 0.2f, 0.2f));
							break;
						case  ETriggerEvent.CenterMessage://中央祀息
							UIs.AddCenterMessage(Text.Get(stageTriggerData.parameters[0]));
							break;
						case ETriggerEvent.Sequencer:
							// parameters[0] is cast to ushort and passed with
							// Stage.SequencerCallback as the callback and 0u as the last argument.
							Singleton<Stage>.Inst.PlayStageShow(EStageShow.Sequeencer,
								(ushort)stageTriggerData.parameters[0], new SquencerMgr.ObjectCallBack(Singleton<Stage>.Inst.SequencerCallback), 0u); 
							break;
						}
					}
					break;
				case EPlantObject.NpcLock:
					// NPC-lock objects are always deactivated on entry, whatever their switch
					// fields hold.
					Singleton<Stage>.Inst.plantObjects[plantID].SetActive(false);
					break;
				}
			}break;
		}
	}
	
	/// <summary>
	/// 线内角色离开场景事件，关卡开启和关闭
	/// </summary>
	/// <param name="packet"></param>
	public void Protocol_010_024(Packet iPack)
	{
		byte result = iPack.Get<byte>((byte)0);
		switch(result)
		{
		case 0x01:	// 离开
			{
				ushort plantID = iPack.Get<ushort>((ushort)0);
				if(!Singleton<Stage>.Inst.plantObjects.ContainsKey(plantID)){
					return;
				}
				
				switch(Singleton<Stage>.Inst.plantObjects[plantID].kind)
				{
				case EPlantObject.Trigger:
					// On exit, a trigger changes state only when exitChange is set, and then to
					// exitSwitch. Other object kinds are left as they are.
					if(Singleton<Stage>.Inst.plantObjects[plantID].exitChange){
						Singleton<Stage>.Inst.plantObjects[plantID].SetActive(
							Singleton<Stage>.Inst.plantObjects[plantID].exitSwitch);
					}break;
				}
			}break;
		}
	}
	
	/// <summary>
	/// 轮换角色后的队伍
	/// </summary>
	/// <param name="packet"></param>
	public void Protocol_010_030(Packet iPack)
	{
		byte result = iPack.Get<byte>((byte)0);
		switch(result)
		{
		case 0x00:	// 失败
			break;
		case 0x01:	// 成功
			break;
		}
	}

	/// <summary>
	/// 协议10-41 关卡邀请请求回应，C->S
	/// </summary>
	public void Protocol_010_041(Packet iPack)
	{
		byte result = iPack.Get<byte>((byte)0);
		switch(result)
		{
		// Results 0x03 to 0x06 each show a localized center message with false as the second
		// argument. Results 0x01, 0x02 and unlisted values are ignored.
		case 0x01:	// （正常接收通知）
			break;
		case 0x02:	// （非邀请状态）
			break;
		case 0x03:	// （已离线）
			// 对方已离线
			UIs.AddCenterMessage(Text.Get(38983),false);
			break;
		case 0x04:	// （在房间中）
			// 对方正在副本中
			UIs.AddCenterMessage(Text.Get(52338),false);
			break;
		case 0x05:	// （邀请过期）
			// 次数过期
			UIs.AddCenterMessage(Text.Get(38966),false);
			break;
		case 0x06:	// （在房间中）
			// 对方已进入房间
			UIs.AddCenterMessage(Text.Get(38982),false);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 協定 021-041 組隊闖關請求回應
	/// </summary>
	/// <param name="packet"></param>
	public void Protocol_010_045(Packet packet)
	{
		byte resultValue = packet.Get<byte>((byte)0);

		// Only 0x03 shows a message; every other value is ignored.
		switch(resultValue)
		{
		case 0x01:	// 正常接收通知
			break;
		case 0x02:	// 非邀请状态
			break;
		case 0x03:	// 在房间中
			UIs.AddCenterMessage(Text.Get(52244),false);
			break;
		default:
			break;
		}
	}


	/// <summary>
	/// 012007  系統征詢玩家是否要開新的關卡
    /// Server
	/// </summary>
	/// <param name="packet"></param>
	public void Protocol_010_046 (Packet iPack)
	{
		byte _Result = iPack.Get<byte>((byte)0);
		switch(_Result)
		{
		case 0x01://正確接收通知
			break;
		case 0x02://玩家非邀請狀態
			break;
		case 0x03://玩家在房間中
			break; 
		}
	}

	/// <summary>
	/// 協定 0同意組隊自閉神步驟
	/// </summary>
	/// <param name="iPack"></param>
	public void Protocol_010_047(Packet iPack)
	{
		
	}

	/// <summary>
	/// 遊戲房間中隨機關卡藍色界面
	/// </summary>
	/// <param name="packet"></param>
	public void Protocol_010_048(Packet iPack)
	{
		byte result = iPack.Get<byte>((byte)0);
		switch(result)
		{
		case 0x00:	// 失败
			break;
		case 0x01:	// 成功
			break;
		}
	}

	/// <summary>
	/// ICB_SAME_COUNTRY MEG抽換角色
	/// </summary>
	/// <param name="iPack"></param>
	public void Protocol_010_051(Packet iPack)
	{        
		byte _Result = iPack.Get<byte>((byte)0);
		switch(_Result){
		case 0x00://失敗
			break;
		case 0x01://成功
            // The treasure count byte is read first. Then two ushorts go, left to right, into
            // DamageCalculate.SetRandomIndex.
            BattleManager.m_TreasureNum = iPack.Get<byte>((byte)0);
			DamageCalculate.SetRandomIndex(iPack.Get<ushort>((ushort)0),    // 角色造成傷害的浮動值.
	                                       iPack.Get<ushort>((ushort)0));   // 怪物造成傷害的浮動值.

            // The stage is switched to Role.m_CurPuzzleID before the game coroutine starts and the
            // world scene change is shown.
            Singleton<Stage>.Inst.ChangeStage(Singleton<Role>.Inst.m_CurPuzzleID);
			CoroutineMgr.StartCoroutineEx(Main.ToGame(EArenaTeamIndex.Non));
			Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.World, true, true);
				//判斷如果小幫手來 傳小幫手的資料給Server
				if(UIs.GetUI<UIStageInfo>() != null &&  UIs.GetUI<UIStageInfo>().IsHelpFriend())
					BattleManager.SetFriendData(iPack);
                //華麗新手哔每次進任務戰鬥都偷做教學
                Singleton<RookieGuideMgr>.Inst.IsOnlyJustInBattle = true;
			    // Just before this, helper-friend data is read from the packet tail, but only when
			    // the stage-info window exists and reports a helper. EnterStage then gets protocol
			    // index 10-59 (the number of Protocol_010_059), EVerifier.Client and 3.
			    BattleManager.EnterStage(Singleton<Role>.Inst.m_CurPuzzleID,new ProtocolIndex(10,59), EVerifier.Client,3);
		    StageData StageData;
		    // The dialogue-sign flag is taken by Function.GetFlag from Role's flag byte array at
		    // index m_StageSign. This happens only when the current puzzle has stage data;
		    // otherwise the old value stays.
		    if (Singleton<Data>.Inst.stageData.TryGetValue(Singleton<Role>.Inst.m_CurPuzzleID, out StageData))
		    {
		        Singleton<Role>.Inst.m_IsDialogueSign = Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int) StageData.m_StageSign);      
		    }
			break;
		};	
	}


	/// <summary>
	/// Protocol_010_056 : S→C 更改四海城長度
	/// </summary>
	public void Protocol_010_056(Packet iPack)
	{
		// Only 0x01 carries data. A map id and value are stored into Role.towns, then a byte count
		// of rewards follows, each read as a type byte and two uints. Codes 0x02 to 0x06 and
		// others do nothing.
		byte _ServerCheckType = iPack.Get<byte>((byte)0);
		switch(_ServerCheckType)
		{
		case 0x01://資料正常
			byte _ChangeMapId = iPack.Get<byte>((byte)0);//更改地图Id
			byte _MapValue = iPack.Get<byte>((byte)0);//变更体积
			Singleton<Role>.Inst.towns[_ChangeMapId] = _MapValue;
			byte _ItemCount = iPack.Get<byte>((byte)0);
			RewardData[] _Rewards = new RewardData[(int)_ItemCount];
			for(int i =0 ; i < _ItemCount ; ++i)
			{
				EReward _RewardType = (EReward)iPack.Get<byte>((byte)0);
				uint _Value = iPack.Get<uint>(0);
				uint _RewardKind = iPack.Get<uint>(0);
				_Rewards[i] = new RewardData(_RewardType,_Value,_RewardKind);
			}
			// The rewards open in UIObtain with the GetReward intent. An existing, visible puzzle
			// window then refreshes its present.
			UIs.OpenUI<UIObtain>(new object[]{_Rewards,UIObtain.EIntent.GetReward});
			UIPuzzle _Puzzle = UIs.GetUI<UIPuzzle>();
			if(_Puzzle != null && _Puzzle.isVisible)
			{
				_Puzzle.RefreshPresent();
			}

			break;
		case 0x02://錯誤
			break;
		case 0x03://地图世界等级不足
			break;
		case 0x04://目前地图无法扩张
			break;
		case 0x05://背包空间不足,物品无法奖励		
			break;
		case 0x06:// 扩充地图等级小于现有地图等级
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Protocol_010_058 : S → C 公會加成
	/// </summary>
	public void Protocol_010_058(Packet iPack)
	{
		byte _Result = iPack.Get<byte>((byte)0);//0：操作失敗 1：請求結算離開關卡成功
		switch(_Result)
		{
		case 0x00://	 請求結算離開關卡失敗
			break;		

		case 0x01: //:	 請求結算離開關卡 成功
			// awardCount groups follow. Each group has a base list, then a month-card list, then a
			// guild list. Every list is a byte count followed by entries of a type byte and two
			// uints.
			byte awardCount = iPack.Get<byte>((byte)0);
			UIObtain.EBonusKind _EBonusKind = UIObtain.EBonusKind.None;
			bool _HasGuildBouns = false;//有沒有公會加成
			bool _HasMouthCardBouns = false;//有沒有月卡加成

			List<string> _Strings = new List<string>();
			List<RewardData[]> obtainItemList = new List<RewardData[]>();
			// One list is reused for every group: it is cleared at each group's start and copied
			// with ToArray at its end. So a later group cannot alter an earlier group's array.
			List<RewardData> TempObtainItemClear = new List<RewardData>();

			for(int i=0; i<awardCount; ++i)
			{
				TempObtainItemClear.Clear();
				byte itemCount = iPack.Get<byte>((byte)0);
				RewardData[] rewardData = new RewardData[(int)itemCount];
				for (int j = 0; j < (int)itemCount; ++j)
					rewardData[j] = new RewardData((EReward)iPack.Get<byte>((byte)0),
					                               iPack.Get<uint>(0),
					                               iPack.Get<uint>(0));

                // A fresh three-slot array per group is passed by ref to Function.SiftRewardData
                // with each list. Afterwards, slots 0, 1 and 2 are read as the gold, experience
                // and action-point amounts.
                uint[] _TempReward = new uint[3];
                Function.SiftRewardData(ref _TempReward, ref rewardData, ref TempObtainItemClear);

                itemCount = iPack.Get<byte>((byte)0);
				if(itemCount > 0)
				{
					// The bonus flags live outside the loop, so one group with a non-empty
					// month-card or guild list sets them for the whole reply.
					_HasMouthCardBouns = true;
					RewardData[] _mouthCardItems = new RewardData[(int)itemCount]; 
					for(int j=0; j<(int)itemCount; ++j)
						_mouthCardItems[j] = new RewardData((EReward)iPack.Get<byte>((byte)0), 
						                                    iPack.Get<uint>(0), 
						                                    iPack.Get<uint>(0));
                    Function.SiftRewardData(ref _TempReward, ref _mouthCardItems, ref TempObtainItemClear);
				}
				
				itemCount = iPack.Get<byte>((byte) 0);
				if(itemCount > 0)
				{
					_HasGuildBouns = true;
					RewardData[] _mouthCardItems = new RewardData[(int)itemCount]; 
					for(int j=0; j<(int)itemCount; ++j)
						_mouthCardItems[j] = new RewardData((EReward)iPack.Get<byte>((byte) 0), 
						                                    iPack.Get<uint>(0), 
						                                    iPack.Get<uint>(0));
                    Function.SiftRewardData(ref _TempReward, ref _mouthCardItems, ref TempObtainItemClear);
				}

                int _ModifyCount = TempObtainItemClear.Count;
                // Gold, experience and action points are always appended as three entries after
                // the sifted items, even when their amount is 0.
                RewardData gold = new RewardData(EReward.Gold, 0, _TempReward[0]);
				TempObtainItemClear.Add(gold);
                _TempReward[0] = 0;

                RewardData experience = new RewardData(EReward.Experience, 0, _TempReward[1]);
				TempObtainItemClear.Add(experience);
                _TempReward[1] = 0;

                RewardData actionPoint = new RewardData(EReward.ActionPoint, 0, _TempReward[2]);
                TempObtainItemClear.Add(actionPoint);
                _TempReward[2] = 0;
                
                obtainItemList.Add(TempObtainItemClear.ToArray());

                // Each group gets a title from template 2111, numbered from 1; for example, the
                // third group passes "3".
                _Strings.Add(System.String.Format(Text.Get(2111),(i+1).ToString()));
			}

			// Example: month-card items in group 1 and guild items in group 2 give Both. Neither
			// gives the starting value None.
			if(_HasGuildBouns && _HasMouthCardBouns)
			{
				_EBonusKind = UIObtain.EBonusKind.Both;
			}else if(_HasGuildBouns){
				_EBonusKind = UIObtain.EBonusKind.Guild;
			}else if(_HasMouthCardBouns){
				_EBonusKind = UIObtain.EBonusKind.MouthCard;
			}

            // The reward window opens only while the stage-info window exists and is active;
            // otherwise the parsed rewards are not shown.
            if (UIs.GetUI<UIStageInfo>() != null && UIs.GetUI<UIStageInfo>().gameObject.activeSelf)
            {
                UIStageInfo tUIStage = UIs.GetUI<UIStageInfo>();
                // A level-up is detected by comparing roleData.level with m_PlayerInfo.m_Lv. Only
                // then is UIStageInfo.SetObtainCallBack given as the close callback; otherwise
                // null is passed.
                bool isLvUp = Role.Inst.roleData.level > Role.Inst.m_PlayerInfo.m_Lv;
                UIs.OpenUI<UIObtain>(
                    new object[]{
				obtainItemList,
				UIObtain.EIntent.MultiReward,			
				UIObtain.ELimitKind.None,
				_EBonusKind,
				Text.Get(2209),
				_Strings,
                        isLvUp ? new UIObtain.CloseButtonCallback(tUIStage.SetObtainCallBack) : null, 
				null});

                // After UIObtain opens, the stage-info window gets SetQuickItem, SetNormalBtn,
                // SetTeamHero(false) and UpdateWorldMapInfo, in that order.
                tUIStage.SetQuickItem();
                tUIStage.SetNormalBtn();
                tUIStage.SetTeamHero(false);
                UIs.GetUI<UIStageInfo>().UpdateWorldMapInfo();
            }
			break;
		}
	}

	/// <summary>
	/// Protocol_010_059 : S → C 請求關卡結算
	/// </summary>
	public void Protocol_010_059(Packet iPack)
	{
		byte _Result = iPack.Get<byte>((byte)0);//0：操作失敗 1：請求結算離開關卡成功
		switch(_Result)
		{
		case 0x00://	 請求結算離開關卡失敗
			break;		

		case 0x01: //:	 請求結算離開關卡 成功
                // The stage-info window's open type is used when the window exists; otherwise the
                // type is Puzzle.
                EStageInfoType _EStageInfoType = EStageInfoType.Puzzle;
                if(UIs.GetUI<UIStageInfo>() != null)
                {
                    _EStageInfoType = UIs.GetUI<UIStageInfo>().GetOpenType();
                }

            // Case 0x01 holds four lists in the order base, month card, guild, treasure, each a
            // byte count then a type byte and two uints per entry. A chest count byte follows. Any
            // other case reads nothing more.
            byte _Case = iPack.Get<byte>((byte)0);
            if(_Case == 0x01)
            {
                byte itemCount = iPack.Get<byte>((byte)0);
                RewardData[] rewardData = new RewardData[(int)itemCount];
                for (int j = 0; j < (int)itemCount; ++j)
                {
                    rewardData[j] = new RewardData((EReward) iPack.Get<byte>((byte) 0),
                        iPack.Get<uint>(0),
                        iPack.Get<uint>(0));
                }

                itemCount = iPack.Get<byte>((byte)0);
                RewardData[] _mouthCardItems = new RewardData[(int)itemCount];
                for (int j = 0; j < (int)itemCount; ++j)
                {
                    _mouthCardItems[j] = new RewardData((EReward) iPack.Get<byte>((byte) 0),
                        iPack.Get<uint>(0),
                        iPack.Get<uint>(0));
                }

                itemCount = iPack.Get<byte>((byte)0);
                RewardData[] guildItems = new RewardData[(int)itemCount];
                for (int j = 0; j < (int)itemCount; ++j)
                {
                    guildItems[j] = new RewardData((EReward) iPack.Get<byte>((byte) 0),
                        iPack.Get<uint>(0),
                        iPack.Get<uint>(0));
                }

                itemCount = iPack.Get<byte>((byte)0);
                RewardData[] treasureItems = new RewardData[(int)itemCount];
                for (int j = 0; j < (int)itemCount; ++j)
                {
                    treasureItems[j] = new RewardData((EReward)iPack.Get<byte>((byte) 0),
                        iPack.Get<uint>(0),
                        iPack.Get<uint>(0));
                }
                
                byte _CurrTreasureChestCount = iPack.Get<byte>((byte)0);
                // For puzzle id 102, the StageEnd show is skipped. A non-empty treasure list opens
                // UIBonusBox, whose end callback plays CreateRole; an empty list plays CreateRole
                // directly.
                if(Role.Inst.m_CurPuzzleID == 102)
                {
                    if (treasureItems != null && treasureItems.Length > 0)
                    {
				        UIs.OpenUI<UIBonusBox>(new object[]{ treasureItems, _CurrTreasureChestCount, new UIBonusBox.EndCallBack(BounsBoxEnd_CallBack)});
                    }
                    else
                    {
                        Singleton<Stage>.Inst.PlayStageShow(EStageShow.CreateRole);
                    }
                    return;
                }

                // The array order differs from the read order: type, base rewards, guild items,
                // month-card items, treasure items, chest count.
                Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, new object[]{
                    _EStageInfoType, 
                    rewardData,
                    guildItems,
                    _mouthCardItems, 
                    treasureItems,
                    _CurrTreasureChestCount
                });
            }
            else
            {
                // Without rewards, puzzle 102 still goes to CreateRole. Other puzzles get a
                // StageEnd show holding only the info type.
                if(Role.Inst.m_CurPuzzleID == 102)
                {
                    Singleton<Stage>.Inst.PlayStageShow(EStageShow.CreateRole);
                    return;
                }
                Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, new object[]{_EStageInfoType});
            }
        break;
		}
	}

    /// <summary>
    /// This is the end callback handed to UIBonusBox in Protocol_010_059, and it completes the
    /// puzzle-102 path by playing the CreateRole show.
    /// </summary>
    public void BounsBoxEnd_CallBack()
    {
        Singleton<Stage>.Inst.PlayStageShow(EStageShow.CreateRole);
    }

	/// <summary>
	/// 進度等待世界 隨機事件戰鬥
	/// </summary>
	/// <param name="iPacket">Packet</param>
	public void Protocol_010_061 (Packet iPacket)
	{
		// A non-success code is logged and shown as a center message from ProtocolErrorCodeManager
		// keyed by 10, 61 and the code. Either way, the result and packet are then forwarded to
		// the random-event window.
		byte _Result = iPacket.Get<byte>((byte)0);
		if(_Result != 0x01)
		{
			D.Log("Error. Error Code : " + _Result);
			string _Msg=Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(10, 61, _Result);
			UIs.AddCenterMessage(_Msg);
		}

		UIs.GetUI<UIWorldRandomEventInfo>().ReceiveProtocol_ChallengeResult(_Result, iPacket);
	}

	/// <summary>
	/// 進度等待世界 隨機事件離開 結算
	/// </summary>
	/// <param name="iPacket">Packet</param>
    public void Protocol_010_062(Packet iPacket)
    {
        byte _Result = iPacket.Get<byte>((byte)0);
		D.LogWarning("Protocol_010_062 Result : "+_Result);
		if(_Result != 0x01)
		{
			D.Log("Error. Error Code : " + _Result);
			string _Msg=Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(10, 62, _Result);
			UIs.AddCenterMessage(_Msg);
		}

		// Parsing continues after an error message. The case byte then decides between a win
		// (0x01) and anything else.
		EStageInfoType _EStageInfoType = EStageInfoType.Puzzle;
		if(UIs.GetUI<UIStageInfo>() != null)
		{
			_EStageInfoType = UIs.GetUI<UIStageInfo>().GetOpenType();
		}
		
		byte _Case = iPacket.Get<byte>((byte)0);
		bool _IsWin = _Case == 0x01;
		// A non-win shows StageEnd with only the info type and reads nothing more.
		if(!_IsWin)
		{
			Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, new object[]{
				_EStageInfoType
			});
		
		
		}

		if(_IsWin)
		{
		    // Three arrays are read through Function.GetRewardDataArray in the order base, guild,
		    // month card. The show receives them as base, month card, guild.
		    RewardData[] rewardDataArray = Function.GetRewardDataArray(ref iPacket);

			RewardData[] guildBonusRewardDataArray = Function.GetRewardDataArray(ref iPacket);			
			RewardData[] mouthCardBonusRewardDataArray = Function.GetRewardDataArray(ref iPacket);
			
			Singleton<Stage>.Inst.PlayStageShow(EStageShow.StageEnd, new object[]{
				_EStageInfoType,
				rewardDataArray,
				mouthCardBonusRewardDataArray, 
				guildBonusRewardDataArray
			});

			// This reset to -1 happens only after a win; otherwise m_LastEnterEventID keeps its
			// value.
			Singleton<WorldMap>.Inst.m_LastEnterEventID = -1;
		}
    }

	/// <summary>
	/// 進度等待世界 隨機事件放棄
	/// </summary>
	/// <param name="iPacket">Packet</param>
	public void Protocol_010_063 (Packet iPacket)
	{
		// Same error reporting as 10-61 but keyed with 63. The result and packet then go to
		// ReceiveProtocol_IgnoreResult.
		byte _Result = iPacket.Get<byte>((byte)0);
		if(_Result != 0x01)
		{
			D.Log("Error. Error Code : " + _Result);
			string _Msg=Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(10, 63, _Result);
			UIs.AddCenterMessage(_Msg);
		}

		UIs.GetUI<UIWorldRandomEventInfo>().ReceiveProtocol_IgnoreResult(_Result, iPacket);
	}
	#endregion
}
