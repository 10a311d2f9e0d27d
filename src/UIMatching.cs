/*
 * Runs a five-stage pair-matching game: each stage lays a bordered grid of pooled cubes, deals
 * tile kinds in even counts and counts a timer down while the player picks pairs. EazyAStar keeps
 * the kind grid and accepts a pair only if straight rays through empty cells, turning at most
 * twice, join the two tiles. It also finds hint pairs and rebuilds the corners of the line to
 * draw. Cube_Click routes a second pick into ScoreCount, which erases the pair, scores it and
 * calls CheckTipANDChangeLevel to advance or reshuffle. Update and FixedUpdate drive the timers by
 * GamePhase, and the end of the game sends the score through ClientSocket.
 */
using UnityEngine;
using System.Collections.Generic;


public partial class UIMatching : MonoBehaviour
{
    #region mdSendC_S

    /// <summary>
    /// 送出開啟洞若觀火
    /// </summary>
    public void SendOpenUI()
    {
        D.Log("Send 20_71");
        // The request carries an empty packet; only the two command numbers passed to
        // ClientSocket.Send identify it.
        Packet _packet = new Packet();
        ClientSocket.Send(20, 71, _packet, true, true);
    }

    /// <summary>
    /// 要求EYE分數
    /// </summary>
    public void SendTodayScore()
    {
        D.Log("C:20_60<要求活動資訊> EYE");
        byte _type = 17;
        Singleton<Role>.Inst.Send_20_060(_type);
    }

    private const byte MaxLevel = 5;
    /// <summary>
    /// Started by EndGame. After a two-second wait it raises the eye-sight UI's stored best if
    /// m_TotleScore alone beats it, then sends the total plus any pending delay score. It zeroes
    /// the delay so the same amount cannot be sent twice.
    /// </summary>
    public System.Collections.IEnumerator SendGameFinished()
    {
        const float _WaitTime = 2f;

        yield return new WaitForSeconds(_WaitTime);
        D.Log("Send 20_72");
        if (this.m_TotleScore > UIs.GetUI<UIEyeSight>().m_HistoryScore_HIDE)
        {
            UIs.GetUI<UIEyeSight>().m_HistoryScore_HIDE = this.m_TotleScore;
        }
        uint _Score = m_TotleScore + m_DelayScore;
        m_DelayScore = 0;
        Packet _packet = new Packet();
        _packet.Add(_Score);
        //送出 結束遊戲
        ClientSocket.Send(20, 72, _packet, true, true);

        yield return true;
    }
    #endregion

    #region<基本參數設定>

    /// <summary>
    /// Two hint markers, one for each tile of the suggested pair; BTN_Click_Tip parents them under
    /// the two cubes and Reset returns them to m_GridRoot.
    /// </summary>
    [SerializeField]
    GameObject[] m_TipObj = new GameObject[2];
    [SerializeField]
    GameObject m_Seed;//製造方盒的原材料

    [SerializeField]
    GameObject m_GridRoot;//方盒組子根目錄
    [SerializeField]
    GameObject m_SelectMark;//選取方盒的根目錄
    [SerializeField]
    MLineMaker m_Line;//線條根目錄
    byte m_ShowSelectMark_X;//所顯示選取方盒的位置X
    byte m_ShowSelectMark_Y;//所顯示選取方盒的位置Y

    #endregion

    #region<關卡參數與設定>


    /// <summary>
    /// Indexed by stage number and filled once by InitStageLevelData.
    /// </summary>
    C_LevelData[] m_StageLevelData;//關卡參數
    /// <summary>
    /// Extra gap added to m_GridSide when FillTile spaces the cubes.
    /// </summary>
    byte m_interval;//方塊距

    /// <summary>
    /// Spacing unit for FillTile, and the size handed to m_Line.Init.
    /// </summary>
    const int m_GridSide = 55;//網格邊長
    /// <summary>
    /// Index of the next pooled cube that the m_Cube_Stock getter will hand out.
    /// </summary>
    int m_Stock_Count;//方盒存貨的計數
    /// <summary>
    /// 140 cubes: the largest stage is 8 rows by 12 columns, and with its one-cell border FillTile
    /// needs (8+2)×(12+2) = 140 cells, so each stage fits in this pool.
    /// </summary>
    GameObject[] m_GameObj_AY = new GameObject[20 * 7];//將方盒的物件先準備好
    /// <summary>
    /// Reading hands out the next pooled cube and advances the counter. Assigning any value, as
    /// FillTile does with null, rewinds the counter to the first cube.
    /// </summary>
    GameObject m_Cube_Stock//去取方盒庫存
    {
        get
        {
            GameObject _Value = m_GameObj_AY[m_Stock_Count];
            ++m_Stock_Count;
            return _Value;
        }
        set
        {
            m_Stock_Count = 0;
        }
    }
    /// <summary>
    /// 盤面上顯示當前所有方塊物件id的檢查盤
    /// </summary>
    Checkerboard<GameObject> m_Checkerboard_GameObj;

    #endregion

    #region<分數設定>

    /// <summary>
    /// 分數的計算板加到頂層的分數上
    /// </summary>
    uint[] m_StageScore = new uint[MaxLevel + 1];

    [SerializeField]
    UILabel m_Label_ScoreTotle;
    [SerializeField]
    UILabel m_Label_HistoryScore;
    [SerializeField]
    Eye_ScoreAni m_ScoreAniTop;//在pannel中心出現
    [SerializeField]
    Eye_ScoreAni m_ScoreAni_1;//在員一出現
	[SerializeField]
    Eye_ScoreAni m_ScoreAni_2;//在員二出現
    /// <summary>
    /// Seconds of doubled scoring that one use of the BTN3 item grants.
    /// </summary>
    float m_DoubleScoreMAXTime = 30;//道具影響時間

    /// <summary>
    /// Write-only: a write only renders the label text, and no value is stored.
    /// </summary>
    public uint m_HistoryScore
    {
        set { m_Label_HistoryScore.text = Text.Get(231)+ value.ToString(); }
    }

    uint m_TotleScore_HIDE = 0;
    /// <summary>
    /// 取消屬性直接加分數
    /// </summary>
    public uint m_TotleScore
    {
        get { return m_TotleScore_HIDE; }
        set
        {
            if (m_TotleScore_HIDE != value)
            {
                m_TotleScore_HIDE = value;
                m_Label_ScoreTotle.text = m_TotleScore_HIDE.ToString();
            }
        }
    }

    /// <summary>
    /// Sums every stage slot and writes the result through m_TotleScore so the label refreshes.
    /// ScoreCount adds to m_StageScore without calling this, so the shown total waits for the next
    /// ADD_DelayScore or ClearScore.
    /// </summary>
    public void UpdateScore()//設定實際屬性值
    {
        uint _Score = 0;
        for (int i = 0; i < m_StageScore.Length; i++)
        {
            _Score += m_StageScore[i];
        }
        m_TotleScore = _Score;
    }

    /// <summary>
    /// Set true when stage 1 starts and cleared by any of the three item buttons;
    /// CheckTipANDChangeLevel pays the stage 5 bonus of 15000 only while it is still true.
    /// </summary>
    bool m_Skill_Bonus;//是否使用過道具,若有則此處為false
    /// <summary>
    /// Set by CheckTipANDChangeLevel and Gold_Finger. ADD_DelayScore folds it into the stage score
    /// and SendGameFinished adds it on top; each of them zeroes it.
    /// </summary>
    uint m_DelayScore;//中繼分數扣額度,在"結束"時才計算入上層

    #endregion

    #region<道具設定>

    /// <summary>
    /// Remaining double-score uses. It is a plain field, so its label only refreshes through
    /// m_DoubleScore, m_showScoreDoubleTime or ReSetItem.
    /// </summary>
    byte m_BTN3Times;
    [SerializeField]
    UILabel m_Lable_BTN3;//道具的文字方塊
    [SerializeField]
    UISprite m_BTN3;
    byte m_BTN2Times_HIDE = 0;
    [SerializeField]
    UILabel m_Lable_BTN2;//道具的文字方塊
    [SerializeField]
    UISprite m_BTN2;
    byte m_BTN1Times_HIDE = 0;
    [SerializeField]
    UILabel m_Lable_BTN1;//道具的文字方塊
    [SerializeField]
    UISprite m_BTN1;


    /// <summary>
    /// m_BTN1 and m_BTN2 show N while uses remain and R at zero. The double-score button shows D
    /// while it counts down, and otherwise N or R, or D when m_showScoreDoubleTime reaches zero
    /// with no uses left.
    /// </summary>
    readonly string m_BG_D_SpriteName = "button_004_N";
    readonly string m_BG_N_SpriteName = "button_005_N";
    readonly string m_BG_R_SpriteName = "button_4or5_D";

