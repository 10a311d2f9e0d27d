/*
 * Parses server responses for the hero roster and hero upgrades, chat, and welfare rewards, as one
 * part of the partial ProtocolController. Each Protocol_MMM_NNN method reads fields from the
 * Packet in the server's fixed order with Get<T>. Repeated Get calls return successive values, so
 * a read left out or added shifts every field after it. Most methods branch on a leading state
 * byte. A success updates shared singletons such as Warrior and Chat and refreshes whichever UI
 * panels are open. Failure codes become centered messages taken from the Text table or logged
 * through D.
 */
using System;
using UnityEngine;

#region Network Protocol : Collection
/// <summary>Protocol Controller. Complete All Protocol Will Be Send Here, And It Will Relay Yo The Destination.</summary>
public partial class ProtocolController
{
	#region Moudle 08 Warrior
	#region Method 1 EWarriorMethod 武將
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state, 
	/// ushort npcId, 
	/// WarriorSaveData data=null)
	/// </summary>
	public void Protocol_008_001(Packet packet)
	{
		// The state byte comes first. Only 1 is treated as a successful recruit, and every other
		// value goes to the default log branch without reading anything more.
		byte state = packet.Get<byte>();
		D.Log("Protocol_008_001" + state);
		switch (state)
		{
			case 1:
				{
					D.Log("--------成功-------");
					// On success the payload continues with npcId, then a WarriorSaveBagData
					// record, then a uint fighting value, in that order.
					ushort npcId = packet.Get<ushort>();
					// The save record is built on the client instead of being read from the
					// packet: level 1, zero exp, zero training, eight training slots and fifteen
					// pill counters. The star value is the hero table's LowestRank, looked up with
					// npcId cast to byte, so only its low 8 bits pick the entry.
					WarriorSaveData data = new WarriorSaveData();
					data.npcId = npcId;
					data.level = 1;
					data.star = (byte)Singleton<Data>.Inst.m_HeroData[(byte)npcId].LowestRank;
					data.exp = 0;
					data.trainningValue = new uint[8];
					data.trainningTimes = 0;
					// There are seven skill slots. Slots 3 and 6 start locked at 0, and slot 3 is
					// then unlocked only for heroes whose LowestRank is at least 3. For example,
					// LowestRank 2 keeps it at 0 and LowestRank 3 sets it to 1.
					data.skillLv = new ushort[] { 1, 1, 1, 0, 1, 1, 0, };
					data.skillLv[3] = (byte)Singleton<Data>.Inst.m_HeroData[(byte)npcId].LowestRank < 3 ? (ushort)0 : (ushort)1;
					data.Fighting = 0;
					data.PillsUsed = new byte[15];
					// The bag record must be read before the fighting uint because that is the
					// wire order. The fighting value then replaces the 0 set above.
					WarriorSaveBagData data2 = packet.Get<WarriorSaveBagData>(default(WarriorSaveBagData));
					data.Fighting = packet.Get<uint>();
					// The warrior and its bag are stored under the same npcId, and the role-id
					// list is refreshed afterwards so later UI reads see the new hero.
					Singleton<Warrior>.Inst.AddWarrior(npcId, data);//增加
					Singleton<Warrior>.Inst.AddWarriorBag(npcId, data2);//增加	
					Singleton<Warrior>.Inst.UpdateMyHeroIDAy(EMyRolesState.MyRoles);

					// 招募成功 UI Light 調整
					if (UIs.GetUI<UIGashapon>() != null && UIs.Visible<UIGashapon>())
					{
						// A yellow light effect is played over the gashapon panel only while that
						// panel exists and is visible.
						UIs.current.m_UILightController.SetUILight(UIs.GetUI<UIGashapon>().transform, 0.75f, 0f, 200f, 0.5f, Consts.UILightColor_Yellow);
					}

					if (UIs.GetUI<UIMyRoles>() != null && UIs.Visible<UIMyRoles>())
					{
						// The roles scroll view is re-initialised with the new warrior count so a
						// row exists for the added hero.
						UIs.GetUI<UIMyRoles>().m_ScrollView.RsInit(Singleton<Warrior>.Inst.warriors.Count);// 重整 我的俠客 之 ScrollView
					}

					// The role detail panel is refreshed only when it is visible and showing its
					// overview sub-state. It rebuilds the overview, re-selects the displayed role
					// and replays the role particle.
					if (UIs.GetUI<UIRoleMoreInfo>() != null && UIs.Visible<UIRoleMoreInfo>())
						if (UIs.GetUI<UIRoleMoreInfo>().m_State == ERoleMoreInfo.UIOverviewInfo)
						{
							UIs.GetUI<UIRoleMoreInfo>().m_UIOverviewInfo.OnUIOverviewInfo();
							UIs.GetUI<UIRoleMoreInfo>().OnClickNPC(UIs.GetUI<UIRoleMoreInfo>().m_RoleTraf.gameObject);
							UIs.GetUI<UIRoleMoreInfo>().RoleParticleShow();
						}

					D.Log("---------增加俠客: " + npcId + "-------------");
					break;
				}
			default:
				{
					// Any state other than 1 lands here and is only logged. No further fields are
					// read.
					D.Log("------不知名錯誤:" + state + "-------");
					break;
				}
		}
	}

	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (ushort id)
	/// </summary>
	public void Protocol_008_002(Packet packet)
	{
		// The removed hero id is read with a fallback of 0 and passed straight to RemoveWarrior.
		ushort id = packet.Get<ushort>(0);
		Singleton<Warrior>.Inst.RemoveWarrior(id);
	}

	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (ushort id, ushort lessCoin)
	/// </summary>
	public void Protocol_008_003(Packet packet)
	{
		// The first id names the specific hero whose coin value is being set. The second field is
		// the coin amount passed on with two true flags.
		ushort id = packet.Get<ushort>();//注意 此ID 是指 指定英雄
		ushort lessCoin = packet.Get<ushort>();
		Singleton<Warrior>.Inst.SetWarriorCoin(id, lessCoin, true, true);//設定武將金幣
	}

	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_008_004(Packet packet)
	{
		// Only state 1 produces visible feedback (text 306). Every other state is just logged.
		byte state = packet.Get<byte>();
		D.Log(state);
		switch (state)
		{
			case 1:
				{
					//成功 獲取金幣
					UIs.AddCenterMessage(Text.Get(306),false);
					break;
				}
		}
	}

