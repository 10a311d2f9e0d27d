/*
 * Shows a list of opponents (Hunt) or helpers (Find) for one shard item and lets the player start
 * a single or ten-time attempt against one entry. Init builds ten reusable player bars once.
 * Request_ShowFoe or Request_ShowFriend stores the mode and shard, then sends a list request. The
 * server reply comes back through ReceiveProtocol_PlayerDataPacket, which refills m_PlayerDataList
 * and redraws the bars. A bar click turns the bar's object name back into a list index, checks VIP
 * level and energy, then sends a hunt or find request or passes the target to the find-treasure
 * UI; m_CurrentSelectType, m_ShardItemID and m_PlayerDataList are the shared state these steps
 * read, so a show request has to come before any click.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Component script attached on Select Friend or Foe UI.
/// </summary>
public class MSelectFriendOrFoe : MonoBehaviour 
{
	/// <summary>
	/// Number of bars InitScrollView creates; list entries past the tenth have no bar and are not
	/// shown.
	/// </summary>
	private const int Max_SelectBar_Num = 10;
	private const int Foe_Push_Num = 4;
	private const int Friend_Push_Num = 10;
	/// <summary>
	/// Seconds that must pass after a list arrives before another list request is accepted,
	/// compared against Time.time in Query_RefreshCoolDownFinish.
	/// </summary>
	private const int Refresh_Player_CoolDown = 3;

	/// <summary>
	/// Indices into the shard item's effects array; Query_ChanceValue reads the NPC chance from
	/// kind and the real-player chance from value of the chosen effect.
	/// </summary>
	private const int ItemChance_HuntIndex = 2;
	private const int ItemChance_FindIndex = 3;

	/// <summary>
	/// Key into the activity data table whose requirement parameters hold the energy cost of one
	/// play.
	/// </summary>
	private const int Indiana_Activity_Num = 4;
	/// <summary>
	/// Minimum VIP level for ten-time plays; the check is &gt;=, so level 2 passes and level 1 does
	/// not.
	/// </summary>
	private const int Indiana_PlayTenTimes_VipLvRequire = 2;
	private const ushort Indiana_Hunt_StageID = 54001;

	#region Player BarScrollView Fields
	public GameObject m_PlayerBarSampleObj;
	/// <summary>
	/// The click handlers strip this prefix from a bar's object name and parse the remainder as the
	/// index into m_PlayerDataList, so bar naming and this prefix must stay in step.
	/// </summary>
	private const string PlayerBar_ScrollViewObj_Prefix = "Player_";
	public UIScrollView m_PlayerBarScrollView;
	/// <summary>
	/// Holds the scroll panel's starting state so each newly shown list starts from the original
	/// scroll position.
	/// </summary>
	private PanelStatRecorder m_PlayerBarPanelRecord;
	#endregion
	#region PlayerBar UI Component
	public UILabel m_LabelUIType;
	public UILabel m_LabelOurPowerValue;
	public UILabel m_LabelRequireEnergyStr;
	public UILabel m_LabelRequireEnergyValue;
	public UIButton m_BtnClose;
	public UILabel m_LabelClose;
	public UIButton m_BtnRenew;
	public UILabel m_LabelRenew;
	#endregion

	public UIIndiana m_UIIndiana;
	public MIndianaFindTreasure m_IndianaFindTreasureUI;

	#region Varible - Chance Color
	private readonly Color Low_Chance_Blue = new Color(30.0f/255, 62.0f/255, 202.0f/255, 1.0f);
	private readonly Color Mid_Chance_Green = new Color(69.0f/255, 120.0f/255, 24.0f/255, 1.0f);
	private readonly Color High_Chance_Red = new Color(252.0f/255, 54.0f/255, 75.0f/255, 1.0f);
	#endregion

	/// <summary>
	/// Each value is passed directly to Text.Get as a text ID, so the numbers must stay valid text
	/// keys.
	/// </summary>
	public enum EChance
	{
		LowChance = 2253,
		MidChance = 2254,
		HighChance = 2255,
	}

	/// <summary>
	/// Query_EChance uses the same 10 and 15 bounds as literals, so a change to one set of bounds
	/// needs the same change in the other.
	/// </summary>
	private enum EChanceRange
	{
		LowChance_Max = 10,
		MidChance_Max = 15,
		HighChance_Max = 20,
	}

	/// <summary>
	/// Cached item data for the current shard, filled by the ClickItemID setter and read by
	/// Query_ChanceValue and the reward display calls.
	/// </summary>
	private ItemData m_ShardItemData;

	#region Variable - Click Data
	private ushort m_ShardItemID;
	/// <summary>
	/// Gets or sets the clicked item ID. 
	/// 1. Identify which shard I clicked.
	/// 2. Get clicked shard data.
	/// </summary>
	/// <value>The or set the clicked item ID.</value>
	private ushort ClickItemID
	{
		get { return m_ShardItemID; }
		set 
		{ 
			// The ID field and the cached data are set together here, so m_ShardItemData always
			// matches the last ID set through this property.
			m_ShardItemID = value; 	
			m_ShardItemData = Data.Inst.itemData[m_ShardItemID];
		}
	}
	#endregion

	/// <summary>
	/// Only for EnergyCost, because even if the play mode is "Play ten time", the server still only check the energycost of "Play once".
	/// </summary>
	/// <value>The num of the indiana_ play once_ energy cost.</value>
	private int Indiana_PlayOnce_EnergyCost
    {
        get
        {
            // Parameter 1 of the activity's requirement is the single-play cost;
            // Query_IsEnergyEnough scales it by the play mode instead of reading a separate
            // ten-time cost.
            ActivityData _activityData = Data.Inst.m_DactivityData[(byte)Indiana_Activity_Num];
            return (int)_activityData.ActivityNeed.parameters[1];
        }
    }

	private EIndianaType m_CurrentSelectType;

	private List<MIndianaPlayerBar> m_ShowPlayerBarList;
	private List<IndianaPlayerBarData> m_PlayerDataList;
	/// <summary>
	/// Returns the entry at the last clicked index; it is valid only after a click and while the
	/// list still holds that many entries.
	/// </summary>
	public IndianaPlayerBarData m_SelectPlayerData
	{ get { return m_PlayerDataList[m_SelectPlayerInListIndex]; } }
	/// <summary>
	/// Time.time when the last list was received; it starts at 0, so the first request is refused
	/// until game time passes 3 seconds.
	/// </summary>
	private float m_LastRefreshTime;
	/// <summary>
	/// Set by the click handlers before a request is sent; Request_RedoTenTimes reuses it to repeat
	/// against the same target.
	/// </summary>
	private int m_SelectPlayerInListIndex;

	#region Interface
	/// <summary>
	/// Must run before any list is shown: InitData creates the list that the receive handler
	/// clears, and InitScrollView creates the bars the refresh methods fill.
	/// </summary>
	public void Init()
	{
		InitData();
		InitUI();
		InitScrollView();
	}

	private void InitData()
	{
		m_PlayerDataList = new List<IndianaPlayerBarData>();
	}

	private void InitUI()
	{
		m_LabelClose.text = Text.Get(116);
		m_LabelRenew.text = Text.Get(320);
		m_LabelRequireEnergyStr.text = Text.Get(299);
	}

	private void InitScrollView()
	{
		// The panel state is captured here, before any scrolling, and is restored each time a list
		// is shown.
		m_PlayerBarPanelRecord = new PanelStatRecorder(m_PlayerBarScrollView.gameObject);
        MIndianaPlayerBar playerBarComponent = m_PlayerBarSampleObj.GetComponent<MIndianaPlayerBar>();

		// 1. Generate Hero Frame objects.
		playerBarComponent.m_PLayerHeroFrameList = new UIHeroFrame[playerBarComponent.m_SpriteAvatarPos.Length];
		// Hero frames are attached to the sample bar before step 2 generates the bars from that
		// sample; the avatar sprites only supply position and size and are hidden afterwards.
		for(int _heroIndex = 0; _heroIndex < playerBarComponent.m_SpriteAvatarPos.Length; _heroIndex++)
	    {
	    	GameObject _heroFrameObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
	    	UISprite _sprite = playerBarComponent.m_SpriteAvatarPos[_heroIndex];

			_heroFrameObj.SetActive(true);
            _heroFrameObj.FollowParent(_sprite.gameObject, "Hero_" + (_heroIndex + 1));
			playerBarComponent.m_PLayerHeroFrameList[_heroIndex] = _heroFrameObj.GetComponent<UIHeroFrame>();
			playerBarComponent.m_PLayerHeroFrameList[_heroIndex].AdjustToSize(playerBarComponent.m_SpriteAvatarPos[_heroIndex]);
	    	// The collider is disabled so the hero frames do not take clicks meant for the bar's
	    	// buttons.
	    	playerBarComponent.m_PLayerHeroFrameList[_heroIndex].GetComponent<BoxCollider>().enabled = false;
            playerBarComponent.m_SpriteAvatarPos[_heroIndex].gameObject.SetActive(false);
	    }

		// 2. Generate Player bars.
		m_ShowPlayerBarList = new List<MIndianaPlayerBar>();
		// Fills m_ShowPlayerBarList with Max_SelectBar_Num bar components, laid out vertically
		// under the scroll view.
		Function.GenerateObjsToScrollViewParent<MIndianaPlayerBar>(Max_SelectBar_Num,
			m_PlayerBarScrollView.gameObject, m_PlayerBarSampleObj, EMovementDirection.Vertical,
			PlayerBar_ScrollViewObj_Prefix, m_ShowPlayerBarList);

		// 3. Assign button click events.
		foreach(MIndianaPlayerBar _playBar in m_ShowPlayerBarList)
		{
			// Every bar shares the same two handlers; the handlers tell the bars apart only by the
			// bar's object name.
			UIEventListener.Get(_playBar.m_PlayOnceGO).onClick = OnClick_PlayOnce;
			UIEventListener.Get(_playBar.m_PlayTenTimesGO).onClick = OnClick_PlayTenTimes;
		}
	}
	#endregion


	private void SetDisplayType(EIndianaType iNewType, ushort iShardItemID)
	{
		// The mode decides which request, bar layout and send path the later steps use, and
		// setting ClickItemID also reloads the shard's effect data.
		m_CurrentSelectType = iNewType;
		ClickItemID 		= iShardItemID;
	}

	#region ShowUI with Filled Data
	private void ShowFoeList()
	{
		// The panel is shown and the scroll position reset before the labels and bars are filled.
		SwitchToSubUI();
		m_PlayerBarPanelRecord.RestoreToInit();

        Refresh_EnergyCost();
        Refresh_OurPower();

        m_LabelUIType.text = Text.Get(355);

        Refresh_FoeData();
	}

	private void ShowFriendList()
	{
		SwitchToSubUI();
		m_PlayerBarPanelRecord.RestoreToInit();

		Refresh_EnergyCost();
		Refresh_OurPower();

		m_LabelUIType.text = Text.Get(354);
		
		Refresh_FriendData();
	}

	private void Refresh_FoeData()
	{
		int _currentPlayerNum = m_PlayerDataList.Count;
		
		// Bar i shows list entry i; bars beyond the list length are hidden, so 7 entries show bars
		// 0 to 6 and hide bars 7 to 9.
		for(int _barIndex = 0; _barIndex < m_ShowPlayerBarList.Count; _barIndex++)
		{
			MIndianaPlayerBar _tarPlayerBar = m_ShowPlayerBarList[_barIndex];
			
			if(_barIndex < _currentPlayerNum)
			{
				// 1. Get Player data.
				IndianaPlayerBarData _playerData = m_PlayerDataList[_barIndex];

				// 2. Basic Information.
				_tarPlayerBar.SetActive(true);
				_tarPlayerBar.m_LabelPlayerName.text = _playerData.PlayerName;

				_tarPlayerBar.m_LabelPower.SetActive(true);
				_tarPlayerBar.m_LabelPowerValue.SetActive(true);
				_tarPlayerBar.m_LabelPowerValue.text = _playerData.PlayerPowerValue.ToString();
				
				_tarPlayerBar.m_LabelFriendNotice.SetActive(false);
				_tarPlayerBar.m_LabelFriendWordIcon.SetActive(false);

				// 3. Rob Chance Data.
				ushort _ratioValue = Query_ChanceValue(EIndianaType.Hunt, _playerData.PlayerType);
				EChance _tempChance = Query_EChance(_ratioValue);
				_tarPlayerBar.m_LabelChanceString.text = Text.Get((uint)_tempChance);
				_tarPlayerBar.m_SpriteChanceBG.color = Query_ChanceColor(_tempChance);

				// 3. Player of Attacked Data.
				_tarPlayerBar.m_LabelPlayOnce.text = Text.Get(294);
				_tarPlayerBar.m_LabelPlayTenTimes.text = Text.Get(296);
				// In Hunt, the ten-time button is shown only for NPC foes; the Find list always
				// shows it.
				bool _enableTenTimes = _playerData.PlayerType == EFriendOrFoePlayerType.NPC;
				_tarPlayerBar.m_PlayTenTimesGO.SetActive(_enableTenTimes);

				// 4. Hero icons.
				for(int _heroIndex = 0; _heroIndex < _tarPlayerBar.m_PLayerHeroFrameList.Length; _heroIndex++)
				{
					// The hero arrays are built with three entries in
					// ReceiveProtocol_PlayerDataPacket, so a bar with more than three frames would
					// index past them.
					ushort _heroLv = _playerData.PlayerHeroesLv[_heroIndex];
					byte _heroID = (byte)_playerData.PlayerHeroesID[_heroIndex];

					// 5-1. If ID is 0, means the hero doesn't exist.
					if(_heroID == 0)
					{
						_tarPlayerBar.m_PLayerHeroFrameList[_heroIndex].SetEmpty();
					}
					// 5-2. Here has hero.
					if(_heroID != 0)
					{
						_tarPlayerBar.m_PLayerHeroFrameList[_heroIndex].SetHeroIcon(_heroLv, _heroID);
					}
				}

				D.LogWarning(string.Format("0322 - 對手 [{0}] 性別 : {1}", _barIndex, _playerData.PlayerGender.ToString()));
			}
			else  // We don't have enough data to show. Hide the bar.
			{
				_tarPlayerBar.SetActive(false);
			}
		}
	}

	private void Refresh_FriendData()
	{
		int _currentPlayerNum = m_PlayerDataList.Count;
		
		for(int _barIndex = 0; _barIndex < m_ShowPlayerBarList.Count; _barIndex++)
		{
			MIndianaPlayerBar _tarPlayerBar = m_ShowPlayerBarList[_barIndex];
			
			if(_barIndex < _currentPlayerNum)
			{
				// 1. Get Player data.
				IndianaPlayerBarData _playerData = m_PlayerDataList[_barIndex];
				
				// 2. Basic Information.
				_tarPlayerBar.SetActive(true);
				_tarPlayerBar.m_LabelPlayerName.text = _playerData.PlayerName;

				// The Find list hides power and shows the friend marker only when the entry's ID
				// is in the friend list.
				_tarPlayerBar.m_LabelPower.SetActive(false);
				_tarPlayerBar.m_LabelPowerValue.SetActive(false);

				bool _isFriend = Query_IsPlayerFriend(_playerData.PlayerID);
				_tarPlayerBar.m_LabelFriendNotice.SetActive(_isFriend);
				_tarPlayerBar.m_LabelFriendWordIcon.SetActive(_isFriend);

				// 3. Rob Chance Data.
				ushort _ratioValue = Query_ChanceValue(EIndianaType.Find, _playerData.PlayerType);
				EChance _tempChance = Query_EChance(_ratioValue);
				_tarPlayerBar.m_LabelChanceString.text = Text.Get((uint)_tempChance);
				_tarPlayerBar.m_SpriteChanceBG.color = Query_ChanceColor(_tempChance);

				// 3. Player of Attacked Data.
				_tarPlayerBar.m_LabelPlayOnce.text = Text.Get(295);
				_tarPlayerBar.m_LabelPlayTenTimes.text = Text.Get(297);
				_tarPlayerBar.m_PlayTenTimesGO.SetActive(true);
				
				// 4. Hero icons.
				for(int _heroIndex = 0; _heroIndex < _tarPlayerBar.m_PLayerHeroFrameList.Length; _heroIndex++)
				{
					ushort _heroLv = _playerData.PlayerHeroesLv[_heroIndex];
					byte _heroID = (byte)_playerData.PlayerHeroesID[_heroIndex];
					
					// 5-1. If ID is 0, means the hero doesn't exist.
					if(_heroID == 0)
					{
						_tarPlayerBar.m_PLayerHeroFrameList[_heroIndex].SetEmpty();
					}
					// 5-2. Here has hero.
					if(_heroID != 0)
					{
						_tarPlayerBar.m_PLayerHeroFrameList[_heroIndex].SetHeroIcon(_heroLv, _heroID);
					}
				}
			}
			else  // We don't have enough data to show. Hide the bar.
			{
				_tarPlayerBar.SetActive(false);
			}
		}
	}
	#endregion
	#region Refresh Dynamic Data
	private void Refresh_EnergyCost()
	{
		D.Log("Refresh_EnergyCost.");
		// Only the single-play cost is shown; a ten-time play checks energy against this value
		// scaled by the play mode.
		m_LabelRequireEnergyValue.text = string.Format("{0}", Indiana_PlayOnce_EnergyCost);
	}

	private void Refresh_OurPower()
	{
		// Uses the power of the Stage team, shown after a prefix label text.
		uint _powerValue = Warrior.Inst.Query_PlayerPowerValue(ETeamIndex.Stage);
		m_LabelOurPowerValue.text = Text.Get(2320) + _powerValue;
	}
	#endregion

	#region Query
    private bool Query_IsPlayerFriend(uint iPlayerID)
    {
        // Linear scan comparing each friend's roleId with the given ID; an empty friend list
        // returns false.
        foreach (KeyValuePair<byte, RoleFriendData> friendObj in Friends.Inst.m_FriendList)
        {
            uint _roleID = friendObj.Value.FriendData.roleId;
            if (_roleID == iPlayerID)
            {
                return true;
            }
        }

        return false;
    }

    private ushort Query_ChanceValue(EIndianaType iActType, EFriendOrFoePlayerType iPlayerType)
    {
		// The Find index is the default, so any type other than Hunt or Find reads the Find
		// effect.
		int _chanceEffectIndex = ItemChance_FindIndex;
		if(iActType == EIndianaType.Hunt)
		{
			_chanceEffectIndex = ItemChance_HuntIndex;
		}
		else if(iActType == EIndianaType.Find)
		{
			_chanceEffectIndex = ItemChance_FindIndex;
		}

        // Needs SetDisplayType to have run so m_ShardItemData is set, and the shard's effects
        // array must hold at least four entries.
        ItemEffectData _effectData = m_ShardItemData.effects[_chanceEffectIndex];
		
		// Player types other than NPC and RealPlayer keep 0, which Query_EChance maps to
		// LowChance.
		ushort _ratioValue = 0;
		if(iPlayerType == EFriendOrFoePlayerType.NPC)
		{
			_ratioValue = _effectData.kind;
		}
		else if(iPlayerType == EFriendOrFoePlayerType.RealPlayer)
		{
			_ratioValue = _effectData.value;
		}

        return _ratioValue;
    }

	private EChance Query_EChance(ushort iRatio)
	{
		int _ratioValue = iRatio;
		// Example: 0 to 10 gives LowChance, 11 to 15 gives MidChance, and 16 or more gives
		// HighChance.
		if(_ratioValue <= 10) { return EChance.LowChance; }
		if(_ratioValue <= 15) { return EChance.MidChance; }
		return EChance.HighChance;
	}

	private Color Query_ChanceColor(EChance iChange)
	{
		switch(iChange)
		{
		case EChance.LowChance:
			return Low_Chance_Blue;
		case EChance.MidChance:
			return Mid_Chance_Green;
		case EChance.HighChance:
			return High_Chance_Red;
		}

		// Fallback for an enum value outside the three cases.
		return High_Chance_Red;
	}

	public bool Query_IsEnergyEnough(EIndianaPlayMode iPlayMode)
	{
		int _currentRabbitE = Role.Inst.roleData.energy;
		// The required energy is the play mode's integer value times the single-play cost; the
		// player needs at least that product.
		int _playerEnergy = (int)iPlayMode * Indiana_PlayOnce_EnergyCost;

		D.Log("_EnergyCost : " + _playerEnergy);

		return (_currentRabbitE >= _playerEnergy) ;
	}

	private bool Query_CanUseTenTimeRush()
	{
		// Gates ten-time plays only; single plays have no VIP check.
		return Role.Inst.roleData.vip >= Indiana_PlayTenTimes_VipLvRequire;
	}

	/// <summary>
	/// According to EIndianaPlayMode, we need transfer a different byte value.
	/// </summary>
	/// <returns>The protobol type.</returns>
	/// <param name="iPlayMode">play mode.</param>
	private byte Query_ProtobolType(EIndianaPlayMode iPlayMode)
	{
		// Wire values sent to the server are 1 for a single play and 2 for ten plays; any other
		// mode logs an error and yields 0.
		if(iPlayMode == EIndianaPlayMode.Play_Once) { return 1; }
		if(iPlayMode == EIndianaPlayMode.Play_Ten_Times) { return 2; }
		D.LogError("Play Mode Error.");
		return 0;
	}

	private bool Query_RefreshCoolDownFinish()
	{
		float _currentTime = Time.time;
		float _cooldDownTime = m_LastRefreshTime + Refresh_Player_CoolDown;

		// The comparison is strict, so a request exactly 3 seconds after the last list is still
		// refused.
		return _currentTime > _cooldDownTime;
	}
	#endregion

	#region Show and Hide
	private void SwitchToSubUI()
	{
		// The sub entrance appears after a 0.15 second delay, while this panel shows and the main
		// entrance hides at once.
		Function.DelayShowUI(m_UIIndiana.m_SubEntrance, 0.15f);
        gameObject.SetActive(true);
		m_UIIndiana.m_MainEntrance.SetActive(false);
	}
	#endregion
	#region OnClick Events
	/// <summary>
	/// 選定玩家名字 & Activity Data設定 (動作.物品數量.物品能量) Etc.
	/// </summary>
	/// <param name="iClickObj">I click object.</param>
	public void OnClick_PlayOnce(GameObject iClickObj)
	{
		D.Log("OnClick_PlayOnce.");
		// The clicked button sits two levels below the bar root, whose name is the prefix plus a
		// number; for example "Player_3" gives 3, which is then used directly as the list index.
		string _objNodeName = iClickObj.transform.parent.parent.name;
		int _objIndex = (_objNodeName.Replace(PlayerBar_ScrollViewObj_Prefix, string.Empty)).ToInt();
		D.Log("Object _NameIndex : " + _objIndex);
		
		// The energy check runs before the selected index is stored, so a refused click changes no
		// state.
		bool _energyEnough = Query_IsEnergyEnough(EIndianaPlayMode.Play_Once);
		D.Log("PlayOnce - _EnergyEnough : " + _energyEnough);
		if(!_energyEnough) 
		{
			UIObtain.Show_NoEnergy(this.gameObject);
			return;
		}
		
		m_SelectPlayerInListIndex = _objIndex;
		// Hunt sends a request right away, while a single Find play sends nothing here and instead
		// passes the target and its first hero slot to the find-treasure UI.
		if(m_CurrentSelectType == EIndianaType.Hunt)
		{		
			SendProtocol_HuntTarget(_objIndex, EIndianaPlayMode.Play_Once);
		}
		else if(m_CurrentSelectType == EIndianaType.Find)
		{	
            m_UIIndiana.SwitchToMainUI(false);

            IndianaFindTreasureData _setData = new IndianaFindTreasureData();
            IndianaPlayerBarData _tempPlayerBarData = m_PlayerDataList[_objIndex];

            ushort _ratioValue = Query_ChanceValue(EIndianaType.Find, _tempPlayerBarData.PlayerType);

            _setData.Chance = Query_EChance(_ratioValue);
            _setData.PlayerIndex = _tempPlayerBarData.PlayerIndex;
            _setData.PlayerID = _tempPlayerBarData.PlayerID;
            _setData.PlayerName = _tempPlayerBarData.PlayerName;
            _setData.PlayerHeroID = _tempPlayerBarData.PlayerHeroesID[0];
            _setData.PlayerHeroLv = _tempPlayerBarData.PlayerHeroesLv[0];
            _setData.TargetShardID = m_ShardItemID;

            m_IndianaFindTreasureUI.SetGameDisplay(_setData);
		}
	}
	
	public void OnClick_PlayTenTimes(GameObject iClickObj)
	{
        D.Log("OnClick_PlayTenTimes.");
		// VIP level is checked before energy, so a player below the VIP level sees the VIP message
		// even when energy is also short.
		bool _playTenTimesEnable = Query_CanUseTenTimeRush();
		if(!_playTenTimesEnable)
		{
			UIs.AddCenterMessage(Text.Get(2398), false);
			return;
		}
		
		string _objNodeName = iClickObj.transform.parent.parent.name;
		int _objIndex = (_objNodeName.Replace(PlayerBar_ScrollViewObj_Prefix, string.Empty)).ToInt();
		D.Log("Object _NameIndex : " + _objIndex);
		
		bool _energyEnough = Query_IsEnergyEnough(EIndianaPlayMode.Play_Ten_Times);
		D.Log("PlayTenTimes - _EnergyEnough : " + _energyEnough);
		if(!_energyEnough) 
		{
			UIObtain.Show_NoEnergy(this.gameObject);
			return;
		}
		
		m_SelectPlayerInListIndex = _objIndex;
		if(m_CurrentSelectType == EIndianaType.Hunt)
		{		
			SendProtocol_HuntTarget(_objIndex, EIndianaPlayMode.Play_Ten_Times);
		}
		else if(m_CurrentSelectType == EIndianaType.Find)
		{
			// Unlike a single play, a ten-time Find sends its request directly from this panel.
			SendProtocol_FindTreasure(_objIndex, EIndianaPlayMode.Play_Ten_Times);
		}
	}
	
	/// <summary>
	/// 關閉該 SelectFriendOrFoe UI Objec
	/// </summary>
	public void OnClick_CloseUI()
	{
		D.Log("OnClick_CloseUI.");
		m_UIIndiana.SwitchToMainUI(false);
	}

	/// <summary>
	/// 重新刷新該 UI 此時由請求重新刷新搶奪對手清單
	/// </summary>
	public void OnClick_RenewPlayerData()
	{
		// Uses the same cooldown as the initial show requests and re-requests the list for the
		// current shard; the reply arrives through ReceiveProtocol_PlayerDataPacket.
		bool _cooldownFinish = Query_RefreshCoolDownFinish();
		if(!_cooldownFinish)
		{
			UIs.AddCenterMessage(Text.Get(2300), false);
			return;
		}

		if(m_CurrentSelectType == EIndianaType.Hunt)
		{
			SendProtocol_RequestFoeData(m_ShardItemID);
		}
		if(m_CurrentSelectType == EIndianaType.Find)
		{
			SendProtocol_RequestFriendData(m_ShardItemID);
		}	
	}
	#endregion

	#region Send And Receive Data
    private void SendProtocol_HuntTarget(int iPlayerInListIndex, EIndianaPlayMode iPlayMode)
    {
        // The main UI is restored and player info saved before the request goes out.
        m_UIIndiana.SwitchToMainUI(false);
		UIIndiana.SavePlayerInfo();

        // PlayerIndex is the entry's 1-based position in the server packet, not its list position,
        // so the two differ once DataError entries have been skipped.
        byte _foeIndex = m_PlayerDataList[iPlayerInListIndex].PlayerIndex;
        uint _foeID = m_PlayerDataList[iPlayerInListIndex].PlayerID;
        byte _protoType = Query_ProtobolType(iPlayMode);
        // The team index sent is fixed at 1.
        byte _playerTeam = 1;

        // Field order is 1-byte index, 4-byte ID, 1-byte play mode and 1-byte team, as the log
        // lines below note.
        Packet _packet = new Packet();
        _packet.Add(_foeIndex);
        _packet.Add(_foeID);
        _packet.Add(_protoType);
        _packet.Add(_playerTeam);

        D.Log("對手Idx(1)\t\t: " + _foeIndex);
        D.Log("對手ID(4)\t\t: " + _foeID);
        D.Log("搶奪方式(1)\t\t: " + _protoType);
        D.Log("使用的隊伍Idx(1) : " + _playerTeam);

        ClientSocket.Send(6, 51,
            _packet, true, true);
    }

	public void ReceiveProtocol_HuntTargetResult(byte iHuntResult, byte iHuntType, Packet iPacket)
	{
		// Only result 1 counts as success; any other code is logged and the panel returns to the
		// main UI.
		if(iHuntResult != 1)
		{
			D.LogError("Error. Error Code : " + iHuntResult);
			m_UIIndiana.SwitchToMainUI(false);
			return;
		}

		// Type 1 only logs here; type 2 hides this panel and passes the remaining packet to the
		// reward UI.
		if(iHuntType == 1)
		{
			 D.Log("正常搶奪 : 獲准");
		}

		if(iHuntType == 2)
		{
			 D.Log("十連搶奪 : 成功");

			 this.gameObject.SetActive(false);

			 UIs.GetUI<UIIndiana>().m_IndianaRewardUI.ReceiveProtocol_DisplayReward(EIndianaType.Hunt, m_ShardItemData, iPacket);
		}
	}
	
    /// <summary>
    /// Same flow as SendProtocol_HuntTarget, but the packet carries no team byte.
    /// </summary>
    private void SendProtocol_FindTreasure(int iPlayerInListIndex, EIndianaPlayMode iPlayMode)
    {
        m_UIIndiana.SwitchToMainUI(false);
		UIIndiana.SavePlayerInfo();

        byte _foeIndex = m_PlayerDataList[iPlayerInListIndex].PlayerIndex;
        uint _foeID = m_PlayerDataList[iPlayerInListIndex].PlayerID;
        byte _protoType = Query_ProtobolType(iPlayMode);

        Packet _packet = new Packet();
        _packet.Add(_foeIndex);
        _packet.Add(_foeID);
        _packet.Add(_protoType);

        D.Log("尋寶幫手Idx(1)\t: " + _foeIndex);
        D.Log("幫手ID(4)\t\t: " + _foeID);
        D.Log("尋寶方式(1)\t\t: " + _protoType);

        ClientSocket.Send(6, 57,
            _packet, true, true);
    }

    public void ReceiveProtocol_FindTreasureResult(byte iFindResult, byte iFindType, Packet iPacket)
    {
        // On failure, an open single-run reward panel is closed first, and then the main UI is
        // restored.
        if (iFindResult != 1)
        {
			D.LogError("Error. Error Code : " + iFindResult);

            // 有時候一直呼叫相同的 UI 會找不到該 UI (原因不明) 先加入判斷式避免 Crash.
			if(UIs.GetUI<UIIndianaSingleRunReward>() != null)
			{
                // 因為獲得 ItemBox 中沒有對手可以使用的碎片，直接回奪寶岦面關閉所開啟的跑馬燈單次結果面板。
				UIs.CloseUI<UIIndianaSingleRunReward>();
			}

            m_UIIndiana.SwitchToMainUI(false);
            return;
        }

		// Only type 2 is handled; other success types leave the display unchanged here.
		if(iFindType == 2)
		{
			 D.Log("十連尋寶 : 成功");

			 this.gameObject.SetActive(false);

			 UIs.GetUI<UIIndiana>().m_IndianaRewardUI.ReceiveProtocol_DisplayReward(EIndianaType.Find, m_ShardItemData, iPacket);
		}
    }

    /// <summary>
    /// The request carries only the 2-byte shard ID.
    /// </summary>
    private void SendProtocol_RequestFoeData(ushort iShardID)
    {
        Packet _packet = new Packet();
        _packet.Add(iShardID);

        ClientSocket.Send(6, 53,
            _packet, true, true);

        D.Log("<要求戰鬥頁的頁面資訊> 選擇搶奪的碎片物品ID(2) : " + iShardID);
    }

    private void SendProtocol_RequestFriendData(ushort iShardID)
    {
        Packet _packet = new Packet();
        _packet.Add(iShardID);

        ClientSocket.Send(6, 56,
            _packet, true, true);

        D.Log("<要求尋寶選好友頁面資訊>  碎片物品ID(2) : " + iShardID);
    }
	
	/// <summary>
	/// 取得 Player Data, 收到的對手資料排除包含本人
	/// </summary>
	/// <param name="iPacket">Packet.</param>
	public void ReceiveProtocol_PlayerDataPacket(byte iRequestResult, Packet iPacket)
	{
		// 1. Clear data. Data list count need 0.
		m_PlayerDataList.Clear();

		// 2. If error, return and hide this UI.
		if(iRequestResult != 1)
		{
            // Result 255 leaves the current view as it is, and any other failure returns to the
            // main UI; in both cases the list has already been emptied.
            if (iRequestResult != 255)
            {
                m_UIIndiana.SwitchToMainUI(false);
            }
            return;
		}

        // 3. Get data.
        if(iRequestResult == 1)
        {
            // The packet holds a count byte and then, per entry, a type byte, a 4-byte ID, a name,
            // 4-byte power, a gender byte and three ID/level pairs; every field is read, even for
            // error entries, so later entries stay aligned.
            byte _maxNum = iPacket.Get<byte>(0);
            for (int _num = 0; _num < _maxNum; _num++)
            {
				byte _temp_InfomationTypeInt		= iPacket.Get<byte>(0);
				EFriendOrFoePlayerType _temp_Type 	= (EFriendOrFoePlayerType)_temp_InfomationTypeInt;
                uint _temp_PlayerID 				= iPacket.Get<uint>(0u);
                string _temp_PlayerName 			= iPacket.Get<string>(string.Empty);
                uint _temp_Power 					= iPacket.Get<uint>(0u);
                EGender _tempPlayerGender 			= (EGender)iPacket.Get<byte>(0);

				if(_temp_Type == EFriendOrFoePlayerType.NPC)
				{
					// NPC entries get a random gender of 0 or 1, because Random.Range with ints
					// excludes the upper bound; the name below is then generated from that gender.
					_tempPlayerGender = (EGender)UnityEngine.Random.Range(0, 2);
				}
                D.LogWarning( string.Format("0322 - packet [{0}] 性別 : {1}", _num, _tempPlayerGender.ToString()) );
                
				ushort[] _heroID = new ushort[3];
                ushort[] _heroLv = new ushort[3];
                // Hero ID and level alternate in the packet, one pair per slot.
                for (int _index = 0; _index < 3; _index++)
                {
                    _heroID[_index] = iPacket.Get<ushort>(0);
                    _heroLv[_index] = iPacket.Get<ushort>(0);
                }

                // Skipping only after all fields are read keeps the packet position correct for
                // the next entry.
                if(_temp_Type == EFriendOrFoePlayerType.DataError)
                {
                    D.LogWarning( "※ Player Data Error.");
                    continue;
                }

                IndianaPlayerBarData _tempPlayerData = new IndianaPlayerBarData();
                // Uses the packet position, so skipped entries leave gaps; if entry 0 is a
                // DataError, the first list item gets PlayerIndex 2.
                _tempPlayerData.PlayerIndex                  = (byte)(_num + 1);
                _tempPlayerData.PlayerID                     = _temp_PlayerID;
                if(_temp_Type == EFriendOrFoePlayerType.RealPlayer)
                {
                    _tempPlayerData.PlayerName              = _temp_PlayerName;
                }
                if(_temp_Type == EFriendOrFoePlayerType.NPC)
                {
					_tempPlayerData.PlayerName              = Function.GetRandomName(_tempPlayerGender);
                }
                _tempPlayerData.PlayerPowerValue             = _temp_Power;
                _tempPlayerData.PlayerGender                 = _tempPlayerGender;
                _tempPlayerData.PlayerHeroesID               = _heroID;
                _tempPlayerData.PlayerHeroesLv               = _heroLv;
                _tempPlayerData.PlayerType                   = _temp_Type;
                m_PlayerDataList.Add(_tempPlayerData);
            }
        }

		// Redraws for the current mode, which SetDisplayType fixed when the request was made.
		if(m_CurrentSelectType == EIndianaType.Hunt)
		{
			ShowFoeList();
		}
		else if(m_CurrentSelectType == EIndianaType.Find)
		{
			ShowFriendList();
		}

        // The cooldown restarts only on a successful reply; failures return earlier and leave the
        // previous time.
        m_LastRefreshTime = Time.time;

        for (int _num = 0; _num < m_PlayerDataList.Count; ++_num)
            {
                string _debugContainer = string.Format("※ 玩家編號 {0} 的類型是 : \"{1}\" Type", _num, m_PlayerDataList[_num].PlayerType.ToString());
                D.LogWarning( _debugContainer );
            }
	}
	
	/// <summary>
	/// The cooldown is checked before the mode changes, so a refused request keeps the previous
	/// mode and shard.
	/// </summary>
	public void Request_ShowFoe(ushort iShardItemID)
	{
		bool _cooldownFinish = Query_RefreshCoolDownFinish();
		if(!_cooldownFinish)
		{
			UIs.AddCenterMessage(Text.Get(2300), false);
			return;
		}

		SetDisplayType(EIndianaType.Hunt, iShardItemID);
		SendProtocol_RequestFoeData(iShardItemID);
	}
	
	public void Request_ShowFriend(ushort iShardItemID)
	{
		bool _cooldownFinish = Query_RefreshCoolDownFinish();
		if(!_cooldownFinish)
		{
			UIs.AddCenterMessage(Text.Get(2300), false);
			return;
		}

		SetDisplayType(EIndianaType.Find, iShardItemID);
		SendProtocol_RequestFriendData(iShardItemID);
	}

	/// <summary>
	/// Repeats a ten-time run against the last selected entry with no VIP or energy check, relying
	/// on the list still holding that index.
	/// </summary>
	public void Request_RedoTenTimes()
	{
		if(m_CurrentSelectType == EIndianaType.Hunt)
		{		
			SendProtocol_HuntTarget(m_SelectPlayerInListIndex, EIndianaPlayMode.Play_Ten_Times);
		}
		else if(m_CurrentSelectType == EIndianaType.Find)
		{
			SendProtocol_FindTreasure(m_SelectPlayerInListIndex, EIndianaPlayMode.Play_Ten_Times);
		}
	}
    #endregion
}