    float m_DoubleScore_HIDE = 0;//倍率道具的時間計數器
    /// <summary>
    /// FixedUpdate subtracts from this value each step during Play. A positive value feeds its
    /// whole seconds to m_showScoreDoubleTime for the countdown label. Zero or less clamps to 0 and
    /// restores the uses label, so it never stays negative.
    /// </summary>
    float m_DoubleScore
    {
        get { return m_DoubleScore_HIDE; }
        set
        {
            // Example: 12.7 s shows 12. At 0.4 s the floor is 0, so m_showScoreDoubleTime already
            // restores the uses label during the last second.
            if (value > 0)
            {
                m_DoubleScore_HIDE = value;
                m_showScoreDoubleTime = Mathf.FloorToInt(m_DoubleScore);
            }
            else
            {
                m_DoubleScore_HIDE = 0;
                m_Lable_BTN3.text = string.Format(Text.Get(560108), m_BTN3Times);
                m_BTN3.spriteName = m_BTN3Times > 0 ? m_BG_N_SpriteName : m_BG_R_SpriteName;
            }
        }
    }
    /// <summary>
    /// Every write, including the decrement in BTN_Click_ClearTable, refreshes the label and
    /// switches the sprite to R at zero and to N otherwise.
    /// </summary>
    byte m_BTN2Times
    {
        get
        {
            return m_BTN2Times_HIDE;
        }
        set
        {
            m_BTN2Times_HIDE = (byte)value;
            m_Lable_BTN2.text = string.Format(Text.Get(560107), m_BTN2Times_HIDE.ToString());

            if (m_BTN2Times_HIDE == 0)
            {
                m_BTN2.spriteName = m_BG_R_SpriteName;
            }
            else
            {
                m_BTN2.spriteName = m_BG_N_SpriteName;
            }
        }
    }
    /// <summary>
    /// Same pattern as m_BTN2Times, for the hint item spent in BTN_Click_Tip.
    /// </summary>
    byte m_BTN1Times
    {
        get
        {
            return m_BTN1Times_HIDE;
        }
        set
        {
            m_BTN1Times_HIDE = (byte)value;
            m_Lable_BTN1.text = string.Format(Text.Get(560106), m_BTN1Times_HIDE.ToString());

            if (m_BTN1Times_HIDE == 0)
            {
                m_BTN1.spriteName = m_BG_R_SpriteName;
            }
            else
            {
                m_BTN1.spriteName = m_BG_N_SpriteName;
            }
        }
    }
    int m_showScoreDoubleTime_HIDE = 0;
    /// <summary>
    /// A positive value that differs from the stored one sets sprite D and the seconds label, so
    /// the label changes only once per whole second. Zero restores the uses label, with N while
    /// uses remain and D otherwise. Negative values are ignored.
    /// </summary>
    int m_showScoreDoubleTime
    {
        get
        {
            return m_showScoreDoubleTime_HIDE;
        }
        set
        {
            if (value != m_showScoreDoubleTime_HIDE && value > 0)
            {
                m_showScoreDoubleTime_HIDE = value;
                m_BTN3.spriteName = m_BG_D_SpriteName;
                m_Lable_BTN3.text = string.Format(Text.Get(560105), m_showScoreDoubleTime_HIDE);
            }
            if (value == 0)
            {
                m_showScoreDoubleTime_HIDE = 0;
                m_Lable_BTN3.text = string.Format(Text.Get(560108), m_BTN3Times);
                m_BTN3.spriteName = m_BTN3Times > 0 ? m_BG_N_SpriteName : m_BG_D_SpriteName;
            }
        }
    }


    #endregion

    C_LevelData m_NowLevelData_HIDE;
    /// <summary>
    /// Assigning a level resets everything sized by its kind count. Weights get slot 0 left at 0,
    /// so kind 0, the empty cell, is never dealt. It also draws a fresh set of icons and clears the
    /// per-kind counts. The timer goes straight to the backing field because the m_showTime setter
    /// ignores writes outside Play.
    /// </summary>
    C_LevelData m_NowLevelData
    {
        get { return m_NowLevelData_HIDE; }
        set
        {
            m_NowLevelData_HIDE = value;

            m_Weights = new decimal[m_NowLevelData._Kind];//權重重置

            for (int i = 1; i < m_Weights.Length; i++)
            {
                m_Weights[i] = 1;
            }
            RandIcon();//圖片抽新的

            m_EachKindTiles = new int[m_NowLevelData._Kind];//數量陣列重置
            m_ShowTime_HIDE = m_NowLevelData._Time;
        }
    }
    //現在關卡 關卡等級設定
    StageLevel m_StageLevel_HIDE = StageLevel.none;
    /// <summary>
    /// Only stages 1 to 5 load anything; setting none, as CloseUI does, just stores it. Entering
    /// stage 1 destroys any previous pool and builds a new one, and later stages reuse that pool.
    /// m_StageLevelData must already be filled, which StartGame ensures.
    /// </summary>
    StageLevel m_StageLevel
    {
        get { return m_StageLevel_HIDE; }
        set
        {
            m_StageLevel_HIDE = value;

            if (m_StageLevel > 0 && m_StageLevel <= StageLevel.Stage_5)
            {
                if (m_StageLevel == StageLevel.Stage_1)
                {//第一關執行方塊堆疊物件產生
                    // ClearScore nulls this board, so right after onOpen the destroy step is
                    // skipped and only MakeTile runs.
                    if (m_Checkerboard_GameObj != null )
                    {
                        ClearAll();
                    }
                    MakeTile();
                    m_Skill_Bonus = true;
                }
                m_StageLable.text = string.Format(Text.Get(560104), Function.ToChineseNumber((int)m_StageLevel_HIDE));
                m_NowLevelData = m_StageLevelData[(int)m_StageLevel_HIDE];
            }
        }
    }
    [SerializeField]
    UILabel m_StageLable;
    //<左上>關卡標籤 歡迎光臨X關 
    [SerializeField]
    UILabel m_StageLable_Center;
    //<中心>關卡標籤 洞若觀火上的 請於X秒
    float m_StageStartWait_HIDE = 0f;//階段開始等待 的時間
    /// <summary>
    /// Reaching zero or below ends the countdown: it hides the centre label and calls StartGame,
    /// which moves to the next stage. StageStartWait arms the countdown by writing the backing
    /// field, because a positive write here only stores the value.
    /// </summary>
    float m_StageStartWait//關卡倒數
    {
        get { return m_StageStartWait_HIDE; }
        set
        {
            if (value <= 0)
            {
                m_StageStartWait_HIDE = 0;
                m_StageLable_Center.enabled = false;
                StartGame();
            }
            else
            {
                m_StageStartWait_HIDE = value;
            }
        }
    }
    #region<遊戲階段有五>

    /// <summary>
    /// Seconds between clearing a stage and StartGame for the next one.
    /// </summary>
    const float m_StageStartWaitMAX = 2f;
    GamePhase m_Gamephase_HIDE = GamePhase.none;
    /// <summary>
    /// Reads ChangeStage whenever the countdown is nonzero, whatever phase is stored. While it
    /// runs, the timer, clicks and item uses wait; StartGame stores Play once the countdown
    /// finishes.
    /// </summary>
    GamePhase m_Gamephase
    {
        get
        {
            if (m_StageStartWait != 0)
            {
                return GamePhase.ChangeStage;
            }
            return m_Gamephase_HIDE;
        }
        set
        {
            if (m_Gamephase_HIDE != value)
            {
                m_Gamephase_HIDE = value;
            }
        }
    }
    enum GamePhase
    {
        none,
        Pause,//暫停
        End,//結束遊戲
        ChangeStage,//轉到下一關
        Play = 9//進行遊戲
    }
    #endregion

    #region<關卡參數>

    /// <summary>
    /// Per-stage settings: rows (_Hight), columns (_Lenth), kind count including the empty kind 0,
    /// local position of m_GridRoot, and the time limit in seconds.
    /// </summary>
    class C_LevelData
    {
        public byte Level;
        public byte _Hight;
        public byte _Lenth;
        public byte _Kind;

        public int _X;
        public int _Y;

        public float _Time;

        public C_LevelData(byte i_Level, int i_X, int i_Y, byte i_Kind, byte i_Hight, byte i_Lenth, float i_Time)
        {
            Level = i_Level;
            _X = i_X;
            _Y = i_Y;
            _Kind = i_Kind;
            _Hight = i_Hight;
            _Lenth = i_Lenth;
            _Time = i_Time;
        }
    }
    /// <summary>
    /// Fills the table once per component, and later calls keep it. Row 0 is a blank placeholder.
    /// Stage 1, for example, is a 4×4 board with kinds 1 to 5 and 21 seconds. Each stage has an
    /// even cell count, so pairs divide it exactly.
    /// </summary>
    void InitStageLevelData()//初始化參數
    {
        if (m_StageLevelData == null)
        {
            m_StageLevelData = new C_LevelData[MaxLevel + 1];

            m_StageLevelData[0] = new C_LevelData(0, 0, 0, 0, 0, 0, 0);
            m_StageLevelData[1] = new C_LevelData(1, -13, 108, 6, 4, 4, 21f);
            m_StageLevelData[2] = new C_LevelData(2, -55, 125, 11, 5, 6, 41f);
            m_StageLevelData[3] = new C_LevelData(3, -100, 155, 15, 6, 8, 66f);
            m_StageLevelData[4] = new C_LevelData(4, -145, 185, 17, 7, 10, 111f);
            m_StageLevelData[5] = new C_LevelData(5, -230, 215, 21, 8, 12, 136f);
        }
    }

    enum StageLevel
    {
        none,
        Stage_1,
        Stage_2,
        Stage_3,
        Stage_4,
        Stage_5
    }
    #endregion

    #region<時間設定>

    [SerializeField]
    UIProgressBar m_TimeBar;
    [SerializeField]
    UILabel m_TimeShow;
    int m_ShowTime_Word_HIDE;

    /// <summary>
    /// Write-only; the label is rebuilt only when the whole-second value changes, not every frame.
    /// </summary>
    int m_ShowTime_Word
    {
        set
        {
            if (m_ShowTime_Word_HIDE != value)
            {
                m_ShowTime_Word_HIDE = value;
                m_TimeShow.text = m_ShowTime_Word_HIDE.ToString() + Text.Get(20893);
            }
        }
    }

    float m_ShowTime_HIDE = 0;
    /// <summary>
    /// Writes are ignored unless the phase is Play, which freezes the timer during pause and the
    /// stage countdown. At zero or below it clamps and calls EndGame(false). The bar shows the
    /// remaining fraction, e.g. 10.5 of 21 seconds gives 0.5, and the label shows the whole
    /// seconds.
    /// </summary>
    float m_showTime
    {
        get
        {
            return m_ShowTime_HIDE;
        }
        set
        {
            if (m_Gamephase != GamePhase.Play)
            {
                return;
            }
            if (value <= 0)
            {
                m_ShowTime_HIDE = 0;
                EndGame(false);
            }
            else
            {
                m_ShowTime_HIDE = value;
            }

            m_TimeBar.value = m_ShowTime_HIDE / m_NowLevelData._Time;
            m_ShowTime_Word = Mathf.FloorToInt(m_ShowTime_HIDE);
        }
    }
    #endregion