	#endregion

	#region Method 2 ET_UI_Function武學
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_008_005(Packet packet)
	{
		// 更新技能表  更新 右上角錢錢Label   更新Toplabel Yes
		// 顯示技能升級特效   如果顯示的位置沒更新
		// 基本攻擊Button 技能升級位置 之資料有需要注意
		byte state = packet.Get<byte>();
		// Handles the skill level-up result. State 1 refreshes the skill panel for the currently
		// shown role and plays its effect with false. States 242–255 each map to a centered
		// message, and several server-side problems share the generic text 2196. A state outside
		// these cases does nothing. The UIRoleMoreInfo panel is used here without a null or
		// visibility check.
		switch (state)
		{
			case 1:
				{
					D.Log("---------成功----------");
					UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.UpdateRoleSkill(UIs.GetUI<UIRoleMoreInfo>().m_RoleID);
					UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.UpdateSkill();
					UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.ParticleShow(false);
					break;
				}
			case 242:
				{
					D.Log("---------有扣物品數量 但扣的物品ID為0----------");
					UIs.AddCenterMessage(Text.Get(2189), false);
					break;
				}
			case 243:
				{
					D.Log("---------扣銀兩失敗----------");
					UIs.AddCenterMessage(Text.Get(5133), false);
					break;
				}
			case 244:
				{
					D.Log("---------無代價武功升級----------");
					UIs.AddCenterMessage(Text.Get(2196), false);
					break;
				}
			case 245:
				{
					D.Log("---------扣物品失敗----------");
					UIs.AddCenterMessage(Text.Get(2190), false);
					break;
				}
			case 246:
				{
					D.Log("---------需求物品數量不夠----------");
					// For "not enough items" the message depends on which skill slot is selected.
					// Index 6 uses text 2396, the same text the secret-manual branch of 8_9 uses.
					// Any other index uses 2191.
					if (UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.m_SkillIndex == 6)
					{
						UIs.AddCenterMessage(Text.Get(2396), false);
					}
					else
					{
						UIs.AddCenterMessage(Text.Get(2191), false);
					}
					break;
				}
			case 247:
				{
					D.Log("---------其他武功 (未達到)開放品階 (Server存未開放技能是LV0)----------");
					UIs.AddCenterMessage(Text.Get(2192), false);
					break;
				}
			case 248:
				{
					D.Log("---------如果是7(秘笈) 品階小於 2 品階不足----------");
					UIs.AddCenterMessage(Text.Get(2193), false);
					break;
				}
			case 249:
				{
					D.Log("---------技能等級 >= 65535----------");
					UIs.AddCenterMessage(Text.Get(2194), false);
					break;
				}
			case 250:
				{
					D.Log("---------技能等級 >= 英雄等級----------");
					UIs.AddCenterMessage(Text.Get(2195), false);
					break;
				}
			case 251:
				{
					D.Log("---------Server沒有該英雄技能資料----------");
					UIs.AddCenterMessage(Text.Get(2196), false);
					break;
				}
			case 252:
				{
					D.Log("---------SkillIdx 小於 1----------");
					UIs.AddCenterMessage(Text.Get(2196), false);
					break;
				}
			case 253:
				{
					D.Log("---------SkillIdx 超過 7----------");
					UIs.AddCenterMessage(Text.Get(2196), false);
					break;
				}
			case 254:
				{
					D.Log("---------Server沒有該英雄串檔資料----------");
					UIs.AddCenterMessage(Text.Get(2196), false);
					break;
				}
			case 255:
				{
					D.Log("---------Server未知錯誤----------");
					UIs.AddCenterMessage(Text.Get(2196), false);
					break;
				}
		}
	}

	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_008_006(Packet packet)
	{
		// A success only matters if the mystery scroll panel is visible, in which case all of its
		// pages are reloaded. Any other state is ignored.
		byte state = packet.Get<byte>();
		if (state == 1)
		{
			if (UIs.Visible<UIMysteryScroll>())
			{
				UIs.GetUI<UIMysteryScroll>().ResetAllPageData();
			}
		}
	}

	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_008_007(Packet packet)
	{
		// Same flow as 8_6: state 1 reloads the visible mystery scroll pages and every other state
		// is ignored.
		byte state = packet.Get<byte>();
		switch (state)
		{
			case 1:
				{
					//成功
					if (UIs.Visible<UIMysteryScroll>())
					{
						UIs.GetUI<UIMysteryScroll>().ResetAllPageData();
					}
					break;
				}

		}
	}

	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_008_008(Packet packet)
	{
		// Same flow as 8_6 and 8_7 for this operation's result.
		byte state = packet.Get<byte>();
		switch (state)
		{
			case 1:
				{
					//成功
					if (UIs.Visible<UIMysteryScroll>())
					{
						UIs.GetUI<UIMysteryScroll>().ResetAllPageData();
					}
					break;
				}

		}
	}

	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : byte state, byte state2
	/// </summary>
	public void Protocol_008_009(Packet packet)
	{
		// 更新技能表  更新 右上角錢錢Label   更新Toplabel Yes
		// 顯示技能升級特效   如果顯示的位置沒更新
		// 基本攻擊Button 技能升級位置 之資料有需要注意
		// 跨Proto 修改Data部分
		byte state = packet.Get<byte>();

		// Two result bytes arrive, one per cost component. Judging from the two switches' logs,
		// the first covers silver and fragments and the second covers silver and manuals. isUp
		// records whether either part succeeded fully or partially.
		byte state2 = packet.Get<byte>();
		bool isUp = false;

		// When both parts report 249, a single combined message (2397) is shown. The method
		// returns before either switch runs and before the skill panel is refreshed.
		if (state == 249 && state2 == 249)
		{
			UIs.AddCenterMessage(Text.Get(2397),false);
			return;
		}

		// States 1 and 2 both count as an upgrade for the refresh below. The 248–255 states only
		// show a message and leave isUp false.
		switch (state)
		{
			case 1:
				{
					D.Log("---------成功----------");
					isUp = true;
					break;
				}
			case 2:
				{
					D.Log("---------銀兩或殘本不足----------");
					isUp = true;
					break;
				}
			case 248:
				{
					D.Log("---------銀兩不足----------");
					UIs.AddCenterMessage(Text.Get(5133), false);
					break;
				}
			case 249:
				{
					D.Log("---------需求殘本數量不夠----------");
					UIs.AddCenterMessage(Text.Get(2191), false);
					break;
				}
			case 250:
				{
					D.Log("---------技能等級 >= 65535----------");
					UIs.AddCenterMessage(Text.Get(2194), false);
					break;
				}
			case 251:
				{
					D.Log("---------Server無技能表----------");
					UIs.AddCenterMessage(Text.Get(2196), false);
					break;
				}
			case 252:
				{
					D.Log("---------Server無英雄表----------");
					UIs.AddCenterMessage(Text.Get(2196), false);
					break;
				}
			case 253:
				{
					D.Log("---------Server沒有該英雄資料----------");
					UIs.AddCenterMessage(Text.Get(2196), false);
					break;
				}
			case 254:
				{
					D.Log("---------VIP等級不夠----------");
					UIs.AddCenterMessage(Text.Get(2366), false);
					break;
				}
			case 255:
				{
					D.Log("---------Server未知錯誤----------");
					UIs.AddCenterMessage(Text.Get(2196), false);
					break;
				}
		}


		// The second result is examined only when it differs from the first, or when it is 2 or
		// 249. For example, state=248 and state2=248 skips this switch, so the silver message
		// appears once. State=1 and state2=248 runs it and shows the silver message. State=2 and
		// state2=2 runs it again, which only repeats the log.
		if (state != state2 || state2 == 2 || state2 == 249) //結果 state 不相等 或 都是2 或 都是249 再看state2
		{
			switch (state2)
			{
				case 1:
					{
						D.Log("---------成功----------");
						isUp = true;
						break;
					}
				case 2:
					{
						D.Log("---------銀兩或秘笈不足----------");
						isUp = true;
						break;
					}
				case 248:
					{
						D.Log("---------銀兩不足----------");
						UIs.AddCenterMessage(Text.Get(5133), false);
						break;
					}
				case 249:
					{
						D.Log("---------需求秘笈數量不夠----------");
						UIs.AddCenterMessage(Text.Get(2396), false);
						break;
					}
				case 250:
					{
						D.Log("---------技能等級 >= 65535----------");
						UIs.AddCenterMessage(Text.Get(2194), false);
						break;
					}
				case 251:
					{
						D.Log("---------Server無技能表----------");
						UIs.AddCenterMessage(Text.Get(2196), false);
						break;
					}
				case 252:
					{
						D.Log("---------Server無英雄表----------");
						UIs.AddCenterMessage(Text.Get(2196), false);
						break;
					}
				case 253:
					{
						D.Log("---------Server沒有該英雄資料----------");
						UIs.AddCenterMessage(Text.Get(2196), false);
						break;
					}
				case 254:
					{
						D.Log("---------VIP等級不夠----------");
						UIs.AddCenterMessage(Text.Get(2366), false);
						break;
					}
				case 255:
					{
						D.Log("---------Server未知錯誤----------");
						UIs.AddCenterMessage(Text.Get(2196), false);
						break;
					}
			}
		}

		// The skill panel is refreshed with the particle flag true whenever either result was 1 or
		// 2. Text 2195 is added only when both results are exactly 1.
		if (isUp)
		{
			if (state == 1 && state2 == 1)
			{
				UIs.AddCenterMessage(Text.Get(2195),false);
			}
			UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.UpdateRoleSkill(UIs.GetUI<UIRoleMoreInfo>().m_RoleID);
			UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.UpdateSkill();
			UIs.GetUI<UIRoleMoreInfo>().m_UISkillInfo.ParticleShow(true);
		}
	}
	#endregion

