/*
 * Runs the UI and per-step loop of a timed block-dragging mini game, and leaves the board rules to
 * Singleton<Twenty>.Inst. Opening the UI resets the state, then shows a first-time dialog, a star
 * screen or the info panel. A click on the info panel plays a ready effect and a start effect,
 * then sets the game process to InGame. From then on, FixedUpdate calls InGameState on each
 * physics step. That step moves and merges cubes, counts down a 300-second clock and refills a
 * wave bar that spawns new cubes. OnPress_Cube and OnRelease_Cube set Twenty's m_eInGameState and
 * m_TargetCube, which the loop reads to drag the chosen cube. On game over the score is sent once
 * after a delay.
 */
using UnityEngine;
using System.Collections.Generic;


public class UISteel : UIController
{
    public UILabel Debug_CubeCount;//小方块数量
    public UILabel Debug_SpaceCount;//长框,短框数量
    public UILabel Debug_CurSpeCount;//当前局中秘境数量
    public UILabel Debug_CurMaxNum;//当前局最大数字块
    public UILabel Debug_InGroundMax;//大格子内数字
    public UILabel Debug_InGroundSmall;//小格子内数字
    public UILabel Debug_PartNum;//当前波数
    public UILabel Debug_NextTime;//下一次时间
    
    //Process--------------------------------------
    public EGameProcess m_eGameProcess;
    /// <summary>
    /// Written by TimeCount (TimeUp) and by the over-border check (OutBorder). GameOver reads it to
    /// pick the closing effect.
    /// </summary>
    public EOverType m_eOverType;

	private Vector3 m_MousePos;
	private Camera m_2DCamera;
    public GameObject m_SteelGame;
    public GameObject m_GameView;
    public UISprite m_Sprite_GameView;
    public GameObject m_TmpCube;
    public UISprite m_Sprite_Cube;
    /// <summary>
    /// These four limits are recomputed on each drag step from the target cube. If no cube is
    /// targeted, they keep their last values.
    /// </summary>
    private float BORDER_LEFT;
    private float BORDER_UP;
    private float BORDER_RIGHT;
    private float BORDER_DOWN;

    public GameObject m_GameObj;

    public GameObject m_InfoPanel;
    public GameObject m_CubeGrid;

    //score_function---------------------
    public UILabel m_LabCurScore;
    public UILabel m_LabTodayHightScore;

    //final count-------------------------
    public GameObject m_SteelObj;
    public GameObject m_FinalCubeObj;
    public UILabel m_LabFinalCount;
    public byte m_CurPartNum = 1;
    public bool m_IsStartRunFuckinSpecialCube;

    //info--------------------------------
    public GameObject m_InfoBkObj;

    //bar-------------------------------------
    //for time use
    public UISprite m_SpriteBar;
    /// <summary>
    /// Seconds between waves. ResetData sets it to 10, so 30 holds only until the first reset.
    /// </summary>
    float m_NextTime = 30f;//下一次时间
    /// <summary>
    /// Game countdown in seconds. It drops by deltaTime each step and is restored to 300 by
    /// ResetData.
    /// </summary>
    float MaxTime = 300f;//最大时间
    float m_fTime = 1f;
    float WaitMaxTime = 3f;//开始前等待时间
    //for string format
    float m_ChangeSec = 5f;
    /// <summary>
    /// Used as a two-digit number format, so 7 prints as "07". ResetData also puts it in as literal
    /// text for a 00:00 display.
    /// </summary>
    string m_Zero = "00";
    //test totoal time
    float m_TimeBarLong;
    float m_TimeCount;
    public UILabel Lab_CurTime;
    bool m_IsTimeUp = false;
    //elesped time
    public UILabel m_LabShowTime;
    /// <summary>
    /// Elapsed play time in whole seconds, truncated from m_fTime and sent with the score.
    /// </summary>
    uint m_ShowTime = 0;
    bool m_IsWaitTimeUp = false;

    //Pause---------------------------------
    public GameObject m_PauseObj;
    public UISprite m_Sprite_Pause;
    bool m_IsPause;//判断暂停状态

