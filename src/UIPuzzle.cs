#if DEBUG_LEVEL_VERBOSE
	#define DEBUG_LEVEL_TRACE
#elif DEBUG_LEVEL_TRACE
	#define DEBUG_LEVEL_DEBUG
#elif DEBUG_LEVEL_DEBUG
	#define DEBUG_LEVEL_LOG
#elif DEBUG_LEVEL_LOG
	#define DEBUG_LEVEL_INFO
#elif DEBUG_LEVEL_INFO
	#define DEBUG_LEVEL_WARN
#elif DEBUG_LEVEL_WARN
	#define DEBUG_LEVEL_ERROR
#endif
using UnityEngine;
using System.Collections.Generic;


public class UIPuzzle : UIController {

	[SerializeField]	private UIButton[] m_Btn_Level = new UIButton[3];
	[SerializeField]	private UISprite[] m_SpriteLevelAy = new UISprite[3];

	[SerializeField]	private UILabel m_Label_StageName;
	[SerializeField]	private UITexture m_TexctureBG;
	[SerializeField]	private UIPanel m_ScrollPanel;
	[SerializeField]	private GameObject m_AnchorObj;
	[SerializeField]	private GameObject m_PuzzleTmpObj;

	[SerializeField]	private UIButton m_Btn_PreStage;		//上一關button
	[SerializeField]	private UIButton m_Btn_NextStage;		//下一關button


	[SerializeField]	private GameObject m_CurPuzzleEffect;
	[SerializeField]	private GameObject m_CurPuzzleArrow;

	[SerializeField]	private UILabel m_Label_Chapters;

	[SerializeField]	private UILabel m_Label_AllStar;

	private	const byte MaxPuzzleCount = 24;

	private EPuzzleLevel PuzzleLevel;
	public	EPuzzleLevel m_PuzzleLevel {
		get{	return PuzzleLevel;		}
		set{
			PuzzleLevel = value;
			m_TexctureBG.color = Consts.PUZZLE_LEVEL_BGCOLOR[(int)PuzzleLevel];
			SetLevel();
			SetLevelBtn();
			SetStar();
			SetPreNextBtn();
			SetEffect();
		}
	}

	private List<MPuzzleData> m_PuzzleDataList = new List<MPuzzleData>();

	private int m_StarPresentCount; 		//收到幾顆星
	private TownPuzzleRewardData m_RewardData;


	public	UISprite m_SpriteStarHint;		//通關拿星數提示
	public	UILabel m_Label_StarPresentCount;

	public	UISprite[] m_SpritePresentAy;
	private	const string SName_PresentNotOpen = "ICON_029";
	private	const string SName_PresentOpen = "ICON_028";
	private	const int m_StartPresentLength = 315;

	[SerializeField]	private GameObject m_BoxObjs;
	[SerializeField]	private GameObject m_BoxEffect;


	[SerializeField]	private GameObject m_ChangeStageObj;
	[SerializeField]	private GameObject m_Effect_Ink;
	[SerializeField]	private TweenAlpha m_TweenA;
	[SerializeField]	private UILabel m_Label_ChangeTitle;
	[SerializeField]	private UILabel m_Label_ChangeStage;

	private bool m_IsFirst;
	private byte m_EffectIndex;

	private bool m_IsHoldData = true;


	private object[] m_ParamList;
	private bool m_CallByPrevius;


	[SerializeField]	private GameObject m_WorldMapRedDot;
	[SerializeField]	private GameObject m_WorldMapParticle;


	private	bool m_HasRandomEvent;
	private	WorldRandomEventData m_OpenEventData;
	private WorldStageData _EnterWorldMapData;


	protected override void OnLoadComplete(){

		m_BoxObjs.SetActive(true);

		GameObject tObj = null;
		for(int tIndex = 0;tIndex < MaxPuzzleCount;tIndex++){
			tObj = Instantiate(m_PuzzleTmpObj) as GameObject;
			m_AnchorObj.AddChild(tObj);
			m_PuzzleDataList.Add(tObj.GetComponent<MPuzzleData>());
			tObj.name =  (tIndex + 1).ToString();
			tObj.LocalPostion(Vector3.one);
			tObj.SetActive(false);
		}
		m_PuzzleTmpObj.SetActive(false);

		m_Btn_PreStage.InitColdDown(0);
		m_Btn_NextStage.InitColdDown(0);
		for(byte tIndex = 0;tIndex < 3;tIndex++){
			m_Btn_Level[tIndex].InitColdDown(0);
		}

		m_IsCheckAni = false;
	}