	#region Method 3 練武
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : state
	/// </summary>
	public void Protocol_008_010(Packet packet)
	{
		// The state is only logged, and the case for 1 has no body, so this response changes no
		// state.
		byte state = packet.Get<byte>();
		D.Log(state);
		switch (state)
		{
			case 1:
				{
					break;
				}
		}
	}
	#endregion

	#region Method 4 隊伍
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : state 0失敗 1成功
	/// </summary>
	public void Protocol_008_011(Packet packet)
	{
		// The state is followed by exactly three uint values, and both go to ResetTeam whatever
		// the state is. The UI branches below are exclusive and checked in order, so when several
		// panels are open only the first match reacts: role detail in its more-info sub-state,
		// then an active stage info panel, then team hero, then team.
		byte state = packet.Get<byte>();
		uint[] datas = new uint[3];
		for (int i = 0; i < 3; i++) datas[i] = packet.Get<uint>();

		Singleton<Warrior>.Inst.ResetTeam(state, datas);

		if (UIs.GetUI<UIRoleMoreInfo>() != null && UIs.Visible<UIRoleMoreInfo>() && UIs.GetUI<UIRoleMoreInfo>().m_State == ERoleMoreInfo.UIMoreInfo)
		{
			UIs.AddCenterMessage(Text.Get(2233),false); // 隊長編號為
			// Besides the centered notice, the captain button label on the more-info page is
			// rewritten with text 380.
			UIs.GetUI<UIRoleMoreInfo>().m_UIMoreInfo.m_LabelCaptain.text = Text.Get(380); // 設定隊長按鈕上的文字
		}
		else if (UIs.GetUI<UIStageInfo>() != null && UIs.GetUI<UIStageInfo>().gameObject.activeSelf)
		{
			// When stage info is active, the team result immediately triggers the challenge
			// request from that panel.
			UIs.GetUI<UIStageInfo>().SendChallenge(); // 送挑戰
		}
		else if (UIs.GetUI<UITeamHero>() != null && UIs.GetUI<UITeamHero>().gameObject.activeSelf)
		{
			D.Log("關閉UITeamHero");
			UIs.GetUI<UITeamHero>().ProtocolBack_8_11();
		}
		else if (UIs.GetUI<UITeam>() != null && UIs.GetUI<UITeam>().gameObject.activeSelf)
		{
			D.Log("關閉UITeam");
			UIs.GetUI<UITeam>().ProtocolBack_8_11();
		}
	}
	#endregion