    //first max cube--------------------------------
    public GameObject m_FirstMaxCube;
    public UILabel m_LabShowNaxNum;

    //ground max cube-------------------------------
    public List<GameObject> m_MoveLeftList = new List<GameObject>();
    /// <summary>
    /// Destination of cubes sliding off to the left. Vector3.MoveTowards lands exactly on its
    /// target, so the equality checks in the move methods do succeed.
    /// </summary>
    Vector3 m_FinishLeft = new Vector3(-300f,0f,0f);
    Vector3 m_TouchPos = Vector3.zero;
    float m_Speed = 500f;

    //======================================================
    # region Fuction
    
    public void UpdateDebugInfo()
    {
        Debug_CubeCount.text = Singleton<Twenty>.Inst.GetCurCubeListCount().ToString();//小方块数量
        Debug_SpaceCount.text = Singleton<Twenty>.Inst.GetThisTimeMaxSpeCount().ToString();//长框,短框数量
        Debug_CurSpeCount.text = Singleton<Twenty>.Inst.GetThisTimeSpcCubeCount().ToString();//当前局中秘境数量
        Debug_CurMaxNum.text = Singleton<Twenty>.Inst.m_RecordMaxNum.ToString();//当前局最大数字块
        Debug_InGroundMax.text = Singleton<Twenty>.Inst.GetBigNumInGround().ToString();//大格子内数字
        Debug_InGroundSmall.text = Singleton<Twenty>.Inst.GetSmallNumInGround().ToString();//小格子内数字
    }

    public void ResetDebugTimeInfo()
    {
        Debug_PartNum.text = string.Empty;
        Debug_NextTime.text = string.Empty;
    }

    /// <summary>
    /// Init caches the camera and the full bar width. Multitouch is switched off, and a click on
    /// the info background starts the ready/start sequence.
    /// </summary>
    protected override void OnLoadComplete()
    {
        Init();
        Effect.Play(5106, m_GameObj.transform, m_GameObj.transform, 0.01f);

        Input.multiTouchEnabled = false;
        m_InfoBkObj = m_InfoPanel.FindChild("Sprite").gameObject;
        UIEventListener.Get(m_InfoBkObj.gameObject).onClick = OnClick_Info;
    }

    #endregion
    //======================================================
    #region time_system 

    void BarTimeRun()
    {
        // Once Twenty flags game over, no more waves are spawned.
        if(Singleton<Twenty>.Inst.m_IsGameOver)
        {
            return;
        }
        m_TimeCount += Time.deltaTime;
        // A new wave comes when the timer runs out, when Twenty reports that no merge is possible,
        // or when the board has no cubes. The bar is refilled and the timer restarts.
        if (m_TimeCount >= m_NextTime || Singleton<Twenty>.Inst.IsCantMixNew() || Singleton<Twenty>.Inst.GetCurCubeListCount() == 0)
        {
            m_SpriteBar.width = (int)m_TimeBarLong;
            m_TimeCount = 0;
            m_CurPartNum++;
            Singleton<Twenty>.Inst.CreatCubeGround(0, 0, m_TmpCube, m_CubeGrid,false);
            Singleton<Twenty>.Inst.SearchUpNew();
        }
        else
        {
            // The bar shrinks with the time left. For example, with a 10 s interval, 2.5 s elapsed
            // and a 400 px bar, the width is (7.5/10)*400 = 300.
            m_SpriteBar.width = (int) (((m_NextTime - m_TimeCount) / m_NextTime) * m_TimeBarLong);
        }
    }

