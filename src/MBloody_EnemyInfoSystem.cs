/*
 * Drives the world boss enemy panel: three cards cloned from a sample, a total health bar and a
 * countdown to the next allowed fight. UpdateUI picks a mode from the server hour. During the
 * fight hour, UpdateEnemyInfo fills the cards once from stage data, chosen by weekday or weekend
 * and by the current wave. Outside that hour a message box replaces the panel.
 * ReceiveProtocol_BossData feeds live wave and health values and rebuilds the cards when the wave
 * changes, and UpdateEnemyHealth turns those values into bar fractions. Init must run first,
 * because the card methods index m_EnemyComponentList, which only InitObjs creates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MBloody_EnemyInfoSystem : MonoBehaviour
{
	// Const.
	private enum EDisplayType
	{
		NotInFightTime = 1,
		InFightTime = 2,
		FightTimeEnd = 3,
	}
	private enum ETroopNum
	{
		Weekday = 3,
		Weekend = 6,
	}

	/// <summary>
	/// The fight window is server hours 21:00 to 21:59. Query_DisplayType compares DateTime.Hour
	/// against these two bounds.
	/// </summary>
	private const int FightStartTime = 21;
	private const int FightEndedTime = 22;

	/// <summary>
	/// Three cards are built. EnemyTroop_DisplayPos and both health arrays hold three entries, so
	/// these counts must stay equal.
	/// </summary>
	private const int EnemyTroop_DisplayMax = 3;
	private const string EnemyTroop_NamePrefix = "EnemyTroop_";
	private const string BattlerBtn_NamePrefix = "BattleBtn_";
	/// <summary>
	/// This string must match the method name Repeat_CountdownTick, because InvokeRepeating and
	/// CancelInvoke look the method up by name.
	/// </summary>
	private const string InvokeNameStr_CountdownTick = "Repeat_CountdownTick";

	public UISlider m_EnemyTotalHealth;
	public UILabel m_LabelRegroupCountdown;

	public GameObject m_EnemySampleObj;

	public GameObject m_MessageBox;
    public UILabel m_LabelTopMessage;
    public UILabel m_LabelBotMessage;

	private List<MBloody_EnemyInfoComponent> m_EnemyComponentList;   // 顯示的 Enemy 列表清單物件

	private bool m_IsEnemyInfoInit;   // 是否已經初始化敵人資訊
	private bool m_IsEnemyHealthInit;

	private DateTime m_NextFightTime;   // 下次挑戰的時間

	/// <summary>
	/// Enemy 顯示位置
	/// </summary>
	private readonly Vector3[] EnemyTroop_DisplayPos = new Vector3[]
	{
        new Vector3(-218.99f, 11.0f, 0.0f),
        new Vector3(-2.91f, 11.0f, 0.0f),
        new Vector3(214.97f, 11.0f, 0.0f),
	};

	// Global.
	private byte m_BossWave = 1;   // Boss設定波數 1 = Wave 1, 2 = Wave 2
	/// <summary>
	/// Index 0 to 2 lines up with m_EnemyComponentList, so the same index refers to the same card
	/// everywhere.
	/// </summary>
	private uint[] m_BossOriginHealth = new uint[3];    // Wave 1 或 2 Boss的總體力值
	private uint[] m_BossLeftHealth = new uint[3];      // 剩餘的Boss體力值


	public void Init()
	{
		D.LogWarning("MBloody_EnemyInfoSystem Init.");

		InitObjs();
	}

	/// <summary>
	/// 初始化 EnemyInfo 介面
	/// </summary>
	private void InitObjs()
	{
        // Each clone shares the sample's parent and takes a fixed slot position. The sample is
        // then hidden, so only the three clones show.
        m_EnemyComponentList = new List<MBloody_EnemyInfoComponent>();

		for (int _EnemyIndex = 0; _EnemyIndex < EnemyTroop_DisplayMax; ++_EnemyIndex)
		{
			GameObject _EnemyObj = Instantiate(m_EnemySampleObj, Vector3.zero, Quaternion.identity) as GameObject;
			_EnemyObj.transform.parent = m_EnemySampleObj.transform.parent;
			_EnemyObj.FollowParent(m_EnemySampleObj, string.Format("{0}{1}", EnemyTroop_NamePrefix, _EnemyIndex));
			_EnemyObj.transform.localPosition = EnemyTroop_DisplayPos[_EnemyIndex];
			MBloody_EnemyInfoComponent _EnemyTroop = _EnemyObj.GetComponent<MBloody_EnemyInfoComponent>();
            // Buttons are named BattleBtn_1 to BattleBtn_3, one-based. OnClick_BattleEnemy strips
            // the prefix and sends the remaining number as the boss index.
            _EnemyTroop.m_BtnBattle.gameObject.name = string.Format("{0}{1}", BattlerBtn_NamePrefix, _EnemyIndex + 1);
            m_EnemyComponentList.Add(_EnemyTroop);
		}
		m_EnemySampleObj.SetActive(false);
	}

	/// <summary>
	/// 更新 UI
	/// </summary>
	public void UpdateUI()
	{
		// Example: a server time of 21:30 gives InFightTime and fills the cards, while 22:10 gives
		// FightTimeEnd and shows the end message.
		EDisplayType _DisplayType = Query_DisplayType();
		switch(_DisplayType)
		{
		case EDisplayType.InFightTime:
			UpdateEnemyInfo();
			break;
		case EDisplayType.NotInFightTime:
			ShowMessage(EDisplayType.NotInFightTime);
			break;
		case EDisplayType.FightTimeEnd:
			ShowMessage(EDisplayType.FightTimeEnd);
			break;
		default:
			D.LogError("Case Error.");
			break;
		}
	}

	/// <summary>
	/// 顯示 Message
	/// </summary>
	private void ShowMessage(EDisplayType iDisplayType)
	{
        // This hides the enemy panel itself, so the message box is the only thing shown.
        // UpdateEnemyInfo reverses this.
        gameObject.SetActive(false);
        m_MessageBox.SetActive(true);
		
        if (iDisplayType == EDisplayType.NotInFightTime)
        {
            m_LabelTopMessage.text = Text.Get(310017);
            m_LabelBotMessage.text = Text.Get(310018);
        }

        if (iDisplayType == EDisplayType.FightTimeEnd)
        {
            m_LabelTopMessage.text = Text.Get(310015);
            m_LabelBotMessage.text = Text.Get(310016);
        }
	}

	/// <summary>
	/// 初始化 Enemy 資訊
	/// </summary>
	private void UpdateEnemyInfo()
	{
        // Stage data is filled once per wave. Later calls stop at this flag.
        if(m_IsEnemyInfoInit)
        {
            D.LogWarning("Has Init.");
            return;
        }

		// 決定是平日還是假日的情報區塊，並定義出起始的 StageID (Wave 1)
		WorldData _BossUsedWorldData = Query_BossUsedWorldData();
		// StartStage is the first Wave 1 stage of the weekday or weekend block, and the three
		// bosses use consecutive stage IDs from it.
		ushort _WorldBossStageStartID = _BossUsedWorldData.StartStage;

		// 判斷是否該顯示於 Wave 2 的面板
		if (m_BossWave == 2)
		{
			// Wave 2 skips past the three Wave 1 stages. Example: with StartStage 100, Wave 1 uses
			// stages 100 to 102 and Wave 2 uses 103 to 105.
			_WorldBossStageStartID += (ushort)ETroopNum.Weekday;
		}

		// Init Enemy Info.
		for (int _EnemyIndex = 0; _EnemyIndex < EnemyTroop_DisplayMax; ++_EnemyIndex)
		{
			ushort _BossStageID = (ushort)(_WorldBossStageStartID + (ushort)_EnemyIndex);
            StageData _BossStageData = Singleton<Data>.Inst.stageData[_BossStageID];
			D.LogWarning("_EnemyStageID : " + _BossStageID);

			MBloody_EnemyInfoComponent _EnemyObj = m_EnemyComponentList[_EnemyIndex];
			_EnemyObj.m_EnemyName.text = Text.Get(_BossStageData.m_Name);
			_EnemyObj.m_EnemyDescribe.text = Text.Get(_BossStageData.m_StorySummary);
			// Both values start at full health, so every bar reads 1 until
			// ReceiveProtocol_BossData overwrites m_BossLeftHealth with live values.
			m_BossOriginHealth[_EnemyIndex] = _BossStageData.m_TroopHealthPoints;
			m_BossLeftHealth[_EnemyIndex] = _BossStageData.m_TroopHealthPoints;
		}

		// Update Enemy Health.
		UpdateEnemyHealth();

        // Set Misc.
        m_MessageBox.SetActive(false);
        gameObject.SetActive(true);

        // Setting the flag last means an early return leaves it false. Only
        // ReceiveProtocol_BossData clears it again, when the wave changes.
        m_IsEnemyInfoInit = true;
    }

	/// <summary>
	/// 更新 Enemy 血量顯示
	/// </summary>
	private void UpdateEnemyHealth()
	{
		// Init Health.
		float _Percent;
		float _EnemyLeftHealthSum = 0.0f;
		float _EnemyOriginHealthSum = 0.0f;
		for (int _EnemyIndex = 0; _EnemyIndex < m_BossLeftHealth.Length; ++_EnemyIndex)
		{
			D.LogWarning(string.Format("Boss[{0}] - HP : {1}", _EnemyIndex, m_BossLeftHealth[_EnemyIndex]));
            _EnemyOriginHealthSum += m_BossOriginHealth[_EnemyIndex];
			// These sums feed the total bar after the loop. Example: left 500, 0 and 1000 against
			// origins of 2000 each gives 1500 / 6000 = 0.25.
			_EnemyLeftHealthSum += m_BossLeftHealth[_EnemyIndex];
            
            // Per-card fraction from 0 to 1. For example, 500 left of 2000 sets the bar to 0.25.
            _Percent = (float)m_BossLeftHealth[_EnemyIndex] / (float)m_BossOriginHealth[_EnemyIndex];
            MBloody_EnemyInfoComponent _EnemyObj = m_EnemyComponentList[_EnemyIndex];
            _EnemyObj.m_EnemyHealthBar.value = _Percent;
		}

        // Total.
        m_EnemyTotalHealth.value = _EnemyLeftHealthSum / _EnemyOriginHealthSum;

        // Open Next UI.
        if (_EnemyLeftHealthSum <= 0.0f)
        {
            // Once every boss is at zero, the panel is replaced by the fight-end message.
            ShowMessage(EDisplayType.FightTimeEnd);
        }
	}

	/// <summary>
	/// 設定下次傳入時間
	/// </summary>
	public void SetNextEnterTime(DateTime iNextFightTime)
	{
		m_NextFightTime = iNextFightTime;

		// A time already in the past means the wait is over, so no countdown runs and the label is
		// hidden.
		bool _IsFightTimeEnd = Singleton<Role>.Inst.serverDateTime > m_NextFightTime;
		if(!_IsFightTimeEnd)
		{
			// Cancelling first keeps repeated calls from stacking several one-second ticks on the
			// same method.
			CancelInvoke(InvokeNameStr_CountdownTick);
			InvokeRepeating(InvokeNameStr_CountdownTick, 0.0f, 1.0f);
		}
		m_LabelRegroupCountdown.SetActive(!_IsFightTimeEnd);
	}

	/// <summary>
	/// 重複倒數
	/// </summary>
	private void Repeat_CountdownTick()
	{
		bool _IsFightTimeEnd = Singleton<Role>.Inst.serverDateTime > m_NextFightTime;
		if (_IsFightTimeEnd)
		{
			CancelInvoke(InvokeNameStr_CountdownTick);
			m_LabelRegroupCountdown.SetActive(false);
		}
		// The remaining time is recomputed on each tick from the server clock, not counted down
		// locally.
		TimeSpan _TimeSpan = m_NextFightTime - Singleton<Role>.Inst.serverDateTime;
		// Only minutes and seconds are printed, so a wait of 1:05:30 shows as 05:30.
		string _TimeStr = string.Format("{0:00}:{1:00}", _TimeSpan.Minutes, _TimeSpan.Seconds);
		m_LabelRegroupCountdown.text = string.Format("{0}{1}", Text.Get(522), _TimeStr);
	}

	/// <summary>
	/// 出擊按鈕 OnClick
	/// </summary>
	public void OnClick_BattleEnemy(GameObject iButton)
	{
        D.LogWarning("iButton : " + iButton);
        // The button name carries the boss number. "BattleBtn_2" becomes 2, which is cast to a
        // byte and sent.
        byte _BossIndex = (byte)StringUtil.ToInt(iButton.name.Replace(BattlerBtn_NamePrefix, string.Empty));
        D.LogWarning("_NameIndex : " + _BossIndex);

        bool _IsFightTimeEnd = Singleton<Role>.Inst.serverDateTime > m_NextFightTime;

        // The enter request is sent only when server time is past m_NextFightTime. Earlier clicks
        // do nothing.
        if (_IsFightTimeEnd)
        {
            SendProtocol_RequestEnterBattle(_BossIndex);
        }
	}


	#region == Helper ==

	/// <summary>
	/// (Helper) 查詢 Boss用的 WorldData, 因時間關係, 所以動態判斷
	/// </summary>
	private WorldData Query_BossUsedWorldData()
	{
		EWorldBossOccurrenceType _BossOccurType = Query_BossOccurrenceType();
		switch(_BossOccurType)
		{
			// Weekday bosses come from WorldBossWeekdayData, and weekend or any other value falls
			// through to the weekend data.
			case EWorldBossOccurrenceType.BossInWeekday:
				return Singleton<WorldMap>.Inst.WorldBossWeekdayData;
			case EWorldBossOccurrenceType.BossInWeekend:
			default:
				return Singleton<WorldMap>.Inst.WorldBossWeekendData;
		}
	}

	/// <summary>
	/// (Helper) 查詢 Boss 出現模式(平日或假日)
	/// </summary>
	private EWorldBossOccurrenceType Query_BossOccurrenceType()
	{
		// Saturday and Sunday of the server clock count as weekend. Every other day counts as
		// weekday.
		bool _IsWeekend = Singleton<Role>.Inst.serverDateTime.DayOfWeek.In(DayOfWeek.Saturday, DayOfWeek.Sunday);
		if(_IsWeekend)
		{
			return EWorldBossOccurrenceType.BossInWeekend;
		}
		else
		{
			return EWorldBossOccurrenceType.BossInWeekday;
		}
	}

	/// <summary>
	/// (Helper) 查詢顯示的類型
	/// </summary>
	private EDisplayType Query_DisplayType()
	{
		// Hour ranges map as 0–20 to NotInFightTime, 21 to InFightTime and 22–23 to FightTimeEnd.
		EDisplayType _DisplayType = EDisplayType.NotInFightTime;

		DateTime _CurDateTime = Singleton<Role>.Inst.serverDateTime;
		if (_CurDateTime.Hour < FightStartTime)
		{
			_DisplayType = EDisplayType.NotInFightTime;
		}
		else if (_CurDateTime.Hour < FightEndedTime)
		{
			_DisplayType = EDisplayType.InFightTime;
		}
		else if (_CurDateTime.Hour >= FightEndedTime)
		{
			_DisplayType = EDisplayType.FightTimeEnd;
		}

		return _DisplayType;
	}
	#endregion


	#region == Protocol ==

	/// <summary>
	/// Send - 請求出戰
	/// </summary>
	private void SendProtocol_RequestEnterBattle(byte iSelectBossIndex)
	{
		Packet _Pack = Packet.GetTemp();
		// The payload is just the one-based boss number taken from the button name.
		_Pack.Add(iSelectBossIndex);
		ClientSocket.Send((byte)EService.BATTLE_Bloody, (byte)EBattle_Bloody.Enter, _Pack, true, true);
	}

	/// <summary>
	/// Receive - 進入結果
	/// </summary>
	public void ReceiveProtocol_EnterBattleResult(Packet iPacket)
    {
        byte _EnterBattleResult = iPacket.Get<byte>();
		D.LogWarning("_EnterBattleResult : " + _EnterBattleResult);

        // Any result other than OK is turned into a service-specific error text and shown as a
        // centre message.
        if (_EnterBattleResult != (byte)EResult.OK)
        {
            string _ErrorStr = Singleton<ProtocolErrorCodeManager>.Inst.Get_ErrorMsg((byte)EService.BATTLE_Bloody, (byte)EBattle_Bloody.Enter, _EnterBattleResult);
            UIs.AddCenterMessage(_ErrorStr);
			return;
        }

	}

	/// <summary>
	/// Receive - Boss 資料
	/// </summary>
	public void ReceiveProtocol_BossData(Packet iPacket)
	{
		// Packet layout is a wave byte, then one uint of remaining health per boss in card order.
		byte _NewWave = iPacket.Get<byte>();
		bool _IsWaveChanged = _NewWave != m_BossWave;
		m_BossWave = _NewWave;
		// When the wave changes on an already built panel, the cards are rebuilt from the new
		// stage block before the health values are read. This way the rebuild's full-health reset
		// does not overwrite the packet's values. If the panel is not built yet, the new wave is
		// only stored for the first build.
		if (_IsWaveChanged && m_IsEnemyInfoInit)
		{
			m_IsEnemyInfoInit = false;
			UpdateEnemyInfo();
		}
		for (int _BossIndex = 0; _BossIndex < m_BossLeftHealth.Length; ++_BossIndex)
		{
			m_BossLeftHealth[_BossIndex] = iPacket.Get<uint>();
		}

		UpdateEnemyHealth();
	}
	#endregion
}