	#region Method 12 詢問
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (string npcName, ushort npcId)
	/// </summary>
	public void Protocol_008_012(Packet packet)
	{
		// The name and id are read in wire order. The npcData lookup is the last step, and the
		// method ends whether or not the id is found.
		string npcName = packet.Get<string>(string.Empty);
		ushort npcId = packet.Get<ushort>();
		if (!Singleton<Data>.Inst.npcData.ContainsKey(npcId))
		{
			return;
		}
	}
	#endregion

	#region Method 21 練武
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte type, byte state, ...)
	/// </summary>
	public void Protocol_008_021(Packet packet)
	{
		// The first byte selects the sub-operation: 1 is a training attempt, 2 keeps the trained
		// values, and 3 resets them. Each sub-operation then reads its own result byte into the
		// same variable.
		byte state = packet.Get<byte>();
		switch (state)
		{
			case 1:
				{
					D.Log("------------練武--------------");
					state = packet.Get<byte>();
					switch (state)
					{
						case 1:
							{
								D.Log("------------成功--------------");
								// Eight training values are read in wire order and reordered for
								// display. Display slot k takes wire index [0,5,6,1,2,7,3,4][k],
								// so display slot 1 shows wire value 5 and display slot 2 shows
								// wire value 6.
								uint[] values = new uint[8];
								for (int i = 0; i < 8; i++) values[i] = packet.Get<uint>();
								uint[] sortedValues = new uint[] { values[0], values[5], values[6], values[1], values[2], values[7], values[3], values[4] };
								// The result array's length comes from a count byte. The same
								// reorder indexes results up to 7, so the count has to be at least
								// 8 for this branch to complete.
								byte[] results = new byte[packet.Get<byte>()];
								for (int i = 0; i < results.Length; i++) results[i] = packet.Get<byte>();
								byte[] sortedResults = new byte[] { results[0], results[5], results[6], results[1], results[2], results[7], results[3], results[4] };
								// The alchemy panel receives the reordered values and results with
								// its button flag false, and then the role particle plays.
								UIs.GetUI<UIRoleMoreInfo>().m_UIAlchemyInfo.ButtonShow(false, sortedValues, sortedResults);
								UIs.GetUI<UIRoleMoreInfo>().RoleParticleShow();
								break;
							}
						case 2:
							{
								D.Log("------------失敗, 銀兩不足--------------");
								UIs.AddCenterMessage(Text.Get(5133), false);
								break;
							}
						case 3:
							{
								D.Log("------------失敗, 金葉不足--------------");
								UIs.AddCenterMessage(Text.Get(2328), false);
								break;
							}
						case 4:
							{
								D.Log("------------失敗, 剩餘練武次數不足--------------");
								UIs.AddCenterMessage(Text.Get(2329), false);
								break;
							}
						case 5:
							{
								D.Log("------------失敗, 俠客索引錯誤--------------");
								UIs.AddCenterMessage(Text.Get(2196), false);
								break;
							}
					}
					break;
				}
			case 2:
				{
					D.Log("------------保留練武數值--------------");
					state = packet.Get<byte>();
					if (state == 1)
					{
						ushort npcId = packet.Get<ushort>();
						WarriorSaveData data = packet.Get<WarriorSaveData>(default(WarriorSaveData));
						// The server sends the full save record. It replaces the local one at the
						// index found for npcId, so every warrior field, not only training, is
						// overwritten.
						Singleton<Warrior>.Inst.SetWarriorData(Singleton<Warrior>.Inst.GetWarriorIndex(npcId), data);
						// After keeping values, the buttons are restored only when the alchemy
						// panel's m_Consume is 0. The reset branch below restores them
						// unconditionally.
						if (UIs.GetUI<UIRoleMoreInfo>().m_UIAlchemyInfo.m_Consume == 0)
						{
							UIs.GetUI<UIRoleMoreInfo>().m_UIAlchemyInfo.ButtonShow(true, null, null);
						}
					}
					else
					{
						D.Log("------------失敗, 俠客索引錯誤--------------");
						UIs.AddCenterMessage(Text.Get(2196), false);
					}
					break;
				}
			case 3:
				{
					D.Log("------------重置練武回應--------------");
					state = packet.Get<byte>();
					if (state == 1)
					{
						ushort npcId = packet.Get<ushort>();
						WarriorSaveData data = packet.Get<WarriorSaveData>(default(WarriorSaveData));
						Singleton<Warrior>.Inst.SetWarriorData(Singleton<Warrior>.Inst.GetWarriorIndex(npcId), data);
						UIs.GetUI<UIRoleMoreInfo>().m_UIAlchemyInfo.ButtonShow(true, null, null);
					}
					else
					{
						D.Log("------------失敗, 俠客索引錯誤--------------");
						UIs.AddCenterMessage(Text.Get(2196), false);
					}
					break;
				}
		}
	}
	#endregion

	#region Method 22 升階
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state, ushort npcId, byte rank)
	/// </summary>
	public void Protocol_008_022(Packet iPacket)
	{
		// Any state other than 1 is converted to text by the error-code manager, keyed by module
		// 8, method 22 and the state, and then shown.
		byte state = iPacket.Get<byte>();
		if (state != 1)
		{
			string errorMsg = Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg(8, 22, state, 0, 0);
			UIs.AddCenterMessage(errorMsg, false);
			D.LogWarning("俠客升階回應協定發生錯誤");
		}
		if (state == 1)
		{
			// On success npcId and rank follow in that order. Only the new rank is handed to the
			// upgrade panel.
			ushort npcId = iPacket.Get<ushort>();
			byte rank = iPacket.Get<byte>();
			D.Log("俠客升階回應 : 成功.");
			UIs.GetUI<UIRoleMoreInfo>().m_UIUpgradeInfo.ReceiveProtocol_UpgradeSucceed(rank);
		}
	}
	#endregion

	#region Method 23 招募
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state, ushort npcId)
	/// </summary>
	public void Protocol_008_023(Packet packet)
	{
		// On success the recruit message is formatted with the hero's display name, found through
		// its warrior index. The gashapon panel's follow-up runs only if that panel exists and is
		// visible.
		byte state = packet.Get<byte>();
		switch (state)
		{
			case 1:
				{
					ushort npcId = packet.Get<ushort>();
					UIs.AddCenterMessage(string.Format(Text.Get(2282), WarriorUtil.NpcName(Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(npcId)), false)), false);
					UIGashapon gashapon = UIs.GetUI<UIGashapon>();
					if (gashapon != null && gashapon.isVisible)
					{
						gashapon.AfterInviteHero();
					}
					break;
				}
			case 2:
				{
					D.Log("------失敗, 俠客id錯誤-------");
					break;
				}
			case 3:
				{
					D.Log("------失敗, 俠客令不足-------");
					break;
				}
			case 4:
				{
					// State 4 shows a literal message rather than a Text id. States 2 and 3 are
					// only logged.
					UIs.AddCenterMessage("失敗, 銀兩不足", false);
					break;
				}
			default:
				{
					D.Log("------未知錯誤: " + state + "-------");
					break;
				}
		}
	}
	#endregion

	#region Method 31 隊伍
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state, byte teamIdx, byte count, ushort npcId * count)
	/// </summary>
	public void Protocol_008_031(Packet packet)
	{
		// On success the team index and a count byte are followed by count ushort ids. Those
		// values are only logged, and the team panel reloads through the same callback that 8_11
		// uses.
		byte state = packet.Get<byte>();
		switch (state)
		{
			case 1:
				{
					D.Log("成功");
					byte teamIdx = packet.Get<byte>();
					byte count = packet.Get<byte>();
					ushort[] npcIds = new ushort[count];
					// The byte loop counter works because count is itself a byte, so at most 255
					// ids are read.
					for (byte i = 0; i < count; i++)
					{
						npcIds[i] = packet.Get<ushort>();
						D.Log("俠客編號 : " + npcIds[i].ToString());
					}
					if (UIs.GetUI<UITeam>() != null && UIs.Visible<UITeam>())
					{
						UIs.GetUI<UITeam>().ProtocolBack_8_11();
					}
					break;
				}
			case 2:
				{
					D.Log("失敗, 隊伍索引錯誤");
					break;
				}
			case 3:
				{
					D.Log("失敗, 俠客索引錯誤");
					break;
				}
			default:
				{
					D.Log("------未知錯誤: " + state + "-------");
					break;
				}
		}
	}
	#endregion
	#endregion
	
	#region Module 09 Chat
	#region Method 3 EChannelMethod 頻道為 9,EChat_Method 詢問
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (string npcName, ushort npcId)
	/// </summary>
	public void Protocol_009_003(Packet packet)
	{
		// An empty or missing name ends the method before the id is read. Otherwise the id is read
		// and checked against npcData, and nothing follows the check.
		string npcName = packet.Get<string>(string.Empty);

		if (string.IsNullOrEmpty(npcName))
		{
			return;
		}
		ushort npcId = packet.Get<ushort>();
		if (!Singleton<Data>.Inst.npcData.ContainsKey(npcId))
		{
			return;
		}
	}
	#endregion

	#region Method 10 發送訊息
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (EChannel channel, byte state)
	/// </summary>
	public void Protocol_009_010(Packet packet)
	{
		// The send result carries the channel and then a state byte. Only the channel is stored in
		// the ChatData, and it is used to pick the message for state 2.
		ChatData cData = new ChatData();

		cData.channel = packet.Get<EChannel>();
		byte State = packet.Get<byte>();

		switch (State)
		{
			case 0:
				{
					UIs.AddCenterMessage(Text.Get(197), false);
					break;
				}
			case 1:
				{
					D.Log("發送成功");
					break;
				}
			case 2:
				{
					// 靡音水不足~33001++噢
					if (cData.channel == EChannel.World)
					{
						UIs.AddCenterMessage("靡音水不足~33001++噢", false);
					}
					else if (cData.channel == EChannel.Guild)
					{
						UIs.AddCenterMessage(Text.Get(191), false);
					}
					break;
				}
			case 5:
				{
					UIs.AddCenterMessage("對方不在線上", false);
					break;
				}
			// States other than 0, 1, 2 and 5 are only logged as a send failure.
			default:
				{
					D.Log("發送失敗");
					break;
				}
		}
	}
	#endregion

	#region Method 11 收到 9_11 本前端 只接受到詢問頻道的訊息內容
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : 頻道 * N組
	/// </summary>
	public void Protocol_009_011(Packet packet)
	{
		// A chat push is decoded according to its channel. Public messages carry no chat id or
		// speaker block. All other channels carry a chat id, a timestamp, an optional receiver
		// block and speaker details before the message.
		D.Log("唷乎~~9_11來囉");
		ChatData cData = new ChatData();
		cData.channel = packet.Get<EChannel>();

		if (cData.channel == EChannel.Public)
		{
			// The timestamp arrives as six separate bytes: year, month, day, hour, minute and
			// second.
			cData.RoleChat_Year = packet.Get<byte>();
			cData.RoleChat_mon = packet.Get<byte>();
			cData.RoleChat_Day = packet.Get<byte>();
			cData.RoleChat_Hour = packet.Get<byte>();
			cData.RoleChat_Min = packet.Get<byte>();
			cData.RoleChat_Sec = packet.Get<byte>();

			// A public message is made of dataCount segments. Each segment starts with a type
			// byte.
			byte dataCount = packet.Get<byte>();
			for (int i = 0; i < dataCount; i++)
			{
				cData.RoleMessageType = packet.Get<byte>();
				string ChangeMsg = string.Empty;
				// Type 1 carries a plain string. Any other type carries a Text id, a count, and
				// count argument strings that are formatted into that Text template.
				if (cData.RoleMessageType == 1)
				{
					cData.RoleMessage = packet.Get<string>(string.Empty);
				}
				else
				{
					cData.StringID = packet.Get<uint>();
					byte count = packet.Get<byte>();
					string[] Msg2 = new string[count];

					for (int g = 0; g < count; g++)
					{
						Msg2[g] = packet.Get<string>(string.Empty);
						// Each argument is padded with one space on each side before formatting.
						// For example, "A" becomes " A ".
						Msg2[g] = " " + Msg2[g] + " ";
					}
					// If the template has more placeholders than arguments were sent,
					// string.Format throws. The exception is logged and ChangeMsg stays empty, so
					// that segment's message becomes an empty string.
					try
					{
						ChangeMsg = string.Format(Text.Get(cData.StringID), Msg2);
					}
					catch (Exception)
					{
						D.Log(" 9_11 字串替代字元 與 傳來的數量不相符");
					}
					cData.RoleMessage = ChangeMsg;
				}
			}

			Singleton<Chat>.Inst.AddMessage(cData);
		}
		else
		{
			// Non-public records start with the chat id, which the public layout does not have.
			cData.RoleChatId = packet.Get<uint>();

			//先調整 服務器位置 回去 客戶端 調整 Chat的Record之重要性
			cData.RoleChat_Year = packet.Get<byte>();
			cData.RoleChat_mon = packet.Get<byte>();
			cData.RoleChat_Day = packet.Get<byte>();
			cData.RoleChat_Hour = packet.Get<byte>();
			cData.RoleChat_Min = packet.Get<byte>();
			cData.RoleChat_Sec = packet.Get<byte>();

			// Whisper records insert a six-field receiver block here. Only the receiver id and VIP
			// frame are kept. The level, glory, icon and name are still read so that the speaker
			// fields line up.
			if (cData.channel == EChannel.Whisper)
			{
				cData.RecRoleId = packet.Get<uint>();       //收訊者RoleID    
				packet.Get<byte>(); //收訊者主角等級
				cData.RecRoleVIPFrame = packet.Get<byte>(); //收訊者VIP          
				packet.Get<ushort>();//收訊者Glory
				packet.Get<byte>(); //收訊者RoleIcon
				packet.Get<string>(string.Empty);//收訊者RoleName
			}

			// The speaker block is read in this exact order: id, icon, VIP frame, level as ushort,
			// VIP level, then name.
			cData.TalkRoleId = packet.Get<uint>();  //說話者RoleID            
			cData.TalkRoleIcon = packet.Get<byte>();  //說話者RoleIcon          
			cData.TalkRoleVIPFrame = packet.Get<byte>(); //說話者VIP(cData.TalkRoleVipFrame)          
			cData.TalkRoleLv = packet.Get<ushort>();  //說話者主角等級
			cData.TalkRoleVIP = packet.Get<byte>(); //說話者VIP等級
			cData.TalkRoleName = packet.Get<string>(string.Empty);  //說話者RoleName

			// Type 1 is text, followed by a bool flag that says whether an ItemSaveData record is
			// attached. Any other type is a voice record id.
			cData.RoleMessageType = packet.Get<byte>();
			if (cData.RoleMessageType == 1)
			{
                cData.RoleMessage = packet.Get<string>(string.Empty);
                if (packet.Get<bool>(false))
				{
					cData.RoleitemSaveData = packet.Get<ItemSaveData>(new ItemSaveData());
				}
			}
			else
			{
				ushort recordID = packet.Get<ushort>();
				// The voice length is looked up by record id and formatted with "F0", so no
				// decimals remain. For example, 3.6 seconds is shown as "4".
				cData.VoiceSec = Singleton<TVoiceRecordingData>.Inst.GetDataSecond(recordID).ToString("F0");
				D.Log("是音訊檔");
				D.Log("秒數 = " + cData.VoiceSec);
			}
			Singleton<Chat>.Inst.AddMessage(cData);
		}
	}
	#endregion

	#region Method 12 收到 9_12 本前端 只接受到詢問頻道的歷史紀錄
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	///  Param : EChannel, byte state, byte count
	/// </summary>
	public void Protocol_009_012(Packet packet)
	{
		// The history list is cleared before the result is checked, so a failed response leaves it
		// empty.
		ChatData cData = new ChatData();
		Singleton<Chat>.Inst.m_HistoryMsgList.Clear();   //清除 歷史訊息
		D.Log("唷乎~~9_12來囉");

		cData.channel = packet.Get<EChannel>();
		byte ret = packet.Get<byte>();

		switch (ret)
		{
			case 1:
				{
					// Each history record has the same layout as a non-public 9_11 record, without
					// the leading channel. The channel read once above decides whether a whisper
					// receiver block is present in every record.
					byte dataCount = packet.Get<byte>();

					for (int i = 0; i < dataCount; i++)
					{
						ChatData Tempdata = new ChatData();
						Tempdata.RoleChatId = packet.Get<uint>();

						Tempdata.RoleChat_Year = packet.Get<byte>();
						Tempdata.RoleChat_mon = packet.Get<byte>();
						Tempdata.RoleChat_Day = packet.Get<byte>();
						Tempdata.RoleChat_Hour = packet.Get<byte>();
						Tempdata.RoleChat_Min = packet.Get<byte>();
						Tempdata.RoleChat_Sec = packet.Get<byte>();
						//訊息時間

						if (cData.channel == EChannel.Whisper)
						{
							Tempdata.RecRoleId = packet.Get<uint>();	//收訊者RoleID
									packet.Get<byte>(); //收訊者主角等級
							Tempdata.RecRoleVIPFrame = packet.Get<byte>(); //收訊者VIP
									packet.Get<ushort>();//收訊者Glory
									packet.Get<byte>(); //收訊者RoleIcon
									packet.Get<string>(string.Empty);//收訊者RoleName
						}

						Tempdata.TalkRoleId = packet.Get<uint>();  //說話者RoleID
						Tempdata.TalkRoleIcon = packet.Get<byte>();  //說話者RoleIcon
						Tempdata.TalkRoleVIPFrame = packet.Get<byte>(); //說話者VIP(Data.TalkRoleVipFrame)
						Tempdata.TalkRoleLv = packet.Get<ushort>();  //說話者主角等級
						Tempdata.TalkRoleVIP = packet.Get<byte>(); //說話者VIP等級
						Tempdata.TalkRoleName = packet.Get<string>(string.Empty);  //說話者RoleName

						Tempdata.RoleMessageType = packet.Get<byte>();
						if (Tempdata.RoleMessageType == 1)
						{
							Tempdata.RoleMessage = packet.Get<string>(string.Empty);
							if (packet.Get<bool>(false))
							{
								Tempdata.RoleitemSaveData = packet.Get<ItemSaveData>(
									new ItemSaveData());
							}
						}
						else
						{
							ushort recordID = packet.Get<ushort>();
							Tempdata.VoiceSec = Singleton<TVoiceRecordingData>.Inst.GetDataSecond(recordID).ToString("F0");
							D.Log("是音訊檔");
						}
						//群聊鎖字
						Tempdata.RoleMessage = Text.ParseDirtyWord(Tempdata.RoleMessage);
						Singleton<Chat>.Inst.m_HistoryMsgList.Add(Tempdata);
					}

					// Once all records are in m_HistoryMsgList, the Chat singleton is handed a
					// ChatData that carries only the channel.
					Singleton<Chat>.Inst.GetHistory(cData);
					break;
				}
			default:
				{
					D.Log("失敗");
					break;
				}
		}
	}
	#endregion

	#region Method 13 收到 9_13 本前端 只接受到詢問目前私訊的內容
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	///  Param : byte state, byte count
	/// </summary>
	public void Protocol_009_013(Packet packet)
	{
		D.Log("唷乎~~9_13來囉");

		// The whisper list is cleared first, and the chat UI is updated after the switch on every
		// path. A failure therefore shows an empty whisper list.
		UIChat.ChatWhisperList.Clear();

		byte ret = packet.Get<byte>();

		switch (ret)
		{
			case 1:
				{
					byte dataCount = packet.Get<byte>();
					for (int i = 0; i < dataCount; i++)
					{
						// Each whisper entry is read as one WhisperData record, with a new
						// instance as the fallback.
						WhisperData wData = packet.Get<WhisperData>(new WhisperData());
						UIChat.ChatWhisperList.Add(wData);
					}
					break;
				}
			default:
				{
					D.Log("失敗");
					break;
				}
		}
		UIChat Chat = UIs.GetUI<UIChat>();
		Chat.UpdateUI();
	}
	#endregion

	#region Method 14 聲音解碼
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	///  Param : EChannel, byte state
	/// </summary>
	public void Protocol_009_014(Packet packet)
	{
		// Handles a voice clip response: the channel comes first, then a result byte.
		D.Log("唷乎~~9_14來囉");

		ChatData cData = new ChatData();
		cData.channel = packet.Get<EChannel>();

		byte ret = packet.Get<byte>();

		if (ret == 1)
		{
			// On success the voice data is decoded from the rest of the packet, passed by ref. The
			// chat id that comes back identifies the clip that is then played.
			cData.RoleChatId = Singleton<TVoiceRecordingData>.Inst.DecodePacket(cData.channel, ref packet);
			D.Log("***_ChatData.RoleChatId" + cData.RoleChatId);

			//[註記] 這裡就是讓聲音檔播出
			MVoiceRecordingMgr.Self.Play(cData.RoleChatId);
		}
	}
	#endregion
	#endregion

	#region Module 09 Welfare 福利
	#region Method 50 EWelfareMethod 福利
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_009_050(Packet packet)
	{
		// Handles the welfare stamina claim. State 1 tells the surprise panel that the claim
		// succeeded and shows text 611048. Any other state shows a literal failure message.
		byte state = packet.Get<byte>();

		if (state == 1)
		{
			UIWelfare_Surprise UI = UIs.GetUI<UIWelfare_Surprise>();
			UI.GetPhysical_Success();
			UIs.AddCenterMessage(Text.Get(611048), false);
		}
		else
		{
			UIs.AddCenterMessage("武林旗領取失敗",false);
		}
	}
	#endregion

	#region Method 51 月卡 特賞
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_009_051(Packet packet)
	{
		// The panel is fetched before the state is read and is used only on success. On success it
		// is sent back to its main page by setting its current type to EMallEventType.Max before
		// rebuilding the main group and the UI.
		UIWelfare_Surprise UI = UIs.GetUI<UIWelfare_Surprise>();
		byte state = packet.Get<byte>();

		if (state == 1)
		{
			UI.Receive_SystemMessage();
			UI.m_CurrentType = EMallEventType.Max;
			UI.MainPageGroup();
			UI.UpdateUI();		
			UIs.AddCenterMessage(Text.Get(611149), false);// 特賞購買 成功
		}
		else
		{
			UIs.AddCenterMessage(Text.Get(611150), false);//失敗
		}
	}
	#endregion

	#region Method 52 限時特賞
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_009_052(Packet packet)
	{
		// The same success and failure texts as 9_51 are used. On success the panel is refreshed
		// and the system message hook runs, without the page reset.
		byte state = packet.Get<byte>();

		if (state == 1)
		{
			UIs.AddCenterMessage(Text.Get(611149), false);// 成功
			UIWelfare_Surprise UI = UIs.GetUI<UIWelfare_Surprise>();
			UI.UpdateUI();
			UI.Receive_SystemMessage();
		}
		else
		{
			UIs.AddCenterMessage(Text.Get(611150), false);//失敗
		}
	}
	#endregion

	#region Method 53 直購
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_009_053(Packet packet)
	{
		// Same flow as 9_52: text 611149 and a panel refresh on state 1, text 611150 otherwise.
		byte state = packet.Get<byte>();
		if (state == 1)
		{
			UIs.AddCenterMessage(Text.Get(611149), false);// 成功
			UIWelfare_Surprise UI = UIs.GetUI<UIWelfare_Surprise>();
			UI.UpdateUI();
			UI.Receive_SystemMessage();
		}
		else
		{
			UIs.AddCenterMessage(Text.Get(611150), false);//失敗
		}
	}
	#endregion

	#region Method 54 錢錢 && 限時購買
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_009_054(Packet packet)
	{
		// Same flow as 9_52 and 9_53 for this purchase type.
		byte state = packet.Get<byte>();

		if (state == 1)
		{
			UIs.AddCenterMessage(Text.Get(611149), false);// 成功
			UIWelfare_Surprise UI = UIs.GetUI<UIWelfare_Surprise>();
			UI.UpdateUI();
			UI.Receive_SystemMessage();
		}
		else
		{
			UIs.AddCenterMessage(Text.Get(611150), false);//失敗
		}
	}
	#endregion

	#region Method 55 折扣 && 月卡 錢錢
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_009_055(Packet packet)
	{
		// Same flow as 9_52 through 9_54 for this purchase type.
		byte state = packet.Get<byte>();

		if (state == 1)
		{
			UIs.AddCenterMessage(Text.Get(611149), false);// 成功
			UIWelfare_Surprise UI = UIs.GetUI<UIWelfare_Surprise>();
			UI.UpdateUI();
			UI.Receive_SystemMessage();
		}
		else
		{
			UIs.AddCenterMessage(Text.Get(611150), false);//失敗
		}
	}
	#endregion

	#region Method 56 簽到 && 累積天數領取
	/// <summary>
	/// Parsing 
	/// Proto : s2c (Server To Client)
	/// Param : (byte state)
	/// </summary>
	public void Protocol_009_056(Packet packet)
	{
		// The sign-in reward result uses the main welfare panel, which refreshes, updates its red
		// tips and shows its current type's system message on success. State 5 has its own failure
		// text (611058). Every other state uses the shared failure text.
		byte state = packet.Get<byte>();

		if (state == 1)
		{
			UIs.AddCenterMessage(Text.Get(611149), false);// 成功
			UIWelfare UI = UIs.GetUI<UIWelfare>();
			UI.UpdateUI();
			UI.RedTip_SetActive();
			UI.CurrentType_SystemMessage();
		}
		else if (state == 5)
		{
			UIs.AddCenterMessage(Text.Get(611058), false);//失敗
		}
		else
		{
			UIs.AddCenterMessage(Text.Get(611150), false);//失敗
		}
	}
	#endregion
	#endregion
}

#endregion