    void TimeCount()
    {
        MaxTime -= Time.deltaTime;
        // The cast binds before %, so 125.7 s gives aMin 2 and aSec 125 % 60 = 5. The "00" format
        // then shows 02 and 05.
        int aMin = (int) (MaxTime / 60);
        int aSec = (int)MaxTime % 60;
        Lab_CurTime.text = string.Format(Text.Get(383), aMin.ToString(m_Zero), aSec.ToString(m_Zero));
        
        // Elapsed time keeps counting up beside the countdown and feeds m_ShowTime.
        m_fTime += Time.deltaTime;
        m_ShowTime = (uint) m_fTime;

        // Only raises a flag; InGameState ends the game on its next step.
        if (MaxTime <= 0)
        {
            m_IsTimeUp = true;
            m_eOverType =  EOverType.TimeUp;
        }
    }

    void TimeRun()
    {
        m_fTime += Time.deltaTime;
        m_ShowTime = (uint)m_fTime;
    }


    void WaitTimeCont()
    {
        // Counts down from 3 s. On reaching zero it sets m_IsWaitTimeUp and rearms itself to 3 s.
        WaitMaxTime -= Time.deltaTime;
        if (WaitMaxTime <= 0)
        {
            m_IsWaitTimeUp = true;
            WaitMaxTime = 3f;
        }
    }

    void SpecialCubeEvent()
    {
        // Calls RandomChangNumSmall on each special cube in Twenty's current list and skips null
        // slots.
        for (int i = 0; i < Singleton<Twenty>.Inst.m_CurCubeList.Count; i++)
        {
            if (Singleton<Twenty>.Inst.m_CurCubeList[i] == null)
            {
                continue;
            }
            if (Singleton<Twenty>.Inst.m_CurCubeList[i].m_IsSpecial)
            {
                Singleton<Twenty>.Inst.m_CurCubeList[i].RandomChangNumSmall();
            }
        }
    }
    #endregion
    //======================================================
    #region pause null

    public void OnClick_Pause()
    {
        // Only a running game can be paused. This also stops OnApplicationPause from stacking a
        // second dialog while one is already open.
        if (m_eGameProcess != EGameProcess.InGame)
        {
            return;
        }
        UIs.OpenUI<UICheckBox>(new object[] {
                Text.Get(370), Text.Get(368), Text.Get(369), Text.Get(112), string.Empty,
                new UICheckBox.CheckCallback(PauseCallBack)
            });
        // The final-cube indicator is hidden while the dialog is up; PauseCallBack restores it
        // when play resumes.
        GamePauseVer2();
        m_FinalCubeObj.SetActive(false);
    }

    void PauseCallBack(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (result)
        {
            // True leaves the mini game for the main interface and chat. False resumes play.
            case UICheckBox.ECheckResult.True:
                {
                    UIs.CloseUI<UISteel>();
                    UIs.OpenUI<UIMain_interface>();
                    UIs.OpenUI<UIChat>();
                }
                break;
            case UICheckBox.ECheckResult.False:
                {
                    GameContinueVer2();
                    // The final-cube indicator comes back only if Twenty still reports a merge
                    // max.
                    m_FinalCubeObj.SetActive(Singleton<Twenty>.Inst.IsHaveMergeMax());
                }        
                break;
        }
    }

    /// <summary>
    /// Toggles between paused and running. iIsShow only has an effect when pausing.
    /// </summary>
    public void GamePause(bool iIsShow = false)
    {
        if (m_IsPause)
        {
            m_IsPause = false;
            m_PauseObj.SetActive(false);
            m_eGameProcess = EGameProcess.InGame;
        }
        else
        {
            m_IsPause = true;
            m_eGameProcess = EGameProcess.Pause;
            m_PauseObj.SetActive(true);
            m_Sprite_Pause.SetActive(iIsShow);
        }
    }

    public void GamePauseVer2()
    {
        m_IsPause = true;
        m_eGameProcess = EGameProcess.Pause;
        m_PauseObj.SetActive(true);
        m_Sprite_Pause.SetActive(true);
    }

    public void GameContinueVer2()
    {
        m_IsPause = false;
        m_eGameProcess = EGameProcess.InGame;
        m_PauseObj.SetActive(false);
        m_Sprite_Pause.SetActive(false);
    }