    #region<基本功能設定>

    #region <圖片、樣式隨機設定>

    /// <summary>
    /// Tiles still to deal per kind. distribution fills it and ReSetCheckerboard recounts it;
    /// RefreshTiles consumes it.
    /// </summary>
    int[] m_EachKindTiles;//隨機產生的各種方塊數十
    /// <summary>
    /// Splits the board's pairs over the kinds in proportion to m_Weights. Each kind gets
    /// round(left × weight ÷ remaining weight), and that amount is subtracted, so the last kind
    /// takes exactly what is left. The counts are then doubled so every kind has an even number of
    /// tiles.
    /// </summary>
    void distribution()//機率分配方塊數量,然後import陣列
    {
        int _LeftCube = m_NowLevelData._Lenth * m_NowLevelData._Hight / 2;
        decimal _RemainWeight = 0;//歸零 剩餘的權重。用來取得總和
        for (int i = 0; i < m_Weights.Length; ++i)
        {
            _RemainWeight += m_Weights[i];//先製作出總和
        }

        // Stage 1 has 8 pairs and weights 0,1,1,1,1,1. Kind 1 gets round(8/5)=2, kind 2
        // round(6/4)=2, kind 3 round(4/3)=1, kind 4 round(3/2)=2, and kind 5 the last 1. Doubled,
        // that gives 4,4,2,4,2 tiles for 16 cells.
        for (int i = 0; i < m_Weights.Length; ++i)
        {
            m_EachKindTiles[i] = System.Convert.ToInt32(System.Math.Round(_LeftCube * m_Weights[i] / _RemainWeight, System.MidpointRounding.AwayFromZero));
            _LeftCube -= m_EachKindTiles[i];
            _RemainWeight -= m_Weights[i];
        }
        for (int i = 0; i < m_EachKindTiles.Length; i++)
        {
            m_EachKindTiles[i] = m_EachKindTiles[i] * 2;
        }
    }
    /// <summary>
    /// Deals the pending per-kind counts to every interior cell in random order, after first
    /// cancelling any pending selection. For each cell it picks a kind through a cumulative draw
    /// and writes it to EazyAStar's grid and to the cube's icon. It then decrements that kind, so
    /// the board ends holding exactly the counted tiles.
    /// </summary>
    void RefreshTiles()//重抽位置
    {
        // Total tiles still to deal; it drops by one per cell and bounds each draw.
        byte _DEBUG = 0;
        for (int i = 0; i < m_EachKindTiles.Length; ++i)
        {
            _DEBUG += (byte)m_EachKindTiles[i];
        }
        int _RandTemp = 0;
        byte _RandKind = 0;
        m_EAS.Select = false;
        for (int i = 0; i < m_NowLevelData._Hight; ++i)
        {
            for (int k = 0; k < m_NowLevelData._Lenth; ++k)
            {
                _RandTemp = 0;
                _RandKind = 0;
                _RandTemp = (byte)Random.Range(1, _DEBUG);

                _RandKind = 0;
                // Example: counts 0,4,4,2,4,2 and a draw of 7 give 7−0=7, 7−4=3, 3−4=−1, so kind 2
                // is chosen. The running value can only reach zero or below while subtracting a
                // nonzero count, so the chosen kind always has a tile left.
                for (; _RandKind < m_EachKindTiles.Length; ++_RandKind)
                {
                    _RandTemp -= m_EachKindTiles[_RandKind];
                    if (_RandTemp <= 0)
                    {
                        break;
                    }
                }
                // The offset keeps the outer ring at kind 0, so paths can run round the outside of
                // the tiles and (0,0) can mark "no hint" in TipData.
                byte j_Y = (byte)(i + 1);//軟式補正
                byte j_X = (byte)(k + 1);//軟式補正
                m_EAS.m_Checkerboard.SetTile(j_X, j_Y, _RandKind);

                GameObject _temp;
                m_Checkerboard_GameObj.GetTile(j_X, j_Y, out _temp);
                _temp.GetComponent<Eye_Cube>().SetIcon(m_KindSprite[_RandKind]);
                m_EachKindTiles[_RandKind]--;
                _DEBUG--;
            }
        }
    }
    /// <summary>
    /// Relative deal weight per kind, reset by the m_NowLevelData setter.
    /// </summary>
    [SerializeField]
    decimal[] m_Weights = null;//權重陣列
    /// <summary>
    /// Icon id per kind for the current stage; slot 0 stays 0, the same value ScoreCount sets on
    /// erased tiles.
    /// </summary>
    ushort[] m_KindSprite;//圖片種類/new 
    //Local做所有圖片(非初始顯示)
    readonly ushort[] m_KindSprite_All ={
        1001,
        1012,
        1014,
        1032,
        1034,
        1038,
        1042,
        1044,
        1022,
        2115,
        2013,
        2022,
        2028,
        2103,
        2009,
        2112,
        2202,
        2204,
        2318,
        2617,
        2623,
        3028,
        3085,
        3177,
        3178,
    };
    //隨機掉落不同種類方塊
    void RandIcon()
    {
        // Draws a distinct icon for each kind from 1 upward, redrawing until the id matches none
        // chosen so far. That needs at least _Kind−1 distinct ids in m_KindSprite_All; stage 5
        // needs 20 of the 25.
        m_KindSprite = new ushort[m_NowLevelData._Kind];
        ushort _Rand = 0;
        bool _CheckListSame = false;
        for (int i = 1; i < m_KindSprite.Length; ++i)
        {
            do
            {
                _CheckListSame = false;
                _Rand = (ushort)Random.Range(0, m_KindSprite_All.Length);
                for (int List_i = 0; List_i < i; ++List_i)
                {
                    if (m_KindSprite_All[_Rand] == m_KindSprite[List_i])
                    {
                        _CheckListSame = true;
                        break;
                    }
                }
            } while (_CheckListSame);
            m_KindSprite[i] = m_KindSprite_All[_Rand];
        }
    }
    #endregion

    //關卡準備   關卡的顯示,下一關的等待時間
    void PrepareGame()
    {
        // Places the grid for this stage's size, then refills the items to 2 double-score, 1
        // reshuffle and 2 hint uses; this runs at the start of every stage.
        m_GridRoot.transform.localPosition = new Vector3(
            (float)m_NowLevelData._X,
            (float)m_NowLevelData._Y,
            0);//位置調整
        ReSetItem(false);

        // FillTile must already have placed the cubes, because RefreshTiles sets icons on them.
        CoroutineMgr.StartCoroutineEx(doit());
    }
    System.Collections.IEnumerator doit()
    {
        distribution();
        RefreshTiles();

        yield return true;
    }

    /// <summary>
    /// Instantiates the whole pool from m_Seed and passes each cube to m_GridRoot.AddChild. It runs
    /// only when stage 1 starts.
    /// </summary>
    void MakeTile()
    {
        for (int i = 0; i < m_GameObj_AY.Length; ++i)
        {
            m_GameObj_AY[i] = Instantiate(m_Seed, Vector3.zero, Quaternion.identity) as GameObject;
            m_GridRoot.AddChild(m_GameObj_AY[i]);
        }
    }
    /// <summary>
    /// Rewinds the pool and puts a cube on every cell of a bordered grid shaped like EazyAStar's.
    /// Columns run right and rows run down, one step of m_GridSide + m_interval each. Border cubes
    /// are placed too but keep icon 0; each cube is also given its two indices through SetIcon.
    /// </summary>
    void FillTile()
    {
        m_Cube_Stock = null;
        m_Checkerboard_GameObj = new Checkerboard<GameObject>(m_NowLevelData._Hight + 2, m_NowLevelData._Lenth + 2);
        for (int i = 0; i < m_Checkerboard_GameObj.m_DataT.Length; ++i)
        {
            for (int k = 0; k < m_Checkerboard_GameObj.m_DataT[0].Length; ++k)
            {
                // With m_interval at 0, cell [2][3] lands at (110, −165).
                Vector3 _GridPo = new Vector3((m_GridSide + m_interval) * i, -(m_GridSide + m_interval) * k, 0);
                m_Checkerboard_GameObj.m_DataT[i][k] = this.m_Cube_Stock;
                m_Checkerboard_GameObj.m_DataT[i][k].LocalPostion(_GridPo);
                m_Checkerboard_GameObj.m_DataT[i][k].LocalScale(Vector3.one);
                m_Checkerboard_GameObj.m_DataT[i][k].GetComponent<Eye_Cube>().SetIcon(0, (byte)k, (byte)i);
            }
        }
    }
    /// <summary>
    /// Hides the selection and hint markers and reparents them to m_GridRoot, so they are not
    /// destroyed along with the cubes they were attached to. Zeroing TipData makes BTN_Click_Tip
    /// compute a new hint, since (0,0) is a border cell and never holds a tile.
    /// </summary>
    void Reset()
    {
        m_SelectMark.SetActive(false);
        m_SelectMark.transform.parent = m_GridRoot.transform;
        m_TipObj[0].SetActive(false);
        m_TipObj[0].transform.parent = m_GridRoot.transform;
        m_TipObj[1].SetActive(false);
        m_TipObj[1].transform.parent = m_GridRoot.transform;
        if (m_EAS != null)
        {
            m_EAS.TipData._X = 0;
            m_EAS.TipData._Y = 0;
            m_EAS.TipData._X_Target = 0;
            m_EAS.TipData._Y_Target = 0;
        }
    }
    /// <summary>
    /// Dropping the cube board tells the m_StageLevel setter there is no pool to destroy. The stage
    /// scores are then zeroed and the total label refreshed.
    /// </summary>
    void ClearScore()
    {
        if (m_Checkerboard_GameObj != null)
        {
            m_Checkerboard_GameObj = null;
        }
        for (int i = 0; i < m_StageScore.Length; ++i)
        {
            m_StageScore[i] = 0;
        }
        UpdateScore();
    }
    /// <summary>
    /// Destroys the whole cube pool and drops the pathfinder; MakeTile has to run before the pool
    /// is used again.
    /// </summary>
    void ClearAll()
    {
        for (int i = 0; i < m_GameObj_AY.Length; ++i)
        {
            Destroy(m_GameObj_AY[i]);
        }
        if (m_EAS != null)
        {
            m_EAS = null;
        }
    }
    //儲存道具使用量,顯示於按鈕公式部分
    void ReSetItem(bool Clear)
    {
        // Clear zeroes every item for a freshly opened or closed game; otherwise the stage's
        // starting uses are granted.
        if (Clear)
        {
            m_BTN3Times = 0;
            m_BTN2Times = 0;
            m_BTN1Times = 0;
        }
        else
        {
            m_BTN3Times = 2;
            m_BTN2Times = 1;
            m_BTN1Times = 2;
        }
        // Zeroing also cancels a running double score, and its setter refreshes that button's
        // label and sprite.
        m_DoubleScore = 0;
        m_Lable_BTN3.text = string.Format(Text.Get(560108), m_BTN3Times);
    }

