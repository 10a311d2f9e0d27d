/*
 * Drives an automated test run through the stage and arena screens by calling the same click
 * handlers the player's buttons would. An outside caller reports which screen has come up by
 * calling Run with a UIorder. Run first checks that the matching run mode is on. CheckUIOpenState
 * then looks up that screen's buttons or handler delegates once and caches them. Run then fires
 * the handler and records progress with Function.SetFlag in the m_AutoState or m_pvpstate bytes.
 * FirstRun or FirstRunPvP starts a run, and End clears the progress and turns the battle settings
 * back off.
 */
#define DEBUG_LEVEL_ERROR
using UnityEngine;

public class Auto_TestRun :Singleton<Auto_TestRun>
{
    /// <summary>
    /// Name given to the reusable fake button just before the change-stage handler is called in the
    /// puzzle step of Run.
    /// </summary>
    private const string m_NextStage = "Btn_NextStage";
    /// <summary>
    /// Each value is the index passed to Function.SetFlag and GetFlag on the m_AutoState byte.
    /// </summary>
    public enum AutoState : int
    {
        Start = 1,
        Puzzle = 2,
        StageInfo = 3,
        Battle = 4,
        Obtain = 5,
        StageAward = 6,
        stageTreasure = 7,
    }
    public enum PvpState : int 
    {
        start = 1,
        arena = 2,
        treasure = 3,
    }
    /// <summary>
    /// Identifies the screen a Run call is about. Its value is also the index of that screen's
    /// cached-lookup flag in m_UIopenflag, from puzzle = 1 up to arena_Award = 11.
    /// </summary>
    public enum UIorder : int 
    {
        puzzle=1,
        rookie,
        dialog,
        stageinfo,
        battle,
        obtain,
        stageTreasure,
        stageaward,
        arena,
        checkbox,
        arena_Award,
    }
    private UIButton m_BtnStageInfoOK;
    public UIButton m_BtnStageAwardOK;
    public UIButton m_BtnObtainOK;
    private byte m_AutoState = 0;//目前正在做的順序進程
    private byte m_pvpstate = 0;
    private Transform m_PuzzleTransform;
    private GameObject m_RookieMask;
    /// <summary>
    /// 1-based position, among the currently active puzzle children, of the next puzzle to click.
    /// It is reset to 1 when a difficulty or stage is finished.
    /// </summary>
    public int m_PuzlleLevel = 3;
    /// <summary>
    /// One flag per UIorder value, set once CheckUIOpenState has cached that screen's references.
    /// </summary>
    private byte[] m_UIopenflag=new byte[2];
    private  string m_ErrorStr="錯誤,無開啟{0}";
    /// <summary>
    /// Only the first name is used, as the starting name of the fake button made in FirstRun.
    /// </summary>
    private string[] m_BtnArray = { "Btn_N_1", "Btn_Hard_2", "Btn_Hero_3" };
	private UIEventListener.VoidDelegate m_RookieFunc;
	private NormalVoid m_DialogFunc;
	private NormalVoid m_AutoBattleFunc;
	private NormalVoid m_StageAwardFunc;
	private NormalVoid m_StageTreasure;
    /// <summary>
    /// Fake button created once in FirstRun and reused. It is set as UIButton.current before the
    /// change-stage handler is called.
    /// </summary>
    private UIButton m_CurretnBtn;
    /// <summary>
    /// Filled by ResetIndex. The first entries hold the child indices of the active puzzles in
    /// order, and the remaining slots up to the child count hold 999. The array has room for 24
    /// children.
    /// </summary>
    private int[] m_IndexArray = new int[24];//最多二十四個puzzle

