/*
 * Holds the logged-in player's state as a singleton: login settings, server times, role and
 * appearance data, flag arrays, skill hot keys and stage progress. It builds login, platform,
 * activity and enter-city packets and hands them to ClientSocket. Currency and energy checks show
 * UICheckBox prompts, and their callbacks open purchase screens, run a caller-supplied close
 * callback and close the box. Puzzle progress and the highest reachable world per difficulty are
 * derived from the m_RDBFlagS bit array and the Data tables. GetHighestStage reads m_AllStarCount,
 * so GetPuzzleStarCount must run before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

#region Prototype

public partial class Role : Singleton< Role >
{
	public uint roleId;
	public ushort loginServerVersion;
	public ushort loginServerGroup;
	public ushort loginServerId;
	public uint loginCheckCode;
    public ELogin loginKind = ELogin.None;
	public string loginAccount = string.Empty;
	public string loginPassword = string.Empty;
	public EAccount accountKind;
	/// <summary>
	/// CheckPrice reads bit 3 of this array to choose between the top-up prompt and a notice-only
	/// box when cash is short.
	/// </summary>
	public byte[] appAuthenticateSwitch = new byte[ 4 ];
	public TimeSpan serverTimeSpan;
	public DateTime serverDateTime;
	public DateTime serverStartTime;
	public bool m_IsDepositDoubleStart;
	public DateTime m_DepositDoubleStartTime;
	public DateTime m_DepositDoubleEndTime;
    public UInt32 m_DepositBuyFlag = 0;
	public byte m_AcceptMonthCard;
	public byte m_AcceptThankCard;
	public DateTime m_MonthDueDate;
	public bool m_IsOnlineReward;
	public DateTime m_OnlineReward;
	public DateTime m_OnlineRewardStartTime;
	public DateTime m_OnlineRewardEndTime;
	public DateTime[] BoxTime = new DateTime[3] ;
	public RoleData roleData = new RoleData();
	public float expRate
	{
		// Returns 0 when roleData is null instead of throwing.
		get{ return null == roleData ? 0 : roleData.expRate; }
	}
	public AppearanceData appearanceData = new AppearanceData();
	public byte[] commonFlag = new byte[30];
	public byte[] activityFlag = new byte[13];
	public ushort passStageChance;
	public bool buyEnergyShowDetail;
	public Dictionary< ushort, ushort > skills = new Dictionary< ushort, ushort >();
	public Dictionary< EWeapon, SkillHotKey > skillHotKeys = new Dictionary< EWeapon, SkillHotKey >();
	public byte[] m_MysteryScrollLevel = new byte[6];
	public byte[] m_MysteryScrollPoint = new byte[2];
	public byte[] m_MysteryScrollActive = new byte[3];
	public ushort[] m_FoundationFlag = new ushort[3];
	public Dictionary< byte, byte > towns = new Dictionary< byte, byte >();
	public ushort m_AllStarCount;
	public HashSet< byte > functionRestricted = new HashSet< byte >();
	public byte[] activityTimes = new byte[50];
	public byte[] ActivityRedPoint = new byte[18];
	
	public ushort m_CurStageID = 1;
    /// <summary>
    /// One entry per difficulty index 0 to 2, each filled by GetHighestStage with a WorldDataDic id
    /// and never below 1.
    /// </summary>
    public ushort[] m_HighestStageID = new ushort[3];
	
	public ushort m_CurPuzzleID;
	public byte m_CurPuzzleCount;
	public EPuzzleLevel m_CurPuzzleLevel;
	
	public bool m_IsDialogueSign = true;
	
	public InfoTmpData m_PlayerInfo;
	public InfoTmpData[] m_WarriorInfoAy = new InfoTmpData[ 3 ];
	
	public ActivityStageData[] m_ASDataAy = new ActivityStageData[ 3 ] ;
	
	/// <summary>
	/// Bit flags indexed by stage sign; a set bit marks that stage as cleared. GetRDBFlag,
	/// SetRDBFlag and the stage methods below all read or write this array.
	/// </summary>
	public RDBFlagS m_RDBFlagS = new RDBFlagS() ;
	public byte[] m_Flags_PuzzleResetCountAy = new byte[ 900 ] ;


    public DateTime physicalRestoreTime = new DateTime();
    public DateTime energyRestoreTime = new DateTime();
    public Dictionary<ushort, uint> m_DicActionFlag = new Dictionary<ushort, uint>();

	#region Reset

	/// <summary>
	/// Replaces roleData, appearanceData and commonFlag with fresh instances, clears the skill, hot
	/// key, town and restriction collections, and resets other singletons and static helpers.
	/// Fields such as roleId, the login fields, the server times and the stage arrays are not
	/// touched.
	/// </summary>
	public void Reset()
	{
		roleData = new RoleData();
		appearanceData = new AppearanceData();
		commonFlag = new byte[30];
		
		functionRestricted.Clear();
		
		skills.Clear();
		skillHotKeys.Clear();
        passStageChance = 0;
		towns.Clear();
		
		Singleton<Bag>.Inst.Reset();
		Singleton<Social>.Inst.Reset();
		Singleton<Warrior>.Inst.Reset();
        SquencerMgr.Reset();
        Singleton<Chat>.Inst.Reset();
        Singleton<Welfare_Surprise>.Inst.Reset();
        Singleton<Welfare>.Inst.Reset();
				
		Singleton<Leaderboard>.Inst.Reset();
		Singleton<Society>.Inst.m_PlayerGuildData = new PlayerGuildInfo();
		
		// Reset StageTimer;
		StageTimer.Clear();
		
		Notifications.init = false;

        Singleton<WorldMap>.Inst.Reset();
	}

	#endregion

	#region Login

	public void BindingCheckCallback( UICheckBox.ECheckResult result, object param, bool extraCheck )
    {
        UIs.CloseUI<UICheckBox>();
    }

	/// <summary>
	/// Loads the resource path first and sends nothing unless RMS reports a version state of None
	/// afterwards. Every login packet starts with the AppAuth protocol id, the Login sub-type,
	/// loginCheckCode and loginKind.
	/// </summary>
	public IEnumerator SendLogin()
	{
		yield return CoroutineMgr.StartCoroutineEx(RMSGlobal.LoadResourcePath()).coroutine;
		if (RMS.VersionState != RMSGlobal.EVersionState.None) yield break;

		Packet sendPacket = new Packet();

		sendPacket.Add( (UInt32)EProtocol.AppAuth );
		sendPacket.Add( (byte)EAppAuth.Login );

		sendPacket.Add( loginCheckCode );
		sendPacket.Add( (byte)loginKind );

		// A reconnect sends a zero byte in place of the account kind, followed by the stored
		// account and password.
		if( loginKind == ELogin.Reconnect )
		{
			sendPacket.Add( (byte)0 );
			sendPacket.Add( loginAccount );
			sendPacket.Add( loginPassword );
		}
		else
		{
			sendPacket.Add( (byte)accountKind );

			// The account kind decides the string fields: Dev and Server send account and
			// password; Http puts a fixed six-character string between them; Test sends the same
			// three strings as Http plus the account again; CBTCode sends two empty strings. Any
			// other kind adds no strings after the kind byte.
			switch( accountKind )
			{
			case EAccount.Dev:
			case EAccount.Server:
				sendPacket.Add( loginAccount );
				sendPacket.Add( loginPassword );
				break;
			case EAccount.Http:
				sendPacket.Add( loginAccount );
				sendPacket.Add( "000000" );
				sendPacket.Add( loginPassword );
				break;
			case EAccount.CBTCode:
				sendPacket.Add( string.Empty );
				sendPacket.Add( string.Empty );
				break;
			case EAccount.Test:
				sendPacket.Add( loginAccount );
				sendPacket.Add( "000000" );
				sendPacket.Add( loginPassword );
				sendPacket.Add( loginAccount );
				break;
			}
		}

		ClientSocket.Send( (byte)EPacketReceiver.AppAuth, (byte)EAppAuth.Login, sendPacket, true, true );
	}
	
	public void SendPlatform()
	{
		Packet packet = new Packet();
		
		// The platform value is always Normal.
		packet.Add( (byte)ERolePlatform.Normal );
		
		ClientSocket.Send( (byte)EPacketReceiver.RoleBasic, (byte)ERoleBasic.Platform, packet, true, true );
	}


	#endregion

	#region 设置颜色等级

	public void SetColorLv(byte index, byte colorLv)
	{
	}

	#endregion

	#region Town (城镇存储 配合新世界地图重新编写)


	/// <summary>
	/// Returns a new, empty TownSaveData whatever the area.
	/// </summary>
	public TownSaveData GetTown( byte m_Area )
	{
		TownSaveData _TownSaveData = new TownSaveData();

		return _TownSaveData ;

	}

	public void SetTown( byte m_Area , TownSaveData townSaveData , bool updateRedDot = true)
	{
	}

	public void SetTown( byte iId, byte iValue )
	{
		// Dictionary.Add throws if the id is already present, so each id can be set only once
		// until Reset clears towns.
		towns.Add(iId, iValue);
	}

	public bool GetTownFlag( byte m_Area ,int rewardIndex)
	{
		return true;
	}

	public void SetTownFlag( byte m_Area, byte flag )
	{
	}

	/// <summary>
	/// Walks every town id in Data.townData that also has puzzle reward data. It returns true on
	/// the first reward tier that GetTownFlag does not report as set, whose reward is nonzero and
	/// whose condition is met by GetTownAchieve. Tier numbers passed to GetTownFlag are 1-based
	/// (array index 0 is tier 1). Returns false when no tier qualifies.
	/// </summary>
	public bool PuzzleHaveRedDot()
	{
		foreach(int k in Singleton<Data>.Inst.townData.Keys)
		{	
			TownPuzzleRewardData reWardData;
			if( !Singleton<Data>.Inst.townPuzzleRewardData.TryGetValue(k,out reWardData)  )
			{
				continue;
			}
			int m_Count = GetTownAchieve((byte)k);
			for(int i = 0; i < reWardData.reward.Length;i++)
			{
				if( GetTownFlag((byte)k,i + 1))
				{
					continue;
				}
				if ( reWardData.reward[i].reward == 0 )
				{	
					continue;
				}
				if( m_Count >= reWardData.reward[i].condition)
				{
					return true;
				}	
			}
		}
		return false ;
	}


	public int GetTownAchieve( byte m_Area )
	{
		
		int m_StarCount = 0;
		
		return m_StarCount;

	}

	public byte GetPuzzleAchieve( byte m_Area , byte m_StagePreface)
	{

		return 0;	
	}

    public byte GetStageAchieve(ushort stageId)
	{
        return 0;
	}

    /// <summary>
    /// Returns at once for an unknown stage id. Otherwise the star value is shifted by difficulty:
    /// Nightmare adds 3 and Hell adds 6, so 2 stars on a Hell stage becomes 8.
    /// </summary>
    public void SetStageAchieve(ushort stageId, byte star)
	{
		StageData stageData;
        if (!Singleton<Data>.Inst.stageData.TryGetValue(stageId, out stageData))
		{
			return ;
		}

        switch ((EStageDifficulty)stageData.m_HardLevel)
		{
		case EStageDifficulty.Nightmare:
			star += 3 ;
			break;
		case EStageDifficulty.Hell:
            star += 6;
            break;
		}
	}

	#endregion Town

	#region Skill

	public void SetHotKey( EWeapon weaponKind, SkillHotKey hotKey )
	{
		// Adds the hot key for a new weapon kind or overwrites the existing one.
		if( !skillHotKeys.ContainsKey( weaponKind ) )
			skillHotKeys.Add( weaponKind, hotKey );
		else
			skillHotKeys[weaponKind] = hotKey;
	}

	public ushort GetWeaponSkillID( EWeapon weaponKind, byte hotKeyIndex )
	{
		if( !skillHotKeys.ContainsKey( weaponKind ) )
			return 0;

		// hotKeyIndex is 1-based: index 1 reads skillId[0]. An index of 0 gives -1 and throws. A
		// weapon with no hot key returns 0.
		return skillHotKeys[weaponKind].skillId[ hotKeyIndex - 1 ];
	}

	#endregion

	#region Activity

	public bool ActivityHaveRedDot( ushort activityId )
	{
		return true;
	}
	
	public bool ActivityHaveRedDot()
	{
		return false;
	}

	#endregion Activity


    /// <summary>
    /// 检查道具是否够用
    /// </summary>
    /// <param name="iCurrency">道具类型</param>
    /// <param name="iPrice">所需数量</param>
    /// <param name="iOpenAddPoint">是否打开商店界面(默认为打开)</param>
    /// <param name="iCallback">点击满足时回调</param>
    /// <returns></returns>
    public bool CheckPrice(ECurrency iCurrency, uint iPrice,
        bool iOpenAddPoint = true, CloseCallback iCallback = null)
    {
        // Returns false only when the balance of Money or Cash is below iPrice. Every other
        // currency passes unchecked. When Money is short, the prompt gets iCallback as its
        // parameter so the callback can run it.
        switch (iCurrency)
        {
            case ECurrency.Money:
                if (roleData.money < iPrice)
                {
                    if (iOpenAddPoint)
                    {
                        UIs.OpenUI<UICheckBox>(Text.Get(640078u),
                          Text.Get(640079u),
                          Text.Get(111u), Text.Get(112u),
                          string.Empty, new UICheckBox.CheckCallback(CallBack_CheckPrice_Money), iCallback);
                    }
                    else
                    {
                        UIs.AddCenterMessage(Text.Get(640078u));
                    }
                    return false;
                }
                break;
            case ECurrency.Cash:
                if (roleData.cash < iPrice)
                {
                    // With bit 3 of appAuthenticateSwitch clear, a notice box with no callback is
                    // shown, so iCallback is never run on this path.
                    if (!Function.GetFlag(Singleton<Role>.Inst.appAuthenticateSwitch, 3))
                    {
                        UIs.OpenUI<UICheckBox>(
                            Text.Get(50524u),
                            Text.Get(50524u),
                            Text.Get(111u));
                        D.Log("????,功能未知");
                    }
                    else if (iOpenAddPoint)
                    {
                        UIs.OpenUI<UICheckBox>(Text.Get(640076u),
                        Text.Get(640077u),
                        Text.Get(111u), Text.Get(112u),
                        string.Empty, new UICheckBox.CheckCallback(CallBack_CheckPrice_Cash), iCallback);
                    }
                    else
                    {
                        UIs.AddCenterMessage(Text.Get(640076u));
                    }
                    return false;
                }
                break;
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// 检查元宝不足时打开 元宝充值 
    /// </summary>
    private void CallBack_CheckPrice_Cash(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        // True opens the deposit screen. Any result then runs the CloseCallback passed through
        // iParam, if there is one, and closes the check box.
        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                UIs.OpenUI<UIDeposit>();
                break;
            case UICheckBox.ECheckResult.False:
                break;
            default:
                break;
        }

        if (iParam != null)
        {
            ((CloseCallback)iParam)();
        }

        UIs.CloseUI<UICheckBox>();
    }

    private void CallBack_CheckPrice_Money(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        // Same flow as the cash callback, except that True opens the silver purchase screen.
        switch (iResult)
        {
            case UICheckBox.ECheckResult.True:
                UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver);
                break;
            case UICheckBox.ECheckResult.False:
                break;
            default:
                break;
        }

        if (iParam != null)
        {
            ((CloseCallback)iParam)();
        }

        UIs.CloseUI<UICheckBox>();
    }

    private bool CheckBuyEnergy()
    {
        // Fails with a message when physical is already at or above physicalLimit, since there is
        // nothing to refill.
        if( roleData.physical >= roleData.physicalLimit )
        {
            UIs.AddCenterMessage( Text.Get( 952u ) );
            return false;
        }

        return true;
    }

    

    /// <summary>
    /// 体力检查
    /// </summary>
    /// <param name="checkValue">体力检查值</param>
    /// <param name="showMessgae">是否显示检查不足消息</param>
    public bool CheckEnergy( int checkValue, bool showMessgae = true )
    {
        // Three outcomes: enough energy returns true. Energy at the cap only shows a message.
        // Otherwise it starts the buy flow; for example, physical 5, limit 100 and checkValue 10
        // leads to BuyEnergy. The message and the buy flow both depend on showMessgae, and both
        // return false.
        if( checkValue <= roleData.physical )
        {
            return true;
        }
        else if( roleData.physical >= roleData.physicalLimit )
        {
            if( showMessgae )
            {
                UIs.AddCenterMessage( Text.Get( 478u ) );
            }
        }
        else
        {
            if( showMessgae )
            {
                buyEnergyShowDetail = false;
                BuyEnergy();
            }
        }

        return false;
    }

    public void BuyEnergy( UICheckBox.ECheckResult result = UICheckBox.ECheckResult.False,object param = null, bool extraCheck = false )
    {
        // The default False result lets this run as a plain call without closing a check box. When
        // used as a check box callback with any other result, it closes the box first.
        if( result != UICheckBox.ECheckResult.False )
        {
            UIs.CloseUI<UICheckBox>();
        }
         
        if( !CheckBuyEnergy() )
        {
            return;
        }
    }

    /// <summary>
    /// Orders item ids ascending by the value of their second effect. An id missing from itemData
    /// compares as equal to anything.
    /// </summary>
    private int SortEnergyItem( ushort a, ushort b )
    {
        ItemData dataA, dataB;
		if( !Singleton< Data >.Inst.itemData.TryGetValue( a, out dataA ) )
		{
			return 0;
		}

        if( !Singleton<Data>.Inst.itemData.TryGetValue( b, out dataB ) )
        {
            return 0;
        }

        if( dataA.effects[ 1 ].value < dataB.effects[ 1 ].value )
        {
            return -1;
        }
        else if( dataA.effects[ 1 ].value > dataB.effects[ 1 ].value )
        {
            return 1;
        }

        return 0;
    }

    private void BuyEnergyQueryCallback( bool success, EUISell[] ids )
    {
        if( success )
        {
            if( !CheckBuyEnergy() )
            {
                return;
            }

            // Shows message 961 when the role's vip level has no entry in vipData.
            if( !Singleton< Data >.Inst.vipData.ContainsKey( ( ushort )Singleton< Role >.Inst.roleData.vip ) )
            {
                UIs.AddCenterMessage( Text.Get( 961u ) );
            }

            return;
        }
    }

    private void EnergyCheckCallback( UICheckBox.ECheckResult result, object param, bool extraCheck )
    {
        UIs.CloseUI<UICheckBox>();

        switch( result )
        {
            case UICheckBox.ECheckResult.True:
                if( !CheckBuyEnergy() )
                {
                    return;
                }

                break;
        }
    }

    private void EnergyUIConsumerCallback( bool success, EUISell id )
    {
        if( success )
        {
            UIs.AddCenterMessage( Text.Get( 960u ) );
        }
    }

    public void OfflineEnergyChooseCallback( int choosedIndex, RewardData rewardData )
    {
        // A negative index means nothing was chosen, and the method returns at once.
        if( choosedIndex < 0 )
        {
            return;
        }
    }

    /// <summary>
    /// 检查购买历练
    /// </summary>
    private void BuyOfflineEnergyCheckCallback( UICheckBox.ECheckResult result, object param, bool extraCheck )
    {
        // True and False both close the check box. Other results leave it open.
        switch( result )
        {
            case UICheckBox.ECheckResult.True:
                UIs.CloseUI< UICheckBox >();

                break;
            case UICheckBox.ECheckResult.False:
                UIs.CloseUI<UICheckBox>();

                break;
        }
    }

	#region Stage


	/// <summary>
	/// Counts one per stage, not per star: the stage must be a puzzle stage, have a nonzero sign
	/// whose RDB flag is set, and have the puzzle sub-type. The count is rebuilt from zero on each
	/// call.
	/// </summary>
	public void GetPuzzleStarCount()
	{
		m_AllStarCount = 0;
		
		foreach (var data in Singleton< Data >.Inst.stageData)
		{
           if (data.Value.m_StageType == (byte)EStageType.Puzzle)
           {
               if (data.Value.m_StageSign > 0)
               {
                   if (Function.GetFlag(m_RDBFlagS.m_FlagsByteArray, data.Value.m_StageSign))
                   {
                       if (data.Value.m_StageTypeToBigorSmall == (byte)EStageTypeToBigorSmall.Puzzle)
                       {
                               m_AllStarCount += 1;
                       }
                   }
               }
           }
		}
	}

    /// <summary>
    /// For each difficulty j (0 to 2), the key is the last stage of a type-1 world plus j. For
    /// example, world 2 with StageCount 5 gives keys 2051, 2052 and 2053. If that puzzle stage is
    /// cleared and m_AllStarCount reaches the next world's StarLimit, that difficulty's highest id
    /// becomes the world id plus 1. World ids are looked up from 1 to the dictionary count.
    /// </summary>
    public void GetHighestStage()
    {
        for (byte i = 0; i < 3; i++)
        {
            m_HighestStageID[i] = 1;
        }
        ushort key = 0;
        StageData stageData;
        WorldData wdDat;
        for (int i = 1; i <= Singleton<Data>.Inst.WorldDataDic.Count; i++)
        {
            if (Singleton<Data>.Inst.WorldDataDic.TryGetValue((ushort)i, out wdDat))
            {
                if (wdDat.Type == 1)
                {
                    key = (ushort)(wdDat.ID * 1000 + wdDat.StageCount * 10 + 1);
                    for (byte j = 0; j < 3; j++)
                    {
                        if (Singleton<Data>.Inst.stageData.TryGetValue(key, out stageData))
                        {
                            if (stageData.m_StageType == (byte)EStageType.Puzzle
                                && stageData.m_StageSign > 0)
                            {
                                if (Function.GetFlag(m_RDBFlagS.m_FlagsByteArray, stageData.m_StageSign))
                                {
                                    WorldData wd;
                                    if (Singleton<Data>.Inst.WorldDataDic.TryGetValue((ushort)(i + 1), out wd))
                                    {
                                        if (m_AllStarCount >= wd.StarLimit)
                                        {
                                            m_HighestStageID[j] = wdDat.ID;
                                            m_HighestStageID[j]++;
                                        }
                                    }
                                }
                            }
                        }
                        // key advances even when the stage lookup fails, so j always lines up with
                        // the difficulty offset.
                        key++;
                    }
                }
            }
        }
        // Stores difficulty 1 before it is adjusted. The difficulty 2 check below runs only if
        // difficulty 1 was not lowered.
        ushort temp = m_HighestStageID[1];
        // Difficulty 1 may not run ahead of difficulty 0. If difficulty 0's world has an uncleared
        // final stage, difficulty 1 drops by one, with 1 as the floor.
        if (m_HighestStageID[1] >= m_HighestStageID[0])
        {
            if (Singleton<Data>.Inst.WorldDataDic.TryGetValue(m_HighestStageID[0], out wdDat))
            {
                key = (ushort)(wdDat.ID * 1000 + wdDat.StageCount * 10 + 1);
                if (Singleton<Data>.Inst.stageData.TryGetValue(key, out stageData))
                {
                    if (!Function.GetFlag(m_RDBFlagS.m_FlagsByteArray, stageData.m_StageSign))
                    {
                        m_HighestStageID[1]--;
                        if (m_HighestStageID[1] <= 0)
                        {
                            m_HighestStageID[1] = 1;
                        }
                    }
                }
            }
        }
        // Difficulty 2 is capped at difficulty 1. When they are equal, it is lowered the same way
        // using the final difficulty-2 stage of difficulty 0's world.
        if (m_HighestStageID[2] > m_HighestStageID[1])
        {
            m_HighestStageID[2] = m_HighestStageID[1];
        }
        else if (m_HighestStageID[2] == m_HighestStageID[1])
        {
            if (temp == m_HighestStageID[1])
            {
                if (Singleton<Data>.Inst.WorldDataDic.TryGetValue(m_HighestStageID[0], out wdDat))
                {
                    key = (ushort)(wdDat.ID * 1000 + wdDat.StageCount * 10 + 2);
                    if (Singleton<Data>.Inst.stageData.TryGetValue(key, out stageData))
                    {
                        if (!Function.GetFlag(m_RDBFlagS.m_FlagsByteArray, stageData.m_StageSign))
                        {
                            m_HighestStageID[2] --;
                            if (m_HighestStageID[2] <= 0)
                            {
                                m_HighestStageID[2] = 1;
                            }
                        }
                    }
                }
            }
        }
    }
	
	public int Query_StageStarNum( int iStageID )
	{
		// Filters on m_Area, so iStageID is matched against an area, not a stage id. The method
		// then counts cleared stages of the puzzle sub-type in that area.
		var x = new List<StageData>(Singleton<Data>.Inst.stageData.Values).FindAll(delegate(StageData data) {  return data.m_Area == iStageID; } );
		
		string str = string.Format("※ StageID : {0}, Count : {1}", iStageID, x.Count);
		
		D.LogWarning(str);
		
		int count = 0;
		
		for( int i = 0; i < x.Count; i++ )
		{
			StageData data = x[i];
			if( data.m_StageTypeToBigorSmall != (int)EStageTypeToBigorSmall.Puzzle )
			{
				continue;	
			}
			
			bool rBFlag = Singleton<Role>.Inst.GetRDBFlag( data.m_StageSign);
			
			if( rBFlag )
			{
				count ++;	
			}
		}
		
		return count;
	}
	
	public bool CheckStageSign( ushort iID )
	{
		StageData stageData ;
		if( Singleton<Data>.Inst.stageData.TryGetValue( iID, out stageData ) )
		{
			// The first prerequisite flag must be set, and the second too when the stage has one. An
			// unknown stage id returns false with no message.
			if( !Function.GetFlag( Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, stageData.m_PreposStageSignOne) 
				|| (stageData.m_PreposStageSignTwo > 0 && !Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, stageData.m_PreposStageSignTwo)) )
			{
                UIs.AddCenterMessage(Text.Get(700063U));
				return false;	
			}
		}
		else
		{
			return false;	
		}
		
		// Reached only for a known stage whose prerequisite flags are set.
		return true;	
	}
	
	public void SetRDBFlag( int iSign, bool iBool)
	{
		// The write goes into the same array that GetRDBFlag and the stage progress methods read.
		Function.SetFlag(m_RDBFlagS.m_FlagsByteArray,iSign,iBool);
	}
	
	public bool GetRDBFlag(int iSign)
	{
		return Function.GetFlag(m_RDBFlagS.m_FlagsByteArray,iSign);
	}

	#endregion Stage

    #region 活动打开

    /// <summary>
    /// 界面打开操作
    /// </summary>
    /// <param name="iType">活动类型</param>
    public void Send_20_060(byte iType)
    {
        // Sends nothing while the role's level is below the open level of this activity type.
        if (Role.Inst.roleData.level < ActivityRedDot.Inst.ActivityOpenLv(iType))
            return;
        Packet packet = Packet.GetTemp();
        packet.Add(iType);

        ClientSocket.Send((byte)EPacketReceiver.CatActivityRedDot,
            (byte)ECatActivityRedDot.Operate, packet, true, true);
    }

    #endregion

    #region VIP双倍活动

    public bool CheckDepositDoubleStart()
    {
        bool isStart = false;
        // The bounds are strict, so a server time exactly at the start or end time does not count
        // as running.
        if (m_IsDepositDoubleStart && serverDateTime > m_DepositDoubleStartTime && serverDateTime < m_DepositDoubleEndTime)
        {
            isStart = true;
        }
        return isStart;
    }

    #endregion

    #region 直接进入新手城镇随即副本

    /// <summary>
    /// 默认0区域
    /// </summary>
    /// <param name="iZoneID"></param>
    public void SendToEnterCity(ushort iZoneID)
    {
        Packet packet = Packet.GetTemp();
        // The first field is the fixed value 2, followed by the zone id.
        packet.Add((ushort)2);
        packet.Add(iZoneID);
        ClientSocket.Send((byte)EPacketReceiver.StageBasic,
            (byte)EStageBasic.EnterNewStage, packet, true, false);
    }

    #endregion

}

#endregion