    //移動過程中重設失敗/非移動時重設 功能含清除場面接著填充,
    public void ReSetCheckerboard()
    {
		Effect.Play(5118, false, 5, m_StageLable_Center.transform, new Vector3(63,0,0), Vector3.zero, 3f, 2.5f, 0f, 0f, null, 0, false, 0);
        // Recounts every interior cell by kind, including kind 0 for cleared cells, so
        // RefreshTiles reshuffles the remaining tiles and the gaps together. How many of each kind
        // remain does not change, and each count stays even because tiles are only removed in
        // pairs.
        for (int i = 0; i < m_EachKindTiles.Length; i++)
        {
            m_EachKindTiles[i] = 0;
        }
        for (byte i = 1; i <= m_NowLevelData._Hight; ++i)
        {
            for (byte k = 1; k <= m_NowLevelData._Lenth; ++k)
            {
                byte _Random;
                m_EAS.m_Checkerboard.GetTile(k, i, out _Random);
                m_EachKindTiles[_Random]++;
            }
        }
        RefreshTiles();
    }

    /////////////////////遊戲設定/////////////////////

    //繪製線條並加分數
    void ScoreCount(byte i_X, byte i_Y, GameObject i_Gobj2)
    {
        GameObject _temp1;
        // Cube of the first pick, at the start cell EazyAStar kept from SetStart.
        m_Checkerboard_GameObj.GetTile(m_EAS._Start_X, m_EAS._Start_Y, out _temp1);
        // EraseTile succeeds only if the clicked cell was marked reachable from the first pick. On
        // failure nothing here changes, though EazyAStar may already have dropped the selection.
        if (m_EAS.EraseTile(i_X, i_Y))
        {
            _temp1.GetComponent<Eye_Cube>().SetIcon(0);
            i_Gobj2.GetComponent<Eye_Cube>().SetIcon(0);

            bool _IsDouble = m_DoubleScore > 0.0f;//是否吃了雙倍
            uint _Mult = _IsDouble ? 2u : 1u;//倍數為2 或1
            // Each tile scores 15 × stage, doubled while the item runs. For example, stage 3 with
            // double gives 90 per tile, and the stage slot gains 180 for the pair.
            uint _Score = 15 * (uint)m_StageLevel * _Mult;

            m_ScoreAni_1.ShowScore(_Score, _temp1.transform, _IsDouble);
            m_ScoreAni_2.ShowScore(_Score, i_Gobj2.transform, _IsDouble);
            Audio.PlaySound(10021, null, 0f);

            m_StageScore[(int)m_StageLevel] += _Score*2;
            // FindWay_2 is evaluated here, before CheckTipANDChangeLevel, because MakeTip reruns
            // PathFind and overwrites the start cell. It also needs both tiles already erased,
            // since its rays only cross empty cells and must step onto the target cell.
            CoroutineMgr.StartCoroutineEx(m_Line.SETPOINT(m_EAS.FindWay_2(i_X, i_Y)));
            CheckTipANDChangeLevel();
        }
    }
    /// <summary>
    /// Runs after each match. MakeTip looks for any remaining connectable pair: NextStage stays
    /// true only when no tile is left, and the shuffle flag means tiles remain but none connect.
    /// </summary>
    void CheckTipANDChangeLevel()
    {
        m_EAS.MakeTip();
        if (m_EAS.NextStage)
        {
            float _WeightStageTime = 0;
            // Time bonus 7t² − 2t on the seconds left: 10 s gives 700 − 20 = 680. Below about 0.29
            // s the result is not positive and m_DelayScore is left unchanged.
            _WeightStageTime = (float)(7 * System.Math.Pow(m_showTime, 2));
            _WeightStageTime -= 2 * m_showTime;

            if (_WeightStageTime > 0)
            {
                // Assignment replaces any delay score still pending, such as a Gold_Finger amount.
                m_DelayScore = (uint)Mathf.FloorToInt(_WeightStageTime);
            }

            // Clearing the last stage without having used any item adds a flat 15000.
            if (m_StageLevel == StageLevel.Stage_5 && m_Skill_Bonus)
            {
                m_DelayScore += 15000;
            }

            m_ScoreAniTop.ShowScore(m_DelayScore, null, false);
            //預告下一關卡
            StageStartWait();
        }
        else if (m_EAS.m_Shuffle_HIDE)
        {
            // Reshuffles until MakeTip finds a connectable pair; each pass clears the flag first
            // so MakeTip can raise it again.
            do
            {
                m_EAS.m_Shuffle_HIDE = false;
                ReSetCheckerboard();
                m_EAS.MakeTip();
            } while (m_EAS.m_Shuffle_HIDE);
        }
    }
    /// <summary>
    /// Moves the pending delay score into the current stage's slot and refreshes the total; zeroing
    /// it keeps SendGameFinished from adding it a second time.
    /// </summary>
    public void ADD_DelayScore()
    {
        m_StageScore[(int)m_StageLevel] += m_DelayScore;
        m_DelayScore = 0;
        UpdateScore();
    }
    //關卡時間結束->下一關starting...
    public void StageStartWait()
    {
        // The next stage number is written before branching; after stage 5 the game ends as
        // cleared instead.
        m_StageLable_Center.text = string.Format(Text.Get(560104), Function.ToChineseNumber((int)m_StageLevel_HIDE + 1));
        if (m_StageLevel == StageLevel.Stage_5)
        {
            EndGame(true);
        }
        else
        {
            m_StageLable_Center.gameObject.SetActive(true);
            m_StageLable_Center.enabled = true;
            // Written to the backing field so the setter's StartGame branch is not triggered. From
            // here m_Gamephase reads ChangeStage and FixedUpdate counts this value down.
            m_StageStartWait_HIDE = m_StageStartWaitMAX;
        }
    }
    #endregion

    #region<DEBUG>

    /// <summary>
    /// Puts the UI in its idle state: markers hidden, scores zero, no items and no stage label. The
    /// board reference cleared here tells the next stage 1 that there is no pool to destroy.
    /// </summary>
    public void onOpen()
    {
        Reset();
        ClearScore();
        ReSetItem(true);
        m_StageLable.text = string.Empty;
    }

    /// <summary>
    /// 開始遊戲=prepare階段結束
    /// </summary>
    public void StartGame()
    {
        // InitStageLevelData must run before the increment, whose setter reads the table and loads
        // this stage's level data. The pathfinder, the cube board and the deal all use those
        // dimensions, so this order matters. Play is stored last.
        InitStageLevelData();
        m_StageLevel++;
        m_Line.Init((byte)m_GridSide);
        m_EAS = null;
        // A fresh pathfinder each stage starts with empty grids and its flags cleared, including
        // m_Shuffle_HIDE.
        m_EAS = new EazyAStar(m_NowLevelData._Hight, m_NowLevelData._Lenth);

        FillTile();
        PrepareGame();
        m_Gamephase = GamePhase.Play;
    }
    public void CloseUI()
    {
        //重置道具到初始
        ReSetItem(true);
        this.ClearScore();
        // Reset runs before ClearAll, so the markers leave cubes that are about to be destroyed
        // and TipData is cleared while m_EAS still exists. Setting the stage to none makes the
        // next StartGame begin at stage 1.
        this.Reset();
        this.ClearAll();
        m_Gamephase = GamePhase.none;
        m_StageLevel = StageLevel.none;
        m_TimeBar.value = 1f;
        m_TimeShow.text = string.Empty;
    }

    /// <summary>
    /// 金手指增加的分數
    /// </summary>
    /// <param name="i_AddScore"></param>
    public void Gold_Finger(uint i_AddScore)
    {
        // Added to the delay score, so it reaches the score only through ADD_DelayScore or
        // SendGameFinished; a stage clear that assigns a time bonus replaces it.
        m_DelayScore += i_AddScore;
        m_ScoreAniTop.ShowScore(i_AddScore, null, false);
    }
    /// <summary>
    /// Acts only during Play, so a second call after the phase has changed neither replays the
    /// effect nor sends the score again. Clear picks the success or failure effect;
    /// SendGameFinished sends the score after its wait.
    /// </summary>
    void EndGame(bool Clear)
    {
        if (m_Gamephase == GamePhase.Play)
        {
            m_Gamephase = GamePhase.End;
            ushort id = Clear ? (ushort)5132 : (ushort)5025;
            Effect.Play(id, false, 5, transform, Vector3.zero, Vector3.zero, 1f, 1f, 0f, 0f, null, 0, false, 0);
            CoroutineMgr.StartCoroutineEx(SendGameFinished());
        }
    }
    #endregion

