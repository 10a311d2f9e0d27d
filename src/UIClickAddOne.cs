/*
 * Runs a 5x5 tap-to-add-one puzzle: tapping a tile raises its number, and when three or more
 * connected tiles share a number the others are sent back to the tapped tile, which gains one.
 * Update drives a state machine: UnitMove waits for the merging tiles to stop, UnitMoveOver and
 * SetUnitFall raise the surviving tile, drop the rest by gravity and refill empty slots with
 * recycled objects at new random numbers, and UnitFall then rescans for chain merges until none
 * remain and taps are accepted again. Tiles that reach 15 fly into a counter instead of staying on
 * the board. A tap that merges nothing costs a life and chain merges restore one; at zero lives
 * the board is tallied and the result is sent to the server, resent every 20 seconds until
 * ShowGameResult answers. m_RecordObjList is shared by all these steps, with index 0 holding the
 * tile the group merges into.
 */
#region 命名空间

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

#endregion

// 点击加一小游戏UI脚本
public class UIClickAddOne : UIController
{
    #region 变量

    // 游戏常量
    private const int               GAME_START_X    = -163;         // 棋盘方格初始X坐标
    /// <summary>
    /// Tile (column, row) sits at x = GAME_START_X + column * UNIT_WIDTH and y = GAME_START_Y - row
    /// * UNIT_HEIGHT, so higher rows lie lower on screen; column 2 row 3 lands at (1, -83).
    /// </summary>
    private const int               GAME_START_Y    = 163;          // 棋盘方格初始Y坐标
    private const int               UNIT_WIDTH      = 82;           // 棋盘方格的长度
    private const int               UNIT_HEIGHT     = 82;           // 棋盘方格的高度
    /// <summary>
    /// The board array is indexed [column, row]; these counts also fix the 25 tiles created at
    /// load.
    /// </summary>
    private const byte              GAME_COLUMN     = 5;            // 棋盘方格纵向个数
    private const byte              GAME_ROW        = 5;            // 棋盘方格横向个数

    /// <summary>
    /// Seconds, compared with accumulated Time.deltaTime in Update, between resends of the
    /// game-over packet.
    /// </summary>
    private const byte              ACTION_WAIT_TIME = 20;          // 发送结果等待时间

    /// <summary>
    /// Passed to Random.Range(int, int) with MAX_NUMBER + 1 as the exclusive bound, so fresh tiles
    /// draw 1 to 5.
    /// </summary>
    private byte                    MIN_NUMBER          = 1;        // 数字初始化最小值（包括验证值）
    private byte                    MAX_NUMBER          = 5;        // 数字初始化最大值（包括验证值）
    /// <summary>
    /// Below this score RandomNumberBaseBoard draws only 1 to 5; from it on, a 6 can appear.
    /// </summary>
    private uint                    SIX_NUMBER_APPEAR_SCORE = 20000;    // 6点数字出现的分数
    /// <summary>
    /// The chance of a 6, in percent, is SIX_BASE_RATE plus SIX_RATE_ADD_NUM for every full
    /// SIX_RATE_ADD_SCORE above the appear score, capped at SIX_MAX_RATE; the cap is reached at
    /// 45000 (10 + 5 * 2 = 20).
    /// </summary>
    private byte                    SIX_BASE_RATE           = 10;       // 6点数字基础概率
    private ushort                  SIX_RATE_ADD_SCORE      = 5000;     // 6点数字概率加强分数
    private byte                    SIX_RATE_ADD_NUM        = 2;        // 6点数字概率加值
    private byte                    SIX_MAX_RATE            = 20;       // 6点数字概率最大值
    /// <summary>
    /// Game-over bonus per tile sent to the Max counter; e.g. two Max tiles add 800.
    /// </summary>
    private int                     MAX_NUMBER_SCORE        = 400;      // MAX积分
    /// <summary>
    /// A connected group smaller than this neither merges nor, at start, needs re-rolling.
    /// </summary>
    private int                     MIN_MERGE_NUM       = 3;            // 最小合并数量
    /// <summary>
    /// Seconds UnitFall waits for the refill tweens before rescanning for chain merges.
    /// </summary>
    private float                   UNIT_MOVE_TIME      = 0.7f;         // 方格移动时间
    /// <summary>
    /// Starting lives; chain merges cannot raise the count above it.
    /// </summary>
    private byte                    MAX_LIFE_NUM        = 5;            // 生命值上限
    /// <summary>
    /// A tile whose number reaches this leaves the board for the Max counter; the counter tile
    /// itself shows this number.
    /// </summary>
    private byte                    MAX_MERGE_NUM       = 15;           // 方格合并最大值

    // 游戏状态
    private enum eGameState
    {
        /// <summary>
        /// Update acts only in UnitMove and UnitFall; the other states just block input or let a
        /// coroutine own the flow. None also stops CheckMerge from writing move paths, which the
        /// opening board check relies on.
        /// </summary>
        None,                   // 无状态
        WaitForClick,           // 等待点击
        SearchMerge,            // 搜索合并
        UnitMove,               // 方格移动
        UnitMaxAni,             // MaxAni
        UnitFall,               // 棋盘重整
        GameOver,               // 游戏结束
    }

    // 游戏数据
    private GameObject[,]           m_ChessBoardData;           // 储存棋盘数据
    /// <summary>
    /// Set once the board has dropped in and cleared at game over; Update's state machine and tile
    /// taps run only while it is true.
    /// </summary>
    private bool                    m_IsGameStart   = false;    // 游戏开始
    private eGameState              m_NowGameState  = eGameState.None;  // 当前游戏状态
    /// <summary>
    /// Shared working list: CheckMerge fills it with the connected group, index 0 being the tile
    /// the flood fill began from and the one the group merges into; later steps reuse the other
    /// entries as refill tiles.
    /// </summary>
    private List<GameObject>        m_RecordObjList = null;     // 记录相连的物件列表
    /// <summary>
    /// Pool of floating score labels; the merge and game-over animations index it by position in
    /// their tile lists.
    /// </summary>
    private List<GameObject>        m_ScoreAniObjList = null;   // 储存得分动画物件列表
    /// <summary>
    /// Scratch values for the UnitMove check in Update.
    /// </summary>
    private bool                    m_CheckBool     = false;    // 状态切换检查Bool
    private UIUnit                  m_TmpUnit       = null;     // UIUnit暂存
    /// <summary>
    /// Seconds spent in UnitFall, reset after each rescan.
    /// </summary>
    private float                   m_CountTime     = 0;        // 计数器

    /// <summary>
    /// Backing fields; the public properties below also refresh the matching UI.
    /// </summary>
    private byte                    LifeNum                 = 0;    // 生命值
    private uint                    Score                   = 0;    // 当前游戏分数
    private uint                    ComboNum                = 0;    // 当前游戏最大连击数
    /// <summary>
    /// Merges in the current tap's chain; reset on each tap.
    /// </summary>
    private uint                    CountComboNum           = 0;    // 计算当前游戏连击数
    private uint                    HighScore               = 0;    // 历史最高游戏分数
    private uint                    MaxCombo                = 0;    // 历史最高连击数
    private int                     MergeMaxNum             = 0;    // 合并Max数量
    /// <summary>
    /// Set by ScanAreaData when a chain merge happens below full life; UnitMoveOver then grants one
    /// life and clears it.
    /// </summary>
    private bool                    m_IsAddLife             = false;// 加生命Bool
    /// <summary>
    /// Only the first Max tile of a session takes the extra detour and effect in PlayMaxUnitAni.
    /// </summary>
    private bool                    m_IsFirstMergeMax       = true; // 是否第一次合成MAX

