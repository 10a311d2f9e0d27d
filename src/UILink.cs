/*
 * Turns a byte link code, cast to EUILink, into either a visibility query or an action that opens
 * a game window, sometimes with a tab or mode argument, or sends a request through another
 * singleton (guild info, mail, an activity command). When a link must reach a sub-panel inside a
 * window, OpenUI opens the window and hands a follow-up coroutine to Start_Coroutine.
 * Start_Coroutine starts Implement, which polls until UIs.GetUI<T>() returns the window and then
 * runs the follow-up. m_Start and m_CenterReadyTime are shared by those two methods: they block
 * overlapping requests and bound the wait. PuzzleCheck gates the three puzzle-level links, using
 * the parallel text and flag tables indexed by level.
 */
using UnityEngine;
using System.Collections;


public class UILink : Singleton<UILink>
{
	/// <summary>
	/// Set while a follow-up coroutine is waiting for its window. It is cleared when the window
	/// appears or the wait times out, and any Start_Coroutine call made while it is set is dropped.
	/// </summary>
	private bool	m_Start;
	/// <summary>
	/// Accumulated wait for the pending follow-up. Start_Coroutine resets it to 0, Implement adds
	/// Time.deltaTime on each pass, and the wait is abandoned once it exceeds 3.
	/// </summary>
	private float	m_CenterReadyTime;
	
	// 轉生妖塔挑戰玩法
	private EPuzzleLevel 	m_PuzzleLevel;
	
	/// <summary>
	/// The three tables are parallel and indexed by the puzzle level byte 0..2 in PuzzleCheck.
	/// Index 0 of SwitchLevelSigns and Text_Check_Normal is never read, because the flag check
	/// requires level &gt;= 1.
	/// </summary>
	private readonly uint[] TEXT_IDAY_NEED_LV 	 = new uint[] { 0, 2119, 2120 };
	private readonly ushort[] SwitchLevelSigns   = new ushort[] { 0, 10, 603 };
	private readonly uint[] Text_Check_Normal    = new uint[] { 0, 2124, 2125 };
	
	#region UI