    bool m_ShowTip_HIDE;
    /// <summary>
    /// Acts only on a change; it recentres both markers under whatever they are parented to and
    /// shows or hides them together.
    /// </summary>
    bool m_ShowTip
    {
        get { return m_ShowTip_HIDE; }
        set
        {
            if (m_ShowTip_HIDE != value)
            {
                m_ShowTip_HIDE = value;
                m_TipObj[0].transform.localPosition = Vector3.zero;
                m_TipObj[0].SetActive(m_ShowTip_HIDE);
                m_TipObj[1].transform.localPosition = Vector3.zero;
                m_TipObj[1].SetActive(m_ShowTip_HIDE);
            }
        }
    }
    /// <summary>
    /// Owns one stage's kind grid with an empty one-cell border. It applies the link rule: two
    /// tiles of the same kind connect when a path of at most three straight segments through empty
    /// cells joins them. PathFind floods from the first pick and marks reachable targets, MakeTip
    /// reuses it to search for any pair, and FindWay_2 rebuilds the corner points of a found path.
    /// </summary>
    private class EazyAStar
    {
        /// <summary>
        /// Order matters: SetMark keeps the smaller value, so a cell records the fewest segments
        /// that reached it. Corners are queued only while the next mark is at most Lin_Three.
        /// </summary>
        public enum PathMark
        {
            none,
            Start,
            Lin_One,
            Lin_Two,
            Lin_Three,
            Block,
            Target
        }
        /// <summary>
        /// Marks for FindWay_2: which cross reached a cell, and where the two endpoints are.
        /// </summary>
        enum LineSpot
        {
            none,
            FromStart,
            FromEnd,
            Start,
            End,
            Bridge
        }
        /// <summary>
        /// Tile kind per cell, 0 for empty; only interior cells are ever dealt, so the outer ring
        /// stays 0.
        /// </summary>
        public Checkerboard<byte> m_Checkerboard;
        /// <summary>
        /// Marks from the last PathFind, read by EraseTile to confirm the clicked cell is a Target.
        /// </summary>
        Checkerboard<PathMark> _Checkerboard;//路線Class
        bool GETPath = false;
        /// <summary>
        /// Raised by a valid first pick; CheckTarget2 or RefreshTiles lowers it.
        /// </summary>
        public bool Select = false;//被選取器
        /// <summary>
        /// True while PathFind runs; first picks are refused then.
        /// </summary>
        public bool Busy = false;//忙碌器
        /// <summary>
        /// Text dump of the path marks, one line per row, rebuilt after every PathFind.
        /// </summary>
        public string String_ShowFind = string.Empty;

        //PathFind
        public byte _Start_X;//INI用起始點
        public byte _Start_Y;//INI用起始點
        /// <summary>
        /// Kind of the start cell; only cells of this kind can become Target.
        /// </summary>
        byte _Start_Type;//起始方塊值
        byte _Hight;//陣列長度
        byte _Length;//陣列長度

        /// <summary>
        /// Breadth-first queue of corners still to turn at.
        /// </summary>
        Queue<S_PathConer> m_PathConer_Q = new Queue<S_PathConer>();//尋路用隊列
        Checkerboard<LineSpot> _LineSpot_board;//尋路用隊列