    /// <summary>
    /// Unlike the other pause methods, this one leaves m_eGameProcess unchanged. FixedUpdate then
    /// keeps animating MoveToLeft and FirstMoveToLeft while InGameState is skipped, and
    /// FirstMoveToLeft calls GameToContinue when its slide ends.
    /// </summary>
    public void GameToPause(bool iIsOpenMask)
    {
        m_IsPause = true;
        m_PauseObj.SetActive(true);
        m_Sprite_Pause.SetActive(iIsOpenMask);
    }

    /// <summary>
    /// The pause mask and the pause sprite are both hidden here.
    /// </summary>
    public void GameToContinue()
    {
        m_IsPause = false;
        m_eGameProcess = EGameProcess.InGame;
        m_PauseObj.SetActive(false);
        m_Sprite_Pause.SetActive(false);
    }
    #endregion
    //======================================================
    #region cal_init_reset_startGame_gameOver

	private void Init()
    {
        // The bar width read here is the full length that every later bar calculation scales
        // against.
        m_2DCamera = GameObject.Find("UICamera").GetComponent<Camera>();
        Singleton<Twenty>.Inst.SetGameBaseValue(m_Sprite_GameView, m_Sprite_Cube);
        m_TimeBarLong = m_SpriteBar.width;
    }

    public void ResetData()
    {
        // Clears Twenty's board data and destroys the cube objects, then returns the timer, bar,
        // wave counter and labels to their starting values.
        Singleton<Twenty>.Inst.ClearData();
        ClearAllCube();

        m_eGameProcess = EGameProcess.Non;
        m_IsPause = false;
        m_IsTimeUp = false;
        m_PauseObj.SetActive(false);
        m_FinalCubeObj.SetActive(false);

        m_SpriteBar.width = (int)m_TimeBarLong;
        Lab_CurTime.text = string.Format(Text.Get(383), m_Zero, m_Zero);
        m_TimeCount = 0f;
        MaxTime = 300f;
        m_CurPartNum = 0;
        m_NextTime = 10f;

        // Shows the raw count here. UpdateCurMaxMixCount later shows it as "X" plus two digits,
        // for example "X03".
        m_LabFinalCount.text = Singleton<Twenty>.Inst.m_CurMaxMixCount.ToString();
        m_LabTodayHightScore.text = Singleton<Twenty>.Inst.m_TodayHighScore.ToString();
        m_LabCurScore.text = "000000";
    }

    public void StartGame()
    {
        // The game-over flag is cleared before the board is built so that BarTimeRun runs again.
        // Play itself waits: the process stays Non until the info click chain reaches GoGame.
        Singleton<Twenty>.Inst.m_IsGameOver = false;
        Singleton<Twenty>.Inst.CreatCubeGround(1, 2, m_TmpCube, m_CubeGrid, true);
        m_InfoPanel.SetActive(true);
        m_ShowTime = 0;
        m_fTime = 1;
    }

    public void OnClick_Info(GameObject iObj)
    {
        ShowReadyPaticle();
    }

    /// <summary>
    /// Hides the info panel, plays the ready effect and sound, and schedules the start effect 1.5 s
    /// later. GoGame then follows 1 s after that.
    /// </summary>
    public void ShowReadyPaticle()
    {
        m_InfoPanel.SetActive(false);
        Effect.Play(5023, true, 5, m_GameObj.transform, Vector3.zero, Vector3.zero, 1f, 1.5f, 3f, 0f, null, 0, false);
        Audio.PlaySound(3032);
        Invoke("ShowStartParticle", 1.5f);
    }

    public void ShowStartParticle()
    {
        m_InfoPanel.SetActive(false);
        Effect.Play(5024, true, 5, m_GameObj.transform, Vector3.zero, Vector3.zero, 1, 1f, 3f, 0f, null, 0, false);
        Invoke("GoGame", 1f);
    }

    public void GoGame()
    {
        m_eGameProcess = EGameProcess.InGame;
        m_IsWaitTimeUp = false;
    }