	public  bool m_AutoRun =false ;
	public  bool m_AutoRunPvp =false ;
    private UIButton m_BtnPvpChallenge;
    private UIButton m_BtnCheckOK;
    private UIButton m_BtnPvpTreasure;
    private UIButton m_BtnPvpTreasureOk;
    /// <summary>
    /// While true, the puzzle, stageinfo, stageTreasure and stageaward steps of Run do nothing. It
    /// is set after a simulated stage change in the puzzle step.
    /// </summary>
    public bool m_ChangeStageEffect;
    private delegate void NormalVoid();
    protected override void Init()
    {
        base.Init();
    }
    /// <summary>
    /// Starts a stage run. Unless the puzzle screen is visible, it shows a center message, clears
    /// m_AutoRun and stops. Otherwise it creates the fake button on first use, turns on the
    /// friends' invincibility and million-damage settings that End turns off, and marks the Start
    /// state.
    /// </summary>
    public void FirstRun()
    {
        if (!UIs.Visible<UIPuzzle>())
        {
            UIs.AddCenterMessage(string.Format(m_ErrorStr, typeof(UIPuzzle).ToString()), false);
            m_AutoRun = false;
            return;
        }
        if (m_CurretnBtn == null)
        {
            m_CurretnBtn = new GameObject(m_BtnArray[0]).AddComponent<UIButton>();
        }
        BattleManager.Inst.SetFriendsInvincible(true);
        BattleManager.Inst.SetFriendsMillionHurt(true);
        SetAutoflag(AutoState.Start, true);
    }
    /// <summary>
    /// Starts an arena run the same way, requiring the arena screen to be visible. It changes no
    /// battle settings.
    /// </summary>
    public void FirstRunPvP()
    {
        if (!UIs.Visible<UIArena>())
        {
            UIs.AddCenterMessage(string.Format(m_ErrorStr, typeof(UIArena).ToString()), false);
            m_AutoRunPvp = false;
            return;
        }
        SetPvPflag(PvpState.start, true);
    }
    //測試跳關
    private bool CheckChangeStage(EPuzzleLevel iLevel)
    {
        if (iLevel == EPuzzleLevel.Normal)
        {
            if (Singleton<Setting>.Inst.SaveStageID == (ushort)(Singleton<Role>.Inst.m_HighestStageID[0] - 1))
            {
                return true;
            }
        }
        return false;
    }
    private void RecoverStage()
    {
        m_ChangeStageEffect = false;
    }