	/// <summary>
	/// With iCheckOpen true, returns whether the target window exists and is visible, without
	/// opening it. Otherwise it acts and returns true for every handled kind, including kinds that
	/// do nothing and kinds that refuse with a centre message. Only None and unhandled values
	/// return false. iUI is used only by the society kinds.
	/// </summary>
	public bool OpenUI(byte ikind, bool iCheckOpen = false, EWhereToGuild iUI = EWhereToGuild.Main)
	{		
		switch((EUILink)ikind)
		{
		case EUILink.None :						
			return false;			
		case EUILink.UILoginAward:			
			// Every check branch requires both a live window instance and visibility; an instance
			// that was created but hidden counts as not open.
			if (iCheckOpen)
				return UIs.GetUI<UILoginAward>() != null && UIs.Visible<UILoginAward>() ? true : false;
			
			UIs.OpenUI<UILoginAward>();
			return true;		
		case EUILink.UIMain :
			if (iCheckOpen)
				return UIs.GetUI<UIMain>() != null && UIs.Visible<UIMain>() ? true : false;
			
			UIs.OpenUI<UIMain>();
			return true;
		case EUILink.UIDeposit :			
			if(iCheckOpen)
				return UIs.GetUI<UIDeposit>() != null && UIs.Visible<UIDeposit>() ? true : false;
			
			UIs.OpenUI<UIDeposit>();			
			return true;					
		case EUILink.UISystem :			
			if(iCheckOpen)
				return UIs.GetUI<UISystem>() != null && UIs.Visible<UISystem>() ? true : false;
			
			UIs.OpenUI<UISystem>();
			return true;
		case EUILink.UIWelfare_Surprise :			
			if(iCheckOpen)
				return UIs.GetUI<UIWelfare_Surprise>() != null && UIs.Visible<UIWelfare_Surprise>() ? true : false;

			UIs.OpenUI<UIWelfare_Surprise>();
			return true;		
		// Opens the same window as UIWelfare_Surprise, then queues a coroutine that presses a
		// main-page button once the window instance exists.
		case EUILink.UIWelfare_Surprise_flag :			
			if(iCheckOpen)
				return UIs.GetUI<UIWelfare_Surprise>() != null && UIs.Visible<UIWelfare_Surprise>() ? true : false;			
	
			UIs.OpenUI<UIWelfare_Surprise>();
			Start_Coroutine<UIWelfare_Surprise>(UIWelfare_Surprise_flag());
			return true;		
		case EUILink.UIMyRoles :
			if(iCheckOpen)
				return UIs.GetUI<UIMyRoles>() != null && UIs.Visible<UIMyRoles>() ? true : false;
						
			UIs.OpenUI<UIMyRoles>(EMyRolesState.MyRoles);
			return true;
		case EUILink.UIRoleMoreInfo :
			if(iCheckOpen)
				return UIs.GetUI<UIMyRoles>() != null && UIs.Visible<UIMyRoles>() ? true : false;

			UIs.OpenUI<UIMyRoles>(EMyRolesState.Zero);
			return true;
		// Opens the role list, then waits for UIMyRoles to exist before opening the equipment page
		// for the first hero of team 0.
		case EUILink.UIRoleMoreInfo_armor :
			if(iCheckOpen)
				return UIs.GetUI<UIMyRoles>() != null && UIs.Visible<UIMyRoles>() ? true : false;

			UIs.OpenUI<UIMyRoles>(EMyRolesState.MyRoles);
			Start_Coroutine<UIMyRoles>(UIRoleMoreInfo_armor());
			return true;
		case EUILink.UIRoleMoreInfo_fate :
			if(iCheckOpen)
				return UIs.GetUI<UIMyRoles>() != null && UIs.Visible<UIMyRoles>() ? true : false;

			// Unlike the neighbouring role kinds, this opens UIMyRoles with no state argument.
			UIs.OpenUI<UIMyRoles>();
			return true;
		case EUILink.UIRoleMoreInfo_recruit:
			if(iCheckOpen)
				return UIs.GetUI<UIRoleMoreInfo>() != null && UIs.Visible<UIRoleMoreInfo>() ? true : false;
			
			// Opens UIRoleMoreInfo directly on its overview page, with no wait for another window.
			UIs.OpenUI<UIRoleMoreInfo>(true,ERoleMoreInfo.UIOverviewInfo, 0);
			return true;
		case EUILink.UIBag :
			if(iCheckOpen)
				return UIs.GetUI<UIBag>() != null && UIs.Visible<UIBag>() ? true : false;

			UIs.OpenUI<UIBag>();
			return true;		
		case EUILink.UISociety :
			if(iCheckOpen)
				return UIs.GetUI<UISociety>() != null && UIs.Visible<UISociety>() ? true : false;
						
			// The society kinds open no window here. Each sends a guild-info request carrying its
			// child tab type and iUI, and also stores iUI on Mission.M_INUIName.
			Singleton<Society>.Inst.SendGetGuildInfo(EGuildChildUIType.Info,iUI);
			Singleton<Mission>.Inst.M_INUIName = iUI;
			return true;	
		case EUILink.UISociety_establish :
			if(iCheckOpen)
				return UIs.GetUI<UISociety>() != null && UIs.Visible<UISociety>() ? true : false;
			
			Singleton<Society>.Inst.SendGetGuildInfo(EGuildChildUIType.GuildList,iUI);
			Singleton<Mission>.Inst.M_INUIName = iUI;
			return true;
		case EUILink.UISociety_activity :
			if(iCheckOpen)
				return UIs.GetUI<UISociety>() != null && UIs.Visible<UISociety>() ? true : false;
			
			Singleton<Society>.Inst.SendGetGuildInfo(EGuildChildUIType.Party,iUI);
			Singleton<Mission>.Inst.M_INUIName = iUI;
			return true;
		case EUILink.UISociety_martialarts :
			if(iCheckOpen)
				return UIs.GetUI<UISociety>() != null && UIs.Visible<UISociety>() ? true : false;
			
			Singleton<Society>.Inst.SendGetGuildInfo(EGuildChildUIType.Build,iUI);
			Singleton<Mission>.Inst.M_INUIName = iUI;
			return true;
		case EUILink.UISociety_store :
			if(iCheckOpen)
				return UIs.GetUI<UISociety>() != null && UIs.Visible<UISociety>() ? true : false;
			
			Singleton<Society>.Inst.SendGetGuildInfo(EGuildChildUIType.Store,iUI);
			Singleton<Mission>.Inst.M_INUIName = iUI;
			return true;				
		case EUILink.UISociety_war :
			if(iCheckOpen)
				return UIs.GetUI<UISociety>() != null && UIs.Visible<UISociety>() ? true : false;
			
			Singleton<Society>.Inst.SendGetGuildInfo(EGuildChildUIType.War,iUI);
			Singleton<Mission>.Inst.M_INUIName = iUI;
			return true;
		case EUILink.UIActivity :			
			if (iCheckOpen)
				return UIs.GetUI<UIMain>() != null && UIs.Visible<UIMain>() ? true : false;

			// After opening UIMain, the instance is read straight away. If its main NPC object is
			// inactive, the MallNpc scene NPC's click handler is invoked directly.
			UIs.OpenUI<UIMain>();
			if(UIs.GetUI<UIMain>().m_Main_NPC.gameObject.activeSelf == false)
			{
				UIMain.m_SecneNpcList[EInterFaceKind.MallNpc].m_ModelController.m_RoleController.OnClickOpenUI();
			}
			return true;		
		case EUILink.UIActivity_normal :
			if(iCheckOpen)
				return UIs.GetUI<UIActivity>() != null && UIs.Visible<UIActivity>() ? true : false;

			UIs.OpenUI<UIActivity>(EActivityTag.Normal);
			return true;		
		case EUILink.UIActivity_competition :
			if(iCheckOpen)
				return UIs.GetUI<UIActivity>() != null && UIs.Visible<UIActivity>() ? true : false;
			
			UIs.OpenUI<UIActivity>(EActivityTag.PVP);
			return true;					
		case EUILink.UIActivity_ui:
			if(iCheckOpen)
				return UIs.GetUI<UIActivity>() != null && UIs.Visible<UIActivity>() ? true : false;
			
			UIs.OpenUI<UIActivity>(EActivityTag.Interface);
			return true;					
		case EUILink.UIMission :					
			if(iCheckOpen)
				return UIs.GetUI<UIMission>() != null && UIs.Visible<UIMission>() ? true : false;
			
			UIs.OpenUI<UIMission>();
			return true;
		case EUILink.UILeaderboard :
			if(iCheckOpen)
				return UIs.GetUI<UILeaderboard>() != null && UIs.Visible<UILeaderboard>() ? true : false;
			
			UIs.OpenUI<UILeaderboard>();
			return true;
		case EUILink.UIIndiana :
			if(iCheckOpen)
				return UIs.GetUI<UIIndiana>() != null && UIs.Visible<UIIndiana>() ? true : false;
			
			UIs.OpenUI<UIIndiana>();
			return true;
		case EUILink.UIChat :
			if(iCheckOpen)
				return UIs.GetUI<UIChat>() != null && UIs.Visible<UIChat>() ? true : false;
			
			// Calls a method on the existing UIChat instance instead of OpenUI, so this kind
			// relies on GetUI returning a non-null chat window.
			UIs.GetUI<UIChat>().UILinkOpenWord(EUILink.UIChat);
			return true;				
		case EUILink.UILetter :
			if(iCheckOpen)
				return UIs.GetUI<UILetter>() != null && UIs.Visible<UILetter>() ? true : false;

			// Mail is fetched with a request, not opened here.
			Singleton<Letter>.Inst.SendGetMail(true);						
			return true;
		case EUILink.UIFriends :
			if(iCheckOpen)
				return UIs.GetUI<UIFriends>() != null && UIs.Visible<UIFriends>() ? true : false;

			UIs.OpenUI<UIFriends>();
			return true;		
		case EUILink.MartialartsCheats :
			if(iCheckOpen)
				return UIs.GetUI<UIMysteryScroll>() != null && UIs.Visible<UIMysteryScroll>() ? true : false;

			UIs.OpenUI<UIMysteryScroll>();
			return true;			
		case EUILink.Achievement:
			if(iCheckOpen)
				return UIs.GetUI<UIFeats>() != null && UIs.Visible<UIFeats>() ? true : false;
			
			// The static flag is set before the window opens, so it is already in place when
			// UIFeats starts.
			UIFeats.FirstOne = true;
			UIs.OpenUI<UIFeats>();
			return true;
		case EUILink.UIGashapon:
			if(iCheckOpen)
				return UIs.GetUI<UIGashapon>() != null && UIs.Visible<UIGashapon>() ? true : false;
			
			UIs.OpenUI<UIGashapon>();
			return true;
		case EUILink.UIPuzzle:
			if(iCheckOpen)
				return UIs.GetUI<UIPuzzle>() != null && UIs.Visible<UIPuzzle>() ? true : false;
			
			// The joystick is closed before the puzzle window opens; every puzzle branch below
			// does the same.
			UIs.CloseUI<UIJoystick>();
            UIs.OpenUI<UIPuzzle>(EPuzzleLevel.Normal);
			return true;		
		case EUILink.UIStageInfo:
			if(iCheckOpen)
				return UIs.GetUI<UIWorldStageHUD>() != null && UIs.Visible<UIWorldStageHUD>() ? true : false;
			
            // Builds map data that targets a stage, using the role's current stage ID as the
            // camera target.
            WorldStageData _StageData = new WorldStageData();
            _StageData.CameraTargetType = EWorldMapObjType.Stage;
            _StageData.TargetStageID = Singleton<Role>.Inst.m_CurStageID;
            UIs.OpenUI<UIWorldStageHUD>(_StageData);
            return true;

		case EUILink.UIMall:
			if(iCheckOpen)
				return UIs.GetUI<UIMall>() != null && UIs.Visible<UIMall>() ? true : false;
			
			UIs.OpenUI<UIMall>();			
			return true;
		case EUILink.WorldMap:
			// WorldMap, Auction, GOMost and Memoirs always report not open, and opening them does
			// nothing but return true.
			if(iCheckOpen)
				return false;
						
			return true;
		case EUILink.arena:
			if(iCheckOpen)
				return UIs.GetUI<UIArena_Hall>() != null && UIs.Visible<UIArena_Hall>() ? true : false;
	
			UIs.OpenUI<UIArena_Hall>();
			return true;
		case EUILink.arenastore:
			if(iCheckOpen)
				return UIs.GetUI<UIMall>() != null && UIs.Visible<UIMall>() ? true : false;

			// Opens the arena hall, passing the link kind so the hall can tell this request apart
			// from a plain arena link.
			UIs.OpenUI<UIArena_Hall>(EUILink.arenastore);
			return true;
		case EUILink.Auction:
			if(iCheckOpen)
				return false;
			
			return true;
		case EUILink.UIWelfare:
			if(iCheckOpen)
				return UIs.GetUI<UIWelfare>() != null && UIs.Visible<UIWelfare>() ? true : false;
			
			UIs.OpenUI<UIWelfare>();			
			return true;		
		case EUILink.UIBuy_interface_silver:
		case EUILink.UIBuy_interface_spirit:
		case EUILink.UIBuy_interface_flag:
			if(iCheckOpen)
				return UIs.GetUI<UIBuy_interface>() != null && UIs.Visible<UIBuy_interface>() ? true : false;
	
			// A visible buy window is closed first, then reopened with the mode matching the kind:
			// silver gives BuySilver, spirit gives BuyEnergy, flag gives BuyPhysical.
			if(UIs.Visible<UIBuy_interface>())
				UIs.CloseUI<UIBuy_interface>();
				
			switch((EUILink)ikind)
			{					
			case EUILink.UIBuy_interface_silver : 
				UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver); 
				break;
			case EUILink.UIBuy_interface_spirit : 
				UIs.OpenUI<UIBuy_interface>(EUISell.BuyEnergy); 
				break;
			case EUILink.UIBuy_interface_flag : 
				UIs.OpenUI<UIBuy_interface>(EUISell.BuyPhysical); 
				break;
			}			
			return true;
		case EUILink.GOMost :
			if(iCheckOpen)
				return false;
			
			return true;
		case EUILink.UIActivity_Pinjiu :
			if (iCheckOpen) 
				return UIs.GetUI<UIActivity_Pinjiu>() != null && UIs.Visible<UIActivity_Pinjiu>() ? true : false;
			
			// Three gates run in order, each showing a message and returning true without sending:
			// role level below entry 3's requireLv, energy below its parameters[1], and a full
			// bag. Only when all three pass is the DrunkardWine activity command sent.
			if(Singleton<Role>.Inst.roleData.level < Singleton<Data>.Inst.m_DactivityData[3].requireLv)
			{
				UIs.AddCenterMessage(Text.Get(2210U));
				return true;
			}
			
			
			ushort _energyTime = Singleton<Role>.Inst.roleData.energy;
			ActivityData _DWineData = Singleton<Data>.Inst.m_DactivityData[3];
			if(_energyTime < _DWineData.ActivityNeed.parameters[1])
			{
				UIs.AddCenterMessage(Text.Get(307));
				return true;
			}
			if(Singleton<Bag>.Inst.IsBagFull())
			{
				Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByBag);
				return true;
			}
			ClientSocket.Send((byte)CommandID.ACTIVITY, 
			(byte)ActivityCommand.DrunkardWine ,false, true);
			