    public void GameOver()
    {
        // Setting the flag and the process to Non stops further loop work. BarTimeRun returns at
        // once and FixedUpdate's InGame branch no longer runs.
        Singleton<Twenty>.Inst.m_IsGameOver = true;
        m_eGameProcess = EGameProcess.Non;
        Singleton<Twenty>.Inst.ClearData();
        ClearAllCube();
        m_IsPause = false;
        m_IsTimeUp = false;
        m_PauseObj.SetActive(false);
        m_FinalCubeObj.SetActive(false);
        UIs.ClearUIStack("UISteel");
        // Only OutBorder and TimeUp have a closing effect; any other value plays none.
        switch (m_eOverType)
        {
            case EOverType.OutBorder:
                Effect.Play(5132, true, 5, m_GameObj.transform, Vector3.zero, Vector3.zero, 1f, 1f, 3f, 0f, null, 0, false);
                break;
            case EOverType.TimeUp:
                 Effect.Play(5025, true, 5, m_GameObj.transform, Vector3.zero, Vector3.zero, 1f, 1f, 3f, 0f, null, 0, false);
                break;
        }
        // A repeat rate of 0 together with the CancelInvoke inside SendSteelScore means the score
        // is sent exactly once, 1 s after game over.
        InvokeRepeating("SendSteelScore",1f,0f);
    }

    public void OpenScoreUI()
    {
        CancelInvoke("OpenScoreUI");
        uint aCurScore = Singleton<Twenty>.Inst.m_RecordGameScore;
        // The shown high score is the larger of this run's score and today's, so 1200 against 900
        // shows 1200.
        uint aHighScore = (uint)Mathf.Max(aCurScore, Singleton<Twenty>.Inst.m_TodayHighScore);
        UIs.CloseUI<UISteel>();
        UIs.OpenUI<UIScores_Activities>(new object[]{
            EActivityType.Steel,
            aCurScore.ToString(),
            aHighScore.ToString(),
            new UIScores_Activities.GetRewardCallBack(GetRewardCallBack)
        });
    }

    public void SendSteelScore()
    {
        CancelInvoke("SendSteelScore");
        byte aMaxNum = Singleton<Twenty>.Inst.m_RecordMaxNum;
        uint aScore = Singleton<Twenty>.Inst.m_RecordGameScore;
        Singleton<Twenty>.Inst.SendSteelScore(aMaxNum, aScore, m_ShowTime);
    }

    public void GetRewardCallBack()
    {
        // aMaxID ends as one past the index of the last true entry. For example, [true, true,
        // false] gives 2, and all false gives 0.
        int aMaxID = 0;
        bool[] aCheckArr = UIFeats.CheckAchievementMatk(EAchievementkind.SteelCombination);
        for (int i = 0; i < aCheckArr.Length; i++)
        {
            if (aCheckArr[i])
            {
                aMaxID = i + 1;
            }
        }
        UIs.GetUI<UIScores_Activities>().OpenRewardPage(Singleton<Twenty>.Inst.m_CurRewards, aMaxID);
    }

    public bool CheckFuckinOverBorderNew()
    {
        // This path returns true without setting m_eOverType, so GameOver uses whatever value the
        // field already holds.
        if (Singleton<Twenty>.Inst.IsTargetOverBorderNew())
        {
            return true;
        }
        //再判断是否有方块在边界上
        if (Singleton<Twenty>.Inst.IsHaveCubeOnBorder())
        {
            m_eOverType = EOverType.OutBorder;
            return true;
        }
        return false;
    }

    public void ClearAllCube()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same while the
        // loop walks the children.
        for (int i = 0; i < m_CubeGrid.transform.childCount; i++)
        {
            GameObject aObj = m_CubeGrid.transform.GetChild(i).gameObject;
            GameObject.Destroy(aObj);
        }
    }