    // UI控件
    public GameObject               m_UnitParentObj;        // 棋盘方格父物件
    public GameObject               m_UnitBak;              // 棋盘方格Bak
    public GameObject               m_UnitMaxObj;           // 棋盘方格MaxUI物件
    public GameObject               m_BackBtnObj;           // 返回键物件
    public GameObject[]             m_LifeSpriteObjAy;      // 生命值动画物件
    public GameObject               m_GameTipObj;           // 游戏说说明物件
    public GameObject               m_UnitAniObj;           // 动画方格物件
    public UILabel                  m_ScoreLabel;           // 分数Label
    public UILabel                  m_MergeMaxNumLabel;     // 合并Max次数Label
    public UILabel                  m_MaxComboLabel;        // 连击Label
    public UILabel                  m_HighScoreLabel;       // 历史最高分Label
    public GameObject               m_ScoreAniBak;          // 分数动画Bak
    public UITexture                m_MachineTexture;       // 机器Texture
    public GameObject               m_ShowTipBGObj;         // 显示提示背景物件

    /// <summary>
    /// True from the first game-over send until ShowGameResult runs; while set, Update resends the
    /// result every ACTION_WAIT_TIME seconds.
    /// </summary>
    private bool                    m_IsSendOverAction = false; // 发送结果Bool
    private float                   m_ActionCountTime = 0;  // 发送结果计数器

    // 属性

    // 生命值属性
    public byte m_LifeNum
    {
        get { return LifeNum; }
        set 
        {
            LifeNum = value;
            // Every life change redraws the life icons, so the decrement in OnUnitClicked and the
            // increment in UnitMoveOver show at once.
            UpdateLifeSprite();
        }
    }
    // 分数属性
    public uint m_Score
    {
        get { return Score; }
        set 
        {
            Score = value;
            m_ScoreLabel.text = Score.ToString();
        }
    }
    // 连击属性
    public uint m_ComboNum
    {
        get { return ComboNum;}
        set
        {
            ComboNum = value;
            m_MaxComboLabel.text = "Combo = " + ComboNum;
        }
    
    }
    // 目前连击属性
    public uint m_CountComboNum
    {
        get { return CountComboNum; }
        set
        {
            CountComboNum = value;
            // Keeps m_ComboNum as the best chain of this game: e.g. a tap merge plus two chain
            // merges makes 3, which replaces a stored 2 but not a stored 4.
            if (CountComboNum > m_ComboNum)
            {
                m_ComboNum = CountComboNum;
            }
        }
    }
    // 历史高分属性
    public uint m_HighScore
    {
        get { return HighScore; }
        set
        {
            HighScore = value;
            m_HighScoreLabel.text = HighScore.ToString();
        }
    }
    // 历史连击属性
    public uint m_MaxCombo
    {
        get { return MaxCombo; }
        // Only stored; no label shows it.
        set { MaxCombo = value; }
    }
    // Max合并次数属性
    public int m_MergeMaxNum
    {
        get { return MergeMaxNum; }
        set 
        {
            MergeMaxNum = value;
            // Zero hides the Max counter tile, so ResetMergeMaxNum also hides it; any other count
            // shows it with an "x N" label.
            if (MergeMaxNum == 0)
            {
                m_UnitMaxObj.SetActive(false);
            }
            else
            {
                m_UnitMaxObj.SetActive(true);
                m_MergeMaxNumLabel.text = "x " + MergeMaxNum;
            }
        }
    }
    #endregion

    #region UIController
    // Load完成
    protected override void OnLoadComplete()
    {
        // The array must exist before InitUnit fills it, and both lists before any tap or scan.
        base.OnLoadComplete();
        m_ChessBoardData = new GameObject[GAME_COLUMN, GAME_ROW];
        m_RecordObjList = new List<GameObject>();
        m_ScoreAniObjList = new List<GameObject>();

        InitEvent();
        InitUnit();
        InitScoreAniObj();
        InitTexture();

    }

    // 打开
    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        // Queries activity state from the server, then hides the main interface and chat, which
        // PauseCallBack reopens when the player leaves.
        ClientSocket.Send((byte)msg_define.MsgMain.MINIGAME_MSG, (byte)msg_define.MsgSub.MINIGAME_ACTIVEINST_QUERY, true, true);
        UIs.CloseUI<UIMain_interface>();
        UIs.CloseUI<UIChat>();