			return true;
		case EUILink.Memoirs :
			if(iCheckOpen)
				return false;
			
			return true;
		case EUILink.UIPuzzle_LevelSwitch1 :
			if(iCheckOpen)
				return UIs.GetUI<UIPuzzle>() != null && UIs.Visible<UIPuzzle>() ? true : false;
			
			// PuzzleCheck(0), (1) and (2) map to Normal, Hard and Hero. On failure PuzzleCheck has
			// already shown the reason, and the branch still returns true.
			if(PuzzleCheck(0))
            {
				UIs.CloseUI<UIJoystick>();
                UIs.OpenUI<UIPuzzle>(EPuzzleLevel.Normal);
            }
			return true;
		case EUILink.UIPuzzle_LevelSwitch2 :
			if(iCheckOpen)
				return UIs.GetUI<UIPuzzle>() != null && UIs.Visible<UIPuzzle>() ? true : false;
			
			if(PuzzleCheck(1))
            {
				UIs.CloseUI<UIJoystick>();
                UIs.OpenUI<UIPuzzle>(EPuzzleLevel.Hard);
            }
			return true;
		case EUILink.UIPuzzle_LevelSwitch3 :
			if(iCheckOpen)
				return UIs.GetUI<UIPuzzle>() != null && UIs.Visible<UIPuzzle>() ? true : false;
			