#endregion
    //======================================================
    #region score_max

    public void UpdateScore(uint iScore)
    {
        // Zero-pads to six digits, so 4321 shows as 004321.
        m_LabCurScore.text = iScore.ToString("000000");
    }

    public void UpdateMaxNum(byte iMaxNum)
    {
    }
    #endregion
    //======================================================
    #region MousePosToLocal

    Vector3 MousePosToLocal()
    {
        return this.transform.InverseTransformPoint(m_2DCamera.ScreenToWorldPoint(Input.mousePosition));
    }

    Vector3 MobilePosToLocal()
    {
        // Both branches read the first touch. With no touch, the last stored m_TouchPos is
        // converted again.
        if (Input.touchCount == 1)
        {
            m_TouchPos = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0f);
        }
        else if (Input.touchCount > 1)
        {
            m_TouchPos = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0f);
        }
        return this.transform.InverseTransformPoint(m_2DCamera.ScreenToWorldPoint(m_TouchPos));
    }

    //第一次秘境合并移动到最大数字上的时候做的方法
    void FirstMoveToLeft()
    {
        // check if the object is null
        if (m_FirstMaxCube == null)
        {
            return;
        }

        // Slides the first max cube toward m_FinishLeft at m_Speed units per second. On arrival it
        // destroys the cube, shows the final indicator, plays feedback, updates the merge count
        // and resumes play.
        m_FirstMaxCube.transform.localPosition = Vector3.MoveTowards(m_FirstMaxCube.transform.transform.localPosition, m_FinishLeft, m_Speed * Time.deltaTime);
        if (m_FirstMaxCube.transform.localPosition == m_FinishLeft)
        {
            Destroy(m_FirstMaxCube.gameObject);
            m_FirstMaxCube = null;
            m_FinalCubeObj.SetActive(true);
            Effect.Play(5018, false, 5, m_FinalCubeObj.transform, Vector3.zero, 1);
            Audio.PlaySound(30053);
            UpdateCurMaxMixCount();
            GameToContinue();
        }
    }

    public void MoveToLeft()
    {
        if (m_MoveLeftList.Count == 0)
        {
            return;
        }
        // Slides each listed cube left. One that arrives is destroyed, removed from the list and
        // counted toward the merge total.
        for (int i = 0; i < m_MoveLeftList.Count; i++)
        {
            if (m_MoveLeftList[i].gameObject == null)
            {
                continue;
            }
            m_MoveLeftList[i].transform.localPosition = Vector3.MoveTowards(m_MoveLeftList[i].transform.transform.localPosition, m_FinishLeft, m_Speed * Time.deltaTime);
            if (m_MoveLeftList[i].transform.localPosition == m_FinishLeft)
            {
                Effect.Play(5018, false, 5, m_FinalCubeObj.transform, Vector3.zero, 1);
                Audio.PlaySound(30053);
                Destroy(m_MoveLeftList[i].gameObject);
                m_MoveLeftList.RemoveAt(i);
                UpdateCurMaxMixCount();
            }
        }
    }

    public void MoveToCenter()
    {
        if (m_FirstMaxCube == null)
        {
            return;
        }
    }

    void UpdateCurMaxMixCount()
    {
        m_LabFinalCount.text = "X" + Singleton<Twenty>.Inst.m_CurMaxMixCount.ToString("00");
    }