        // Clears every flag from a previous session; state None keeps CheckMerge from recording
        // paths during the opening board check.
        m_ActionCountTime = 0;
        m_IsSendOverAction = false;
        m_IsGameStart = false;
        m_IsAddLife = false;
        m_IsFirstMergeMax = true;
        m_NowGameState = eGameState.None;
        // Tiles stay hidden until UnitPosToBeginning reactivates them after the player dismisses
        // the tip.
        CloseChessBoardObj();
        ResetLifeNum();
        ResetScore();
        ResetMergeMaxNum();
        ResetMaxComboNum();
        // Intro flow by role flags: the dialog first if flag 1210 is unset, then the activity
        // window if FLAGS_2411 is unset, otherwise straight to the tip; each callback continues
        // down the same chain.
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1210) == false)
        {
            UIs.OpenUI<UIDialog>((ushort)30024, 0u, new UIDialog.UIDialogCallback(DialogCallBack), false);
        }
        else if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)EFlagsIndex.FLAGS_2411) == false)
        {
            UIs.OpenUI<UIStar_Activities>(EActivityType.ClickAddOne, new UIStar_Activities.UIStarCallBack(UIActivitiesCallback));
        }
        else
        {
            ShowGameTip();
        }
        base.OnOpenUI(callByPrevius, paramList);
    }
    #endregion

    #region Init
    // 初始化事件
    private void InitEvent()
    {
        // Tile click handlers are set per tile in InitUnit.
        UIEventListener.Get(m_BackBtnObj).onClick = OnBackBtnClicked;
        UIEventListener.Get(m_ShowTipBGObj).onClick = OnShowTipBGClicked;
    }

    // 初始化棋盘方格
    private void InitUnit()
    {
        // Creates the 25 tiles under one parent; each tile stores its own column and row, which
        // CheckMerge and IsUnitInList read instead of searching the array.
        for (int tRow = 0; tRow < GAME_ROW; tRow++ )
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++ )
            {
                GameObject tUnitObj = Instantiate(m_UnitBak, Vector3.zero, Quaternion.identity) as GameObject;
                tUnitObj.transform.parent = m_UnitParentObj.transform;
                tUnitObj.transform.localScale = Vector3.one;
                UIEventListener.Get(tUnitObj).onClick = OnUnitClicked;
                m_ChessBoardData[tColumn, tRow] = tUnitObj;
                UIUnit tUIUnit = tUnitObj.GetComponent<UIUnit>();
                tUIUnit.m_IndexColumn = tColumn;
                tUIUnit.m_IndexRow = tRow;
            }
       }
        // 初始化Max方块物件
        m_UnitMaxObj.GetComponent<UIUnit>().m_Number = MAX_MERGE_NUM;
    }

    // 初始化分数物件
    void InitScoreAniObj()
    {
        // 25 popups cover the largest case: a 25-tile group needs 24 in SetScoreAni, and a
        // game-over pass may need one per tile.
        for (int tIndex = 0; tIndex < 5 * 5; tIndex++)
        {
            GameObject tObj = Instantiate(m_ScoreAniBak, Vector3.zero, Quaternion.identity) as GameObject;
            tObj.transform.parent = m_UnitParentObj.transform;
            tObj.transform.localPosition = Vector3.zero;
            tObj.transform.localScale = Vector3.one;
            m_ScoreAniObjList.Add(tObj);
        }
    }

    // 初始化Texture
    private void InitTexture()
    {
        TextureManager.Load("BG_1004", m_MachineTexture);
    }
    #endregion

    #region ScriptEvent
    // 弹出窗口回调
    public void DialogCallBack()
    {
        // Sends a one-byte packet holding 2, then continues to the activity window or the tip the
        // same way OnOpenUI does.
        Packet packet = new Packet();
        packet.Add((byte)2);
        ClientSocket.Send((byte)msg_define.MsgMain.MINIGAME_MSG, (byte)msg_define.MsgSub.MINIGAME_ACTIVEINST_PARTINSTR_QUERY, packet, true, true);
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)EFlagsIndex.FLAGS_2411) == false)
        {
            UIs.OpenUI<UIStar_Activities>(EActivityType.ClickAddOne, new UIStar_Activities.UIStarCallBack(UIActivitiesCallback));
        }
        else
        {
            ShowGameTip();
        }
    }

    // UI视窗回调
    public void UIActivitiesCallback()
    {
        // Same request with 1 in the packet, then shows the tip.
        Packet packet = new Packet();
        packet.Add((byte)1);
        ClientSocket.Send((byte)msg_define.MsgMain.MINIGAME_MSG, (byte)msg_define.MsgSub.MINIGAME_ACTIVEINST_PARTINSTR_QUERY, packet, true, true);
        ShowGameTip();
    }

    // 显示游戏说明
    private void ShowGameTip()
    {
        m_GameTipObj.SetActive(true);
    }

    // 显示游戏开始动画
    private IEnumerator ShowStartGame()
    {
        // Plays two effects 1.5 seconds apart, so the board is built about 3 seconds after the tip
        // is tapped.
        m_GameTipObj.SetActive(false);
        Effect.Play(5023, true, Consts.Unity_Layer_UI, this.transform, Vector3.zero, Vector3.zero, 1f, 1.5f, 3f, 0f, null, 0, false);
        Audio.PlaySound(3032, null, 0f);
        yield return new WaitForSeconds(1.5f);
        Effect.Play(5024, true, Consts.Unity_Layer_UI, this.transform, Vector3.zero, Vector3.zero, 1f, 1f, 3f, 0f, null, 0, false);
        yield return new WaitForSeconds(1.5f);
        RefreshChessBoard();
    }

    // 按钮点击回调
    public void OnBackBtnClicked(GameObject iObj)
    {
        // Leaving is offered only between moves, not while tiles animate.
        if (m_NowGameState != eGameState.WaitForClick)
            return;
        UIs.OpenUI<UICheckBox>(Text.Get(370), Text.Get(368), Text.Get(369), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(this.PauseCallBack));
    }

    public void OnShowTipBGClicked(GameObject iObj)
    {
        // Starts the opening sequence, which hides the tip before building the board.
        CoroutineMgr.StartCoroutineEx(ShowStartGame());
    }

    // 游戏暂停回调
    public void PauseCallBack( UICheckBox.ECheckResult result, object param, bool extraCheck )
    {
        UIs.CloseUI<UICheckBox>();
        // Yes closes the game and restores the main interface and chat that OnOpenUI closed; any
        // other answer just resumes.
        if (result == UICheckBox.ECheckResult.Yes)
        {
            UIs.CloseUI<UIClickAddOne>();
            UIs.OpenUI<UIMain_interface>();
            UIs.OpenUI<UIChat>();
        }
    }

    // 方格点击回调
    public void OnUnitClicked(GameObject iObj)
    {
        // Ignored unless the board is idle and the game is running, so taps during moves, falls or
        // Max animations do nothing.
        if (m_NowGameState != eGameState.WaitForClick || !m_IsGameStart)
            return;
        Audio.PlaySound(3001, null, 0f);
        // Clears flags, paths and the record list left by the previous move before building the
        // new group.
        ResetAllData();
        m_CountComboNum = 0;
        UIUnit tUIUnit = iObj.GetComponent<UIUnit>();
        // The tap itself adds one; e.g. a 3 becomes 4 and then merges with any connected 4s.
        tUIUnit.m_Number++;
        // A tap that reaches 15 skips merging: the tile alone goes to the Max counter, and with
        // only it in the list PlayMaxUnitAni refills its slot from index 0.
        if (tUIUnit.m_Number >= MAX_MERGE_NUM)
        {
            m_RecordObjList.Add(iObj);
            CoroutineMgr.StartCoroutineEx(PlayMaxUnitAni(iObj));
            m_NowGameState = eGameState.UnitMaxAni;
        }
        else
        {
            // Flood fills from the tapped tile, so it lands at index 0 and becomes the merge
            // target.
            CheckMerge(iObj);
            // 合并检查
            if (m_RecordObjList.Count >= MIN_MERGE_NUM)
            {
                m_CountComboNum++;
                UnitStartMove();
            }
            else // 没有格子牌合并，回复点击
            {
                // A miss costs one life; the game ends at zero and further taps are ignored, so
                // the byte count does not go below zero.
                ResetAllData();
                m_LifeNum--;
                if (m_LifeNum == 0)
                {
                    ShowGameOver();
                }
            }
        }
    }

    // 格子旋转动画完成回调
    public void OnTweenRotateFinished(GameObject iObj)
    {
        // Plays the tile's rotation tween backward from wherever it ended.
        TweenRotation tTweenRotation = iObj.GetComponent<TweenRotation>();
        tTweenRotation.PlayReverse();
    }

    // 分数动画完成回调
    public void OnScoreAniFinished(GameObject iObj)
    {
        // Hides a score popup once its rise finishes, returning it to the pool.
        iObj.SetActive(false);
    }


    #endregion

    #region Method

    // 更新生命值动画
    private void UpdateLifeSprite()
    {
        // Icon i (1-based) is shown when i <= lives: with 3 lives and 5 icons, icons 0 to 2 show
        // and 3 to 4 hide.
        for (int tIndex = 1; tIndex <= m_LifeSpriteObjAy.Length; tIndex++ )
        {
            if( tIndex <= m_LifeNum)
            {   
                m_LifeSpriteObjAy[tIndex-1].SetActive(true);
            }
            else
            {
                m_LifeSpriteObjAy[tIndex-1].SetActive(false);
            }    
        }
    }

    // 刷新数字棋盘
    private void RefreshChessBoard()
    {
        // Order matters: numbers are rolled and cleared of ready-made groups before the tiles are
        // shown dropping in, and input opens only at the end.
        ResetLifeNum();
        ResetScore();
        ResetMergeMaxNum();
        ResetMaxComboNum();
        ChangeUnitNumber();
        CheckLinkNumber();
        UnitPosToBeginning();
        ShowGameStart();
    }

    // 关闭棋盘方格物件
    private void CloseChessBoardObj()
    {
        for (int tRow = 0; tRow < GAME_ROW; tRow++)
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++)
            {
                // Hides the tiles until the next board drops in.
                m_ChessBoardData[tColumn, tRow].SetActive(false);
            }
        }
    }
    // 重置生命值
    private void ResetLifeNum()
    {
        m_LifeNum = MAX_LIFE_NUM;
    }

    // 重置分数
    private void ResetScore()
    {
        m_Score = 0;
    }

    // 重置合并Max数量
    private void ResetMergeMaxNum()
    {
        m_MergeMaxNum = 0;
    }

    // 重置最大连击数
    private void ResetMaxComboNum()
    {
        // Only the current game's best chain is reset; the record value in m_MaxCombo is left
        // alone.
        m_ComboNum = 0;
    }

    // 刷新方格序列数字
    private void ChangeUnitNumber()
    {
        for (int tRow = 0; tRow < GAME_ROW; tRow++)
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++)
            {
                UIUnit tUIUnit = m_ChessBoardData[tColumn, tRow].GetComponent<UIUnit>();
                // Score is reset before this, so each tile gets a uniform 1 to 5.
                tUIUnit.m_Number = UnityEngine.Random.Range(MIN_NUMBER, MAX_NUMBER + 1);
            }
        }
    }

    // 检查棋盘里是否有连续数字大于MIN_MERGE_NUM
    private void CheckLinkNumber()
    {
        // Re-rolls the board until no group of MIN_MERGE_NUM or more matching tiles exists, so a
        // new game does not open with a free merge. Each hit changes one tile of the group; any
        // change in a pass triggers a full new pass, and the recursion ends on a pass that finds
        // nothing.
        bool tCheck = false;
        for (int tRow = 0; tRow < GAME_ROW; tRow++)
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++)
            {
                UIUnit tUIUnit = m_ChessBoardData[tColumn, tRow].GetComponent<UIUnit>();
                // State is None here, so CheckMerge only collects the group without writing move
                // paths.
                m_RecordObjList.Clear();
                CheckMerge(m_ChessBoardData[tColumn, tRow]);
                if (m_RecordObjList.Count >= MIN_MERGE_NUM)
                {
                    // Index 1 is the first matching neighbour reached from the scanned tile, so
                    // changing it splits or shrinks the group.
                    UpdateUnitNumber(m_RecordObjList[1].GetComponent<UIUnit>());
                    tCheck = true;
                }
            }
        }
        if (tCheck)
        {
            CheckLinkNumber();
        }
    }

    // 根据Board随机数字
    private void UpdateUnitNumber(UIUnit iUnit)
    {
        // Stops after a single draw: a different number is written and then matches, an equal
        // number matches at once. If the draw repeats the old value, the next CheckLinkNumber pass
        // re-rolls again.
        int tRandomNumber = 0;
        while (iUnit.m_Number != tRandomNumber)
        {
           tRandomNumber = RandomNumberBaseBoard();
           if (iUnit.m_Number != tRandomNumber)
               iUnit.m_Number = tRandomNumber; 
        }
    }

    // 方格位置重整
    private void UnitPosToBeginning()
    {
        for (int tRow = 0; tRow < GAME_ROW; tRow++)
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++)
            {
                // Reactivates tiles hidden by CloseChessBoardObj or by merges.
                if (!m_ChessBoardData[tColumn, tRow].activeSelf)
                {
                    m_ChessBoardData[tColumn, tRow].SetActive(true);
                }
                UIUnit tUIUnit = m_ChessBoardData[tColumn, tRow].GetComponent<UIUnit>();
                // Each tile starts at y = 245, above the board, in its own column and tweens
                // straight down to its row; e.g. row 4 ends at y = -165.
                m_ChessBoardData[tColumn, tRow].transform.localPosition = new Vector3(GAME_START_X + tColumn * UNIT_WIDTH, 245, 0);
                TweenPosition tTweenPosition = m_ChessBoardData[tColumn, tRow].GetComponent<TweenPosition>();
                tTweenPosition.from = m_ChessBoardData[tColumn, tRow].transform.localPosition;
                tTweenPosition.to = new Vector3(m_ChessBoardData[tColumn, tRow].transform.localPosition.x, GAME_START_Y - tRow * UNIT_HEIGHT, 0);
                tTweenPosition.ResetToBeginning();
                tTweenPosition.enabled = true;
            }
        }

    }

    // 扫描棋盘范围
    private void ScanAreaData()
    {
        // 遍历棋盘数据
        for (int tRow = 0; tRow < GAME_ROW; tRow++)
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++)
            {
                UIUnit tUIUnit = m_ChessBoardData[tColumn, tRow].GetComponent<UIUnit>();
                // 非Flag状态
                if (!tUIUnit.m_IsFlag)
                {
                    m_RecordObjList.Clear();
                    // State is UnitFall, so paths are recorded for the move back to this cell.
                    CheckMerge(m_ChessBoardData[tColumn, tRow]);
                    // 合并检查
                    if (m_RecordObjList.Count >= MIN_MERGE_NUM)
                    {
                        // One group is handled per scan: the first found in row-then-column order
                        // merges into its first cell in that order, and the break leaves the rest
                        // for the next UnitFall rescan.
                        SetListFlag();
                        UnitStartMove();
                        m_CountComboNum++;
                        break;
                    }
                }
            }
            // Exits the row loop too once a group was found.
            if (m_RecordObjList.Count >= MIN_MERGE_NUM)
            {
                break;
            }
        }
        // No group left: the chain ends and taps are accepted again.
        if (m_RecordObjList.Count < MIN_MERGE_NUM)
        { // 没有格子牌合并，回复点击
            m_NowGameState = eGameState.WaitForClick;

        }
        else
        {
            // A chain merge restores one life, granted after the move in UnitMoveOver; at full
            // life nothing is added. A tap's own merge does not set this, since OnUnitClicked does
            // not come here.
            if (m_LifeNum >= MAX_LIFE_NUM)
            {
                m_LifeNum = MAX_LIFE_NUM;
            }
            else
            {
                m_IsAddLife = true;
            }
        }
    }

    // 检查合并
    private void CheckMerge(GameObject iObj)
    {
        // Recursive four-way flood fill over tiles equal to the start tile's number, collecting
        // them into m_RecordObjList with the start at index 0; depth is at most 25. Unless state
        // is None, each newly reached tile also gets the path back to the start: a copy of its
        // finder's path with the finder's position put first. E.g. A reaches B reaches C: C's path
        // is [B, A].
        UIUnit tUIUnit = iObj.GetComponent<UIUnit>();
        int tC = tUIUnit.m_IndexColumn;
        int tR = tUIUnit.m_IndexRow;
        int tNumber = tUIUnit.m_Number;

        // Returning here keeps each tile's path as it was set when the tile was first reached.
        if (IsUnitInList(iObj))
        {
            return;
        }
        m_RecordObjList.Add(iObj);
        // 右侧检查
        if (tC < GAME_COLUMN - 1)
        {
            // The in-list test runs before the path write, so a tile's path is set only by the
            // tile that first reaches it.
            UIUnit tRightUnit = m_ChessBoardData[tC + 1, tR].GetComponent<UIUnit>();
            // 右侧数字和本身相符
            if (tRightUnit.m_Number == tNumber && !IsUnitInList(m_ChessBoardData[tC + 1, tR]))
            {
                // 检查方块归属路径
                if (m_NowGameState != eGameState.None)
                {
                    // 将本方块的路径传给右边的方块
                    tRightUnit.m_PathList = new List<Vector3>(tUIUnit.m_PathList);
                    // 将本方块的位置加入右方块的路径中
                    tRightUnit.m_PathList.Insert(0,iObj.transform.localPosition);
                }
                // 检查右侧的方块
                CheckMerge(m_ChessBoardData[tC + 1, tR]);
            }
        }
        // 左侧检查
        if (tC > 0)
        {
            UIUnit tLeftUnit = m_ChessBoardData[tC - 1, tR].GetComponent<UIUnit>();
            // 左侧数字和本身相符
            if (tLeftUnit.m_Number == tNumber && !IsUnitInList(m_ChessBoardData[tC - 1, tR]))
            {
                // 检查方块归属路径
                if (m_NowGameState != eGameState.None)
                {
                    // 将本方块的路径传给左边的方块
                    tLeftUnit.m_PathList = new List<Vector3>(tUIUnit.m_PathList);
                    // 将本方块的位置加入左方块的路径中
                    tLeftUnit.m_PathList.Insert(0,iObj.transform.localPosition);
                }
                // 检查左侧的方块
                CheckMerge(m_ChessBoardData[tC - 1, tR]);
            }
        }
        // 上方检查
        if (tR < GAME_ROW - 1)
        {
            // Row + 1, which sits one UNIT_HEIGHT lower on screen.
            UIUnit tUpUnit = m_ChessBoardData[tC, tR + 1].GetComponent<UIUnit>();
            // 上方数字和本身相符
            if (tUpUnit.m_Number == tNumber && !IsUnitInList(m_ChessBoardData[tC, tR + 1]))
            {
                // 检查方块归属路径
                if (m_NowGameState != eGameState.None)
                {
                    // 将本方块的路径传给上方的方块
                    tUpUnit.m_PathList = new List<Vector3>(tUIUnit.m_PathList);
                    // 将本方块的位置加入上方块的路径中
                    tUpUnit.m_PathList.Insert(0,iObj.transform.localPosition);
                }
                // 检查上方的方块
                CheckMerge(m_ChessBoardData[tC, tR + 1]);
            }
        }
        // 下方检查
        if (tR > 0)
        {
            // Row - 1, one UNIT_HEIGHT higher on screen.
            UIUnit tDownUnit = m_ChessBoardData[tC, tR - 1].GetComponent<UIUnit>();
            // 下方数字和本身相符
            if (tDownUnit.m_Number == tNumber && !IsUnitInList(m_ChessBoardData[tC, tR - 1]))
            {
                // 检查方块归属路径
                if (m_NowGameState != eGameState.None)
                {
                    // 将本方块的路径传给下方的方块
                    tDownUnit.m_PathList = new List<Vector3>(tUIUnit.m_PathList);
                    // 将本方块的位置加入下方块的路径中
                    tDownUnit.m_PathList.Insert(0, iObj.transform.localPosition);
                }
                // 检查下方的方块
                CheckMerge(m_ChessBoardData[tC, tR - 1]);
            }
        }
    }

    // 设置列表方格牌Flag
    private void SetListFlag()
    {
        // Marks the current group so ScanAreaData passes over its tiles.
        for (int i = 0; i < m_RecordObjList.Count; i++)
            m_RecordObjList[i].GetComponent<UIUnit>().m_IsFlag = true;
    }

    // 开始方格移动
    private void UnitStartMove()
    {
        // Setting UnitMove lets Update poll the tiles' m_IsMove until all have stopped.
        m_NowGameState = eGameState.UnitMove;
        // Index 0 stays put as the merge target; only the other tiles are told to move.
        for (int tIndex = 1; tIndex < m_RecordObjList.Count; tIndex++)
        {
            UIUnit tUnit = m_RecordObjList[tIndex].GetComponent<UIUnit>();
            tUnit.StartMove();
        }
        SetScoreAni();
        // Score is added over time by a coroutine while the tiles move.
        CoroutineMgr.StartCoroutineEx(AddScore());
    }

    // 分数增加
    private IEnumerator AddScore()
    {
        // Adds number * 10 for every tile in the group, the target included, 0.05 seconds apart:
        // three 4s add 40 three times, 120 in all.
        Audio.PlaySound(30006,null,0f);
        for (int i = 0; i < m_RecordObjList.Count; i++)
        {
            m_Score += (uint)(m_RecordObjList[i].GetComponent<UIUnit>().m_Number * 10);
            yield return new WaitForSeconds(0.05f);
        }
    }

    // 出现GameStart
    private void ShowGameStart()
    {
        // Opens input; until now the guards in OnUnitClicked blocked taps.
        m_IsGameStart = true;
        m_NowGameState = eGameState.WaitForClick;
    }

    // 出现GameOver
    private void  ShowGameOver()
    {
        // Stops Update's state machine and blocks taps before the tally.
        m_IsGameStart = false;
        m_NowGameState = eGameState.GameOver;
        CoroutineMgr.StartCoroutineEx(SummarizeScore());
    }

    // 结算分数
    private IEnumerator SummarizeScore()
    {
        // Tallies the board at game over: for each number from 1 to the highest shown, every tile
        // with it scores number * 10, flips and raises a popup, with 0.5 seconds between numbers
        // present. Then each Max tile adds MAX_NUMBER_SCORE and the result is sent.
        int tArrayIndex = FindChessBoardMaxNumber();
        List<GameObject> tAllUnitObjList = new List<GameObject>();
        TweenRotation tTweenRotation;
        UILabel tLabel;
        TweenPosition tTweenPos;
        // 获得从1到最大数字的方块物件List
        for (int tRow = 0; tRow < GAME_ROW; tRow++)
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++)
            {
                tAllUnitObjList.Add(m_ChessBoardData[tColumn, tRow]);
            }
        }
        
        for (int tIndex = 1; tIndex <= tArrayIndex; tIndex++)
        {
            // FindAll runs at once, so the lambda reads the current tIndex.
            List<GameObject> tGetObj = tAllUnitObjList.FindAll((GameObject Item) => { return Item.GetComponent<UIUnit>().m_Number == tIndex; });

            if (tGetObj.Count == 0)
            {
                continue;
            }
            // E.g. tIndex 3 with 5 tiles adds 3 * 5 * 10 = 150.
            m_Score += (uint)(tIndex * tGetObj.Count * 10);
            for (int tIndexObj = 0; tIndexObj < tGetObj.Count; tIndexObj++)
            {
                tTweenRotation = tGetObj[tIndexObj].GetComponent<TweenRotation>();
                // 如果没打开就先启动
                if (!tTweenRotation.enabled)
                {
                    tTweenRotation.enabled = true;
                }
                tTweenRotation.PlayForward();
                // Popup j follows the j-th tile of this number; 25 popups cover a full board of
                // one number.
                tLabel = m_ScoreAniObjList[tIndexObj].GetComponent<UILabel>();
                tLabel.text = (tIndex * 10).ToString();
                tTweenPos = m_ScoreAniObjList[tIndexObj].GetComponent<TweenPosition>();
                tTweenPos.from = tGetObj[tIndexObj].transform.localPosition;
                tTweenPos.to = new Vector3(tGetObj[tIndexObj].transform.localPosition.x,
                                           tGetObj[tIndexObj].transform.localPosition.y + 40,
                                           tGetObj[tIndexObj].transform.localPosition.z);
                tTweenPos.ResetToBeginning();
                tTweenPos.enabled = true;
                m_ScoreAniObjList[tIndexObj].SetActive(true);
            }
            yield return new WaitForSeconds(0.5f);
        }

        // MAX牌结算
        if (m_MergeMaxNum != 0)
        {
            // E.g. 2 Max tiles add 2 * 400 = 800.
            m_Score += (uint)(m_MergeMaxNum * MAX_NUMBER_SCORE);
            tTweenRotation = m_UnitMaxObj.GetComponent<TweenRotation>();
            // 如果没打开就先启动
            if (!tTweenRotation.enabled)
            {
                tTweenRotation.enabled = true;
            }
            tTweenRotation.PlayForward();
            // Reuses popup 0, rising from the Max counter tile; its label text is not set here.
            tTweenPos = m_ScoreAniObjList[0].GetComponent<TweenPosition>();
            tTweenPos.from = m_UnitMaxObj.transform.localPosition;
            tTweenPos.to = new Vector3(   m_UnitMaxObj.transform.localPosition.x,
                                          m_UnitMaxObj.transform.localPosition.y + 40,
                                          m_UnitMaxObj.transform.localPosition.z);
            tTweenPos.ResetToBeginning();
            tTweenPos.enabled = true;
            m_ScoreAniObjList[0].SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }

        Effect.Play(5132, true, Consts.Unity_Layer_UI, this.transform, Vector3.zero, Vector3.zero, 1f, 1f, 3f, 0f, null, 0, false);
        yield return new WaitForSeconds(1.5f);

        // First send; Update keeps resending until ShowGameResult clears the flag.
        SendScoreAndCombo();
    }

    // 清空方格路径
    private void ClearUnitPath()
    {
        // Empties the move path of every tile in the current group.
        for (int tIndex = 0; tIndex < m_RecordObjList.Count; tIndex++)
            m_RecordObjList[tIndex].GetComponent<UIUnit>().m_PathList.Clear();
    }

    // 方格是否在List中
    private bool IsUnitInList(GameObject iObj)
    {
        // Compares by stored column and row rather than by object reference; tiles that left the
        // board carry -1 and match no board cell.
        UIUnit tUIUnit = iObj.GetComponent<UIUnit>();
        int tColumn = tUIUnit.m_IndexColumn;
        int tRow = tUIUnit.m_IndexRow;
        return m_RecordObjList.Exists((GameObject Item) => {return ((Item.GetComponent<UIUnit>().m_IndexColumn == tColumn) && (Item.GetComponent<UIUnit>().m_IndexRow == tRow));});
    }

    // 棋盘重整
    private void SetUnitFall()
    {
        // Runs after the group's tiles have stopped: the target gains one, the others are hidden
        // and later reused as refill tiles.
        AddUnitNumber();
        CloseMergeObj();
        // 到达Max的情况
        if (CheckNumberMax())
        {
            CoroutineMgr.StartCoroutineEx(PlayMaxUnitAni(m_RecordObjList[0]));
            m_NowGameState = eGameState.UnitMaxAni;
        }
        else
        {
            // Only indexes 1 and up leave the board here, so refilling starts at index 1 to reuse
            // exactly those objects.
            ClearDataFromChessBoard();
            UpdateChessBoardData();
            StartUnitMove(false);
            m_NowGameState = eGameState.UnitFall;
        }
    }

    // 增加单位数值
    private void AddUnitNumber()
    {
        // Index 0 is the merge target; e.g. three 3s leave it at 4.
        m_RecordObjList[0].GetComponent<UIUnit>().m_Number++;
        Effect.Play(5014, false, Consts.Unity_Layer_UI, m_RecordObjList[0].transform, 1f, 0f);
    }

    // 关闭合成物件
    private void CloseMergeObj()
    {
        // Starts at 1 so the target stays visible.
        for (int tIndex = 1; tIndex < m_RecordObjList.Count; tIndex++)
        {
            m_RecordObjList[tIndex].SetActive(false);
        }
    }

    // 检查数字max
    private bool CheckNumberMax()
    {
        return m_RecordObjList[0].GetComponent<UIUnit>().m_Number >= MAX_MERGE_NUM;
    }

    // 影藏数字动画
    private IEnumerator PlayMaxUnitAni(GameObject iObj)
    {
        // Hides the board tile and flies a separate animation tile carrying its number and
        // position; the first time it detours to (-260, 50) with an effect, about 1.8 seconds,
        // then it flies to the counter in 0.5 seconds.
        iObj.SetActive(false);
        TweenPosition _TweenPos = m_UnitAniObj.GetComponent<TweenPosition>();
        m_UnitAniObj.transform.localPosition = iObj.transform.localPosition;
        m_UnitAniObj.GetComponent<UIUnit>().m_Number = iObj.GetComponent<UIUnit>().m_Number;
        m_UnitAniObj.SetActive(true);
        if (m_IsFirstMergeMax)
        {
            m_IsFirstMergeMax = false;
            _TweenPos.from = iObj.transform.localPosition;
            _TweenPos.to = new Vector3(-260,50,0);
            _TweenPos.ResetToBeginning();
            _TweenPos.enabled = true;
            yield return new WaitForSeconds(0.3f);
            Effect.Play(5018,false,Consts.Unity_Layer_UI,m_UnitAniObj.transform,Vector3.zero,1,false,0);
            yield return new WaitForSeconds(1.5f);
        }
        _TweenPos.from = m_UnitAniObj.transform.localPosition;
        _TweenPos.to = m_UnitMaxObj.transform.localPosition; 
        _TweenPos.ResetToBeginning();
        _TweenPos.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Effect.Play(5018,false,Consts.Unity_Layer_UI,m_UnitMaxObj.transform,Vector3.zero,1,true,0);
        UIUnit tUnitUnit = iObj.GetComponent<UIUnit>();
        // The Max tile leaves the board like the merged ones, so its slot joins the refill; with
        // ClearDataFromChessBoard below, every entry of the list is off the board, hence
        // StartUnitMove(true) refills from index 0.
        m_ChessBoardData[tUnitUnit.m_IndexColumn, tUnitUnit.m_IndexRow] = null;
        tUnitUnit.m_IndexColumn = -1;
        tUnitUnit.m_IndexRow = -1;
        m_UnitAniObj.SetActive(false);
        // Raises the counter, which shows the Max tile and its "x N" label.
        m_MergeMaxNum++;
        ClearDataFromChessBoard();
        UpdateChessBoardData();
        StartUnitMove(true);
        m_NowGameState = eGameState.UnitFall;
    }

    // 从棋盘数据中清除数据
    private void ClearDataFromChessBoard()
    {
        // Index 0 is kept: it is the merge target, or, in the Max case, already removed by
        // PlayMaxUnitAni.
        for (int i = 1; i < m_RecordObjList.Count; i++ )
        {
            UIUnit tUIUnit = m_RecordObjList[i].GetComponent<UIUnit>();   
            // -1 marks the tile as off the board, so IsUnitInList matches no board cell with it
            // and StartUnitMove treats it as new.
            m_ChessBoardData[tUIUnit.m_IndexColumn, tUIUnit.m_IndexRow] = null;
            tUIUnit.m_IndexColumn = -1;
            tUIUnit.m_IndexRow = -1;
        }
    }

    // 更新棋盘数据
    private void UpdateChessBoardData()
    {
        // Applies gravity toward higher row numbers, which lie lower on screen. Scanning from the
        // bottom row up settles lower tiles first, so upper ones fall onto them. E.g. rows 2 and 3
        // empty in a column: the row 1 tile moves to row 3, then the row 0 tile to row 2.
        int tCheck = 0;
        for (int tRow = GAME_ROW - 1; tRow >= 0; tRow-- )
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++ )
            {
                if(m_ChessBoardData[tColumn,tRow] == null)
                {
                    continue;
                }
                // Only the array changes here; positions are tweened later by StartUnitMove, which
                // spots changed slots through the tiles' old indexes.
                tCheck = FindBelowRow(tColumn, tRow);
                if (tCheck == tRow)
                {
                    continue;
                }
                else
                {
                    m_ChessBoardData[tColumn, tCheck] = m_ChessBoardData[tColumn, tRow];
                    m_ChessBoardData[tColumn, tRow] = null;
                }
            }
        }
    }

    // 找下面的行数
    private int FindBelowRow (int iColumn, int iRow)
    {
        // Follows empty slots downward and returns the lowest empty row directly below, or iRow
        // itself if the next slot is filled or iRow is the bottom.
        if (iRow == GAME_ROW - 1)
        {
            return iRow;
        }
        if (m_ChessBoardData[iColumn, iRow + 1] == null)
        {
            return FindBelowRow(iColumn, iRow + 1);
        }
        return iRow;
    }

    // 开始单位移动
    private void StartUnitMove(bool iBool)
    {
        // Fills each empty slot, left at column tops by UpdateChessBoardData, with the next
        // recycled tile from m_RecordObjList starting at tStart, gives it a number from
        // RandomNumberBaseBoard and puts it above the board at y = 245. Moved and new tiles get
        // new indexes and a tween to their slot; tiles whose indexes already match are left alone.
        // The empty slots must number m_RecordObjList.Count - tStart, which both callers keep.
        bool tFlag = false;
        int tStart = 1;
        // True when the Max tile at index 0 has left the board too and is reused as well.
        if (iBool)
        {
            tStart = 0;
        }
        for (int tRow = GAME_ROW - 1; tRow >= 0; tRow--)
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++)
            {
                tFlag = false;
                if (m_ChessBoardData[tColumn, tRow] == null)
                {
                    m_RecordObjList[tStart].GetComponent<UIUnit>().m_Number = RandomNumberBaseBoard();
                    m_ChessBoardData[tColumn, tRow] = m_RecordObjList[tStart];
                    m_ChessBoardData[tColumn, tRow].transform.localPosition = new Vector3(GAME_START_X + tColumn * UNIT_WIDTH, 245, 0);
                    tStart++;
                    tFlag = true;
                }

                UIUnit tNumberUnit = m_ChessBoardData[tColumn, tRow].GetComponent<UIUnit>();
                if (!tFlag)
                {
                    // Unmoved tiles keep their place; a tile that fell still holds its old indexes
                    // and fails this test.
                    if (tNumberUnit.m_IndexColumn == tColumn && tNumberUnit.m_IndexRow == tRow)
                    {
                        continue;
                    }
                }
                tNumberUnit.m_IndexColumn = tColumn;
                tNumberUnit.m_IndexRow = tRow;
                TweenPosition tNumberTween = m_ChessBoardData[tColumn, tRow].GetComponent<TweenPosition>();
                tNumberTween.from = m_ChessBoardData[tColumn, tRow].transform.localPosition;
                tNumberTween.to = new Vector3(GAME_START_X + tColumn * UNIT_WIDTH, GAME_START_Y - tRow * UNIT_HEIGHT, 0);
                tNumberTween.ResetToBeginning();
                tNumberTween.enabled = true;
                // Recycled tiles were hidden by CloseMergeObj or PlayMaxUnitAni.
                tNumberUnit.gameObject.SetActive(true);
            }
        }
    }

    // 出现分数特效
    private void SetScoreAni()
    {
        // Popup index - 1 goes with group tile index, since the target at index 0 shows none; each
        // shows number * 10 and rises 40 units from its tile.
        for (int tIndex = 1; tIndex < m_RecordObjList.Count; tIndex++)
        {
            UIUnit tUIUnit = m_RecordObjList[tIndex].GetComponent<UIUnit>();
            TweenPosition tTweenPos = m_ScoreAniObjList[tIndex-1].GetComponent<TweenPosition>();
            UILabel tLabel = m_ScoreAniObjList[tIndex - 1].GetComponent<UILabel>();
            tLabel.text = (tUIUnit.m_Number * 10).ToString();
            tTweenPos.from = m_RecordObjList[tIndex].transform.localPosition;
            tTweenPos.to = new Vector3(m_RecordObjList[tIndex].transform.localPosition.x, 
                                        m_RecordObjList[tIndex].transform.localPosition.y + 40,
                                        m_RecordObjList[tIndex].transform.localPosition.z);
            tTweenPos.ResetToBeginning();
            tTweenPos.enabled = true;
            m_ScoreAniObjList[tIndex - 1].SetActive(true);
        }
    }
  
    // 随机数字基于数字棋盘
    private int RandomNumberBaseBoard()
    {
        // E.g. any score under 20000 gives 1 to 5 with equal odds.
        if (m_Score < SIX_NUMBER_APPEAR_SCORE)
        {
            return UnityEngine.Random.Range(MIN_NUMBER, MAX_NUMBER + 1);
        }
        else
        { 
            int tNumber = 0;              //结果数字
            // Six cumulative thresholds on a 0 to 99 roll: entry i is (i + 1) * tNews and the last
            // is 100, so a 6 takes what remains after five equal shares.
            uint[] tMapAy = new uint[MAX_NUMBER + 1];     //概率数组
            // This branch needs score >= 20000, so the uint subtraction cannot go below zero. E.g.
            // score 30000: 10 + (10000 / 5000) * 2 = 14.
            uint tSixRate = SIX_BASE_RATE + ((m_Score - SIX_NUMBER_APPEAR_SCORE) / SIX_RATE_ADD_SCORE) * SIX_RATE_ADD_NUM;
            if (tSixRate > SIX_MAX_RATE)
            {
                tSixRate = SIX_MAX_RATE;
            }
            // Integer division: with rate 14, (100 - 14) / 5 = 17, giving thresholds 17, 34, 51,
            // 68, 85, 100, so 1 to 5 take 17 rolls each and 6 takes the last 15.
            uint tNews = (100 - tSixRate) / MAX_NUMBER;
            for (int i = 0; i < tMapAy.Length; i++)
            {
                if (i == tMapAy.Length - 1)
                {
                    tMapAy[i] = 100;
                }
                else
                {
                    tMapAy[i] = (uint)((i + 1) * tNews);
                }
            }
            int tTarget = UnityEngine.Random.Range(1, 10000);
            // The remainder lies in 0 to 99, below the last threshold of 100, so the loop always
            // picks a number from 1 to 6.
            tTarget %= 100;     //必须不大于100
            for (int i = 0; i < tMapAy.Length; i++)
            {
                if (tTarget < tMapAy[i])
                {
                    tNumber = i + 1;
                    break;
                }
            }
            return tNumber;
        }
    }

    // 获得当前棋盘的最大数字
    private int FindChessBoardMaxNumber()
    {
        UIUnit tUIUnit;
        // Null slots are skipped; e.g. a board whose highest tile is 9 returns 9.
        int tResult = 0;
        for (int tRow = 0; tRow < GAME_ROW; tRow++)
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++)
            {
                if (m_ChessBoardData[tColumn, tRow] != null)
                {
                    tUIUnit = m_ChessBoardData[tColumn, tRow].GetComponent<UIUnit>();
                    if (tUIUnit.m_Number > tResult)
                    {
                        tResult = tUIUnit.m_Number;
                    }
                }
            }
        }
        return tResult;
    }

    // 移动方格动画结束
    private IEnumerator UnitMoveOver()
    {
        // Short pauses let the finished move settle before the life icon and the board change.
        yield return new WaitForSeconds(0.1f);
        if (m_IsAddLife)
        {
            m_LifeNum++;
            m_IsAddLife = false;
            yield return new WaitForSeconds(0.1f);
        }
        SetUnitFall();
    }

    #endregion

    #region MonoBehaviour

    // Update
    private void Update()
    {
        // The resend timer does not depend on m_IsGameStart, so it keeps running after game over.
        if (m_IsSendOverAction)
        {
            m_ActionCountTime += Time.deltaTime;
            if (m_ActionCountTime > ACTION_WAIT_TIME)
            {
                m_ActionCountTime = 0;
                SendScoreAndCombo();
            }
        }

        if (m_IsGameStart)
        {
            switch (m_NowGameState)
            {
                // 等待点击
                case eGameState.WaitForClick:
                    break;
                // 搜寻合并
                case eGameState.SearchMerge:
                    break;
                // 方格移动
                case eGameState.UnitMove:
                    m_CheckBool = true;
                    // Any group tile still flagged as moving keeps the state at UnitMove for
                    // another frame.
                    for (int tIndex = 0; tIndex < m_RecordObjList.Count; tIndex++ )
                    {
                        m_TmpUnit = m_RecordObjList[tIndex].GetComponent<UIUnit>();
                        if (m_TmpUnit.m_IsMove)
                        {
                            m_CheckBool = false;
                            break;
                        }
                    }
                    if (m_CheckBool)
                    {
                        // Switching to None first stops this check from starting UnitMoveOver
                        // again on the next frame.
                        m_NowGameState = eGameState.None;
                        CoroutineMgr.StartCoroutineEx(UnitMoveOver());
                    }
                    break;
                // MaxAni
                case eGameState.UnitMaxAni:
                    break;
                // 棋盘重整
                case eGameState.UnitFall:
                    // After UNIT_MOVE_TIME seconds the falls are taken as done and the board is
                    // rescanned; each chain merge passes through here once.
                    m_CountTime += Time.deltaTime;
                    if (m_CountTime > UNIT_MOVE_TIME)
                    {
                        m_CountTime = 0;
                        ResetAllData();
                        ScanAreaData();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    // 重置所有方格牌状态
    private void ResetAllData()
    {
        // Needs every board slot filled; StartUnitMove refills all empty slots before UnitFall
        // reaches here, and a tap only comes when the board is idle.
        for (int tRow = 0; tRow < GAME_ROW; tRow++)
        {
            for (int tColumn = 0; tColumn < GAME_COLUMN; tColumn++)
            {
                UIUnit tUnit = m_ChessBoardData[tColumn, tRow].GetComponent<UIUnit>();
                tUnit.m_IsFlag = false;
                tUnit.m_IsMove = false;
                tUnit.m_PathList.Clear();
            }
        }
        // Clearing the list also drops the previous group's recycled tiles, which are back on the
        // board.
        m_RecordObjList.Clear();
    }
    #endregion
  
    // 更新数据
    public void UpdateAction( uint iHighScore, uint iMaxCombo )
    {
        // Stores the server's record values; the high score also updates its label.
        m_HighScore = iHighScore;
        m_MaxCombo = iMaxCombo;
    }

    // 显示游戏全服分数动画
    public void ShowGameResult(string iFriendName, uint iFriendScore)
    {
        // The server has answered, so resending stops; the shown best is the larger of this score
        // and the stored high score.
        m_IsSendOverAction = false;
        UIs.OpenUI<UIScores_Activities>(EActivityType.ClickAddOne,
                                        m_Score.ToString(),
                                        m_Score > m_HighScore ? m_Score.ToString() : m_HighScore.ToString(),
                                        new UIScores_Activities.GetRewardCallBack(GetRewardCallBack),
                                        iFriendName,
                                        iFriendScore);
    }

    // 获得奖励
    private void GetRewardCallBack()
    {
        // Sends the reward claim when the result window calls back.
        ClientSocket.Send((byte)msg_define.MsgMain.MINIGAME_MSG, (byte)msg_define.MsgSub.MINIGAME_ACTIVEINST_TAKE, true, true);
    }


    // 发送分数与连击数
    private void SendScoreAndCombo()
    {
        // Reports 15 as the largest number once any tile reached the Max counter, otherwise the
        // board's highest; it is sent as a byte after score and combo.
        int tLargestNum = 1;
        if (m_MergeMaxNum > 0)
        {
            tLargestNum = MAX_MERGE_NUM;
        }
        else
        {
            tLargestNum = FindChessBoardMaxNumber();
        }
        Packet tPacket = new Packet();
        tPacket.Add(m_Score);
        tPacket.Add(m_ComboNum);
        tPacket.Add((byte)tLargestNum);
        ClientSocket.Send((byte)msg_define.MsgMain.MINIGAME_MSG, (byte)msg_define.MsgSub.MINIGAME_ACTIVEINST_OVER, tPacket, true, true);
        // Arms the resend loop in Update; ShowGameResult disarms it.
        m_IsSendOverAction = true;
    }
}
