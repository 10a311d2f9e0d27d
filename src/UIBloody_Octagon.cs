/*
 * Screen for the bloody battle mode that ties the ranking and enemy panels to the server. Loading
 * initialises both panels, and each opening asks the server to turn the battle live feed on and to
 * send the next enter time. The live-feed reply triggers the enemy panel's UpdateUI, and the time
 * reply sets its countdown. Later live data packets either refill the shared message list, opening
 * UIBattleMessage if it is not open, or pass boss data to the enemy panel.
 */
using UnityEngine;
using System;

/// <summary>
/// (Octagon) 八卦之場
/// </summary>
public class UIBloody_Octagon : UIController
{
	private enum EBattleLive
	{
		Off = 0,
		On = 1,
	}
	/// <summary>
	/// These values are the first payload byte of an Other request and are echoed first in its
	/// reply, which ReceiveProtocol_OtherSettingResult uses to route the rest.
	/// </summary>
	private enum EOtherSetting
	{
		BattleLive = 1,
		NextEnterTime = 2,
	}
	private enum EBattleDataType
	{
		BattleMsg = 1,
		BossData = 2,
	}
	
	// Global.
	public MBloody_RankingSystem m_RankingSystem;
	public MBloody_EnemyInfoSystem m_EnemyInfoSystem;
	/// <summary>
	/// Rectangle passed to UIBattleMessage for message placement. It equals that class's defaults.
	/// </summary>
	private readonly Vector3 MessageBorder_TopL = new Vector3(115.0f, 150.0f, 0.0f);
	private readonly Vector3 MessageBorder_BotR = new Vector3(435.0f, -150.0f, 0.0f);


	protected override void OnLoadComplete()
	{
		base.OnLoadComplete();

		Init();
	}

	protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
	{
		base.OnOpenUI(callByPrevius, paramList);

		// 送出顯示要求
		SendProtocol_RequestBattleLive(EBattleLive.On);
		// Both requests go out on each open, so the enemy panel and countdown refresh every time
		// the screen is shown.
		SendProtocol_RequestEnterTime();
	}

	/// <summary>
	/// 初始化
	/// </summary>
	private void Init()
	{
		// The enemy panel must be initialised here, before any reply arrives, because its receive
		// methods index the card list built by its Init.
		m_RankingSystem.Init();
		m_EnemyInfoSystem.Init();

		InitPopInfo();
    }

	/// <summary>
	/// 初始化 Pop-up 資訊區塊
	/// </summary>
	private void InitPopInfo()
	{

	}

	/// <summary>
	/// 開始 UI
	/// </summary>
	private void StartOpenUI()
	{
		// 打開顯示模塊
		m_EnemyInfoSystem.UpdateUI();
	}

	/// <summary>
	/// OnClick - 關閉 UI
	/// </summary>
	public void OnClick_CloseUI()
	{
		// Closing goes through UIs, which calls the base close handling.
		UIs.CloseUI<UIBloody_Octagon>();
	}


	#region == Protocol ==

	/// <summary>
	/// Send - 經營設定(戰場直播開關)
	/// </summary>
	private void SendProtocol_RequestBattleLive(EBattleLive iLiveSetting)
	{
		Packet _Pack = Packet.GetTemp();
		// Payload is the option code followed by the on or off value.
		_Pack.Add((byte)EOtherSetting.BattleLive);
		_Pack.Add((byte)iLiveSetting);
		ClientSocket.Send((byte)EService.BATTLE_Bloody, (byte)EBattle_Bloody.Other, _Pack, true, true);
	}

	/// <summary>
	/// Send - 經營設定(顯示目前可出戰時間)
	/// </summary>
	private void SendProtocol_RequestEnterTime()
	{
		Packet _Pack = Packet.GetTemp();
		_Pack.Add((byte)EOtherSetting.NextEnterTime);
		ClientSocket.Send((byte)EService.BATTLE_Bloody, (byte)EBattle_Bloody.Other, _Pack, true, true);
	}

	/// <summary>
	/// Receive - 經營設定結果
	/// </summary>
	public void ReceiveProtocol_OtherSettingResult(Packet iPacket)
    {
		// The option code is read first, and the packet is handed on positioned after it.
		byte _OptionCode = iPacket.Get<byte>();
		if (_OptionCode == (byte)EOtherSetting.BattleLive)
		{
			ReceiveProtocol_BattleLiveResult(iPacket);
		}
		if (_OptionCode == (byte)EOtherSetting.NextEnterTime)
		{
			ReceiveProtocol_NextEnterTime(iPacket);
		}
	}

	/// <summary>
	/// Receive - 戰場直播開關的結果
	/// </summary>
	private void ReceiveProtocol_BattleLiveResult(Packet iPacket)
	{
		byte _Result = iPacket.Get<byte>();
		D.LogWarning("BattleLiveResult : " + _Result);

        // The enemy panel is refreshed after the live-feed reply arrives, whatever its result
        // byte.
        StartOpenUI();
	}

	/// <summary>
	/// Receive - 下次可進入時間的回覆
	/// </summary>
	private void ReceiveProtocol_NextEnterTime(Packet iPacket)
	{
		// Get Data.
		int _NextYear = iPacket.Get<byte>();
		// Each date part arrives as one byte.
		int _NextMonth = iPacket.Get<byte>();
		int _NextDay = iPacket.Get<byte>();
		int _NextHour = iPacket.Get<byte>();
		int _NextMinute = iPacket.Get<byte>();
		int _NextSecond = iPacket.Get<byte>();

		// Parse.
		_NextYear += 2000;
		// The year byte is added to 2000, so only years 2000 to 2255 can be expressed.
		DateTime _NextFightTime = new DateTime(_NextYear, _NextMonth, _NextDay, _NextHour, _NextMinute, _NextSecond);
		D.LogWarning("_NextEnterTime : " + _NextFightTime);

		m_EnemyInfoSystem.SetNextEnterTime(_NextFightTime);
	}

	/// <summary>
	/// Receive - 戰場資料
	/// </summary>
	public void ReceiveProtocol_BattleLiveData(Packet iPacket)
	{
		// Type 1 carries the message list and type 2 carries boss wave and health. The packet is
		// passed on positioned after this byte.
		byte _DataType = iPacket.Get<byte>();

		if (_DataType == (byte)EBattleDataType.BattleMsg)
		{
			// 設定參數.
			D.LogWarning("Receive EBattleDataType.BattleMsg.");
			// The shared list is replaced before the message UI is checked, so an already open
			// UIBattleMessage picks up the new entries on its next tick.
			Singleton<BattleMessage>.Inst.ReceiveProtocol_MessageData(iPacket);

			// If the message UI is already open it keeps its current mode and rectangle. Otherwise
			// it opens in Play mode with this screen's rectangle.
			if (UIs.GetUI<UIBattleMessage>() != null)
			{
				// Do nothing.
			}
			else
			{
				UIBattleMessage.BattleMessageSetting _Setting;
				_Setting = new UIBattleMessage.BattleMessageSetting();
				_Setting.IsInitPlay = true;
				_Setting.TopLCoord = MessageBorder_TopL;
				_Setting.BotRCoord = MessageBorder_BotR;
				UIs.OpenUI<UIBattleMessage>(_Setting);
			}
		}

		if (_DataType == (byte)EBattleDataType.BossData)
		{
			D.LogWarning("Receive EBattleDataType.BossData.");
			// Boss data updates the wave and the health bars, and can rebuild the cards if the
			// wave changed.
			m_EnemyInfoSystem.ReceiveProtocol_BossData(iPacket);
        }
	}
	#endregion
}