#endregion
    //======================================================
    #region openUI_closeUI
    // UIManager
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // Resets state and hides the main UI. It then either shows the lifetime-first dialog
        // (continuing in Dialogcallback), shows the today-first star screen (continuing in
        // UIStarCallback), or starts straight away.
        Effect.Play(5106, m_GameObj.transform, m_GameObj.transform, 0.01f);
        ResetData();
        UIs.CloseUI<UIMain_interface>();
        UIs.CloseUI<UIChat>();
        Singleton<Twenty>.Inst.ResetScore();
        if (Singleton<Twenty>.Inst.m_IsLifeFirstOpen)
        {
            UIs.OpenUI<UIDialog>(new object[]
                                    {(ushort)30016,0u,new UIDialog.UIDialogCallback(Dialogcallback),false});
        }
        else
        if (Singleton<Twenty>.Inst.m_IsTodayFirstOpen)
        {
                UIs.OpenUI<UIStar_Activities>(new object[]
                                    {EActivityType.Steel, new UIStar_Activities.UIStarCallBack(UIs.GetUI<UISteel>().UIStarCallback)});
        }
        else
        {
            StartGame();
        }
        base.OnOpenUI(callByPrevius, paramList);
    }

    public void Dialogcallback()
    {
        // When the given role flag is not set, the star screen runs before StartGame; otherwise
        // the game starts directly.
        if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray,
                              2401))
        {
            UIs.OpenUI<UIStar_Activities>(new object[]
                                    {EActivityType.Steel, new UIStar_Activities.UIStarCallBack(UIs.GetUI<UISteel>().UIStarCallback)}); 
        }
        else
        {
            StartGame();
        }
    }

    public void UIStarCallback()
    {
        StartGame();
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        UIMain_interface aUIMainInterface = UIs.GetUI<UIMain_interface>();
        // Turns the light controller off, shows the main interface again and resets the game state
        // before the base close runs.
        UIs.current.m_UILightController.gameObject.SetActive(false);
        aUIMainInterface.SetActive(true);
        ResetData();
        return base.OnCloseUI(paramList);
    }
    #endregion
    //======================================================
    #region Update_System

    void FixedUpdate()
    {
        // Only InGame does any work. The slide animations run there even when m_IsPause is set,
        // while board logic runs only when it is not.
        switch(m_eGameProcess)
        {
            case EGameProcess.Non:
                break;
            case EGameProcess.WaitStart:
                break;
            case EGameProcess.InGame:
                MoveToLeft();
                FirstMoveToLeft();
                if (!m_IsPause)
                {                    
                    InGameState(Singleton<Twenty>.Inst.m_eInGameState);
                }
                break;
            case EGameProcess.GameOver:
                break;
        }
    }

    void Update()
    {

    }

    void InGameState(EInGameState iInGameState)
    {
        // Order matters: falling and rising cubes are settled first. Special cubes are processed
        // only once the rising list has just emptied, and only then are the end conditions
        // checked.
        Singleton<Twenty>.Inst.SearchDownNew();
        Singleton<Twenty>.Inst.FallingCube();
        if (Singleton<Twenty>.Inst.m_UpCubeList.Count == 0)
        {     
            Singleton<Twenty>.Inst.SearchDownForNonNew();
        }
        else
        {
            Singleton<Twenty>.Inst.SearchDownForUpNew();
            Singleton<Twenty>.Inst.UpingCubes();
            if (Singleton<Twenty>.Inst.m_UpCubeList.Count == 0)
            {
                SpecialCubeEvent();
                Singleton<Twenty>.Inst.SpecialCubeSystem();
            }
        }
        if (CheckFuckinOverBorderNew() || m_IsTimeUp)
        {
            GameOver();
        }

        // Runs after a possible GameOver in the same step. TimeCount still ticks, but BarTimeRun
        // returns early because the game-over flag is now set.
        TimeCount();
        BarTimeRun();
        switch (iInGameState)
        {
            case EInGameState.Non:
                break;
            case EInGameState.OnDrag:
                m_MousePos = MobilePosToLocal();
                Singleton<Twenty>.Inst.SearchDownNew();
                // After the target cube's limits are computed, the pointer is clamped into them.
                // For example, with BORDER_LEFT -120, a pointer at x -150 becomes -120.
                BorderCalculateForCube();
                //======================================
                if (m_MousePos.x < BORDER_LEFT)
                {
                    m_MousePos = new Vector3(BORDER_LEFT, m_MousePos.y, m_MousePos.z);
                }
                if (m_MousePos.y > BORDER_UP)
                {
                    m_MousePos = new Vector3(m_MousePos.x, BORDER_UP, m_MousePos.z);
                }
                if (m_MousePos.x > BORDER_RIGHT)
                {
                    m_MousePos = new Vector3(BORDER_RIGHT, m_MousePos.y, m_MousePos.z);
                }
                if (m_MousePos.y < BORDER_DOWN)
                {
                    m_MousePos = new Vector3(m_MousePos.x, BORDER_DOWN, m_MousePos.z);
                }
                //设置选中的方块---再算出其他方块的位置
                Singleton<Twenty>.Inst.SetCubeGroupsPos(m_MousePos, true);
                // Places the dragged cube and the cubes grouped with it at the clamped position,
                // then refreshes the target cube's index name.
                Singleton<Twenty>.Inst.UpdateIndexName(Singleton<Twenty>.Inst.m_TargetCube);
                break;
            case EInGameState.DragEnd:
                break;
        }
    }
    void OnApplicationPause(bool iPause)
    {
        // Sending the app to the background opens the pause dialog, but only during a running
        // game.
        if (iPause)
        {
            OnClick_Pause();
        }
    }
