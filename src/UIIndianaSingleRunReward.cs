/*
 * Shows the result screen for a single hunt or treasure-find run. It takes the run's outcome,
 * merges and trims the reward lists, and displays a message, item slots, experience and money
 * counters, and control buttons. OnOpenUI routes Hunt results (read from a Packet) and Find
 * results (passed as objects) into m_RewardInfo, m_RewardDataBar, m_RewardPlayerExp and
 * m_RewardMoney, and both paths end in SetResultDisplay. After Redo, m_NeedRedoEffect makes the
 * next result first play a coroutine effect, a model duel for Hunt or an ore crush for Find.
 * m_HasShown stops a reopen from rebuilding a result already shown, and OnCloseUI clears it
 * together with m_NeedRedoEffect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class UIIndianaSingleRunReward : UIController
{
	#region - Enum -

	/// <summary>
	/// Values arrive as the last byte of a hunt result packet and are cast straight to this enum,
	/// so the numbers must match what the server sends. Only CanReHunt lets Redo send a new
	/// request; any other value looks up a notice text in m_NoticeTextDic instead.
	/// </summary>
	private enum EReHuntNoticeType : int
	{
		CanReHunt			= 1,
		TargetNoShards		= 2,
		TargetInProtect		= 3,
		AlreadyGetShard		= 4,
	}

	#endregion


	#region - Const -

	/// <summary>
	/// Upper limit on the rewards kept by ConvertRewardListToBar; item entries past this count are
	/// dropped after money and experience are pulled out.
	/// </summary>
	private const int									RewardBar_SlotNum				= 5;

	private const float									AdditionalWaitTime				= 0.2f;

	/// <summary>
	/// The wait before the strike effect is ModelAttack_Length times ModelAttack_AnimPlaySpeed,
	/// 0.172 × 0.75 = 0.129 seconds.
	/// </summary>
	private const float									ModelAttack_Length				= 0.172f;
	private const float									ModelAttack_AnimPlaySpeed		= 0.75f;
	private const float									ModelAfterAttackWait_Length		= 2f;
	private const ushort								ModelDual_EffectSound			= 30032;

	private const float									OreCrush_EffectLength			= 1.5f;
	private const float									OreCrushWait_Length				= 2f;
	private const ushort								OreMove_EffectSound				= 10005;
	private const ushort								OreCrush_EffectSound			= 3013;

	private const string								Background_TextureName			= "BG_9008";

	#endregion


	#region - Field -

	public UILabel										m_LabelMessage;

	public UISprite[]									m_SpriteItemPos;

	public BonusReward									m_BonusPlayerReward;
	public BonusReward									m_BonusMoneyReward;
	public MStageAwardData								m_StageAwardControl;
	public GameObject									m_UIRootObj;

	public GameObject									m_LightTarget;

	public GameObject									m_FightEffectRootObj;
	public GameObject									m_FightStrikeEffectObj;
	public Transform									m_PlayerModelTrans;
	public Transform									m_TargetModelTrans;
	private ModelController								m_PlayerModelController;
	private ModelController								m_TargetModelController;
	public UILabel										m_LabelPlayerPowerValue;
	public UILabel										m_LabelTargetPowerValue;
	private readonly Vector3							ModelSettlePos_Left				= new Vector3(-300f, -160f, 0f);
	private readonly Vector3							ModelSettlePos_Right			= new Vector3(250f, -160f, 0f);
																
	private readonly Vector3							ModelRotate_FaceLeft			= new Vector3(0f, -90f, 0f);
	private readonly Vector3							ModelRotate_FaceRight			= new Vector3(0f, 90f, 0f);
	private readonly Vector3							ModelSizeAdjust					= new Vector3(135f, 135f, 135f);
	private readonly Vector3							ModelPosZAdjust					= new Vector3(0f, 0f, -600f);

	public GameObject									m_OreCrushEffectObj;

	public UITexture									m_BackgroundTexture;

	public UIButton										m_BtnClose;
	public UILabel										m_LabelClose;
	public UIButton										m_BtnRedo;
	public UILabel										m_LabelRedo;

	/// <summary>
	/// One frame per m_SpriteItemPos entry, built in InitUI. This count can differ from
	/// RewardBar_SlotNum, and frames past the reward count are emptied.
	/// </summary>
	private UIItemFrame[]								m_RewardItemFrame;

	private IndianaRewardDataBar						m_RewardDataBar;
	private uint										m_RewardPlayerExp;
	private uint										m_RewardMoney;
	private bool										m_HasLvUp;

	/// <summary>
	/// Set at the end of DisplayDynamicValue; while it is true, OnOpenUI returns early and leaves
	/// the current result on screen.
	/// </summary>
	private bool										m_HasShown;
	/// <summary>
	/// Set by OnClick_Redo so that the next received result plays its effect coroutine before the
	/// result screen.
	/// </summary>
	private bool										m_NeedRedoEffect;
	private EReHuntNoticeType							m_ReHuntNotice;
	private Dictionary<EReHuntNoticeType, string>		m_NoticeTextDic;

	private IndianaSingleRewardInfo						m_RewardInfo;

	#endregion


	#region - Override -

	/// <summary>
	/// Runs once the prefab is loaded. InitUI needs m_SpriteItemPos assigned in the scene and
	/// builds the item frames that DisplayRewardItem fills later.
	/// </summary>
	protected override void OnLoadComplete()
	{
		base.OnLoadComplete();

		InitData();
		InitUI();
		InitModelTrans();
	}

	/// <summary>
	/// paramList holds the result byte at [0] and the EIndianaType as an Int32 at [1]. For Hunt,
	/// [2] is the reply Packet; for Find, [2] is the reward info and [3]/[4] are the player and
	/// companion reward bars.
	/// </summary>
	protected override void OnOpenUI(bool callByPrevius, object[] paramList)
	{
		base.OnOpenUI( callByPrevius, paramList );
		D.Log("Base.OnOpenUI() at UIIndianaSingleRunReward." );

		if( m_HasShown )
		{
			return;
		}

		#region - Hunt -
		Byte _ReceiveResult		= (Byte)paramList[ 0 ];
		EIndianaType _IndianaType		= (EIndianaType)(Int32)paramList[ 1 ];
		if( _IndianaType == EIndianaType.Hunt )
		{
			Packet	_Packet = (Packet)paramList[ 2 ];
			ReceiveProtocol_HuntTargetResult( _ReceiveResult, _Packet );
		}
		#endregion	// Hunt

		#region - Find -
		if( _IndianaType == EIndianaType.Find )
		{
			IndianaSingleRewardInfo	_res		= (IndianaSingleRewardInfo)paramList[ 2 ];
			IndianaRewardDataBar	_dataBar_P	= (IndianaRewardDataBar)paramList[ 3 ];
			IndianaRewardDataBar	_dataBar_C	= (IndianaRewardDataBar)paramList[ 4 ];
			ReceiveProtocol_FindTreasureResult( _res, _dataBar_P, _dataBar_C );
		}
		#endregion	// Find

		Function.DelayShowUI( gameObject );
	}

	/// <summary>
	/// Clearing both flags makes the next open process its parameters again and show the result
	/// without a redo effect.
	/// </summary>
	protected override bool OnCloseUI(object[] paramList)
	{
		m_HasShown				= false;
		m_NeedRedoEffect		= false;

		return base.OnCloseUI( paramList );
	}


	#endregion


	#region - Init -

	private void InitData()
	{
		m_RewardInfo		= new IndianaSingleRewardInfo();

		m_NoticeTextDic		= new Dictionary<EReHuntNoticeType, string>();
		m_NoticeTextDic.Add( EReHuntNoticeType.TargetNoShards,		Text.Get( 2134 ) );
		m_NoticeTextDic.Add( EReHuntNoticeType.TargetInProtect,		Text.Get( 319 ) );
	}

	private void InitUI()
	{
		m_LabelRedo.text = Text.Get( 302 );
		TextureManager.Load( Background_TextureName, m_BackgroundTexture );

		// Each item frame is taken from UIFrame, attached under its placeholder sprite with the
		// name Item_1, Item_2 and so on, and sized to it. The placeholder is then hidden so only
		// the frame shows.
		m_RewardItemFrame = new UIItemFrame[ m_SpriteItemPos.Length ];
		for( int indexSprite=0; indexSprite<m_RewardItemFrame.Length; ++indexSprite )
		{
			GameObject _FrameObj = UIs.GetUI<UIFrame>().GetItemFrameObj(
				true, false, false, false, false, false, false, false );
			UISprite _SpritePos = m_SpriteItemPos[ indexSprite ];

			_FrameObj.SetActive( true );
			_FrameObj.FollowParent( _SpritePos.gameObject, string.Format("Item_{0}",indexSprite+1) );
			m_RewardItemFrame[ indexSprite ] = _FrameObj.GetComponent<UIItemFrame>();
			m_RewardItemFrame[ indexSprite ].AdjustToSize( _SpritePos );

			_SpritePos.SetActive( false );
		}
	}

	private void InitModelTrans()
	{
		m_PlayerModelTrans.localScale	= ModelSizeAdjust;
		m_TargetModelTrans.localScale	= ModelSizeAdjust;
	}

	#endregion


	#region - System -

	/// <summary>
	/// Builds the static part of the result screen with the main UI root and both buttons hidden.
	/// The buttons return only after the two-second wait in StageAwardReact_InitDataFinish.
	/// </summary>
	private void SetResultDisplay()
	{
		RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);

		m_UIRootObj.SetActive( false );

		UIs.CloseUI<UIMain_interface>();
		UIs.CloseUI<UIChat>();

		m_FightEffectRootObj.SetActive( false );
		m_BtnClose.SetActive( false );
		m_BtnRedo.SetActive( false );

		DisplayCenterMessage();
		DisplayRewardItem();

		LightOn();
		Function.DelayShowUI( gameObject );

		DisplayDynamicValue();
	}

	/// <summary>
	/// Reopens the main interface and chat, starts the counters and the stage award, and, when a
	/// shard was won, disables the close button until UI3DTreasureAct calls TreasureBox_React.
	/// </summary>
	private void DisplayDynamicValue()
	{
		UIs.OpenUI<UIMain_interface>();
		UIs.OpenUI<UIChat>();
		Function.DelayShowUI( m_UIRootObj );

		DisplayBonusReward();
		DisplayStageAward();

		if( m_RewardInfo.IsGetShard )
		{
			m_BtnClose.enabled = false;
			UIs.OpenUI<UI3DTreasureAct>(
				new object[]{ new UI3DTreasureAct.EndCallBack(TreasureBox_React) }
				);
		}

		m_HasShown = true;
	}

	private void TreasureBox_React()
	{
		m_BtnClose.enabled = true;
	}

	/// <summary>
	/// The text ID comes from the history type for this outcome. The format string gets the
	/// selected target's name as {0} and the target shard's item name as {1}.
	/// </summary>
	private void DisplayCenterMessage()
	{
		Boolean _WinSuccess	= m_RewardInfo.FightResultType == EFightResult.Success ? true : false;
		MIndianaHistory.EHistoryType	_EndType
			= MIndianaHistory.Query_HistoryType(
			true,
			m_RewardInfo.IndianaType,
			_WinSuccess,
			m_RewardInfo.IsGetShard
			);

		String	_PlayerName			= UIs.GetUI<UIIndiana>().m_SelectFriendOrFoeUI.m_SelectPlayerData.PlayerName;
		String	_TargetShardName	= Text.Get( Singleton<Data>.Inst.itemData[ m_RewardInfo.TargetShardID ].name );

		String	_Message	= String.Format( Text.Get( (UInt32)_EndType ), _PlayerName, _TargetShardName );
		m_LabelMessage.text	= _Message;
	}

	/// <summary>
	/// Fills frames in order from m_RewardDataBar, using parameters[1] as the amount cast to
	/// UInt16. With 3 rewards and 5 frames, frames 0 to 2 show items and frames 3 and 4 are set
	/// empty.
	/// </summary>
	private void DisplayRewardItem()
	{
		for( int indexFrame=0; indexFrame<m_RewardItemFrame.Length; ++indexFrame )
		{
			UIItemFrame _ItemFrame = m_RewardItemFrame[ indexFrame ];

			if( indexFrame < m_RewardDataBar.RewardList.Length )
			{
				UInt16 _ID		= m_RewardDataBar.RewardList[ indexFrame ].itemId;
				UInt16 _Amount	= (UInt16)m_RewardDataBar.RewardList[ indexFrame ].parameters[ 1 ];
				
				_ItemFrame.SetIndianaRewardItem( _ID, _Amount );
			}
			else
			{
				_ItemFrame.SetEmpty();
			}
		}
	}

	private void DisplayBonusReward()
	{
		// Each counter is first set to 0 with the flag off and then to the summed amount with the
		// flag on; the sums come from RemoveAndCalculateRewardValue.
		m_BonusPlayerReward.m_SetpUpControl.Init( 0, false );
		m_BonusPlayerReward.m_SetpUpControl.Init( m_RewardPlayerExp, true );

		m_BonusMoneyReward.m_SetpUpControl.Init( 0, false );
		m_BonusMoneyReward.m_SetpUpControl.Init( m_RewardMoney, true );
	}

	/// <summary>
	/// m_HasLvUp is cleared before InitData, so only a level-up callback fired during this award
	/// run can open UILevelUp two seconds later.
	/// </summary>
	private void DisplayStageAward()
	{
		m_HasLvUp = false;

		m_StageAwardControl.InitData( 0, m_RewardPlayerExp, new MStageAwardData.EventCallback(StageAwardReact_LevelUp) );
		m_StageAwardControl.Show( true );
		CoroutineMgr.StartCoroutineEx(
			StageAwardReact_InitDataFinish()
			);
	}

	private void StageAwardReact_LevelUp()
	{
		m_HasLvUp = true;
	}

	/// <summary>
	/// The level-up window receives m_PlayerInfo.m_Lv and roleData.level as its two parameters. The
	/// buttons appear only after this wait, whether or not a level-up happened.
	/// </summary>
	private IEnumerator StageAwardReact_InitDataFinish()
	{
		yield return new WaitForSeconds( 2f );

		if( m_HasLvUp )
		{
			UIs.OpenUI<UILevelUp>(new object[]{
				Singleton<Role>.Inst.m_PlayerInfo.m_Lv, Singleton<Role>.Inst.roleData.level } );
		}

		DisplayControlButton();
	}

	/// <summary>
	/// Redo is offered only after a won fight that gave no shard; a lost fight or a won shard
	/// leaves only Close.
	/// </summary>
	private void DisplayControlButton()
	{
		m_BtnClose.SetActive( true );

		if( m_RewardInfo.FightResultType == EFightResult.Success )
		{
			m_BtnRedo.SetActive( !m_RewardInfo.IsGetShard );
		}
		else
		{
			m_BtnRedo.SetActive( false );	// 挑戦失敗したら再挑戦ボタンは表示しない
		}
	}

	private void LightOn()
	{
		UIs.current.m_UILightController.SetUILight(
			m_LightTarget.transform, 0.5f, 0f, 200f, 0.5f, Consts.UILightColor_Model
			);
	}

	#endregion


	#region - Model -

	/// <summary>
	/// Used for a Hunt redo: it waits for the whole duel animation and only then builds the result
	/// screen.
	/// </summary>
	private IEnumerator ModelFightProcess()
	{
		yield return CoroutineMgr.StartCoroutineEx(
			ModelFightEffect()).coroutine;

		SetResultDisplay();
	}

	/// <summary>
	/// Shows both power values and hides the normal UI. It then loads both models one after the
	/// other, keeping each hidden until both are ready, plays the attack motions, waits 0.129
	/// seconds, and shows the strike effect with its sound for two seconds.
	/// </summary>
	private IEnumerator ModelFightEffect()
	{
		// Get showing value
		IndianaPlayerBarData	_TargetData		= UIs.GetUI<UIIndiana>().m_SelectFriendOrFoeUI.m_SelectPlayerData;
		UInt32					_PlayerPowerValue	= Singleton<Warrior>.Inst.Query_PlayerPowerValue( ETeamIndex.Stage );
		UInt32					_TargetPowerValue	= _TargetData.PlayerPowerValue;
		m_LabelPlayerPowerValue.text	= Text.Get(2320) + _PlayerPowerValue;
		m_LabelTargetPowerValue.text	= Text.Get(2324) + _TargetPowerValue;

		// Close UI for effect
		UIs.CloseUI<UIMain_interface>();
		UIs.CloseUI<UIChat>();
		m_UIRootObj.SetActive( false );
		m_FightEffectRootObj.SetActive( true );

		// load player model
		EGender					_PlayerGender		= Singleton<Role>.Inst.appearanceData.gender;
		EGender					_TargetGender		= _TargetData.PlayerGender;
		UInt16					_PlayerModelID		= Query_ModelID( _PlayerGender );
		UInt16					_TargetModelID		= Query_ModelID( _TargetGender );
		yield return CoroutineMgr.StartCoroutineEx(
			LoadPlayerModel( _PlayerModelID )).coroutine;
		m_PlayerModelTrans.SetActive( false );

		// load target model
		yield return CoroutineMgr.StartCoroutineEx(
			LoadTargetModel( _TargetModelID )).coroutine;
		m_TargetModelTrans.SetActive( false );

		// show model
		m_PlayerModelTrans.SetActive( true );
		m_TargetModelTrans.SetActive( true );
		
		// play attack action
		m_PlayerModelController.SetModelMotion( EModelMotionKind.Indiana, 1f, false );
		m_TargetModelController.SetModelMotion( EModelMotionKind.Indiana, 2f, false );

		yield return new WaitForSeconds( ModelAttack_Length * ModelAttack_AnimPlaySpeed );

		// play strike effect
		m_FightStrikeEffectObj.SetActive( true );
		Audio.PlaySound( ModelDual_EffectSound );
		yield return new WaitForSeconds( ModelAfterAttackWait_Length );

		m_FightStrikeEffectObj.SetActive( false );
	}

	/// <summary>
	/// Adds a ModelController to the transform on first use and reuses it on later calls. Any model
	/// already loaded is hidden before UpdateBody builds the new NPC appearance with the given ID.
	/// </summary>
	private IEnumerator LoadPlayerModel( UInt16 iModelID=1 )
	{
		if( m_PlayerModelController == null )
		{
			m_PlayerModelController = m_PlayerModelTrans.AddComponent<ModelController>();
		}

		if( m_PlayerModelController != null && m_PlayerModelController.m_Model != null )
		{
			m_PlayerModelController.m_Model.SetActive( false );
		}

		Appearance	_Appearance = new Appearance( 0, EModelKind.Npc, iModelID );
		yield return CoroutineMgr.StartCoroutineEx(
			m_PlayerModelController.UpdateBody(
				m_PlayerModelTrans, _Appearance, EModelUseKind.User2D, EModelMotionKind.Idle, 2f )).coroutine;
	}

	/// <summary>
	/// Same steps as LoadPlayerModel, applied to the target transform and controller.
	/// </summary>
	private IEnumerator LoadTargetModel( UInt16 iModelID=1 )
	{
		if( m_TargetModelController == null )
		{
			m_TargetModelController = m_TargetModelTrans.AddComponent<ModelController>();
		}

		if( m_TargetModelController != null && m_TargetModelController.m_Model != null )
		{
			m_TargetModelController.m_Model.SetActive( false );
		}

		Appearance	_Appearance = new Appearance( 0, EModelKind.Npc, iModelID );
		yield return CoroutineMgr.StartCoroutineEx(
			m_TargetModelController.UpdateBody(
			m_TargetModelTrans, _Appearance, EModelUseKind.User2D, EModelMotionKind.Idle, 2f )).coroutine;
	}

	#endregion


	#region - Ore -

	private IEnumerator OreCrushProcess()
	{
		yield return CoroutineMgr.StartCoroutineEx(
			OreCrushEffect()).coroutine;

		SetResultDisplay();
	}

	/// <summary>
	/// Used for a Find redo. It hides the normal UI, shows the background and a yellow light, and
	/// plays the move sound. After 1.5 seconds it plays the crush sound, then waits 2 more seconds
	/// before hiding the effect.
	/// </summary>
	private IEnumerator OreCrushEffect()
	{
		UIs.CloseUI<UIMain_interface>();
		UIs.CloseUI<UIChat>();
		m_UIRootObj.SetActive( false );

		m_BackgroundTexture.SetActive( true );
		UIs.current.m_UILightController.SetUILight( Vector3.zero, new Vector3(15f, 0, 0f), 0.5f, Consts.UILightColor_Yellow,
		                                           LightShadows.None, 1f, AdditionalWaitTime );

		m_OreCrushEffectObj.SetActive( true );
		Audio.PlaySound( OreMove_EffectSound );
		yield return new WaitForSeconds( OreCrush_EffectLength );

		Audio.PlaySound( OreCrush_EffectSound );
		yield return new WaitForSeconds( OreCrushWait_Length );

		m_BackgroundTexture.SetActive( false );
		m_OreCrushEffectObj.SetActive( false );
	}

	#endregion


	#region - Util -

	/// <summary>
	/// Any gender other than Female, not only Male, gets the male sword model ID.
	/// </summary>
	private UInt16 Query_ModelID( EGender iGender )
	{
		if( iGender == EGender.Female)
		{
			return Consts.m_NpcD_BWSword_PlayerID;
		}
		else	// iGender == EGender.Male
		{
			return Consts.m_NpcD_BMSword_PlayerID;
		}
	}

	/// <summary>
	/// Both return routines clear the UI stack, wait for the town change to finish and then close
	/// this window; they differ only in the UI type given to ClearUIStack.
	/// </summary>
	private IEnumerator ReturnToIndiana()
	{
		UIs.ClearUIStack( typeof(UIBattle) );
		yield return CoroutineMgr.StartCoroutineEx(
			Singleton<Stage>.Inst.ChangeToTown( null )
			).coroutine;

		UIs.CloseUI<UIIndianaSingleRunReward>();
	}

	private IEnumerator ReturnToActivity()
	{
		UIs.ClearUIStack( typeof(UIIndiana) );
		yield return CoroutineMgr.StartCoroutineEx(
			Singleton<Stage>.Inst.ChangeToTown( null )
			).coroutine;

		UIs.CloseUI<UIIndianaSingleRunReward>();
	}

	#endregion


	#region - UI Event -

	/// <summary>
	/// Hunt goes back through a town change, while Find returns to the Indiana main UI and closes
	/// this window at once.
	/// </summary>
	public void OnClick_CloseUI()
	{
		m_StageAwardControl.Show( false );

		if( m_RewardInfo.IndianaType == EIndianaType.Hunt )
		{
			CoroutineMgr.StartCoroutineEx( ReturnToIndiana() );
		}

		if( m_RewardInfo.IndianaType == EIndianaType.Find )
		{
			UIs.GetUI<UIIndiana>().SwitchToMainUI( true );
			UIs.CloseUI<UIIndianaSingleRunReward>();
		}
	}

	/// <summary>
	/// Energy for one play is checked before anything else; without enough energy no flag is set
	/// and nothing is sent.
	/// </summary>
	public void OnClick_Redo()
	{
		Boolean	_Enough = UIs.GetUI<UIIndiana>().m_SelectFriendOrFoeUI.Query_IsEnergyEnough( EIndianaPlayMode.Play_Once );
		if( _Enough == false )
		{
			UIObtain.Show_NoEnergy();
			return;
		}

		m_NeedRedoEffect = true;

		if( m_RewardInfo.IndianaType == EIndianaType.Hunt )
		{
			Redo_Hunt();
		}

		if( m_RewardInfo.IndianaType == EIndianaType.Find )
		{
			Redo_Find();
		}
	}

	/// <summary>
	/// m_HasShown is cleared only when a request is sent, so the reply can rebuild the screen.
	/// Otherwise the notice for m_ReHuntNotice is shown and the current result stays.
	/// </summary>
	private void Redo_Hunt()
	{
		if( m_ReHuntNotice == EReHuntNoticeType.CanReHunt )
		{
			m_HasShown = false;
			SendProtocol_ReHunt();
		}
		else
		{
			String	_Notice	= m_NoticeTextDic[ m_ReHuntNotice ];
			UIs.AddCenterMessage( _Notice, false );
		}
	}

	/// <summary>
	/// Hides the result root and restarts the find game. If a Find result then arrives through
	/// ReceiveProtocol_FindTreasureResult, the flag set by OnClick_Redo makes it play the ore crush
	/// first.
	/// </summary>
	private void Redo_Find()
	{
		m_HasShown = false;

		m_UIRootObj.SetActive( false );
		UIs.GetUI<UIIndiana>().m_IndianaFindTreasureUI.RestartGame_Rush();
	}

	#endregion


	#region - Send Protocol -

	private void SendProtocol_ReHunt()
	{
		UIIndiana.SavePlayerInfo();

		Packet	_Packet = new Packet();
		ClientSocket.Send((byte)ProtoID.Indiana, (byte)IndianaProID.ReFightReq, _Packet );
	}

	#endregion


	#region - RecieveProtocol -

	/// <summary>
	/// Any non-success result leaves for the town through ReturnToActivity without reading the
	/// packet. Otherwise the packet is read in this fixed order: win byte, shard byte, shard ID,
	/// bar count, that many reward bars, then the re-hunt notice byte.
	/// </summary>
	public void ReceiveProtocol_HuntTargetResult( Byte iRewardResult, Packet iPacket )
	{
		if( iRewardResult != (Byte)EIndianaResult.Success )
		{
			CoroutineMgr.StartCoroutineEx(
				ReturnToActivity()
				);
			return;
		}

		if( iRewardResult == (Byte)EIndianaResult.Success )
		{
			// Reward Data
			Boolean	_WinSuccess		= Convert.ToBoolean( iPacket.Get<Byte>() );
			m_RewardInfo.FightResultType	= _WinSuccess ? EFightResult.Success : EFightResult.Failed;

			m_RewardInfo.IsGetShard			= Convert.ToBoolean( iPacket.Get<Byte>() );
			m_RewardInfo.TargetShardID		= iPacket.Get<ushort>();

			// Only the first bar, the player's, is kept. Later bars are still read so that the
			// packet position reaches the notice byte.
			Byte	_DataNumBar	= iPacket.Get<Byte>();
			for( Int32 indexBar=0; indexBar<_DataNumBar; ++indexBar )
			{
				if( indexBar == 0 )	// Player is first data
				{
					m_RewardDataBar = MIndianaReward.GetRewardDataBar( ref iPacket );
				}
				else
				{
					MIndianaReward.GetRewardDataBar( ref iPacket );			// ignore companion 2 ~ 3
				}
			}

			// Extra Data
			Byte	_ReHuntIndex	= iPacket.Get<Byte>();
			m_ReHuntNotice	= (EReHuntNoticeType)_ReHuntIndex;

			// Pick out and calculate
			List<RewardData>	_RewardList	= new List<RewardData>( m_RewardDataBar.RewardList );
			// Money and experience are summed and removed here, so only item rewards reach the
			// slots.
			RemoveAndCalculateRewardValue( ref _RewardList );

			m_RewardDataBar					= ConvertRewardListToBar( _RewardList );
			m_RewardInfo.IndianaType			= EIndianaType.Hunt;

			if( m_NeedRedoEffect == false )
			{
				SetResultDisplay();			// SetResultDisplay()中會呼叫DisplayRewardItem()
			}
			else
			{
				CoroutineMgr.StartCoroutineEx(
					ModelFightProcess()
					);
			}
		}
	}

	/// <summary>
	/// Merges the companion's rewards into the player's. A companion entry with the same kind and
	/// parameters[0] adds its parameters[1] to the player's entry and is dropped; other entries are
	/// appended. For example, player item 7 ×2 and companion item 7 ×3 give one item 7 ×5.
	/// </summary>
	public void ReceiveProtocol_FindTreasureResult(
		IndianaSingleRewardInfo iRewardInfo, IndianaRewardDataBar iRewardData_Player, IndianaRewardDataBar iRewardData_Companion )
	{
		/// combine data
		List<RewardData>	_RewardList	= new List<RewardData>( iRewardData_Player.RewardList );
		for( int indexC=0; indexC<iRewardData_Companion.RewardList.Length; ++indexC )
		{
			RewardData	_DataC = iRewardData_Companion.RewardList[ indexC ];
			
			for( int indexP=0; indexP<iRewardData_Player.RewardList.Length; ++indexP )
			{
				RewardData	_DataP = iRewardData_Player.RewardList[ indexP ];
				
				if( _DataC.kind == _DataP.kind && _DataC.parameters[0]== _DataP.parameters[0] )
				{
					// kind and ID are the same. Because the data is created at the same time,
					// item ID must sorted and same.
					UInt32	_Parameter1	= _DataP.parameters[ 1 ] + _DataC.parameters[ 1 ];
					// The player entry in _RewardList refers to the same parameters, so the summed
					// amount appears there. Zeroing the companion amount marks that entry as
					// merged for the check below.
					_DataP.parameters[ 1 ]	= _Parameter1;
					_DataC.parameters[ 1 ]	= 0;
				}
			}
			
			if( _DataC.parameters[ 1 ] != 0 )
			{
				_RewardList.Add( _DataC );
			}
		}

		// Pick out and calculate
		RemoveAndCalculateRewardValue( ref _RewardList );
		m_RewardDataBar = ConvertRewardListToBar( _RewardList );

		// Extra Data
		m_RewardInfo	= iRewardInfo;

		if( m_NeedRedoEffect == false )
		{
			SetResultDisplay();			// SetResultDisplay()中會呼叫DisplayRewardItem()
		}
		else
		{
			CoroutineMgr.StartCoroutineEx(
				OreCrushProcess()
				);
		}
	}
	
	/// <summary>
	/// Only a failed redo reply is handled here, by leaving for the town; a success reply does
	/// nothing in this method.
	/// </summary>
	public void ReceiveProtocol_RedoResult( Byte iRedoResult )
	{
		if( iRedoResult != (Byte)EIndianaResult.Success )
		{
			CoroutineMgr.StartCoroutineEx(
				ReturnToActivity()
				);
			return;
		}
	}

	/// <summary>
	/// Sums money and experience into m_RewardMoney and m_RewardPlayerExp and removes those entries
	/// from the list. index is stepped back after each removal so that the entry shifted into the
	/// same index is not skipped. For [Money 100, Item, Exp 50], the result is money 100,
	/// experience 50 and the list [Item].
	/// </summary>
	private void RemoveAndCalculateRewardValue( ref List<RewardData> iRewardList )
	{
		m_RewardPlayerExp		= 0;
		m_RewardMoney			= 0;

		for( int index=0; index<iRewardList.Count; ++index )
		{
			RewardData	_Data	= iRewardList[ index ];

			// pick out value data
			if( _Data.kind == EReward.Money || _Data.kind == EReward.Exp )
			{
				if( _Data.kind == EReward.Money )
				{
					m_RewardMoney += _Data.parameters[ 1 ];
				}
				else if( _Data.kind == EReward.Exp )
				{
					m_RewardPlayerExp += _Data.parameters[ 1 ];
				}

				iRewardList.Remove( _Data );
				index--;
			}
		}
	}

	/// <summary>
	/// Copies at most RewardBar_SlotNum entries: a list of 7 gives a bar of 5, and a list of 3
	/// gives a bar of 3.
	/// </summary>
	private IndianaRewardDataBar ConvertRewardListToBar( List<RewardData> iRewardList )
	{
		Int32	_BarNum		= iRewardList.Count >= RewardBar_SlotNum ? RewardBar_SlotNum : iRewardList.Count;
		IndianaRewardDataBar	_DataBar	= new IndianaRewardDataBar( _BarNum );

		for( Int32 indexData=0; indexData < _BarNum; ++indexData )
		{
			_DataBar.RewardList[ indexData ]	= iRewardList[ indexData ];
		}

		return _DataBar;
	}

	#endregion


	#region - Class -

	/// <summary>
	/// Serializable so its icon and counter can be assigned in the Inspector for the experience and
	/// money rows.
	/// </summary>
	[System.Serializable]
	public class BonusReward
	{
		public UISprite					m_Icon;
		public MLabelStepUp				m_SetpUpControl;
	}

	#endregion
}