			if(PuzzleCheck(2))
            {
				UIs.CloseUI<UIJoystick>();
                UIs.OpenUI<UIPuzzle>(EPuzzleLevel.Hero);
            }
			return true;
		case EUILink.UIGashapon_VipBox :
			if(iCheckOpen)
				return UIs.GetUI<UIGashapon>() != null && UIs.Visible<UIGashapon>() ? true : false;
			
			// The three gashapon kinds open the same window, each preselecting a different box
			// kind.
			UIs.OpenUI<UIGashapon>(EGashaponKind.VipBox);
			return true;		
		case EUILink.UIGashapon_HeroBox :
			if(iCheckOpen)
				return UIs.GetUI<UIGashapon>() != null && UIs.Visible<UIGashapon>() ? true : false;
			
			UIs.OpenUI<UIGashapon>(EGashaponKind.HeroBox);
			return true;
		case EUILink.UIGashapon_TaelBox :
			if(iCheckOpen)
				return UIs.GetUI<UIGashapon>() != null && UIs.Visible<UIGashapon>() ? true : false;
			
			UIs.OpenUI<UIGashapon>(EGashaponKind.TaelBox);
			return true;
		case EUILink.UIRoleMoreInfo_Upgrade :
			if(iCheckOpen)
				return UIs.GetUI<UIMyRoles>() != null && UIs.Visible<UIMyRoles>() ? true : false;
			