        /// <summary>
        /// Both dimensions grow by 2 to add the empty border; the three grids share that size and
        /// coordinate system.
        /// </summary>
        public EazyAStar(byte m_Hight, byte i_Length)//搭建檢查盤
        {
            _Hight = (byte)(m_Hight + 2);//補正+2
            _Length = (byte)(i_Length + 2);
            m_Checkerboard = new Checkerboard<byte>(_Hight, _Length);
            _Checkerboard = new Checkerboard<PathMark>(_Hight, _Length);
            _LineSpot_board = new Checkerboard<LineSpot>(_Hight, _Length);
        }
        /// <summary>
        /// An empty in-range cell is ignored. Otherwise the cell becomes the start, its kind is
        /// recorded, the selection is raised and PathFind marks every same-kind cell it can reach.
        /// </summary>
        void SetStart(byte i_X, byte i_Y)//起點設定
        {
            byte _done;
            if (m_Checkerboard.GetTile(i_X, i_Y, out _done) && _done == 0)
            {
                return;
            }
            _Start_X = i_X;
            _Start_Y = i_Y;

            m_Checkerboard.GetTile(i_X, i_Y, out this._Start_Type);

            this.Select = true;
            PathFind();
        }
        /// <summary>
        /// Resets the marks and the queue, then casts straight rays from the start in all four
        /// directions over empty cells. Each cell passed becomes Lin_One and a corner that will
        /// turn perpendicular. The queue then expands corners breadth-first, so cells after the
        /// first bend are Lin_Two and after the second Lin_Three. Rays stop at the first tile,
        /// marking it Target when it shares the start's kind and Block otherwise.
        /// </summary>
        void PathFind(byte i_X = 0, byte i_Y = 0)
        {
            // In tip mode MakeTip supplies each tile in turn as the start. A tile existing at all
            // means the board is not cleared, so NextStage drops to false.
            if (this.TipMode)
            {
                NextStage = false;
                TipData._X = i_X;
                TipData._Y = i_Y;
                m_Checkerboard.GetTile(i_X, i_Y, out this._Start_Type);
                _Start_X = i_X;
                _Start_Y = i_Y;
            }
            this.Busy = true;

            for (int y = 0; y < _Checkerboard.m_DataT.Length; y++)
            {
                for (int x = 0; x < _Checkerboard.m_DataT[0].Length; x++)
                {
                    _Checkerboard.m_DataT[y][x] = PathMark.none;
                }
            }
            m_PathConer_Q.Clear();
            _Checkerboard.SetTile(_Start_X, _Start_Y, PathMark.Start);

            byte _step = 1;//記數加

            S_PathConer _tempQ;
            // Horizontal rays queue corners that turn vertically (_DiractionY) and vertical rays
            // queue corners that turn horizontally; each ray stops at its first tile or the grid
            // edge.
            for (;
                CheckFind(_Start_X - _step, _Start_Y, _step);
                _step++)
            {
                _tempQ._X = (byte)(_Start_X - _step);
                _tempQ._Y = this._Start_Y;
                _tempQ._DiractionX = false;
                _tempQ._DiractionY = true;
                _tempQ._Mark = PathMark.Lin_Two;
                this._Checkerboard.SetTile(_tempQ._X, _tempQ._Y, PathMark.Lin_One);
                this.m_PathConer_Q.Enqueue(_tempQ);
            }
            _step = 1;
            for (;
                CheckFind(_Start_X + _step, _Start_Y, _step);
                _step++)
            {
                _tempQ._X = (byte)(_Start_X + _step);
                _tempQ._Y = this._Start_Y;
                _tempQ._DiractionX = false;
                _tempQ._DiractionY = true;
                _tempQ._Mark = PathMark.Lin_Two;
                this._Checkerboard.SetTile(_tempQ._X, _tempQ._Y, PathMark.Lin_One);
                this.m_PathConer_Q.Enqueue(_tempQ);
            }//↓↓↓↓顛倒        
            _step = 1;
            for (;
                CheckFind(_Start_X, _Start_Y + _step, _step);
                _step++)
            {
                _tempQ._X = this._Start_X;
                _tempQ._Y = (byte)(_Start_Y + _step);
                _tempQ._DiractionX = true;
                _tempQ._DiractionY = false;
                _tempQ._Mark = PathMark.Lin_Two;
                this._Checkerboard.SetTile(_tempQ._X, _tempQ._Y, PathMark.Lin_One);
                this.m_PathConer_Q.Enqueue(_tempQ);
            }
            _step = 1;
            for (;
                CheckFind(_Start_X, _Start_Y - _step, _step);
                _step++)
            {
                _tempQ._X = this._Start_X;
                _tempQ._Y = (byte)(_Start_Y - _step);
                _tempQ._DiractionX = true;
                _tempQ._DiractionY = false;
                _tempQ._Mark = PathMark.Lin_Two;
                this._Checkerboard.SetTile(_tempQ._X, _tempQ._Y, PathMark.Lin_One);
                this.m_PathConer_Q.Enqueue(_tempQ);
            }

            // Queued corners carry Lin_Two; trun_X and trun_Y push the next mark, so the search
            // never goes beyond three segments.
            while (this.m_PathConer_Q.Count > 0 && !GETPath)
            {
                S_PathConer _Temp = this.m_PathConer_Q.Dequeue();
                if (_Temp._DiractionX)
                {
                    this.trun_X(_Temp);
                }
                if (_Temp._DiractionY)
                {
                    this.trun_Y(_Temp);
                }
            }
            Busy = false;

            string _show = string.Empty;
            for (int y = 0; y < _Checkerboard.m_DataT[0].Length; y++)
            {
                for (int x = 0; x < _Checkerboard.m_DataT.Length; x++)
                {
                    _show += ((byte)_Checkerboard.m_DataT[x][y]).ToString() + " ";
                }
                _show += " \n ";
            }
            String_ShowFind = _show;
        }
        /// <summary>
        /// A cell can be picked first only when no search is running, nothing is selected yet, and
        /// the cell lies on the grid and holds a tile.
        /// </summary>
        public bool CheckCanSelect(byte i_X, byte i_Y)
        {
            //可被點
            byte _check;
            if (
                 (!Busy)
                 && (!Select)
                 && m_Checkerboard.GetTile(i_X, i_Y, out _check) && _check != 0
                )
            {

                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Used by the line builders: true only for an empty cell inside the bordered grid, with no
        /// marks written.
        /// </summary>
        bool CheckFind(int i_X, int i_Y)
        {
            if (i_X >= 0 && i_X < _Length && i_Y >= 0 && i_Y < _Hight)
            {
                byte _check = 0;
                m_Checkerboard.GetTile(i_X, i_Y, out _check);
                if (_check == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Ray step test for PathFind: an empty cell lets the ray continue. A tile ends the ray and
        /// is marked Target if it shares the start's kind and is not the start, and Block
        /// otherwise. In tip mode the first target found is stored and tip mode is switched off,
        /// which tells MakeTip to stop.
        /// </summary>
        bool CheckFind(int i_X, int i_Y, byte i_step)
        {
            if (i_X >= 0 && i_X < _Length && i_Y >= 0 && i_Y < _Hight)
            {
                byte _check = 0;
                m_Checkerboard.GetTile(i_X, i_Y, out _check);
                if (_check == 0)
                {
                    return true;
                }
                if (_check == this._Start_Type)
                {
                    PathMark _w = PathMark.none;
                    _Checkerboard.GetTile(i_X, i_Y, out _w);
                    if (_w != PathMark.Start)
                    {
                        _Checkerboard.SetTile(i_X, i_Y, PathMark.Target);
                        //儲存目標點
                        if (this.TipMode)
                        {
                            this.TipData._X_Target = (byte)i_X;
                            this.TipData._Y_Target = (byte)i_Y;
                            this.TipMode = false;
                        }
                    }
                }
                else
                {
                    _Checkerboard.SetTile(i_X, i_Y, PathMark.Block);
                }
            }
            return false;
        }
        /// <summary>
        /// Writes only on an unmarked cell or one holding a larger mark, so a cell reached by
        /// several rays keeps the fewest segments.
        /// </summary>
        void SetMark(byte i_X, byte i_Y, PathMark i_Mark, byte i_step)
        {
            PathMark _x = PathMark.none;
            _Checkerboard.GetTile(i_X, i_Y, out _x);
            if ((byte)_x == 0 || _x > i_Mark)
            {
                _Checkerboard.SetTile(i_X, i_Y, i_Mark);
            }
        }

        /// <summary>
        /// A queued corner: its cell, the axis to scan next, and the mark for the cells that scan
        /// reaches.
        /// </summary>
        struct S_PathConer
        {
            public byte _X;
            public byte _Y;
            public bool _DiractionX;
            public bool _DiractionY;
            public PathMark _Mark;
        }
        /// <summary>
        /// Scans both ways along the row from a corner over empty cells and marks each with the
        /// corner's mark. Each such cell becomes a new corner facing the other axis with the next
        /// mark, queued only while that mark is at most Lin_Three.
        /// </summary>
        void trun_X(S_PathConer i_Coner)
        {
            byte _step = 1;
            S_PathConer _temp = new S_PathConer();
            for (; CheckFind(i_Coner._X - _step, i_Coner._Y, _step); _step++)
            {
                _temp._X = (byte)(i_Coner._X - _step);
                _temp._Y = i_Coner._Y;
                _temp._DiractionX = !i_Coner._DiractionX;
                _temp._DiractionY = !i_Coner._DiractionY;
                SetMark(_temp._X, _temp._Y, i_Coner._Mark, _step);
                _temp._Mark = i_Coner._Mark; _temp._Mark++;
                if ((byte)_temp._Mark <= (byte)PathMark.Lin_Three)
                {
                    m_PathConer_Q.Enqueue(_temp);
                }
            }
            _step = 1;
            for (; CheckFind(i_Coner._X + _step, i_Coner._Y, _step); _step++)
            {
                _temp._X = (byte)(i_Coner._X + _step);
                _temp._Y = i_Coner._Y;
                _temp._DiractionX = !i_Coner._DiractionX;
                _temp._DiractionY = !i_Coner._DiractionY;
                SetMark(_temp._X, _temp._Y, i_Coner._Mark, _step);
                _temp._Mark = i_Coner._Mark; _temp._Mark++;
                if ((byte)_temp._Mark <= (byte)PathMark.Lin_Three)
                {
                    m_PathConer_Q.Enqueue(_temp);
                }
            }
        }
        /// <summary>
        /// Same as trun_X, along the column.
        /// </summary>
        void trun_Y(S_PathConer i_Coner)
        {
            byte _step = 1;
            S_PathConer _temp = new S_PathConer();
            for (; CheckFind(i_Coner._X, i_Coner._Y + _step, _step); _step++)
            {
                _temp._X = i_Coner._X;
                _temp._Y = (byte)(i_Coner._Y + _step);
                _temp._DiractionX = !i_Coner._DiractionX;
                _temp._DiractionY = !i_Coner._DiractionY;
                SetMark(_temp._X, _temp._Y, i_Coner._Mark, _step);
                _temp._Mark = i_Coner._Mark; _temp._Mark++;
                if ((byte)_temp._Mark <= (byte)PathMark.Lin_Three)
                {
                    m_PathConer_Q.Enqueue(_temp);
                }
            }
            _step = 1;
            for (; CheckFind(i_Coner._X, i_Coner._Y - _step, _step); _step++)
            {
                _temp._X = i_Coner._X;
                _temp._Y = (byte)(i_Coner._Y - _step);
                _temp._DiractionX = !i_Coner._DiractionX;
                _temp._DiractionY = !i_Coner._DiractionY;
                SetMark(_temp._X, _temp._Y, i_Coner._Mark, _step);
                _temp._Mark = i_Coner._Mark; _temp._Mark++;
                if ((byte)_temp._Mark <= (byte)PathMark.Lin_Three)
                {
                    m_PathConer_Q.Enqueue(_temp);
                }
            }
        }
        /// <summary>
        /// True for any cell not marked Start, including unmarked ones.
        /// </summary>
        bool WayGotEnd(byte i_X, byte i_Y)
        {
            PathMark _check = PathMark.none;
            _Checkerboard.GetTile(i_X, i_Y, out _check);
            return _check != PathMark.Start;
        }

        /// <summary>
        /// Set by MakeTip and cleared by CheckFind once a target is found; it switches PathFind and
        /// CheckFind into hint search.
        /// </summary>
        public bool TipMode = false;
        /// <summary>
        /// After MakeTip, true only if no tile remained on the grid.
        /// </summary>
        public bool NextStage = false;
        public struct S_Tip
        {
            public byte _X;
            public byte _Y;
            public byte _X_Target;
            public byte _Y_Target;
        }
        /// <summary>
        /// Hint pair from the last successful MakeTip; (0,0) means none, since that border cell
        /// never holds a tile.
        /// </summary>
        public S_Tip TipData;
        /// <summary>
        /// Tries each tile, column by column, as a start until CheckFind finds a connectable
        /// partner. Because it reruns PathFind, it overwrites the start cell, its kind and the path
        /// marks. If no pair connects, m_Shuffle_HIDE is raised. On an empty grid it is raised too,
        /// but NextStage is then also true and CheckTipANDChangeLevel tests that first.
        /// </summary>
        public void MakeTip()
        {
            TipMode = true;
            NextStage = true;
            for (byte X = 0; X < m_Checkerboard.m_DataT.Length; ++X)
            {
                for (byte Y = 0; Y < m_Checkerboard.m_DataT[0].Length; ++Y)
                {
                    byte _Do;
                    m_Checkerboard.GetTile(X, Y, out _Do);
                    if (_Do != 0)
                    {
                        PathFind(X, Y);
                    }
                    if (!TipMode)
                    {
                        break;
                    }
                }
                if (!TipMode)
                {
                    break;
                }
            }
            if (TipMode)
            {
                TipMode = false;
                m_Shuffle_HIDE = true;
            }
        }
        /// <summary>
        /// Rebuilds the path from the start to the given cell as up to four points. A cross from
        /// the start that reaches the end gives a straight line. Otherwise a cross from the end
        /// that meets a start ray gives one corner, and failing that MakeBridge finds two. Both
        /// tiles must already be 0, since the crosses only step over empty cells.
        /// </summary>
        public MLineMaker.LinePoint[] FindWay_2(byte in_X, byte in_Y)
        {
            byte target_X = in_X;
            byte target_Y = in_Y;
            byte Counter_Coner = 0;

            MLineMaker.LinePoint[] LinePoint_AY = new MLineMaker.LinePoint[4];//拐角限制4個

            //必然起始
            ADDLinePoint(ref LinePoint_AY, this._Start_X, this._Start_Y, ref Counter_Coner);

            //重置記錄盤
            for (int y = 0; y < _LineSpot_board.m_DataT.Length; y++)
            {
                for (int x = 0; x < _LineSpot_board.m_DataT[0].Length; x++)
                {//設定
                    _LineSpot_board.m_DataT[y][x] = LineSpot.none;
                }
            }//已設定

            // The endpoints are marked after the reset so the crosses stop when they reach them.
            _LineSpot_board.SetTile(target_X, target_Y, LineSpot.End);
            _LineSpot_board.SetTile(_Start_X, _Start_Y, LineSpot.Start);
            //尋找可行性
            //回傳找到的路徑方向(LineSpot)與矩陣(CrossMark)
            MLineMaker.LinePoint _pointTemp = MakeCross(this._Start_X, this._Start_Y, LineSpot.FromStart);
            // Example: start (2,3), end (5,1), with (2,2) holding a tile and other cells open. The
            // start cross marks (3,3) to (5,3) FromStart. The end's ray along increasing y hits
            // (5,3), giving points (2,3), (5,3), (5,1).
            if (!_pointTemp.m_InUse)
            {
                _pointTemp = MakeCross(in_X, in_Y, LineSpot.FromEnd);

                if (_pointTemp.m_InUse)
                {//字尾匯聚起始點路線,可能會在此返回

                    ADDLinePoint(ref LinePoint_AY, _pointTemp.m_X, _pointTemp.m_Y, ref Counter_Coner);
                }
            }
            if (!_pointTemp.m_InUse)
            {//pointTemp沒在list有出現前都會執行探索
                MakeBridge(in_X, in_Y, ref LinePoint_AY, ref Counter_Coner);
            }

            //末端最後的路徑
            ADDLinePoint(ref LinePoint_AY, in_X, in_Y, ref Counter_Coner);

            // Slots after the last point are marked unused for the line maker.
            for (int i = Counter_Coner; i < 4; i++)
            {
                LinePoint_AY[i].m_X = 0; LinePoint_AY[i].m_Y = 0; LinePoint_AY[i].m_InUse = false;
            }
            return LinePoint_AY;
        }
        //橋樑//跳點 
        void MakeBridge(byte i_X, byte i_Y, ref MLineMaker.LinePoint[] i_pointAY, ref byte i_Counter_Coner)
        {

            // Two-corner case. For distance d = 1, 2, … it checks the start's four neighbours at
            // distance d that the start cross marked FromStart. From each, it scans sideways
            // toward the end's column or row over empty cells. When it reaches that column or row
            // on a cell marked FromEnd, both turning cells are added. It gives up with a warning
            // once d exceeds both grid dimensions.
            bool FindOK = false;
            byte ShrinkingScale = 1;
            byte temp_x = this._Start_X;
            byte temp_y = this._Start_Y;
            int _add = 0;
            LineSpot _lineSpot = LineSpot.none;

            while (!FindOK)
            {
                //確認為起始點影重返之路線
                if (_LineSpot_board.GetTile(temp_x, temp_y - ShrinkingScale, out _lineSpot)
                      && _lineSpot == LineSpot.FromStart)
                {
                    _add = 0;
                    while (CheckFind(temp_x + _add, temp_y - ShrinkingScale))
                    {
                        // When start and end share a column no match is tested here; the sideways
                        // branches handle that layout.
                        if (temp_x != i_X)//點與點, point yes!
                        {
                            if ((temp_x + _add) == i_X)
                            {
                                _LineSpot_board.GetTile(temp_x + _add, temp_y - ShrinkingScale, out _lineSpot);
                                if (_lineSpot == LineSpot.FromEnd)//遇敵野起始 <=
                                {
                                    FindOK = true;
                                    ADDLinePoint(ref i_pointAY, temp_x, (byte)(temp_y - ShrinkingScale), ref i_Counter_Coner);
                                    ADDLinePoint(ref i_pointAY, (byte)(temp_x + _add), (byte)(temp_y - ShrinkingScale), ref i_Counter_Coner);
                                    return;
                                }
                            }
                        }

                        // Steps toward the end's column; the scan stops at the first tile or at
                        // the edge of the grid.
                        if (i_X > temp_x)
                        {
                            ++_add;
                        }
                        else
                        {
                            --_add;
                        }
                    }

                }
                if (_LineSpot_board.GetTile(temp_x + ShrinkingScale, temp_y, out _lineSpot)
                      && _lineSpot == LineSpot.FromStart)
                {
                    _add = 0;
                    while (CheckFind(temp_x + ShrinkingScale, temp_y + _add))
                    {
                        if (temp_y != i_Y)//點與點, point yes!
                        {
                            if ((temp_y + _add) == i_Y)
                            {
                                _LineSpot_board.GetTile(temp_x + ShrinkingScale, temp_y + _add, out _lineSpot);
                                if (_lineSpot == LineSpot.FromEnd)//遇敵野起始 <=
                                {
                                    FindOK = true;
                                    ADDLinePoint(ref i_pointAY, (byte)(temp_x + ShrinkingScale), temp_y, ref i_Counter_Coner);
                                    ADDLinePoint(ref i_pointAY, (byte)(temp_x + ShrinkingScale), (byte)(temp_y + _add), ref i_Counter_Coner);
                                    return;
                                }
                            }
                        }
                        if (i_Y > temp_y)
                        {
                            ++_add;
                        }
                        else
                        {
                            --_add;
                        }

                    }
                }
                if (_LineSpot_board.GetTile(temp_x, temp_y + ShrinkingScale, out _lineSpot)
                     && _lineSpot == LineSpot.FromStart)
                {
                    _add = 0;
                    while (CheckFind(temp_x + _add, temp_y + ShrinkingScale))
                    {
                        if (temp_x != i_X)//點與點, point yes!
                        {
                            if ((temp_x + _add) == i_X)
                            {
                                _LineSpot_board.GetTile(temp_x + _add, temp_y + ShrinkingScale, out _lineSpot);
                                if (_lineSpot == LineSpot.FromEnd)//遇敵野起始 <=
                                {
                                    FindOK = true;
                                    ADDLinePoint(ref i_pointAY, temp_x, (byte)(temp_y + ShrinkingScale), ref i_Counter_Coner);
                                    ADDLinePoint(ref i_pointAY, (byte)(temp_x + _add), (byte)(temp_y + ShrinkingScale), ref i_Counter_Coner);
                                    return;
                                }
                            }
                        }
                        if (i_X > temp_x)
                        {
                            ++_add;
                        }
                        else
                        {
                            --_add;
                        }
                    }
                }
                if (_LineSpot_board.GetTile(temp_x - ShrinkingScale, temp_y, out _lineSpot)
                      && _lineSpot == LineSpot.FromStart)
                {
                    _add = 0;
                    while (CheckFind(temp_x - ShrinkingScale, temp_y + _add))
                    {
                        if (temp_y != i_Y)//點與點, point yes!
                        {
                            if ((temp_y + _add) == i_Y)
                            {
                                _LineSpot_board.GetTile(temp_x - ShrinkingScale, temp_y + _add, out _lineSpot);
                                if (_lineSpot == LineSpot.FromEnd)//遇敵野起始 <=
                                {
                                    FindOK = true;
                                    ADDLinePoint(ref i_pointAY, (byte)(temp_x - ShrinkingScale), temp_y, ref i_Counter_Coner);
                                    ADDLinePoint(ref i_pointAY, (byte)(temp_x - ShrinkingScale), (byte)(temp_y + _add), ref i_Counter_Coner);
                                    return;
                                }
                            }
                        }
                        if (i_Y > temp_y)
                        {
                            ++_add;
                        }
                        else
                        {
                            --_add;
                        }
                    }
                }
                ++ShrinkingScale;
                // A stage 1 grid is 6×6, so the search stops once d reaches 7.
                if (ShrinkingScale > _Hight && ShrinkingScale > _Length)
                {
                    D.LogWarning("爆炸啦stop");
                    break;//超過空間
                }
            }
        }

        //在X Y軸做十字
        //起始 o 的1-n中有一個符合 AnotherStartedPoint  AnotherEndPoint
        //假設以 AnotherStartPoint 包圍起始的方框邊緣, 兩者中的一個會回傳
		//或兩者都沒有
        MLineMaker.LinePoint MakeCross(byte i_X, byte i_Y, LineSpot i_spot)
        {
            // Casts four rays from the cell over empty cells. Unmarked cells take i_spot. Reaching
            // Start or End returns in-use with no coordinates, meaning a direct line; reaching a
            // FromStart cell returns that cell as the single corner. FromEnd cells are passed
            // over, and if nothing is met the result is not in use.
            byte x = 0;//當前 局部遍歷X
            byte y = 0;//當前 局部遍歷Y
            byte _step = 1;//計算+-步數 探索的位移距離
            LineSpot _LineSpot = LineSpot.none;
            MLineMaker.LinePoint _LinePoint;
            _LinePoint.m_InUse = false;
            _LinePoint.m_X = 0;
            _LinePoint.m_Y = 0;
            for (; CheckFind(i_X - _step, i_Y); _step++)
            {
                x = (byte)(i_X - _step);
                y = i_Y;
                _LineSpot_board.GetTile(x, y, out _LineSpot);
                switch (_LineSpot)
                {
                    case LineSpot.none:
                        _LineSpot_board.SetTile(x, y, i_spot);
                        break;
                    case LineSpot.Start:
                    case LineSpot.End:
                        _LinePoint.m_InUse = true;
                        return _LinePoint;
                    case LineSpot.FromStart:
                        _LinePoint.m_InUse = true;
                        _LinePoint.m_X = x;
                        _LinePoint.m_Y = y;
                        return _LinePoint;
                }
            }

            _step = 1;

            for (; CheckFind((byte)(i_X + _step), i_Y); _step++)
            {
                x = (byte)(i_X + _step);
                y = i_Y;
                _LineSpot_board.GetTile(x, y, out _LineSpot);
                switch (_LineSpot)
                {
                    case LineSpot.none:
                        _LineSpot_board.SetTile(x, y, i_spot);
                        break;
                    case LineSpot.Start:
                    case LineSpot.End:
                        _LinePoint.m_InUse = true;
                        return _LinePoint;
                    case LineSpot.FromStart:
                        _LinePoint.m_InUse = true;
                        _LinePoint.m_X = x;
                        _LinePoint.m_Y = y;
                        return _LinePoint;
                }
            }//↓↓↓↓顛倒        

            _step = 1;

            for (; CheckFind(i_X, (byte)(i_Y + _step)); _step++)
            {
                x = i_X;
                y = (byte)(i_Y + _step);
                _LineSpot_board.GetTile(x, y, out _LineSpot);
                switch (_LineSpot)
                {
                    case LineSpot.none:
                        _LineSpot_board.SetTile(x, y, i_spot);
                        break;
                    case LineSpot.Start:
                    case LineSpot.End:
                        _LinePoint.m_InUse = true;
                        return _LinePoint;
                    case LineSpot.FromStart:
                        _LinePoint.m_InUse = true;
                        _LinePoint.m_X = x;
                        _LinePoint.m_Y = y;
                        return _LinePoint;
                }
            }

            _step = 1;//再做一次倒數

            for (; CheckFind(i_X, i_Y - _step); _step++)
            {
                x = i_X;
                y = (byte)(i_Y - _step);
                _LineSpot_board.GetTile(x, y, out _LineSpot);
                switch (_LineSpot)
                {
                    case LineSpot.none:
                        _LineSpot_board.SetTile(x, y, i_spot);
                        break;
                    case LineSpot.Start:
                    case LineSpot.End:
                        _LinePoint.m_InUse = true;
                        return _LinePoint;
                    case LineSpot.FromStart:
                        _LinePoint.m_InUse = true;
                        _LinePoint.m_X = x;
                        _LinePoint.m_Y = y;
                        return _LinePoint;
                }
            }
            return _LinePoint;//inuse False Start   End Bridge  
        }

        /// <summary>
        /// Second-pick test. A cell of the start's kind clears the selection and returns true
        /// unless it is the start itself, so clicking the first tile again deselects it. Another
        /// kind clears the selection and returns false; an empty cell keeps it.
        /// </summary>
        bool CheckTarget2(byte i_X, byte i_Y)
        {
            byte _done = 0;
            m_Checkerboard.GetTile(i_X, i_Y, out _done);
            if (_done == _Start_Type)
            {
                this.Select = false;
                if (i_X == _Start_X && i_Y == this._Start_Y)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            if (_done != 0)
            {
                Select = false;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Appends a point, first dropping the previous one when the new point continues the same
        /// straight line. For example, with (2,3),(4,3) stored, adding (6,3) leaves (2,3),(6,3).
        /// Once four points are stored further points are not kept, and a log line is written
        /// instead.
        /// </summary>
        void ADDLinePoint(ref MLineMaker.LinePoint[] i_LP, byte i_X, byte i_Y, ref byte i_Conter)
        {
            //X全相同刪除取代
            if (i_Conter > 1)
            {
                if (i_LP[i_Conter - 2].m_X == i_LP[i_Conter - 1].m_X)
                {
                    if (i_X == i_LP[i_Conter - 1].m_X)
                    {
                        i_Conter -= 1;
                    }
                }
                else if (i_LP[i_Conter - 2].m_Y == i_LP[i_Conter - 1].m_Y)
                {
                    if (i_Y == i_LP[i_Conter - 1].m_Y)
                    {
                        i_Conter -= 1;
                    }
                }
            }
            //全部>2
            if (i_Conter > 3)
            {
                D.Log("卐卐卐卐卐卐卐卐卐卐卐卐卐卐卐卐轉太多次嘍卐卐卐卐卐卐卐卐卐卐卐卐卐卐卐卐卐卐卐卐");
                return;
            }

            i_LP[i_Conter].m_X = i_X;
            i_LP[i_Conter].m_Y = i_Y;
            i_LP[i_Conter].m_InUse = true;
            i_Conter++;
        }

        /// <summary>
        /// Needs a raised selection, a same-kind second pick and a Target mark from the last
        /// PathFind on that cell; then both cells become 0. The Target check turns away same-kind
        /// tiles that cannot be reached within three segments.
        /// </summary>
        public bool EraseTile(byte i_X, byte i_Y)
        {
            if (Select)
            {
                if (CheckTarget2(i_X, i_Y))
                {
                    //清除
                    //達成條件則回傳 true
                    PathMark _check = PathMark.none;
                    if (_Checkerboard.GetTile(i_X, i_Y, out _check) && _check == PathMark.Target)
                    {
                        m_Checkerboard.SetTile(_Start_X, _Start_Y, 0);
                        m_Checkerboard.SetTile(i_X, i_Y, 0);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// First pick, run as a coroutine; ignored while a search runs or a tile is already
        /// selected.
        /// </summary>
        public System.Collections.IEnumerator CubeClick(byte i_X, byte i_Y)
        {
            if ((!Busy && !Select))
            {
                SetStart(i_X, i_Y);
            }
            yield return true;
        }

        /// <summary>
        /// Raised by MakeTip when tiles remain but no pair connects; CheckTipANDChangeLevel clears
        /// it and reshuffles.
        /// </summary>
        public bool m_Shuffle_HIDE = false;
    }

    //互動部分
    #region<EventTriggers>
    public void Cube_Click()
    {
        //點到方塊,才得開始
        if (m_Gamephase != GamePhase.Play) { return; }

        Eye_Cube _ShowCube = UIEventTrigger.current.GetComponent<Eye_Cube>();
        // A second pick goes to ScoreCount and always hides the selection and hint markers,
        // matched or not. A first pick is accepted only on a tile and moves the selection marker
        // onto its cube.
        if (m_EAS.Select)
        {  //第二次選擇  
            ScoreCount(_ShowCube.m_X, _ShowCube.m_Y, _ShowCube.gameObject);
            m_SelectMark.SetActive(false);
            this.m_ShowTip = false;
        }
        else if (m_EAS.CheckCanSelect(_ShowCube.m_X, _ShowCube.m_Y))
        {//第一次選擇
            m_SelectMark.transform.parent = _ShowCube.gameObject.transform;
            m_SelectMark.transform.localPosition = Vector3.zero;
            m_SelectMark.SetActive(true);
            CoroutineMgr.StartCoroutineEx(m_EAS.CubeClick(_ShowCube.m_X, _ShowCube.m_Y));
            Audio.PlaySound(3001, null, 0f);
        }
    }
    /// <summary>
    /// Computes a hint first if none is stored, even when no use remains. A use is spent only
    /// during Play while no hint is shown; the markers are then parented under the two TipData
    /// cubes and shown.
    /// </summary>
    public void BTN_Click_Tip()
    {
        if (m_EAS.TipData._X == 0 && m_EAS.TipData._Y == 0)
        {
            m_EAS.MakeTip();
        }

        //如果是遊戲在進行遊戲、顯示提示未開啟、道具還有時...
        if (m_BTN1Times > 0 && m_Gamephase == GamePhase.Play && !m_ShowTip)
        {
            --m_BTN1Times;
            m_Skill_Bonus = false;//使用量大於0則施法。
            Audio.PlaySound(3007, null, 0f);

            GameObject _temp1;
            m_Checkerboard_GameObj.GetTile(m_EAS.TipData._X, m_EAS.TipData._Y, out _temp1);
            GameObject _temp2;
            m_Checkerboard_GameObj.GetTile(m_EAS.TipData._X_Target, m_EAS.TipData._Y_Target, out _temp2);

            m_TipObj[0].transform.parent = _temp1.transform;
            m_TipObj[1].transform.parent = _temp2.transform;
            m_ShowTip = true;
        }
    }
    /// <summary>
    /// One use reshuffles the remaining tiles in place. Reset then hides the markers and clears
    /// TipData so the next hint is computed for the new layout.
    /// </summary>
    public void BTN_Click_ClearTable()
    {
        if (m_Gamephase != GamePhase.Play)
        {
            return;
        }
        if (m_BTN2Times > 0)
        {
            --m_BTN2Times;
            m_Skill_Bonus = false;//使用量大於0則施法。
            //已改為 重設方格/非 地圖重新填充
            ReSetCheckerboard();
            Reset();
        }
    }
    /// <summary>
    /// Refused while a double score is still running; a use grants m_DoubleScoreMAXTime seconds,
    /// which FixedUpdate counts down.
    /// </summary>
    public void BTN_Click_DoubleS()
    {
        if (m_BTN3Times > 0 && m_DoubleScore <= 0 && m_Gamephase == GamePhase.Play)
        {//使用量大於0則施法。
            --m_BTN3Times;
            m_Skill_Bonus = false;
            Audio.PlaySound(3007, null, 0f);
            m_DoubleScore = m_DoubleScoreMAXTime;
        }
    }

    #endregion

    #region<環境中斷與繼續與回報>
    /// <summary>
    /// Pauses only from Play. Stopping Play freezes the timer, and deactivating the grid hides the
    /// board while the confirm box is open.
    /// </summary>
    public void OnClick_Pause()
    {
        switch (m_Gamephase)
        {
            case GamePhase.Play: break;
            case GamePhase.none:
            case GamePhase.Pause:
            case GamePhase.End:
            case GamePhase.ChangeStage:
            default: return;
        }
        m_Gamephase = GamePhase.Pause;
        m_GridRoot.SetActive(false);
        UIs.OpenUI<UICheckBox>(Text.Get(370), Text.Get(368), Text.Get(369), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(PauseCallBack));
    }
    /// <summary>
    /// True closes the whole eye-sight UI and False resumes play; any other result leaves the phase
    /// at Pause with the grid shown again.
    /// </summary>
    void PauseCallBack(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        D.Log("CheckBox : " + result);
        m_GridRoot.SetActive(true);
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                UIs.CloseUI<UIEyeSight>();
                break;
            case UICheckBox.ECheckResult.False:
                m_Gamephase = GamePhase.Play;
                break;
        }
    }
    #endregion


    //管理

    void Update()
    {

        // The stage timer runs only in Play and only once a pathfinder exists; its setter ends the
        // game at zero.
        if (m_Gamephase != GamePhase.Play)
        {
            return;
        }
        if (m_EAS != null)
        {
            m_showTime -= Time.deltaTime;
        }
    }
    /// <summary>
    /// Advances the stage-change countdown, or during Play the double-score time. Inside
    /// FixedUpdate Time.deltaTime is the fixed step, and in Pause neither advances.
    /// </summary>
    void FixedUpdate()//固定更新
    {
        switch (m_Gamephase)
        {
            case GamePhase.ChangeStage:
                m_StageStartWait -= Time.deltaTime;//倒數
                break;
            case GamePhase.Play:
                m_DoubleScore -= Time.deltaTime;  ////技能道具時間倒數 
                break;
        }
    }


}