	protected	override	void	OnOpenUI(bool callByPrevius, params object[] paramList){

		m_CallByPrevius = callByPrevius;
		m_ParamList = paramList;

		Role.Inst.GetPuzzleStarCount();
		Role.Inst.GetHighestStage();

		if(!RMSGlobal.m_IsDownLoadAll){

			int tDifferenceVal = Role.Inst.m_HighestStageID[0] - Setting.Inst.SaveStageID;
			if(tDifferenceVal > 1){
				EBundlePackage[] tDLAy = RMSGlobal.GetDLPackage();
				if(tDLAy.Length >= 1){
					RMSGlobal.DLPackage(Init, EUILink.UIPuzzle, tDLAy);
					return;
				}
			}

		}

		UIs.GetUI<UIMain>().HideScenes();
		Init();

	}


	private	void	Init(){

		if((UIs.GetUI<UIFunctionColumns>() != null) && UIs.Visible<UIFunctionColumns>()){
			UIs.GetUI<UIFunctionColumns>().UpdateBtn(Consts.Puzzle_Horizontal,Consts.Puzzle_Vertical,new Vector3(90,0,0));
		}
		else{
			UIs.OpenUI<UIFunctionColumns>(Consts.Puzzle_Horizontal,Consts.Puzzle_Vertical,new Vector3(90,0,0));
		}

		RenderSettingsController.SetRender(ERenderKind.UI3D);
		//UILight
		UIs.current.m_UILightController.SetUILight(transform, 0.5f, 0.0f, 200.0f, 0.3f, Consts.UILightColor_Yellow);




		m_Label_AllStar.text = string.Format("x{0}", Role.Inst.m_AllStarCount);

		//IF是從ResultWin過來的，把玩家期望跳轉到的關卡ID存在 index = 0的參數內
		//IF index = 0的參數值=99，玩家期望跳轉到的關卡ID預設為玩家目前的關卡。
		//判斷玩家期望跳轉到的關卡ID是否在可挑戰的範圍內，否則強制為玩家目前可挑戰的最後一關內。
		//索引「玩家期望跳轉到的關卡ID」，找到該關卡ID內所記錄的難度類型。
		//Init關卡資料進列表中。
		ushort tStageID = 0;
		EPuzzleLevel tLevel = EPuzzleLevel.Max;
		bool tIsBack = false;
		if(m_ParamList.Length >= 1 && m_ParamList[0] is bool){
			tIsBack = (bool)m_ParamList[0];
			tLevel = (tIsBack) ? EPuzzleLevel.Normal : m_PuzzleLevel;
			tStageID = (tIsBack) ? Role.Inst.m_HighestStageID[(byte)EPuzzleLevel.Normal] : Role.Inst.m_CurStageID;
			CheckStageIDProgress(ref tStageID,tLevel);
			m_ParamList[0] = false;
		}
		else if(m_ParamList.Length >= 1 && m_ParamList[0] is ushort){
			tStageID = (ushort)m_ParamList[0];
			if(tStageID == 99){
				tStageID = Role.Inst.m_CurStageID;
			}
			else{
				m_ParamList[0] = (ushort)99;
			}
			CheckStageIDProgress(ref tStageID,m_PuzzleLevel);
			tLevel = Query_PuzzleDiffucult(tStageID);
		}
		else if(m_ParamList.Length >= 1 && m_ParamList[0] is EPuzzleLevel){
			tLevel = (EPuzzleLevel)(byte)m_ParamList[0];
			tStageID = Role.Inst.m_HighestStageID[(byte)tLevel];
		}

		if(tLevel == EPuzzleLevel.Normal){
			//是否快要到下一個Town立即進行跳轉
			int tDifferenceVal =  Role.Inst.m_HighestStageID[0] - Setting.Inst.SaveStageID;
			if(tDifferenceVal == 1){
				tStageID = Setting.Inst.SaveStageID;
			}
		}


		if(!Singleton<RookieGuideMgr>.Inst.IsCompleteLesson(15)){
			//條件不足的時候退回強制的第一關
			Role.Inst.m_CurPuzzleID = 102;
			Role.Inst.m_IsDialogueSign = false;//引導還沒結束有沒有對話
		}

		//非第一次進來不會重新InitData
		//處理需要在戰鬥結束後停留在對應puzzle的第一次進來 進行切場 再initdata
		if(Role.Inst.m_CurPuzzleID == 102){
			if(!Role.Inst.m_IsDialogueSign && Role.Inst.GetRDBFlag(Data.Inst.stageData[Role.Inst.m_CurPuzzleID].m_StageSign)){
				m_IsFirst = true;

				Extension.FindChild(gameObject,("Contents")).SetActive(false);
				Extension.FindChild(gameObject,("BackplaneObject2")).SetActive(false);

				ChangeStage();
			}

			InitPuzzlesData(tStageID,tLevel);
		}
		else{
			m_IsFirst = false;

			InitPuzzlesData(tStageID,tLevel);
			CheckDialog();
		}

		if(tIsBack){
			ResetScrollView();
		}

		//UIController的 OnOpenUI
		base.OnOpenUI(m_CallByPrevius, m_ParamList);

		CheckRedDot();


		UpdateWorldMap();
	}