			// Upgrade, Skill and Alchemy follow the armor pattern: open the role list, then wait
			// for it to open a UIRoleMoreInfo page for the first team hero.
			UIs.OpenUI<UIMyRoles>(EMyRolesState.MyRoles);
			Start_Coroutine<UIMyRoles>(UIRoleMoreInfo_Upgrade());
			return true;
		case EUILink.UIRoleMoreInfo_Skill :
			if(iCheckOpen)
				return UIs.GetUI<UIMyRoles>() != null && UIs.Visible<UIMyRoles>() ? true : false;
			
			UIs.OpenUI<UIMyRoles>(EMyRolesState.MyRoles);
			Start_Coroutine<UIMyRoles>(UIRoleMoreInfo_Skill());
			return true;
		case EUILink.UIRoleMoreInfo_Alchemy :
			if(iCheckOpen)
				return UIs.GetUI<UIMyRoles>() != null && UIs.Visible<UIMyRoles>() ? true : false;
			
			UIs.OpenUI<UIMyRoles>(EMyRolesState.MyRoles);
			Start_Coroutine<UIMyRoles>(UIRoleMoreInfo_Alchemy());
			return true;
		case EUILink.Gem :
			if(iCheckOpen)
				return UIs.GetUI<UIMyRoles>() != null && UIs.Visible<UIMyRoles>() ? true : false;
			