#endregion
    //======================================================
    #region supermethod

	public void OnPress_Cube(GameObject iObj)
	{
        // A press starts a drag only when the left button is held, the game is neither paused nor
        // timed out, no drag is already running, and the cube's m_IndexH is at least 1.
        if (!Input.GetMouseButton(0))
        {
            return;
        }
        if (m_IsPause || m_IsTimeUp)
        {
            return;
        }
        if (Singleton<Twenty>.Inst.m_eInGameState == EInGameState.OnDrag)
        {
            return;
        }
        MSteel aCube = iObj.GetComponent<MSteel>();
        if (aCube == null)
        {
            return;
        }
        //判断是否能拖动
        if (aCube.m_IndexH < 1)
        {
            return;
        }
        // The cube is taken out of its up or fall zone and off the ground before being marked
        // OnDrag, so the loop's searches stop moving it.
        Singleton<Twenty>.Inst.m_TargetCube = aCube;

        if (aCube.m_State == eCubeState.Up)
        {
            Singleton<Twenty>.Inst.RemoveToUpZone(aCube);
        }
        if (aCube.m_State == eCubeState.Down)
        {
            Singleton<Twenty>.Inst.RemoveToFallZone(aCube);
        }
        Singleton<Twenty>.Inst.RemoveCubeInGround(aCube);
        Singleton<Twenty>.Inst.m_eInGameState = EInGameState.OnDrag;
        Singleton<Twenty>.Inst.m_TargetCube.m_State = eCubeState.OnDrag;
    }

    public void OnRelease_Cube(GameObject iObj)
    {
        if (m_IsPause || m_IsTimeUp)
        {
            return;
        }
        MSteel aCube = iObj.GetComponent<MSteel>();//坑爹，有同名
		Singleton<Twenty>.Inst.FixPosToGroupsNew(aCube, false);
        if (aCube == null)
        {
            return;
        }
        //状态归位
        Singleton<Twenty>.Inst.m_eInGameState = EInGameState.Non;
        // Setting the state back to Non above is what lets OnPress_Cube accept the next drag. The
        // released cube is marked Down and the target is cleared.
        if (Singleton<Twenty>.Inst.m_TargetCube == null)
        {
            return;
        }
        Singleton<Twenty>.Inst.m_TargetCube.m_State = eCubeState.Down;
        Singleton<Twenty>.Inst.m_TargetCube = null;
        Singleton<Twenty>.Inst.SearchDownNew();
    }

    //方块pos计算上下左右Max-------新版
    void BorderCalculateForCube()
    {
        // With no target cube, the previous limits are kept.
        if (Singleton<Twenty>.Inst.m_TargetCube == null)
        {
            return;
        }
        BORDER_LEFT = Singleton<Twenty>.Inst.GetLeftCubeBorder(Singleton<Twenty>.Inst.m_TargetCube);
        BORDER_UP = Singleton<Twenty>.Inst.GetUpCubeBorder(Singleton<Twenty>.Inst.m_TargetCube);
        BORDER_RIGHT = Singleton<Twenty>.Inst.GetRightCubeBorder(Singleton<Twenty>.Inst.m_TargetCube);
        BORDER_DOWN = Singleton<Twenty>.Inst.GetDownCubeBorder(Singleton<Twenty>.Inst.m_TargetCube);
    }

#endregion
    //======================================================
}