    //操作UI是否有打開主要是puzzle 跟battle結果處理
    public void Run(UIorder iorder)
    {
		switch(iorder)
		{
		case UIorder.arena:
		case UIorder.arena_Award:
			if(!m_AutoRunPvp)return;
			break;
		case UIorder.puzzle:
		case UIorder.stageinfo:
		case UIorder.stageTreasure:
		case UIorder.stageaward:
			if(!m_AutoRun || m_ChangeStageEffect)return;
			break;
		}
        //檢查UI是否開起來過 開過才會執行 不然找3d比較不好找
        if (!CheckUIOpenState(iorder)) 
        {
            Debug.Log(string.Format(m_ErrorStr, iorder.ToString()));
            return;
        }
        switch (iorder)
        {
            case UIorder.puzzle://需要解鎖puzzle才有效果 
                {
                    // m_PuzlleLevel is a 1-based position among active puzzles; once it goes
                    // more than one past the child count there is nothing more to handle here.
                    if (m_PuzlleLevel > m_PuzzleTransform.childCount + 1) return; 

                    #region 處理擴充難度時自動做資料編號的index
                    // Rebuilt on every call so the mapping matches the puzzles that are active
                    // right now.
                    ResetIndex();
                    var uipuzzle = UIs.GetUI<UIPuzzle>() as UIPuzzle;
                    byte ilevel = (byte)uipuzzle.m_PuzzleLevel;
                    // Wraps when the position is past the child count or maps to the 999 filler.
                    // With children 0 and 2 active out of 3, the array is [0, 2, 999]. Positions 1
                    // and 2 click children 0 and 2, and position 3 reads 999 and wraps.
                    if (m_PuzlleLevel > m_PuzzleTransform.childCount || m_PuzzleTransform.childCount <= m_IndexArray[m_PuzlleLevel-1])
                    {
                        m_PuzlleLevel = 1;
                        // Below level 2 the difficulty is raised by one and the puzzle screen is
                        // reopened on the same stage. At level 2 the run moves to another stage at
                        // Normal. Above 2, only the position is reset.
                        if (ilevel < 2)
                        {
                            uipuzzle.m_PuzzleLevel = (EPuzzleLevel)(++ilevel);
                            UIs.CloseUI<UIPuzzle>();
                            UIs.OpenUI<UIPuzzle>(Singleton<Role>.Inst.m_CurStageID);
                        }
                        else if (ilevel == 2)//測試跳關
                        {
                            // When the saved stage is just below the highest one, the fake button
                            // is renamed, made current and passed through OnClick_ChangeStage.
                            // m_ChangeStageEffect then blocks the stage steps of Run.
                            if (CheckChangeStage(EPuzzleLevel.Normal) == true)
                            {
                                UIs.CloseUI<UIPuzzle>();
                                uipuzzle.m_PuzzleLevel = EPuzzleLevel.Normal;
                                UIs.OpenUI<UIPuzzle>(Singleton<Role>.Inst.m_CurStageID);
                                m_CurretnBtn.name = m_NextStage;
                                UIButton.current = m_CurretnBtn;
                                uipuzzle.OnClick_ChangeStage(null, false);
                                m_ChangeStageEffect = true;
                            }
                            else //跳關的話 難度也要歸為簡單
                            {                                
                                // Otherwise the current stage id is advanced directly and the
                                // screen is reopened at Normal.
                                UIs.CloseUI<UIPuzzle>();
                                ++Singleton<Role>.Inst.m_CurStageID;
                                uipuzzle.m_PuzzleLevel = EPuzzleLevel.Normal;
                                UIs.OpenUI<UIPuzzle>(Singleton<Role>.Inst.m_CurStageID);
                            }
                        }
                        return;
                    }
                    #endregion
                    (m_PuzzleTransform.GetChild(m_IndexArray[m_PuzlleLevel-1]).GetComponent<MPuzzleData>()as MPuzzleData).OnClick();
                    ++m_PuzlleLevel;
                    SetAutoflag(AutoState.Puzzle, true); 
                }
                break;
            case UIorder.rookie:
                {
                    if (m_RookieFunc != null && m_RookieMask != null)//直接點mask關閉 不用發監聽 
                    {
                        m_RookieFunc(m_RookieMask);
                    }
                }
                break;
            case UIorder.dialog://強制關閉dialog
                {
                    if (m_DialogFunc != null)
                    {
                        m_DialogFunc();
                    }
                }
                break;
            case UIorder.stageinfo:
                {
                    // Fires the Challenge button's onClick list directly instead of waiting for
                    // input.
                    EventDelegate.Execute(m_BtnStageInfoOK.onClick);
                    SetAutoflag(AutoState.StageInfo, true); 
                }
                break;
            case UIorder.battle://進入battle後鎖定 避免在battle時進入 執行 autoflag已經換掉
                {
                    if (m_AutoBattleFunc != null)
                    {
                        m_AutoBattleFunc(); 
                    }
                    SetAutoflag(AutoState.Battle, true); 
                }
                break;
            case UIorder.stageTreasure://打開寶箱
                {
                    if (m_StageTreasure != null)
                    {
                        m_StageTreasure();
                    }
                    SetAutoflag(AutoState.stageTreasure, true); 
                }
                break;
            case UIorder.obtain: 
                {
                    // The obtain step does nothing until the confirm button is active.
                    if (!m_BtnObtainOK.gameObject.activeSelf) return;
                    EventDelegate.Execute(m_BtnObtainOK.onClick);
                    SetAutoflag(AutoState.Obtain, true); 
                }
                break;
            case UIorder.stageaward: 
                {
                    if (m_BtnStageAwardOK == null || !m_BtnStageAwardOK.gameObject.activeSelf)return;
                    EventDelegate.Execute(m_BtnStageAwardOK.onClick);
                    SetAutoflag(AutoState.StageAward, true);
                    // Assigning 1 replaces the whole byte, so the flags set earlier in this run
                    // are not kept.
                    m_AutoState = 1;   //這裡 開著會打第二場 所以關閉
                }
                break;
            case UIorder.checkbox:
                {
                    if (m_BtnCheckOK != null)
                    {
                        EventDelegate.Execute(m_BtnCheckOK.onClick);
                        // Clears the arena flag that the arena step sets.
                        SetPvPflag(PvpState.arena, false);
                    }
                }
                break;
            case UIorder.arena:
                {
                    if (m_BtnPvpChallenge != null)
                    {
                        EventDelegate.Execute(m_BtnPvpChallenge.onClick);
                    }
                    SetPvPflag(PvpState.arena, true);
                }
                break;
            case UIorder.arena_Award:
                {
                    // Needs two calls. The first clicks the reward button and sets the treasure
                    // flag. A later call clicks Btn_Yes once it is enabled, then replaces the
                    // whole pvp byte with 1.
                    if (m_BtnPvpTreasure != null && GetPVPflag(PvpState.treasure)==false)
                    {
                        EventDelegate.Execute(m_BtnPvpTreasure.onClick);
                        SetPvPflag(PvpState.treasure, true);
                     }
                    else if (m_BtnPvpTreasureOk != null && m_BtnPvpTreasureOk.isEnabled && GetPVPflag(PvpState.treasure))
                    {
                        EventDelegate.Execute(m_BtnPvpTreasureOk.onClick);
                        m_pvpstate = 1;
                    }
                }
                break;
        }
    }
    //做坐標獲取
    private void ResetIndex()
    {
        // Slot i is written with 999 before the active check. Since k never exceeds i, an index
        // stored at slot k is never overwritten by a later 999.
        int k = 0;
        for (int i = 0; i < m_PuzzleTransform.childCount; ++i)
        {
            m_IndexArray[i] = 999;
            if (m_PuzzleTransform.GetChild(i).gameObject.activeSelf == true)
            {
                m_IndexArray[k] = i;
                ++k;
            }
        }
    }
    /// <summary>
    /// Resets both state bytes and run flags, clears UIButton.current and turns the battle settings
    /// off. m_UIopenflag is kept, so cached screen references carry into the next run.
    /// </summary>
    public void End()
    {
        m_pvpstate = 0;
        m_AutoState = 0;
        m_AutoRun = false;
        m_AutoRunPvp = false;
        UIButton.current = null;
        //關閉無敵
        BattleManager.Inst.SetFriendsInvincible(false);
        BattleManager.Inst.SetFriendsMillionHurt(false);
    }
    //確認有無3d需要搜索
    private bool CheckUIOpenState(UIorder iorder)
    {
        //每個ui開過就記錄起來 不重複獲取
        if (GetUIflag(iorder)) return true;
        UIController ui = null;
        switch (iorder)
        {
            case UIorder.puzzle:
                {
                    ui = UIs.GetUI<UIPuzzle>();
                    if (ui == null) return false;
                    m_PuzzleTransform = (ui as UIPuzzle).FindChild("Contents/ScrollView_Puzzle/Anchor");
                }
                break;
            case UIorder.rookie:
                {
                    ui = UIs.GetUI<UIRookieGuide>();
                    if (ui == null) return false;
                    var uirook = ui as UIRookieGuide;
                    m_RookieFunc = uirook.OnClickColider;
                    m_RookieMask = uirook.m_MaskCollider.gameObject;
                }
                break;
            case UIorder.dialog:
                {
                    ui = UIs.GetUI<UIDialog>();
                    if (ui == null) return false;
                    m_DialogFunc = ((UIDialog)ui).Mask_OnClick; 
                }
                break;
            case UIorder.stageinfo:
                {
                    ui = UIs.GetUI<UIStageInfo>();
                    if (ui == null) return false;
                    m_BtnStageInfoOK = (ui as UIStageInfo).FindChild("Contents/NormalObj/Btns/Btn_Challenge").GetComponent<UIButton>();
                }
                break;
            case UIorder.battle:
                {
                    ui = UIs.GetUI<UIBattle>();
                    if (ui == null) return false;
                    m_AutoBattleFunc = ((UIBattle)ui).OnClick_AutoBattle;
                }
                break;
            case UIorder.obtain:
                {
                    ui = UIs.GetUI<UIObtain>();
                    if (ui == null) return false;
                    m_BtnObtainOK = (ui as UIObtain).m_Button_Confirm.GetComponent<UIButton>();
                }
                break;
            case UIorder.stageTreasure://打開寶箱
                {
                    ui = UIs.GetUI<UI3DTreasureAct>();
                    if (ui == null) return false;
                    m_StageTreasure = ((UI3DTreasureAct)ui).OnClick_OpenTreasure;
                }
                break;
            case UIorder.stageaward:
                {
                    ui = UIs.GetUI<UIStageAward>();
                    if (ui == null) return false;
                    m_BtnStageAwardOK = (ui as UIStageAward).FindChild("SuccessPanel/Contents/Btn_Yes").GetComponent<UIButton>();
                }
                break;
            case UIorder.arena:
                {
                    ui = UIs.GetUI<UIArena>();
                    if (ui == null) return false;
                    // Takes the child at index 5 of Arena_Challenge, so the challenge panel's
                    // child order must stay as it is.
                    m_BtnPvpChallenge = ui.FindChild("Arena_Challenge").GetChild(5).FindChild("Btn_Yes").GetComponent<UIButton>();
                }
                break;
            case UIorder.checkbox:
                {
                    ui = UIs.GetUI<UICheckBox>();
                    if (ui == null) return false;
                    m_BtnCheckOK = (ui as UICheckBox).FindChild("G01/Animation/Btn_1").GetComponent<UIButton>();
                }
                break;
            case UIorder.arena_Award:
                {
                    ui = UIs.GetUI<UIArena_Award>();
                    if (ui == null) return false;
                    UIArena_Award arena_aw = (UIArena_Award)ui;
                    // The reward button is found under the child at index 4 of m_End, and the
                    // confirm button directly under m_End.
                    m_BtnPvpTreasure = arena_aw.m_End.transform.GetChild(4).FindChild("Database").GetComponent<UIButton>();
                    m_BtnPvpTreasureOk = arena_aw.m_End.transform.FindChild("Btn_Yes").GetComponent<UIButton>();
                }
                break;
        } 
        Function.SetFlag(m_UIopenflag, (int)iorder, true); 
        return true;
    }
    private void SetUIflag(UIorder iorder, bool iset)
    {
        m_UIopenflag = Function.SetFlag(m_UIopenflag, (int)iorder, iset);
    }
    private bool GetUIflag(UIorder iorder)
    {
        return Function.GetFlag(m_UIopenflag, (int)iorder);
    }
    public void SetAutoflag(AutoState istate, bool iset)
    {
        // SetFlag returns the updated byte, which is stored back. GetAutoflag reads the same
        // index.
        m_AutoState = Function.SetFlag(m_AutoState, (int)istate, iset);
    }
    public bool GetAutoflag(AutoState istate)
    {
        return Function.GetFlag(m_AutoState, (int)istate);
    }
    public void SetPvPflag(PvpState istate, bool iset)
    {
        m_pvpstate = Function.SetFlag(m_pvpstate, (int)istate, iset);
    }
    public bool GetPVPflag(PvpState istate)
    {
        return Function.GetFlag(m_pvpstate, (int)istate);
    }
}