			// Gem and wash open the role window straight into a named state, with no follow-up
			// coroutine.
			UIs.OpenUI<UIMyRoles>(EMyRolesState.Gem);
			return true;
		case EUILink.wash :
			if(iCheckOpen)
				return UIs.GetUI<UIMyRoles>() != null && UIs.Visible<UIMyRoles>() ? true : false;
			
			UIs.OpenUI<UIMyRoles>(EMyRolesState.Blacksmith);
			return true;
		case EUILink.Permanent :
			if(iCheckOpen)
				return UIs.GetUI<UIPermanentRed>() != null && UIs.Visible<UIPermanentRed>() ? true : false;
			
			UIs.OpenUI<UIPermanentRed>();
			return true;
		case EUILink.World :
			if(iCheckOpen)
				return UIs.GetUI<UITenshaDan>() != null && UIs.Visible<UITenshaDan>() ? true : false;
			UIs.OpenUI<UITenshaDan>();
			return true;		
		case EUILink.Stage :
			if(iCheckOpen)
				return UIs.GetUI<UIStageAward>() != null && UIs.Visible<UIStageAward>() ? true : false;
			
			// Stage supports only the visibility check; opening it does nothing.
			return true;
		case EUILink.Enchanting :
			if(iCheckOpen)
				return UIs.GetUI<UIEnchanting>() != null && UIs.Visible<UIEnchanting>() ? true : false;
			
			UIs.OpenUI<UIEnchanting>();
			return true;
		case EUILink.Escort :
			if(iCheckOpen)
				return UIs.GetUI<UITransport>() != null && UIs.Visible<UITransport>() ? true : false;
			