	public	void	CheckDialog(){

		StageData tStage;
		if(Role.Inst.m_CurPuzzleID > 0 && Data.Inst.stageData.TryGetValue(Role.Inst.m_CurPuzzleID,out tStage)){
			//對話框
			if(!Role.Inst.m_IsDialogueSign && Role.Inst.GetRDBFlag(tStage.m_StageSign)){
				if(tStage.m_DialogueID > 0){
					UIs.OpenUI<UIDialog>(tStage.m_DialogueID,0u,new UIDialog.UIDialogCallback(RookieGuideTigger),false);
				}
				else{
					if(!m_IsFirst){
						RookieGuideTigger();
					}
				}
				Role.Inst.m_IsDialogueSign = true;
			}
			else{
				RookieGuideTigger();
			}
		}
		else{
			RookieGuideTigger();
		}

	}
	
	private	void	RookieGuideTigger(){

		//14等
		//以防進來功能解鎖大約收展開，強制關閉puzzle。
		if(Role.Inst.roleData.level >= 14 && !Singleton<RookieGuideMgr>.Inst.IsCompleteLesson(104)){
			OnClick_Close();
			return;
		}

		Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Puzzle_03_UIIllustration_2);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_UIIllustration_2, 0);

		Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.LearnMystery_08_UIIlustration_3);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_UIIllustration_3, 0);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_UIIllustration_4, 0);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_UIIllustration_5, 0);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_OpenTiredUI, 0);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_UIIllustration_6, 0);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_UIIllustration_7, 0);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_UIIllustration_8, 0);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_UIIllustration_9, 0);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_UIIllustration_10, 0);
		Singleton<RookieGuideMgr>.Inst.CheckTriggerLesson(ERookieID.puzzle_UIIllustration_11, 0);

		Singleton<RookieGuideMgr>.Inst.IntoNextStageLesson();

		Singleton<RookieGuideMgr>.Inst.SearchTriggerLesson(EUILink.UIPuzzle);
	}

	private	void	DialogCallback(){

	}

	private	bool	CheckChangeStage(EPuzzleLevel iLevel){

		if(iLevel == EPuzzleLevel.Normal && Setting.Inst.SaveStageID == (ushort)(Role.Inst.m_HighestStageID[(byte)EPuzzleLevel.Normal] - 1)){
			return	true;
		}

		return	false;
	}

	//初始記錄用
	private ushort[] m_EndPuzzleID = new ushort[3];


	private	void	InitPuzzlesData(ushort iStageID, EPuzzleLevel iLevel = EPuzzleLevel.Normal){

		Role.Inst.m_CurStageID = iStageID;
		WorldData tWorldObj = Data.Inst.WorldDataDic[iStageID];

		m_Label_StageName.text = Text.Get(tWorldObj.AreaName);
		TextureManager.Load(tWorldObj.StageBGName,m_TexctureBG);
		m_Label_Chapters.text = Text.Get(tWorldObj.ChaptersStr);


		//把一個章節內的關卡進行Init
		Role.Inst.m_CurPuzzleCount = 0;
		ushort tID = (ushort)((iStageID * 1000) + 1);
		for(ushort tIndex = 0;tIndex < MaxPuzzleCount;tIndex++){
			if(tIndex < tWorldObj.StageCount){
				tID += 10;
				Role.Inst.m_CurPuzzleCount++;
				m_EndPuzzleID[0] = tID;
			}
			else{
				tID = 0;
			}
			m_PuzzleDataList[tIndex].InitData(tID,iLevel);
		}

		m_EndPuzzleID[1] = (ushort)(m_EndPuzzleID[0] + 1);
		m_EndPuzzleID[2] = (ushort)(m_EndPuzzleID[0] + 1);

		m_PuzzleLevel = iLevel;

	}



	protected	override	bool	OnCloseUI(params object[] paramList){

		Role.Inst.m_CurPuzzleLevel = m_PuzzleLevel;



		DestoryModel();
		CancelInvoke(InvokeNameStr_RedDotTick);


		//經詢問設計者決定退出時icon開啟方式的規定與進入時相反
		UIs.GetUI<UIMain>().HideScenes(true);

		//離開關卡就關閉四按鍵
		UIs.CloseUI<UIFunctionColumns>();



		return	base.OnCloseUI(paramList);

	}


	private	void	ResetScrollView(){
		int tClipOffsetX = 182;
		byte tIndex = m_EffectIndex;
		if(tIndex >= Role.Inst.m_CurPuzzleCount){
			tIndex = 0;
		}
		StageData tStageData = Data.Inst.stageData[m_PuzzleDataList[tIndex].m_ID];
		if(tStageData.m_PosX > 1024){
			tClipOffsetX = tStageData.m_PosX - 1024 + tClipOffsetX;
		}
		m_ScrollPanel.clipOffset = new Vector3(tClipOffsetX,0,0);
		m_ScrollPanel.LocalPostion(new Vector3(-tClipOffsetX,0,0));
		SpringPanel tSp = m_ScrollPanel.GetComponent<SpringPanel>();
		if(tSp != null){
			tSp.enabled = false;
		}
	}


	private	void	SetStar(){
		m_StarPresentCount = 0;
		for(int tIndex = 0;tIndex < m_PuzzleDataList.Count;tIndex++){
			m_PuzzleDataList[tIndex].GetStarCount(ref m_StarPresentCount);
		}
		D.Log("此章節星數: " + m_StarPresentCount);
		m_RewardData = Data.Inst.townPuzzleRewardData[(int)Role.Inst.m_CurStageID];

		
		//以第三颗星礼物的条件为进度
		byte tup = (byte)RewardIndex.R3;
		m_Label_StarPresentCount.text = m_StarPresentCount + "/" +m_RewardData.reward[tup].condition;

		float tPer = (float)m_StarPresentCount / (float)m_RewardData.reward[tup].condition;
		m_SpriteStarHint.width = (int)(tPer * m_StartPresentLength);
		RefreshPresent();
	}



	public void RefreshPresent()
	{
		bool tHasOpenFlag = false;
		bool tFlag = false;
		for(int tIndex = 0;tIndex < m_RewardData.reward.Length;tIndex++){
			GameObject tTempObj = m_SpritePresentAy[tIndex].FindChild("PARTICLE_05033").gameObject;
			tFlag = Function.GetFlag(Role.Inst.towns[(byte)Role.Inst.m_CurStageID], tIndex+1);
			if(!tFlag && m_StarPresentCount >= m_RewardData.reward[tIndex].condition){
				tHasOpenFlag = true;	//有開寶藏可以挑
				tTempObj.SetActive(true);
			}
			else{
				tTempObj.SetActive(false);
			}
			//宝箱图片
			m_SpritePresentAy[tIndex].spriteName = (tFlag) ? SName_PresentOpen : SName_PresentNotOpen;
			//起始条件
			m_SpritePresentAy[tIndex].FindChild("Label").GetComponent<UILabel>().text = m_RewardData.reward[tIndex].condition.ToString();
		}
		m_BoxEffect.SetActive(tHasOpenFlag);
	}

	//-難度切換Btn切換
	private void SetLevelBtn(){

		for(int tIndex = 0;tIndex < 3;tIndex++){
			if(tIndex == (byte)m_PuzzleLevel){
				m_Btn_Level[(byte)tIndex].normalSprite = "button_024_A";
				m_Btn_Level[(byte)tIndex].disabledSprite = "button_024_A";
				Extension.GetComponent<UILabel>(m_Btn_Level[(byte)tIndex], "Label").color = Consts.Unity_Color_White;
			}
			else{
				m_Btn_Level[(byte)tIndex].normalSprite = "button_024_B";
				m_Btn_Level[(byte)tIndex].disabledSprite = "button_024_B";
				Extension.GetComponent<UILabel>(m_Btn_Level[(byte)tIndex], "Label").color = Consts.Unity_Color_Brown;
			}
		}

	}


	private void SetLevel(){
		for(int tIndex = 0;tIndex < MaxPuzzleCount;tIndex++){
			m_PuzzleDataList[tIndex].SetLevelData(PuzzleLevel);
		}
	}

	private void SetPreNextBtn(){
		m_Btn_PreStage.gameObject.SetActive(true);
		m_Btn_NextStage.gameObject.SetActive(true);


		if(Role.Inst.m_CurStageID == 1){
			m_Btn_PreStage.gameObject.SetActive(false);
		}
		else if( Role.Inst.m_CurStageID == Data.Inst.m_WorldStageCount){
			m_Btn_NextStage.gameObject.SetActive(false);
		}

		switch(m_PuzzleLevel) {
		case EPuzzleLevel.Normal:
			if(!m_PuzzleDataList[Role.Inst.m_CurPuzzleCount - 1].m_IsPuzzleFinishAy[ (int)m_PuzzleLevel ]){
				m_Btn_NextStage.gameObject.SetActive(false);
			}
			break;
		case EPuzzleLevel.Hard:
		case EPuzzleLevel.Hero:
			if(Role.Inst.m_CurStageID == Role.Inst.m_HighestStageID[ (byte)m_PuzzleLevel]){
				m_Btn_NextStage.gameObject.SetActive(false);
			}
			if(!m_PuzzleDataList[Role.Inst.m_CurPuzzleCount - 1].m_IsPuzzleFinishAy[ (int)m_PuzzleLevel - 1]){
				m_Btn_NextStage.gameObject.SetActive(false);
			}
			break;
		}

	}

	private void SetEffect(){
		m_EffectIndex = 0;
		for(int tIndex = 0;tIndex < MaxPuzzleCount;tIndex++){
			if(m_PuzzleDataList[tIndex].CheckFinish(m_PuzzleLevel)){
				m_EffectIndex ++;
			}
			else{
				break;
			}
		}

		if(m_EffectIndex < m_PuzzleDataList.Count){
			m_PuzzleDataList[m_EffectIndex].SetIcontEffect(m_CurPuzzleEffect);
			m_PuzzleDataList[m_EffectIndex].SetIcontArrow(m_CurPuzzleArrow);
		}
		else{
			m_CurPuzzleEffect.SetActive(false);
			m_CurPuzzleArrow.SetActive(false);
		}


	}


	private void DestoryModel(){
		for(int tIndex = 0;tIndex < MaxPuzzleCount;tIndex++){
			m_PuzzleDataList[tIndex].DestoryModel();
		}
	}


	public	void	OnClick_WorldMap(){

		//事件開啟優先於一般的關卡
		if(m_HasRandomEvent){
			_EnterWorldMapData.CameraTargetType = EWorldMapObjType.RandomEvent;
			_EnterWorldMapData.TargetStageID = m_OpenEventData.EventID;
			UIs.OpenUI<UIWorldRandomEventHUD>(_EnterWorldMapData);
			
		}

		if(!m_HasRandomEvent){
			_EnterWorldMapData.CameraTargetType = EWorldMapObjType.Stage;
			_EnterWorldMapData.TargetStageID = Role.Inst.m_CurStageID;
			UIs.OpenUI<UIWorldStageHUD>(_EnterWorldMapData);

		}
		m_ParamList[0] = Role.Inst.m_CurStageID;

	}

	
	public void OnClick_StarPresent(){
		m_BoxObjs.SetActive(!m_BoxObjs.activeSelf);
	}

	public void OnClick_OpenStarPresent(){

		byte tGetNum = byte.Parse(UIEventTrigger.current.name.Split('_')[1]);
		if(Function.GetFlag(Role.Inst.towns[(byte)Role.Inst.m_CurStageID],tGetNum)){
			return ;
		}

		//星星未足夠
		if(m_StarPresentCount < m_RewardData.reward[tGetNum - 1].condition){
			if(Data.Inst.luckyBagData.ContainsKey(m_RewardData.reward[tGetNum - 1].reward)){
				UIs.OpenUI<UIObtain>(Data.Inst.luckyBagData[m_RewardData.reward[tGetNum - 1].reward].rewards, UIObtain.EIntent.ViewReward, UIObtain.ELimitKind.None, UIObtain.EBonusKind.None, Text.Get(2143), Text.Get(2144));
			}
		}
		else{

			Packet tPacket = Packet.GetTemp();
			tPacket.Add((byte)Role.Inst.m_CurStageID);
			tPacket.Add(tGetNum);

			ClientSocket.Send(10, 56, tPacket, false, true);
		}
	}


	public void OnClick_Close(){
		UIs.CloseUI<UIPuzzle>();
		UIs.OpenUI<UIJoystick>();
	}

	public void OnClick_LevelSwitch(){

		UIButton.current.ColdDown();
		byte tPuzzleLevel = (byte)(byte.Parse(UIButton.current.name.Split('_')[2]) - 1);
		if(tPuzzleLevel == (byte)m_PuzzleLevel){
			return ;
		}

		StageData nextTownData;
		Data.Inst.stageData.TryGetValue(Consts.PUZZLE_STAGE_CHECK_LV[tPuzzleLevel], out nextTownData);
		if(Role.Inst.roleData.level < nextTownData.m_LevelOfEnter){
			UIs.AddCenterMessage(Text.Get(Consts.TEXT_IDAY_NEED_LV[tPuzzleLevel]));
			return ;
		}

		if(Role.Inst.m_HighestStageID[(byte)EPuzzleLevel.Hard] == 1 || Role.Inst.m_HighestStageID[(byte)EPuzzleLevel.Hero] == 1){
			if(tPuzzleLevel >= (byte)EPuzzleLevel.Hard && !Role.Inst.GetRDBFlag(SwitchLevelSigns[tPuzzleLevel])){
				//尚未開啟難度
				UIs.AddCenterMessage(Text.Get(Text_Check_Normal[tPuzzleLevel]));
				return ;
			}
		}

		ushort tStageId = Role.Inst.m_HighestStageID[tPuzzleLevel];
		if(tStageId > Setting.Inst.SaveStageID){
			tStageId = Setting.Inst.SaveStageID;
		}
		InitPuzzlesData(tStageId,(EPuzzleLevel)tPuzzleLevel);
		ResetScrollView();
		Singleton<RookieGuideMgr>.Inst.IntoNextStageLesson();
	}
	
	

	public void OnClick_ChangeStage(GameObject iBtn = null, bool iIsShow = false){
		if(iBtn == null){
			UIButton.current.ColdDown();
		}
		string tClickBtnName = (iBtn == null)? UIButton.current.name : iBtn.name;
		switch(tClickBtnName){
		case "Btn_PreStage":
			Role.Inst.m_CurStageID--;
			break;
		case "Btn_NextStage":
			//進不了下一章
			if(m_PuzzleLevel > EPuzzleLevel.Normal && !CheckNext((ushort)(Role.Inst.m_CurStageID + 1),(byte)((byte)m_PuzzleLevel - 1) )){
				if(iIsShow == false){
					UIs.AddCenterMessage(Text.Get(TEXT_IDAY_CHECKNEXT[(byte)m_PuzzleLevel - 1]));
				}
				return ;
			}
			//進不了下一章 星數不足夠
			ushort tNextTownStarLimit = Data.Inst.WorldDataDic[(ushort)(Role.Inst.m_CurStageID + 1)].StarLimit;
			if(Role.Inst.m_AllStarCount < tNextTownStarLimit){
				D.Log("目前總星數 = " + Role.Inst.m_AllStarCount);
				if(iIsShow == false){
					UIs.AddCenterMessage(string.Format(Text.Get(2123), tNextTownStarLimit));
				}
				return ;
			}

			//DL check next town
			if(m_PuzzleLevel == EPuzzleLevel.Normal && !RMSGlobal.m_IsDownLoadAll){
				EBundlePackage tPackage = (EBundlePackage)(Role.Inst.m_CurStageID + 1);
				if(!RMSGlobal.IsDLPackage(tPackage)){
					//回傳的變數型態需為Object，所以才用array來裝
					UIs.OpenUI<UICheckBox>(Text.Get(544), Text.Get(558), Text.Get(560), Text.Get(559), string.Empty, new UICheckBox.CheckCallback(Callback_DLResources), new EBundlePackage[]{ tPackage });
					return ;
				}
			}
			//人物還沒到打破界限有資料的關卡，再幫決
			if(CheckChangeStage(m_PuzzleLevel)){
				ChangeStage();
				return ;
			}
			Role.Inst.m_CurStageID ++;
			break;
		}
		m_EffectIndex = 0;
		InitPuzzlesData((ushort)(Role.Inst.m_CurStageID),m_PuzzleLevel);
		ResetScrollView();
	}



	public	void	Callback_DLResources(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck){

		UIs.CloseUI<UICheckBox>();

		switch(iResult){
		case UICheckBox.ECheckResult.True:
			UIs.OpenUI<UIDLAssetsBundle>((EBundlePackage[])iParam, new UIDLAssetsBundle.Callback(DLPackageFinish), 560u, 547u);
			break;
		case UICheckBox.ECheckResult.False:
			UIs.OpenUI<UIDLAssetsBundle>(RMSGlobal.NormalPackage, new UIDLAssetsBundle.Callback(DLPackageFinish), 559u, 545u);
			break;
		default:
			//DL中進行確認，使用者立即按下【確定】或【取消】，可接受。
			break;
		}

	}

	private	void	DLPackageFinish(){

		if(CheckChangeStage(m_PuzzleLevel)){
			ChangeStage();
			return ;
		}
		Role.Inst.m_CurStageID ++;
		m_EffectIndex = 0;
		InitPuzzlesData((ushort)(Role.Inst.m_CurStageID),m_PuzzleLevel);

	}

	public	bool	CheckNext(ushort iStageID, byte iLevel){	//0,1,2

		if(Data.Inst.WorldDataDic.ContainsKey(iStageID)){
			WorldData tWorldData = Data.Inst.WorldDataDic[iStageID];
			ushort tStageID = (ushort)( (iStageID * 1000) + 1);
			tStageID = (ushort)(tStageID + (tWorldData.StageCount * 10));

			tStageID = (ushort)(tStageID + iLevel);

			if(Data.Inst.stageData.ContainsKey(tStageID)){
				StageData tStageData = Data.Inst.stageData[tStageID];
				if( !Role.Inst.GetRDBFlag(tStageData.m_StageSign) ){
					return	false;
				}
			}
			else{
				return	false;
			}
		}
		else{
			return	false;
		}

		return true;

	}


	private void ChangeStage(){
		Setting.Inst.SaveStageID = Role.Inst.m_HighestStageID[(byte)EPuzzleLevel.Normal];
		m_ChangeStageObj.SetActive(true);
		m_Effect_Ink.SetActive(true);
		m_TweenA.Play();
		Invoke("InvokeKeyIn_Title", 0.8f);
		UIs.GetUI<UIMain_interface>().LocalPostion(new Vector3(0, 70, 0));
		UIs.CloseUI<UIChat>();
	}	

	private void InvokeKeyIn_Title(){
		CancelInvoke("InvokeKeyIn");
		if(Role.Inst.m_CurStageID < Data.Inst.WorldDataDic.Count){
			ushort tChapter = (ushort)(Role.Inst.m_CurStageID + 1);
			if(m_IsFirst){
				tChapter = 1;
			}
			WorldData tWorldData = Data.Inst.WorldDataDic[tChapter];
			m_Label_ChangeTitle.text = Text.Get(tWorldData.ChaptersStr);
			m_Label_ChangeTitle.GetComponent<TweenAlpha>().Play();
			Invoke("InvokeKeyIn_Stage", 1f);
		}
	}

	private void InvokeKeyIn_Stage(){
		CancelInvoke("InvokeKeyIn_Stage");
		if(Role.Inst.m_CurStageID < Data.Inst.WorldDataDic.Count){
			ushort tChapter = (ushort)(Role.Inst.m_CurStageID + 1);
			if(m_IsFirst){
				tChapter = 1;
			}
			WorldData tWorldData = Data.Inst.WorldDataDic[tChapter];
			m_Label_ChangeStage.text = Text.Get(tWorldData.AreaName);
			m_Label_ChangeStage.GetComponent<TweenAlpha>().Play();
			Invoke("InvokeFadeOut", 1.35f);
			if(!m_IsFirst){
				Role.Inst.m_CurStageID ++;
				m_EffectIndex = 0;
				InitPuzzlesData((ushort)(Role.Inst.m_CurStageID), m_PuzzleLevel);
			}
			else{
				Extension.FindChild(gameObject,("Contents")).SetActive(true);
				Extension.FindChild(gameObject,("BackplaneObject2")).SetActive(true);
				InitPuzzlesData(1,EPuzzleLevel.Normal);
			}
			ResetScrollView();
		}
	}

	private void InvokeFadeOut(){
		CancelInvoke("InvokeFadeOut");
		m_TweenA.PlayReverse();
		m_Label_ChangeTitle.GetComponent<TweenAlpha>().PlayReverse();
		m_Label_ChangeStage.GetComponent<TweenAlpha>().PlayReverse();
		Invoke("InvokeEnd", 1.5f);
	}

	private void InvokeEnd(){
		m_ChangeStageObj.SetActive(false);
		m_Effect_Ink.SetActive(false);
		UIs.GetUI<UIMain_interface>().LocalPostion(new Vector3(0,0,0));
		UIs.OpenUI<UIChat>();
		//檢查是否有章節的對話窗
		if(m_IsFirst && !Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Puzzle_01_OpenPuzzleUI)){
			CheckDialog();
		}
	}


	//簡易快捷方向指標
	private	const byte MaxQuickBtnCount = 4;

	public	void	OnClick_QuickGo(){

		switch(UIButton.current.name){
		case "Btn_0":
			UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIBag);
			break;
		case "Btn_1":
			UIs.GetUI<UIMain>().OnClickWarriorEquipmentInfo();
			break;
		case "Btn_2":
			UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIMysteryScroll);
			break;
		case "Btn_3":
			UIs.GetUI<UIMain>().OnClickMyRoles();
			break;
		default:
			break;
		}

	}


	[SerializeField]	private Transform[] m_RedDotAy = new Transform[MaxQuickBtnCount];
	public	void	CheckRedDot(){

		//背包
		RedDotMessage.Inst.SetRedDot(m_RedDotAy[0], ERedDotInfo.Bag);
		//裝備
		RedDotMessage.Inst.SetRedDot(m_RedDotAy[1], ERedDotInfo.Equipment);
		//角色
		RedDotMessage.Inst.SetRedDot(m_RedDotAy[3], ERedDotInfo.MainWarrior);
		RedDotMessage.Inst.SetRedDot(m_RedDotAy[3], ERedDotInfo.MainUIWarrior);


	}


	private readonly ushort[] SwitchLevelSigns = new ushort[]{ 0,10,603};
	public readonly uint[] TEXT_IDAY_CHECKNEXT = new uint[]{ 0, 2111, 2112};
	public readonly uint[] Text_Check_Normal = new uint[]{ 0, 2124, 2125};


	private	void	UpdateWorldMap(){

		//時間到cd一律顯示new但點進去cd未完成則不會開啟
		Singleton<WorldMapFunction>.Inst.Show_NewRandomEventMessage();
		//判斷是否有開啟的random Event
		UpdateRandomEventRedDot();

	}

	private	void	UpdateRandomEventRedDot(){

		CancelInvoke(InvokeNameStr_RedDotTick);
		InvokeRepeating(InvokeNameStr_RedDotTick, 0, 1);	//每1秒檢查一次Event的Red Dot

	}

	public	const string InvokeNameStr_RedDotTick = "Repeat_RedDotTick";
	private	void	Repeat_RedDotTick(){

		//判斷是否有開啟的random Event
		m_HasRandomEvent = Singleton<WorldMap>.Inst.Query_HasAnyOpenEvent(out m_OpenEventData);
		m_WorldMapRedDot.SetActive(m_HasRandomEvent);
		m_WorldMapParticle.SetActive(m_HasRandomEvent);

	}



	private	EPuzzleLevel Query_PuzzleDiffucult(ushort iStageID){

		bool tIsTrue;
		EPuzzleLevel tReturn = EPuzzleLevel.Normal;

		for(int tIndex = 0;tIndex <= 2; tIndex++){

			tIsTrue = iStageID <= Role.Inst.m_HighestStageID[(byte)tIndex];
			if(tIsTrue){
				tReturn = (EPuzzleLevel)(byte)tIndex;
			}

			if(tReturn == m_PuzzleLevel){
				break;
			}
		}
		return	tReturn;
	}


	public	void	Set_EnterChapter(ushort iChapters){
		m_ParamList[0] = iChapters;
	}

	private	void	CheckStageIDProgress(ref ushort iStageID, EPuzzleLevel iLevel ){

		if(iStageID > Role.Inst.m_HighestStageID[(byte)iLevel]){
			iStageID = Role.Inst.m_HighestStageID[(byte)iLevel];
			Role.Inst.m_CurStageID = iStageID;
		}

	}
}