			UIs.OpenUI<UITransport>();
			return true;
		default :
			if(iCheckOpen)
				return false;

			return false;
		}
	}	
	#endregion

	#region ChildUI -> Open Directly
	
	/// <summary>
	/// T is the window type to wait for. Only one follow-up can be pending at a time across all
	/// types: a second request while m_Start is set is logged and discarded.
	/// </summary>
	private void Start_Coroutine<T>(System.Collections.IEnumerator iIEnumerator)
	{
		if(m_Start)
		{	//- Prevent from frequently clicking
			D.Log("Click frequently");
			return;
		}
		m_Start = true;
		m_CenterReadyTime = 0f;
		
		CoroutineMgr.StartCoroutineEx(Implement<T>(iIEnumerator));
	}

	/// <summary>
	/// Each pass checks the flag and the timeout, waits 0.1 s, then adds one frame's Time.deltaTime
	/// to the timer. If the window exists, it clears the flag and runs the follow-up until it
	/// finishes. If not, it starts a fresh pass instead of looping. At 60 fps each pass adds about
	/// 0.0167, so exceeding 3 takes about 180 passes.
	/// </summary>
	private IEnumerator Implement<T>(System.Collections.IEnumerator iIEnumerator)
	{		
		// Ends this chain if the pending flag has already been cleared.
		if(!m_Start)
			yield break;
		if(m_CenterReadyTime >3f)
		{
			D.Log("Link childUI failure : Out times");
			m_Start = false;
			yield break;
		}
		
		yield return new WaitForSeconds(0.1f);
		m_CenterReadyTime += Time.deltaTime;
		if(UIs.GetUI<T>() != null)
		{
			m_Start = false;

			yield return CoroutineMgr.StartCoroutineEx(iIEnumerator);
		}
		else
		{
			CoroutineMgr.StartCoroutineEx(Implement<T>(iIEnumerator));
		}
	}

	#region UIWelfare
	
	private IEnumerator UIWelfare_Surprise_flag()
	{			
		// Calls MainPage_OnClick with a new GameObject named Btn_8, the kind of object a button
		// click handler receives.
		GameObject _Obj = new GameObject();
		_Obj.name = "Btn_8";
		UIs.GetUI<UIWelfare_Surprise>().MainPage_OnClick(_Obj);
		yield return 0;		
	}
	#endregion
	#region UISociety
	IEnumerator UISociety_activity(){
		// Each society coroutine presses its tab only while the main tab menu is active; otherwise
		// it only logs.
		if(UIs.GetUI<UISociety>().m_MainTabMenu.activeSelf)
		{
			UIs.GetUI<UISociety>().OnClick_Party();
		}
		
		yield return message();
	}
	IEnumerator UISociety_martialarts(){
		
		if(UIs.GetUI<UISociety>().m_MainTabMenu.activeSelf)
		{
			UIs.GetUI<UISociety>().OnClick_Build();
		}
		yield return message();				
	}
	IEnumerator UISociety_store(){
		if(UIs.GetUI<UISociety>().m_MainTabMenu.activeSelf)
		{
			UIs.GetUI<UISociety>().OnClick_Store();
		}
		yield return message();
	}
	IEnumerator UISociety_war(){
		if(UIs.GetUI<UISociety>().m_MainTabMenu.activeSelf)
		{
			UIs.GetUI<UISociety>().OnClick_War();
		}
			yield return message();
	}
	
	#endregion
	
	#region 轉生妖塔
	IEnumerator UIPuzzle_LevelSwitch(EUILink iEUILink)
	{

		// Builds a temporary object with a UIButton named __1, __2 or __3 according to the switch
		// kind, and ends without acting for any other kind. The button is set as UIButton.current
		// before OnClick_LevelSwitch is called, and the object is destroyed afterwards.
		GameObject _Obj = new GameObject();
		_Obj.AddComponent<UIButton>();
		if(iEUILink == EUILink.UIPuzzle_LevelSwitch1)
			_Obj.GetComponent<UIButton>().name = "__1";
		else if(iEUILink == EUILink.UIPuzzle_LevelSwitch2)
			_Obj.GetComponent<UIButton>().name = "__2";
		else if(iEUILink == EUILink.UIPuzzle_LevelSwitch3)
			_Obj.GetComponent<UIButton>().name = "__3";
		else 
			yield break;
		
		UIButton.current = _Obj.GetComponent<UIButton>();
		UIs.GetUI<UIPuzzle>().OnClick_LevelSwitch();
		GameObject.Destroy(_Obj);
		yield return message();
	}
	#endregion
	
	
	#region UIRoleMoreInfo
	
	IEnumerator UIRoleMoreInfo_armor()
	{			
		// The hero ID comes from the first slot of the first saved team, so this requires teamInfo
		// and HeroIDAy to be non-empty. The fifth argument of each of these calls is true, while
		// recruit passes false first.
		UIs.OpenUI<UIRoleMoreInfo>(false,ERoleMoreInfo.UIEquipmentInfo,(int)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0],0,true);
		yield return message();
	}
	
	IEnumerator UIRoleMoreInfo_Upgrade()
	{			
		UIs.OpenUI<UIRoleMoreInfo>(false,ERoleMoreInfo.UIUpgradeInfo,(int)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0],0,true);
		yield return message();
	}
	IEnumerator UIRoleMoreInfo_Skill()
	{			
		UIs.OpenUI<UIRoleMoreInfo>(false,ERoleMoreInfo.UISkillInfo,(int)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0],0,true);
		yield return message();
	}
	IEnumerator UIRoleMoreInfo_Alchemy()
	{			
		UIs.OpenUI<UIRoleMoreInfo>(false,ERoleMoreInfo.UIAlchemyInfo,(int)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0],0,true);
		yield return message();
	}
	#endregion
	
	
	#endregion
	
	/// <summary>
	/// Logs completion and returns 0. The coroutines yield that value, which in Unity waits one
	/// frame before the coroutine ends.
	/// </summary>
	private byte message()
	{
		D.Log("Open finished");
		return 0;
	}
	
	/// <summary>
	/// iLevel 0..2 indexes Consts.PUZZLE_STAGE_CHECK_LV and the level tables. The first gate
	/// compares role level with the stage's m_LevelOfEnter. The second applies only when the
	/// highest Normal or Hard stage ID equals 1 and iLevel &gt;= 1. For example, iLevel 2 with
	/// highest Normal ID 1 and flag 603 unset shows Text_Check_Normal[2] and returns false, while
	/// iLevel 0 can fail only the level gate.
	/// </summary>
	private bool PuzzleCheck(byte iLevel)
	{
		// Called before m_HighestStageID is read below.
		Singleton<Role>.Inst.GetHighestStage();
		byte _Level = iLevel;
		StageData _DataTemp_;
		Singleton<Data>.Inst.stageData.TryGetValue(Consts.PUZZLE_STAGE_CHECK_LV[_Level], out _DataTemp_);
		if(Singleton<Role>.Inst.roleData.level < _DataTemp_.m_LevelOfEnter)
		{
			UIs.AddCenterMessage(Text.Get(TEXT_IDAY_NEED_LV[_Level]));
			return false;
		}
		
		if(Singleton<Role>.Inst.m_HighestStageID[(int)EStageDifficulty.Normal] == 1 || 
				Singleton<Role>.Inst.m_HighestStageID[(int)EStageDifficulty.Hard] == 1)
		{
			if(_Level >= 1 && (!Singleton<Role>.Inst.GetRDBFlag(SwitchLevelSigns[_Level])))
			{
				UIs.AddCenterMessage(Text.Get(Text_Check_Normal[_Level]));
				return false;
			}
		}
		return true;
	}
}
