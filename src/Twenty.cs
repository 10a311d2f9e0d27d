/*
 * Holds the state and rules of a grid-based number-merging game: a row-by-column array of MSteel
 * cubes, lists of live, falling and rising cubes, the dragged target cube, and the running score.
 * SetGameBaseValue must run first, because it sizes the view, derives the grid origin and borders,
 * allocates both grids and builds the position, score and picture tables that later calls read.
 * Rows of cubes get weighted random numbers, the Search methods sort cubes into the fall and up
 * lists, and FallingCube and UpingCubes move them each frame before writing them back into
 * m_CubeGround by on-screen position. Merging destroys one cube, upgrades the other and feeds
 * UpdateScoreData, SpecialCubeSystem flags extra cubes once the score passes a threshold, and the
 * Send methods report game state to the server in packets.
 */
#define DEBUG_LEVEL_ERROR

using UnityEngine;
using System;
using System.Collections.Generic;

public class Twenty : Singleton<Twenty>
{
    public int GAME_LIMIT_LEVEL = 16;
    /// <summary>
    /// Starting value for the minimum search in GetSmallNumInGround; SMALL_NUM below is the
    /// starting value for the maximum search in GetBigNumInGround.
    /// </summary>
    public int MAX_NUM = 15;
    public int SMALL_NUM = 1;

	private const ushort ItemLight_PlayEffect = 5101;
	private const float ItemLightEffect_Length = 1.7f;
	private const float ItemLightEffect_ScaleRatio = 1.5f;
	private readonly Vector3 ItemLightEffect_Pos = Vector3.zero;
	private readonly Vector3 ItemLightEffect_Rot = Vector3.zero;

    private const byte BASE_RECORD_NUM = 5;
    private const byte BASE_SMALL_NUK = 1;
    private const byte BASE_DIFF = 4;
    private const byte BASE_MAX_DIFF = 2;

    /// <summary>
    /// Written by NumRangeSystem as the current low and high ends of the number range.
    /// </summary>
    public float m_CurSmallNum = 1;
    public float m_CurBigNum = 5;

    /// <summary>
    /// Column and row counts of the visible grid; the arrays keep GAME_VIEW_H + 2 rows, adding row
    /// 0 below the view and row GAME_VIEW_H + 1 above it.
    /// </summary>
    public int GAME_VIEW_W = 8;
    public int GAME_VIEW_H = 6;

    public float NextTime = 10f;
    public float DownSpeed = 500;

    public byte START_HOR_LINE_PART = 5;
    public byte START_VER_LINE_PART = 10;

    public RewardData[] m_CurRewards;
    public int m_TitleIndex;

    public uint m_CurMaxCount;
    public bool m_IsFirstMax;

    public byte m_CurMaxMixCount;

    public List<GameObject> m_MoveLeftList = new List<GameObject>();
    /// <summary>
    /// Every live cube on the board; AddCubeList keeps one entry per instance ID, and most
    /// searches, the special-cube picks and the number-range logic iterate it.
    /// </summary>
    public List<MSteel> m_CurCubeList = new List<MSteel>();

    // 各等級的參考表 用scoreBorder 來分出 1~ 8 等的比例 做random
    byte[] LEVEL_8 = { 20, 40, 60, 80, 100 };
    /// <summary>
    /// Each table is cumulative: GetRateToNum returns the position of the first threshold above a
    /// 0..99 roll, so the gaps between thresholds are the percent chances of numbers 1, 2, 3 and so
    /// on, and the final 100 makes every roll match.
    /// </summary>
    byte[] LEVEL_9 = { 15, 30, 45, 60, 75, 88, 100 };
    byte[] LEVEL_10 = { 14, 28, 43, 58, 73, 83, 92, 100 };
    byte[] LEVEL_11 = { 14, 28, 42, 56, 70, 78, 86, 93, 100 };
    byte[] LEVEL_12 = { 12, 26, 40, 54, 68, 76, 82, 88, 94, 100 };
    byte[] LEVEL_13 = { 10, 20, 30, 42, 54, 66, 76, 83, 90, 95, 100 };
    byte[] LEVEL_14 = { 8, 16, 24, 34, 44, 56, 68, 78, 85, 90, 95, 100 };
    byte[] LEVEL_15 = { 5, 10, 18, 26, 36, 48, 60, 70, 78, 85, 90, 95, 100 };

    /// <summary>
    /// SpecialCubeSystem does nothing until m_RecordGameScore reaches this value.
    /// </summary>
    public int TRIGGER_SCORE = 2000;

    /// <summary>
    /// Fractions of m_CurCubeList.Count: the first limits how many cubes one round may flag as
    /// special, the second limits how many may be special at once.
    /// </summary>
    public float SPECIAL_CREAT_COUNT_RATE = 0.16f;
    public float SPECIAL_MAX_COUNT_RATE = 0.5f;

    /// <summary>
    /// Indices picked in the latest CreatSpecialCube round; the list is cleared at the start of
    /// each round.
    /// </summary>
    public List<int> m_SpeCubeIndexList = new List<int>();
    public List<int> m_SpeCubeIdList = new List<int>();
    public List<GameObject> m_SpeCubeObjList = new List<GameObject>();

    float m_UbeSmallNum = 3;
    float m_UbeBigNum = 5;

    //-------------ground Data info Start------------------
    public List<MSteel> m_FallCubeList = new List<MSteel>();
    /// <summary>
    /// Cubes moving up one row; FallingCube and UpingCubes walk these lists each frame.
    /// </summary>
    public List<MSteel> m_UpCubeList = new List<MSteel>();

    /// <summary>
    /// Fall and rise speeds in local units per second; UpingCubes and FallingCube multiply them by
    /// Time.deltaTime.
    /// </summary>
    float m_Speed = 600;
    float m_UpSpeed = 100;

    //-------------ground Data info End------------------

    private float GAME_VIEW_SIZE_W;
    private float GAME_VIEW_SIZE_H;

    private float GAME_VIEW_W_HALF;
    private float GAME_VIEW_H_HALF;
    private float CUBE_SIZE;
    public float CUBE_SIZE_HALF;
    public float GAME_VIEW_GRID;
    /// <summary>
    /// Gap between a grid cell and a cube's width, set in SetGameBaseValue.
    /// </summary>
    public float DIFF_NUM;

    /// <summary>
    /// Outermost positions a cube centre can take inside the view, kept half a cube in from each
    /// edge.
    /// </summary>
    Vector2 GAME_BORDER_RIGHTUP;
    Vector2 GAME_BORDER_LEFTDOWN;

    public float BASE_BORDER_LEFT;
    public float BASE_BORDER_UP;
    public float BASE_BORDER_RIGHT;
    public float BASE_BORDER_DOWN;

    /// <summary>
    /// Centre of row 1, column 0, one grid above CREAT_CUBE_POS.
    /// </summary>
    public Vector3 INIT_CUBE_POS;
    /// <summary>
    /// Starts as the centre of row 0, column 0; CreatFixPosGround advances its y by one grid per
    /// row, so after setup it no longer holds that centre.
    /// </summary>
    public Vector3 CREAT_CUBE_POS;
    /// <summary>
    /// Bottom-left corner of row 0, one grid below the view's lower edge; GetThisPosInIndex
    /// measures every position from here.
    /// </summary>
    public Vector3 GAME_VIEW_INIT;

    /// <summary>
    /// Indexed [row, column]: (GAME_VIEW_H + 2) by GAME_VIEW_W cells, each holding the cube resting
    /// there or null.
    /// </summary>
    public MSteel[,] m_CubeGround;
    /// <summary>
    /// Same shape as m_CubeGround; each entry stores the centre position and indices of its cell,
    /// built once by CreatFixPosGround.
    /// </summary>
    public FixData[,] m_FixPosGround;

    public byte m_RecordHighNum;
    /// <summary>
    /// Maps cube numbers 1..15 to picture names; filled by InitCubePicData.
    /// </summary>
    private Dictionary<byte, string> CubePicDataList = new Dictionary<byte, string>();
    public byte[] CubeReachArray = { 7, 8, 9, 10, 11, 12, 13, 14, 15 };

    /// <summary>
    /// Part data keyed by part number 0..9, filled by InitPartData from the two arrays below.
    /// </summary>
    public Dictionary<byte, PartData> m_PartDataList = new Dictionary<byte, PartData>();

    //，鋼珠占格子數最小值(以等級做區分 0~ 9)
    private float[] m_MinNumAry = { 1, 1, 1, 3, 1, 2, 4, 1, 1, 5 };

    //，鋼珠占格子數最大值(以等級做區分) and 最大遊戲難度
    private float[] m_MaxNumAry = { 3, 3, 4, 5, 3, 5, 5, 4, 8, 7 };

    private float[] m_PartSpeed = { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };

    public float GAME_POS_Z;

    /// <summary>
    /// Highest number reached so far; GetRandomNum uses it to choose a probability table and
    /// NumRangeSystem uses it for range bounds.
    /// </summary>
    public byte m_RecordMaxNum = 4;

    /// <summary>
    /// Score per cube number, filled by InitScoreData from m_ScoreAry starting at number 2.
    /// </summary>
    private Dictionary<byte, uint> m_CubeScoreList = new Dictionary<byte, uint>();
    private uint[] m_ScoreAry = { 3, 5, 7, 10, 13, 16, 20, 24, 28, 32, 37, 42, 47, 52 };

    private float m_SmootTime = 0.05f;
    private Vector3 m_Velocity = Vector3.zero;

    public int[] m_CubeIndexAry;

    /// <summary>
    /// The cube currently dragged; several methods return early or skip work while it is null.
    /// </summary>
    public MSteel m_TargetCube;
    public bool m_IsUping;

    private List<Vector2> m_RecordIndexList = new List<Vector2>();

    public byte m_CurPartNum = 0;
    public PartData m_BackupPartData;

    //--------------------------------------
    public bool m_IsTodayFirstOpen = false;
    public bool m_IsLifeFirstOpen = false;

    public uint m_RecordGameScore = 0;
    public uint m_RecordGameSec = 0;
    public uint m_TodayHighScore = 0;
    public byte m_ResetCount = 0;
    public byte m_PlayCount = 0;
    //--------------------------------------

    UISteel m_UISteel;

    public EInGameState m_eInGameState;
    bool m_IsSmooth;
    Vector3 m_NowPos;
    Vector3 m_PastPos;
    Vector3 m_Vector;
    int m_Dist;
    Vector3 m_TaregetPos;

    public bool m_IsGameOver;

    //--------------------------------------

    public void AddCubeList(MSteel iCube)
    {
        // Duplicates are matched by Unity instance ID, so adding the same cube twice leaves a
        // single entry.
        if (ThisCubeIsInList(iCube.GetInstanceID()))
            return;

        m_CurCubeList.Add(iCube);
    }

    public int GetCurCubeListCount() {

        return m_CurCubeList.Count;
    }

    /// <summary>
    /// Maps a local position to grid indices by scanning for the cell whose half-open span [start,
    /// start + grid) contains it; x is the column and y is the row, and either stays -1 if the
    /// position falls outside the grid.
    /// </summary>
    public Vector2 GetThisPosInIndex(Vector3 iPos)
    {
        int H = -1;

        for (int i = 0; i < GAME_VIEW_W; i++)
        {
            // Example with the view at the origin, 8 by 6 cells of 80: GAME_VIEW_INIT is (-320,
            // -320), so x = -300 falls in column 0 and y = -200 falls in row 1.
            if (iPos.x >= i * GAME_VIEW_GRID + GAME_VIEW_INIT.x
                && iPos.x < (i + 1) * GAME_VIEW_GRID + GAME_VIEW_INIT.x)
            {
                H = i;
            }
        }
        int V = -1;
        // Rows run over GAME_VIEW_H + 2 so the hidden rows below and above the view also resolve.
        for (int i = 0; i < GAME_VIEW_H + 2; i++)
        {
            if (iPos.y >= i * GAME_VIEW_GRID + GAME_VIEW_INIT.y
                && iPos.y < (i + 1) * GAME_VIEW_GRID + GAME_VIEW_INIT.y)
            {
                V = i;
            }
        }
        // Returned as (column, row), so callers read .y for the row and .x for the column.
        return new Vector2(H, V);
    }

    public void SetGameBaseValue(UISprite iGameView, UISprite iCube) {
		
        // The cell size is fixed at 80 whatever the sprite size, and the view sprite is resized to
        // match it.
        GAME_VIEW_GRID = 80;

        GAME_VIEW_SIZE_W = GAME_VIEW_GRID * GAME_VIEW_W;
        GAME_VIEW_SIZE_H = GAME_VIEW_GRID * GAME_VIEW_H;
        iGameView.width = (int)GAME_VIEW_SIZE_W;
        iGameView.height = (int)GAME_VIEW_SIZE_H;

		GAME_VIEW_W_HALF = GAME_VIEW_SIZE_W/2;
		GAME_VIEW_H_HALF = GAME_VIEW_SIZE_H/2;
		
        CUBE_SIZE = iCube.width;
        CUBE_SIZE_HALF = CUBE_SIZE/2;
        // With a cube sprite 70 wide this leaves 10 units between a cube and its cell edges.
        DIFF_NUM = GAME_VIEW_GRID - CUBE_SIZE;

        // Borders are the view centre plus or minus half the view size, less half a cube, so a
        // cube centred on them stays fully inside.
        GAME_BORDER_RIGHTUP = new Vector2(iGameView.transform.localPosition.x + (GAME_VIEW_W_HALF - CUBE_SIZE_HALF),
            iGameView.transform.localPosition.y + (GAME_VIEW_H_HALF - CUBE_SIZE_HALF));
        GAME_BORDER_LEFTDOWN = new Vector2(iGameView.transform.localPosition.x - (GAME_VIEW_W_HALF - CUBE_SIZE_HALF),
            iGameView.transform.localPosition.y - (GAME_VIEW_H_HALF - CUBE_SIZE_HALF));

        BASE_BORDER_LEFT = GAME_BORDER_LEFTDOWN.x;
        BASE_BORDER_UP = GAME_BORDER_RIGHTUP.y;
        BASE_BORDER_RIGHT = GAME_BORDER_RIGHTUP.x;
        BASE_BORDER_DOWN = GAME_BORDER_LEFTDOWN.y;

        // Offset one extra grid downward so row 0 lies below the visible area and row 1 is the
        // bottom visible row.
        GAME_VIEW_INIT = new Vector3(iGameView.transform.localPosition.x - GAME_VIEW_W_HALF,
        iGameView.transform.localPosition.y - GAME_VIEW_H_HALF - GAME_VIEW_GRID, iGameView.transform.localPosition.z);

        // Centre of cell (0, 0): half a grid in from GAME_VIEW_INIT on both axes.
        CREAT_CUBE_POS = new Vector3(GAME_VIEW_INIT.x + GAME_VIEW_GRID * 0.5f,
            GAME_VIEW_INIT.y + GAME_VIEW_GRID * 0.5f, GAME_VIEW_INIT.z);


        INIT_CUBE_POS = new Vector3(CREAT_CUBE_POS.x, CREAT_CUBE_POS.y + GAME_VIEW_GRID, CREAT_CUBE_POS.z);

        // Both grids are reallocated here, so any cubes stored before this call are dropped from
        // m_CubeGround.
        m_CubeGround = new MSteel[GAME_VIEW_H + 2, GAME_VIEW_W];
        
        m_FixPosGround = new FixData[GAME_VIEW_H + 2, GAME_VIEW_W];

        // Must follow the CREAT_CUBE_POS assignment and the array allocations, since it reads the
        // first and fills the second.
        CreatFixPosGround();
        
		    InitScoreData();

				InitCubePicData();
    }

    public void RemoveCubeData(int iIndexH, int iIndexW)
    {
        // The indices are not range-checked; callers must pass a row in 0..GAME_VIEW_H + 1 and a
        // column in 0..GAME_VIEW_W - 1.
        if (m_CubeGround[iIndexH, iIndexW] != null)
        {
            m_CubeGround[iIndexH, iIndexW] = null;
        }
    }
    /// <summary>
    /// 塞入ground 資料
    /// </summary>
    public void CreatCubeGround(int iStartH, int iEndH, GameObject iCubeObj, GameObject iCubeParent, bool iIsFirst)
    {
        // Fills every column of rows iStartH..iEndH with new cubes placed on their fixed
        // positions, registers each in m_CurCubeList, and rerolls numbers so a cube never matches
        // its vertical neighbour.
        for (int i = iStartH; i <= iEndH; i++)
        {
            for (int j = 0; j < GAME_VIEW_W; j++)
            {
                GameObject iCube = UnityEngine.Object.Instantiate(iCubeObj.gameObject) as GameObject;

                iCubeParent.AddChild(iCube);
                iCube.transform.localScale = Vector3.one;
                // Position comes from the fixed-position table, so this needs SetGameBaseValue to
                // have run.
                iCube.transform.localPosition = GetFixPos(i, j);
                m_CubeGround[i, j] = iCube.GetComponent<MSteel>();
                // m_IndexPos is stored as (column, row), the same order GetThisPosInIndex uses.
                m_CubeGround[i, j].m_IndexPos = new Vector2(j, i);
                if (iIsFirst)
                {
                    m_CubeGround[i, j].m_Num = GetRandomNum(m_RecordMaxNum);
                }
                else
                {
                    m_CubeGround[i, j].m_Num = GetRandomNum(m_RecordMaxNum);
                }
                // The name joins column then row, for example column 3, row 4 gives "34".
                m_CubeGround[i, j].name = j.ToString() + i.ToString();

                Twenty.Inst.AddCubeList(m_CubeGround[i, j]);

                // The neighbour checked depends on where the fill starts: a fill from row 0
                // compares with the cell above, any other fill compares with the cell below.
                switch (iStartH)
                {
                    case 0:

                        // Only compares when row i + 1 already holds a cube; the reroll loop
                        // repeats until the number differs from it.
                        if (m_CubeGround[i + 1, j] != null)
                        {
                            while (m_CubeGround[i, j].m_Num == m_CubeGround[i + 1, j].m_Num)
                            {
                                if (iIsFirst)
                                {
                                    m_CubeGround[i, j].m_Num = GetRandomNum(m_RecordMaxNum);
                                }
                                else
                                {
                                    m_CubeGround[i, j].m_Num = GetRandomNum(m_RecordMaxNum);
                                }
                            }
                        }

                        break;
                    default:
                        // Rerolls until the number differs from the cube in row i - 1; with
                        // iStartH above 0, row i - 1 is inside the grid.
                        if (m_CubeGround[i - 1, j] != null)
                        {
                            while (m_CubeGround[i, j].m_Num == m_CubeGround[i - 1, j].m_Num)
                            {
                                if (iIsFirst)
                                {
                                    m_CubeGround[i, j].m_Num = GetRandomNum(m_RecordMaxNum);
                                }
                                else
                                {
                                    m_CubeGround[i, j].m_Num = GetRandomNum(m_RecordMaxNum);
                                }
                            }
                        }

                        break;
                }
            }
        }
    }
    /// <summary>
    /// Draws a cube number from the table matching iRecordMaxNum: a value of 8 or below gives 1..5,
    /// each later table adds more numbers up to 1..13 at 15, and a value above 15 matches no table
    /// and returns 0.
    /// </summary>
    public byte GetRandomNum(byte iRecordMaxNum)
    {
        byte tNum = 0;

        // Range(1, 10000) yields 1..9999, and % 100 folds that to 0..99 with all values about
        // equally likely.
        int tRandomNum = UnityEngine.Random.Range(1, 10000) % 100;

        // The first bound the record does not exceed selects the table, so a record of 10 uses
        // LEVEL_10 and a record of 0 uses LEVEL_8.
        if (iRecordMaxNum <= 8)
            tNum = GetRateToNum(tRandomNum, LEVEL_8);
        else if(iRecordMaxNum <= 9)
            tNum = GetRateToNum(tRandomNum, LEVEL_9);
        else if (iRecordMaxNum <= 10)
            tNum = GetRateToNum(tRandomNum, LEVEL_10);
        else if (iRecordMaxNum <= 11)
            tNum = GetRateToNum(tRandomNum, LEVEL_11);
        else if (iRecordMaxNum <= 12)
            tNum = GetRateToNum(tRandomNum, LEVEL_12);
        else if (iRecordMaxNum <= 13)
            tNum = GetRateToNum(tRandomNum, LEVEL_13);
        else if (iRecordMaxNum <= 14)
            tNum = GetRateToNum(tRandomNum, LEVEL_14);
        else if (iRecordMaxNum <= 15)
            tNum = GetRateToNum(tRandomNum, LEVEL_15);

        return tNum;
    }

    /// <summary>
    /// Returns the 1-based position of the first threshold greater than the roll, or 0 if none is;
    /// example with LEVEL_9 and roll 47: 47 is not below 15, 30 or 45 but is below 60, so the
    /// result is 4.
    /// </summary>
    private byte GetRateToNum(int RandomNum, byte[] iRateAry)
    {
        byte tNum = 0;

        for (int i = 0; i < iRateAry.Length; i++)
        {
            if (RandomNum < iRateAry[i])
            {
                tNum = (byte)(i + 1);
                break;
            }
        }

        return tNum;
    }

    /// <summary>
    /// Once the score reaches TRIGGER_SCORE, flags the smaller of the per-round cap and the
    /// remaining room under the overall cap; example with 30 cubes and 13 already special: the
    /// per-round cap is 4 (4.8 truncated), the overall cap is 15, so 2 more are flagged.
    /// </summary>
    public void SpecialCubeSystem()
    {
        if (m_RecordGameScore < TRIGGER_SCORE)
            return;

        // Integer casts truncate, so with fewer than 7 cubes the per-round cap is 0 and nothing is
        // created.
        int tThisTimeCanCreatCount = (int)(m_CurCubeList.Count * SPECIAL_CREAT_COUNT_RATE);

        int tThisTimeMaxCount = (int)(m_CurCubeList.Count * SPECIAL_MAX_COUNT_RATE);

        int tSpeCount = tThisTimeMaxCount - GetCurSpeCubeCount();

        // When specials already exceed the overall cap, tSpeCount is negative; CreatSpecialCube
        // then clears its index list and its loop does not run.
        if (tSpeCount >= tThisTimeCanCreatCount)
            CreatSpecialCube(tThisTimeCanCreatCount);
        else
            CreatSpecialCube(tSpeCount);
    }

    /// <summary>
    /// These getters repeat the cap and count formulas SpecialCubeSystem uses, for callers outside
    /// this class.
    /// </summary>
    public int GetThisTimeCanCreatSpeCount()
    {
        return (int)(m_CurCubeList.Count * SPECIAL_CREAT_COUNT_RATE);
    }

    public int GetThisTimeMaxSpeCount()
    {
        return (int)(m_CurCubeList.Count * SPECIAL_MAX_COUNT_RATE);
    }

    public int GetThisTimeSpcCubeCount()
    {
        int SpecialCubeCount = 0;

        foreach (MSteel cube in m_CurCubeList)
        {
            if (cube.m_IsSpecial)
                SpecialCubeCount++;
        }
        return SpecialCubeCount;
    }

    /// <summary>
    /// Guards against picking the same index twice in one CreatSpecialCube round, since flags are
    /// only set after all picks are made.
    /// </summary>
    private bool IsHaveSameInSpeList(int iRandomIndex)
    {
        bool IsHaveSame = false;

        for (int i = 0; i < m_SpeCubeIndexList.Count; i++)
        {
            if (m_SpeCubeIndexList[i] == iRandomIndex)
            {
                IsHaveSame = true;
                break;
            }
        }

        return IsHaveSame;
    }

    private bool IsHaveSameInSpeListVer2(GameObject iCubeObj)
    {
        bool IsHaveSame = false;

        if (iCubeObj == null)
        {
            D.Log("iCubeObj == null");
        }

        for (int i = 0; i < m_SpeCubeObjList.Count; i++)
        {
            if (m_SpeCubeObjList[i].gameObject.GetInstanceID() == iCubeObj.GetInstanceID())
            {
                IsHaveSame = true;
                break;
            }
        }

        return IsHaveSame;
    }

    /// <summary>
    /// An index past the end or a null entry counts as special, so CreatSpecialCube's retry loop
    /// rejects it.
    /// </summary>
    private bool IsSpecialCube(int iRandomIndex)
    {
        bool IsSpecial = false;
        if (iRandomIndex > m_CurCubeList.Count - 1)
            return true;
        if (m_CurCubeList[iRandomIndex] == null)
            return true;
        if (m_CurCubeList[iRandomIndex].m_IsSpecial)
            IsSpecial = true;
        else
            IsSpecial = false;

        return IsSpecial;
    }

    private bool IsSpecialCubeVer2(GameObject iCubeObj)
    {
        if (iCubeObj == null)
        {
            D.Log("iCubeObj == null");
        }

        bool IsSpecial = false;

        if (iCubeObj.GetComponent<MSteel>().m_IsSpecial)
            IsSpecial = true;
        else
            IsSpecial = false;

        return IsSpecial;
    }
    
	/// <summary>
	/// True when the index is past the end of m_CurCubeList or the entry there is null.
	/// </summary>
	private bool IsCubeNull(int iRandomIndex)
    {
        if (iRandomIndex > m_CurCubeList.Count - 1)
            return true;
        if (m_CurCubeList[iRandomIndex] == null)
            return true;

        return false;
    }

    /// <summary>
    /// Returns true for an out-of-range index or the dragged cube, which the draw rejects; with no
    /// target set, any in-range index passes.
    /// </summary>
    private bool IsTatgetCube(int iRandomIndex)
    {
        if (iRandomIndex > m_CurCubeList.Count - 1)
        {
            D.Log("測試訊息 : 索引 = " + iRandomIndex + " 超過m_CurCubeList.Count = " + m_CurCubeList.Count);
            return true;
        }
        if (m_TargetCube == null)
            return false;
        if (m_CurCubeList[iRandomIndex] == null)
            return true;

        return m_CurCubeList[iRandomIndex].GetInstanceID() == m_TargetCube.GetInstanceID();

    }

    private bool IsTargetCubeVer2(GameObject iCubeObj)
    {
        if (m_TargetCube == null)
            return false;

        return m_TargetCube.gameObject.GetInstanceID() == iCubeObj.GetInstanceID();
    }

    private int GetCurSpeCubeCount()
    {
        int count = 0;
        foreach (MSteel cube in m_CurCubeList)
        {
            if (cube.m_IsSpecial)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Picks iCreatCount distinct indices that are in range, non-null, not yet special and not the
    /// dragged cube, then flags them all at once.
    /// </summary>
    private void CreatSpecialCube(int iCreatCount)
    {
        if (iCreatCount == 0)
            return;

        m_SpeCubeIndexList.Clear();

        for (int i = 0; i < iCreatCount; i++)
        {
            int num = UnityEngine.Random.Range(0, m_CurCubeList.Count);
            // The draw repeats until an eligible index comes up, so the caller must ask for no
            // more cubes than are eligible; SpecialCubeSystem's caps keep the request at or below
            // half the list minus the cubes already special.
            while (IsCubeNull(num) || IsHaveSameInSpeList(num) || IsSpecialCube(num) || IsTatgetCube(num))
            {
                num = UnityEngine.Random.Range(0, m_CurCubeList.Count);
            }
            m_SpeCubeIndexList.Add(num);
        }

        // Flags are set only after all picks; IsHaveSameInSpeList is what keeps the picks within
        // this round distinct.
        for (int i = 0; i < m_SpeCubeIndexList.Count; i++)
        {
            m_CurCubeList[m_SpeCubeIndexList[i]].m_IsSpecial = true;
        }
    }

    /// <summary>
    /// Same selection as CreatSpecialCube, but works with GameObjects and flags each pick
    /// immediately, so IsSpecialCubeVer2 also rejects repeats within the round.
    /// </summary>
    private void CreatSpecialCubeVer2(int iCreatCount)
    {
        if (iCreatCount == 0)
            return;

        m_SpeCubeObjList.Clear();

        for (int i = 0; i < iCreatCount; i++)
        {
            int num = UnityEngine.Random.Range(0, m_CurCubeList.Count);

            GameObject iCubeObj = m_CurCubeList[num].gameObject;

            while (IsHaveSameInSpeListVer2(iCubeObj) || IsSpecialCubeVer2(iCubeObj) || IsTargetCubeVer2(iCubeObj))
            {
                num = UnityEngine.Random.Range(0, m_CurCubeList.Count);
                iCubeObj = m_CurCubeList[num].gameObject;
            }

            m_SpeCubeObjList.Add(iCubeObj);

            iCubeObj.GetComponent<MSteel>().m_IsSpecial = true;
        }
    }

    /// <summary>
    /// Smallest number on the board, searched from MAX_NUM downward; an empty board gives 1, and a
    /// board whose numbers are all above MAX_NUM gives MAX_NUM.
    /// </summary>
    public byte GetSmallNumInGround()
    {
        if (m_CurCubeList.Count == 0)
            return 1;

        byte tSmallNum = (byte)MAX_NUM;

        for (int i = 0; i < m_CurCubeList.Count; i++)
        {
            if (m_CurCubeList[i].m_Num < tSmallNum)
            {
                tSmallNum = m_CurCubeList[i].m_Num;
            }
        }

        return tSmallNum;
    }

    /// <summary>
    /// Largest number on the board, searched from SMALL_NUM upward; an empty board gives
    /// m_RecordMaxNum, raised to at least 5.
    /// </summary>
    public byte GetBigNumInGround()
    {
        if (m_CurCubeList.Count == 0)
        {
            if (m_RecordMaxNum < 5)
                return 5;
            else
                return m_RecordMaxNum;
        }

        byte tBigNum = (byte)SMALL_NUM;

        for (int i = 0; i < m_CurCubeList.Count; i++)
        {
            if(m_CurCubeList[i].m_Num > tBigNum)
            {
                tBigNum = m_CurCubeList[i].m_Num;
            }
        }

        return tBigNum;
    }

    /// <summary>
    /// Sets m_CurBigNum and m_CurSmallNum from the board spread and the record; an empty board
    /// gives record - 4 to record, which can go below 1 while the record is under 5.
    /// </summary>
    public void NumRangeSystem()
    {
        int tBigNum;
        int tSmallNum;

        if (m_CurCubeList.Count == 0)
        {
            tBigNum = m_RecordMaxNum;
            tSmallNum = m_RecordMaxNum - 4;
        }
        else
        {
            tBigNum = GetBigNumInGround();
            tSmallNum = GetSmallNumInGround();

            // A narrow board (spread under 4) gets a range of the record down to record - 4;
            // example: cubes 6..8 with record 9 give 5..9.
            if (tBigNum - tSmallNum < 4)
            {
                tBigNum = m_RecordMaxNum;
                tSmallNum = tBigNum - 4;
            }
            else
            {
                // A wide board resets the low end to 1: the range becomes 1..5 while the record is
                // below 7, else 1..record - 2, so cubes 2..9 with record 10 give 1..8.
                if (m_RecordMaxNum < 7)
                {
                    tBigNum = 5;
                    tSmallNum = 1;
                }
                else
                {
                    tBigNum = m_RecordMaxNum - 2;
                    tSmallNum = 1;
                }
            }
        }

        m_CurBigNum = tBigNum;
        m_CurSmallNum = tSmallNum;
    }

    /// <summary>
    /// Returns on the first loop pass whenever any cube has the given instance ID; an empty list
    /// gives false.
    /// </summary>
    public bool ThisCubeIsInList(int iInstanceID)
    {
        for (int i = 0; i < m_CurCubeList.Count; i++)
        {
            if (m_CurCubeList.Exists(cube => cube.GetInstanceID() == iInstanceID))
                return true;

        }
        return false;
    }

    /// <summary>
    /// Returns true with chance 1 in iMaxNum, since Range(0, iMaxNum) excludes the upper bound; for
    /// example iMaxNum 4 gives true on a roll of 0 out of 0..3.
    /// </summary>
    private bool RandomIsGoLine(int iMaxNum)
    {
        int tRandomIsGoLine = UnityEngine.Random.Range(0, iMaxNum);
        D.Log("Random Num = " + tRandomIsGoLine);
        if (tRandomIsGoLine == 0) return true;

        return false;
    }

    /// <summary>
    /// True when no two non-null cubes share a number, meaning no merge is available; an empty
    /// board returns false.
    /// </summary>
    public bool IsCantMixNew()
    {
        if (m_CurCubeList.Count == 0){

            return false;
        }

        bool tIsNonMix = true;
        MSteel tCube;

        for (int i = 0; i < m_CurCubeList.Count; i++)
        {
            tCube = m_CurCubeList[i];
            if(tCube == null)
			{
 
				continue;
			}
            if (IsSameOtherCubeNumNew(tCube))
            {
                tIsNonMix = false;
            }
        }

        return tIsNonMix;
    }

    /// <summary>
    /// Compares against every other non-null cube by instance ID, so the cube never matches itself.
    /// </summary>
    public bool IsSameOtherCubeNumNew(MSteel iCompareCube)
    {
        bool tIsSame = false;
        MSteel tCube;
        for (int i = 0; i < m_CurCubeList.Count; i++)
        {
            tCube = m_CurCubeList[i];
            if (tCube == null)
			{
				continue;
			}
                
            if (tCube.GetInstanceID() != iCompareCube.GetInstanceID() && tCube.m_Num == iCompareCube.m_Num)
            {
                return true;
            }
        }
        return tIsSame;
    }

    public bool IsTarget(MSteel iCube)
    {
        if (m_TargetCube == null)
            return false;

        if (iCube.GetInstanceID() == m_TargetCube.GetInstanceID())
            return true;

        return false;
    }

    /// <summary>
    /// Marks the cube as falling and queues it; there is no duplicate check here, so callers test
    /// m_IsInDown first as SearchDownNew does.
    /// </summary>
    public void AddToFallZone(MSteel iCube) {
        if (iCube == null)
            return;

        iCube.m_IsInDown = true;
        iCube.m_State = eCubeState.Down;
        m_FallCubeList.Add(iCube);
    }

    public void RemoveToFallZone(MSteel iCube) {
        if (iCube == null)
            return;

        iCube.m_IsInDown = false;

        m_FallCubeList.Remove(iCube);
    }
	
    /// <summary>
    /// Unlike AddToFallZone this has no null check, so the cube must be non-null.
    /// </summary>
    public void AddToUpZone(MSteel iCube)
    {
        iCube.m_IsUp = true;
        iCube.m_State = eCubeState.Up;
        m_UpCubeList.Add(iCube);
    }

    public void RemoveToUpZone(MSteel iCube)
    {
        iCube.m_IsUp = false;

        m_UpCubeList.Remove(iCube);
    }
 
    /// <summary>
    /// Queues every cube already in state Down that is not yet in the fall list; cubes set to Down
    /// by SearchDownForNonNew and SearchDownForUpNew are picked up here.
    /// </summary>
    public void SearchDownNew()
    {
        for (int i = 0; i < m_CurCubeList.Count; i++)
        {

            if (m_CurCubeList[i].m_State == eCubeState.Down 
                && !m_CurCubeList[i].m_IsInDown)
            {
                Twenty.Inst.AddToFallZone(m_CurCubeList[i]);
            }
        }
    }

		/// <summary>
		/// Moves every resting cube not already rising into the up list and clears its grid cell.
		/// </summary>
		public void SearchUpNew()
		{
			if(m_CurCubeList.Count == 0){
				return;
			}
			for (int i = 0; i < m_CurCubeList.Count; i++)
			{
				if (m_CurCubeList[i].m_State == eCubeState.Non 
				    && !m_CurCubeList[i].m_IsUp)
				{
					// The grid cell is cleared by the cube's current position, so this must run
					// before UpingCubes moves it.
					Twenty.Inst.AddToUpZone(m_CurCubeList[i]);
					Twenty.Inst.RemoveCubeInGround(m_CurCubeList[i]);
				}
			}
		}
		
		/// <summary>
		/// Per-frame fall step: null entries leave the list, dragged cubes leave with their fall
		/// flag cleared, and Down cubes move toward the floor given by MSteel; cubes in any other
		/// state stay listed untouched.
		/// </summary>
		public void FallingCube()
		{
			if(m_FallCubeList.Count == 0){
           return;
			}

			for (int i = 0; i < m_FallCubeList.Count; i++)
			{
				
				MSteel tCube = m_FallCubeList[i];
				
				if (tCube == null)
				{
					m_FallCubeList.RemoveAt(i);
				}
				else if (tCube.m_State == eCubeState.OnDrag)
				{
					m_FallCubeList[i].m_IsInDown = false;
					m_FallCubeList[i].m_State = eCubeState.OnDrag;
					m_FallCubeList.RemoveAt(i);
				}
				else if(tCube.m_State == eCubeState.Down)
				{
					// The floor comes from the cube itself, and its stored indices are refreshed
					// from its position each frame before it moves.
					float tDownBorder = GetDownCubeBorder(tCube);

					UpdateIndexName(m_FallCubeList[i]);
										
					// At 600 units per second and 60 frames per second one step is 10 units, which
					// matches the snap tolerance below.
					Vector3 forward = new Vector3(tCube.transform.localPosition.x, tCube.transform.localPosition.y - m_Speed * Time.deltaTime, tCube.transform.localPosition.z);
					
					// Within 10 units of the floor the cube snaps onto it instead of stepping past
					// it.
					if (tCube.transform.localPosition.y <= tDownBorder + 10)
					{
						tCube.transform.localPosition = new Vector3(tCube.transform.localPosition.x, tDownBorder, tCube.transform.localPosition.z);
						
						// A snapped cube that cannot stop yet stays in the list and is snapped
						// again on later frames until IsCubeCanStop allows it.
						if (Twenty.Inst.IsCubeCanStop(m_FallCubeList[i]))
						{
							MSteel tStopCube = tCube;
							m_FallCubeList[i].m_IsInDown = false;
							m_FallCubeList.RemoveAt(i);
							
							// State goes back to Non and the cube is written into m_CubeGround at
							// the cell its snapped position maps to.
							tStopCube.m_State = eCubeState.Non;
							Twenty.Inst.SetCubeInGround(tStopCube);
						}
					}
					else
					{
						tCube.transform.localPosition = forward;
                    }
				}
			}
		}
		
		/// <summary>
		/// Per-frame rise step: each cube in state Up slides toward the cell one row above its
		/// stored indices, and cubes that are null, dragged or no longer Up leave the list.
		/// </summary>
		public void UpingCubes()
		{
			if(m_UpCubeList.Count == 0){
			   return;
			}
			
			for (int i = 0; i < m_UpCubeList.Count; i++)
			{
				
				MSteel tCube = m_UpCubeList[i];
				
				if (tCube == null)
				{
					m_UpCubeList.RemoveAt(i);
				}
				else if (tCube.m_State == eCubeState.OnDrag)
				{
					m_UpCubeList[i].m_IsUp = false;
					m_UpCubeList[i].m_State = eCubeState.OnDrag;
					m_UpCubeList.RemoveAt(i);
				}
				else if(tCube.m_State != eCubeState.Up)
				{
					m_UpCubeList.RemoveAt(i);
				}
				else
				{
					// The target is taken from m_IndexH and m_IndexW, which are updated only on
					// arrival, so it stays fixed during the move.
					Vector3 tfixPos = GetFixPos(tCube.m_IndexH, tCube.m_IndexW);
					float tUpBorder = tfixPos.y + GAME_VIEW_GRID;
					
					Vector3 forward = new Vector3(tfixPos.x, tfixPos.y + GAME_VIEW_GRID, tfixPos.z);
					
					// MoveTowards lands exactly on the target and never overshoots, so the
					// equality test below is reached; one grid of 80 at 100 units per second takes
					// 0.8 seconds.
					tCube.transform.localPosition = Vector3.MoveTowards(tCube.transform.localPosition, forward, m_UpSpeed * Time.deltaTime);
					if (tCube.transform.localPosition == forward)
					{
						MSteel tPutCube = tCube;
						m_UpCubeList[i].m_IsUp = false;
						m_UpCubeList.RemoveAt(i);
						
						// On arrival the cube is placed in the grid by its new position, so its
						// indices then point one row higher than when it started.
						SetCubeInGround(tPutCube);
						Twenty.Inst.UpdateIndexName(tPutCube);
						tPutCube.m_State = eCubeState.Non;
					}
				}
			}
		}



    /// <summary>
    /// Reports whether the cell below is free or holds the same number; a cube in row 1 always
    /// reports false, so row 0 is never treated as space to fall into.
    /// </summary>
    public bool IsCubeDownEmpty(MSteel iCube)
    {
        if (iCube.m_IndexH == 1)
            return false;

        if (m_CubeGround[iCube.m_IndexH - 1, iCube.m_IndexW] == null)
            return true;
        if (m_CubeGround[iCube.m_IndexH - 1, iCube.m_IndexW].m_Num == iCube.m_Num)
            return true;

        return false;
    }
    /// <summary>
    /// Same test as IsCubeDownEmpty but takes the row and column from the cube's current position
    /// instead of its stored indices.
    /// </summary>
    public bool IsCubeDownEmptyVer2(MSteel iCube)
    {
        Vector2 nearestPoint = GetThisPosInIndex(iCube.transform.localPosition);

        int IndexH = (int)nearestPoint.y;
        int IndexW = (int)nearestPoint.x;

        if (IndexH == 1)
            return false;

        if (m_CubeGround[IndexH - 1, IndexW] == null)
            return true;
        if (m_CubeGround[IndexH - 1, IndexW].m_Num == iCube.m_Num)
            return true;

        return false;
    }

    /// <summary>
    /// Clears before adding, so a repeat call does not hit duplicate keys in Dictionary.Add.
    /// </summary>
    public void InitCubePicData() {
        CubePicDataList.Clear();
        string tString1 = "3097";
        CubePicDataList.Add(1, tString1);
        string tString2 = "3096";
        CubePicDataList.Add(2, tString2);
        string tString3 = "3095";
        CubePicDataList.Add(3, tString3);
        string tString4 = "3140";
        CubePicDataList.Add(4, tString4);
        string tString5 = "3138";
        CubePicDataList.Add(5, tString5);
        string tString6 = "3139";
        CubePicDataList.Add(6, tString6);
        string tString7 = "3081";
        CubePicDataList.Add(7, tString7);
        string tString8 = "3080";
        CubePicDataList.Add(8, tString8);
        string tString9 = "3079";
        CubePicDataList.Add(9, tString9);
        string tString10 = "3076";
        CubePicDataList.Add(10, tString10);
        string tString11= "3077";
        CubePicDataList.Add(11, tString11);
        string tString12 = "3078";
        CubePicDataList.Add(12, tString12);
        string tString13 = "3088";
        CubePicDataList.Add(13, tString13);
        string tString14 = "2606";
        CubePicDataList.Add(14, tString14);
        string tString15= "2617";
        CubePicDataList.Add(15, tString15);

    }

    /// <summary>
    /// Numbers outside 1..15 give string.Empty instead of throwing.
    /// </summary>
    public string GetCubePicName(byte iNum)
    {
        return CubePicDataList.ContainsKey(iNum) ? CubePicDataList[iNum] : string.Empty;
    }

    public void CheckSameNum(int iStartH, int iEndH)
    {
    }
    

    /// <summary>
    /// 收集每一點應該被定位的 座標。
    /// </summary>
    public void CreatFixPosGround()
    {
        // Walks rows bottom to top, giving each cell the current CREAT_CUBE_POS.y and an x one
        // grid per column; example at the origin: row 1, column 2 gets (-120, -200).
        for (int i = 0; i < GAME_VIEW_H + 2; i++)
        {
            for (int j = 0; j < GAME_VIEW_W; j++)
            {
                m_FixPosGround[i, j] = new FixData();
                m_FixPosGround[i, j].m_FixPos = new Vector3(CREAT_CUBE_POS.x + j * GAME_VIEW_GRID, CREAT_CUBE_POS.y, CREAT_CUBE_POS.z);
                m_FixPosGround[i, j].m_IndexH = i;
                m_FixPosGround[i, j].m_IndexW = j;
            }
            // Advances CREAT_CUBE_POS row by row, so calling this again without SetGameBaseValue
            // would shift every row upward.
            CREAT_CUBE_POS.y += GAME_VIEW_GRID;
        }
    }

    /// <summary>
    /// No bounds check: the row must be in 0..GAME_VIEW_H + 1 and the column in 0..GAME_VIEW_W - 1,
    /// so a -1 index from GetThisPosInIndex throws here.
    /// </summary>
    public Vector3 GetFixPos(int iIndexH, int iIndexW)
    {
        return m_FixPosGround[iIndexH, iIndexW].m_FixPos;
    }


    //--------------------------------------------------------------------------------part info--------------

    public void InitPartData() {

        // One part per entry of m_MinNumAry, with range (min, max); Dictionary.Add throws on a
        // second call because the keys already exist.
        for (int i = 0; i < m_MinNumAry.Length; i++)
        {
            PartData tNewPartData = new PartData();
            tNewPartData.m_PartNum = (byte)i;
            tNewPartData.m_NumRange = new Vector2(m_MinNumAry[i], m_MaxNumAry[i]);
            m_PartDataList.Add(tNewPartData.m_PartNum, tNewPartData);
        }

        // Fallback with range 8..12, returned by GetPartData for any part number outside 0..9.
        m_BackupPartData = new PartData();
        m_BackupPartData.m_PartNum = 0;
        m_BackupPartData.m_NumRange = new Vector2(8f, 12f);
    }

    public PartData GetPartData(byte iPartNum)
    {
        return m_PartDataList.ContainsKey(iPartNum) ? m_PartDataList[iPartNum] : m_BackupPartData;
    }
    //--------------------------------------------------------------------------------server process--------------

    public void SendSteelOpenUI()
    {
        // The first byte of every Steel.Switch packet selects the request: 1 here, 2 for a score
        // report, 5 in SendSteelDeduct.
        byte tState = 1;

        Packet iPacket = new Packet();

        iPacket.Add(tState);

        ClientSocket.Send((byte)ECommand.Steel, (byte)Steel.Switch, iPacket, true, true);
    }

    /// <summary>
    /// Packet order is state byte, max number, score, then seconds.
    /// </summary>
    public void SendSteelScore(byte iMaxNum, uint iScore, uint iSec)
    {
        byte tState = 2;

        Packet iPacket = new Packet();

        iPacket.Add(tState);
        iPacket.Add(iMaxNum);
        iPacket.Add(iScore);
        iPacket.Add(iSec);

        ClientSocket.Send((byte)ECommand.Steel, (byte)Steel.Switch, iPacket, true, true);
    }

    public void SendSteelDeduct()
    {
        byte tState = 5;

        Packet iPacket = new Packet();

        iPacket.Add(tState);

        ClientSocket.Send((byte)ECommand.Steel, (byte)Steel.Switch, iPacket, true, true);
    }

    public void SendSteelTodayScore()
    {
        // Sends nothing while the role's level is below the opening level of the Back activity.
        if (Role.Inst.roleData.level < ActivityRedDot.Inst.ActivityOpenLv(EActivityType.Back))
        {
            return;
        }

        Packet iPacket = new Packet();
        byte tType = (byte)EActivityType.Back;
        iPacket.Add(tType);

        ClientSocket.Send((byte)ECommand.Activity, (byte)Activity.Sc_ChestComplete, iPacket, true, true);
    }

    //-----------------------------------------------------------------------
    //-----------------------------Gor Score Info----------------------
    //-----------------------------------------------------------------------

    public void ResetScore()
    {
        // The record drops to 0, which still selects the LEVEL_8 table in GetRandomNum.
        m_RecordMaxNum = 0;
        m_RecordGameScore = 0;
        m_RecordGameSec = 0;
    }

    /// <summary>
    /// Keys start at 2, so number 2 scores 3, number 6 scores 13 and number 15 scores 52; number 1
    /// has no entry.
    /// </summary>
    public void InitScoreData()
    {
        byte tNum = 0;

        m_CubeScoreList.Clear();

        for (byte i = 0; i < m_ScoreAry.Length; i++)
        {
            tNum = (byte)(i + 2);
            m_CubeScoreList.Add(tNum, m_ScoreAry[i]);
        }
    }

    /// <summary>
    /// Numbers outside 2..15 score 0.
    /// </summary>
    public uint GetSorce(byte iCubeNum)
    {
        return m_CubeScoreList.ContainsKey(iCubeNum) ? m_CubeScoreList[iCubeNum] : 0;
    }

    public uint GetOtherScore(byte iCount)
    {
        // Simplifies to 50 × iCount²: a count of 3 gives (50 + 100) × 3 = 450, and a count of 0
        // gives 0.
        return (uint)((50 + (iCount - 1) * 50) * iCount);
    }

    /// <summary>
    /// Raises the record when iCruNum exceeds it and adds the table score plus iOtherScore;
    /// example: reaching 6 with a bonus of 450 adds 13 + 450 = 463.
    /// </summary>
    public void UpdateScoreData(byte iCruNum, uint iOtherScore)
    {
        m_UISteel = UIs.GetUI<UISteel>();

        if (iCruNum > m_RecordMaxNum)
        {
            m_RecordMaxNum = iCruNum;
        }

        m_RecordGameScore += GetSorce(iCruNum);
        m_RecordGameScore += iOtherScore;

        // The UI only refreshes while it is visible; the score fields are updated either way.
        if (m_UISteel != null && m_UISteel.isVisible)
        {
            m_UISteel.UpdateMaxNum(m_RecordMaxNum);
            m_UISteel.UpdateScore(m_RecordGameScore);
        }
    }

    /// <summary>
    /// Bonus added when a special cube whose number is not 1 is removed in a merge.
    /// </summary>
    public const uint EXTRA_SCORE = 100;

    /// <summary>
    /// Removes iRemoveCube according to its state, adds the special bonus, takes iUpgradeCube out
    /// of the fall list if needed, then calls its Upgrade.
    /// </summary>
    public void CubeMergeVer3New(MSteel iRemoveCube, MSteel iUpgradeCube)
    {
       
		if(iRemoveCube.m_IsSpecial && iRemoveCube.m_Num != 1){
			m_RecordGameScore += EXTRA_SCORE;
		}

        switch (iRemoveCube.m_State)
        {
            case eCubeState.OnDrag:
                // When the removed cube is being dragged, the target is cleared first so
                // SetCubeGroupsPos and the border checks stop using it.
                if (IsTarget(iRemoveCube))
                {
                    m_eInGameState = EInGameState.Non;
                    m_TargetCube = null;
                    m_CurCubeList.Remove(iRemoveCube);

                    iRemoveCube.m_State = eCubeState.Non;

                    // Unity destroys objects at the end of the frame; setting state Non first
                    // means code still holding the cube this frame sees it as resting.
                    UnityEngine.Object.Destroy(iRemoveCube.gameObject);
                }
                else
                {
                    m_CurCubeList.Remove(iRemoveCube);

                    iRemoveCube.m_State = eCubeState.Non;

                    UnityEngine.Object.Destroy(iRemoveCube.gameObject);
                }

                break;
            case eCubeState.Down:
                RemoveToFallZone(iRemoveCube);

                m_CurCubeList.Remove(iRemoveCube);

                iRemoveCube.m_State = eCubeState.Non;

                UnityEngine.Object.Destroy(iRemoveCube.gameObject);

                break;
            // A rising cube, or one in state Non, is neither removed nor destroyed here; only the
            // bonus and the upgrade still apply.
            case eCubeState.Up:
                break;
        }

        // The upgraded cube leaves the fall list with its flag cleared, but its state stays Down.
        if (iUpgradeCube.m_State == eCubeState.Down)
        {
            RemoveToFallZone(iUpgradeCube);
        }

        iUpgradeCube.Upgrade();
    }

    /// <summary>
    /// Picks one corner of a cube centred at iPos, pulled inward by iDiffNum, and returns its grid
    /// cell; example with CUBE_SIZE_HALF 35 and iDiffNum 5: RightUp of (0, 0) is (30, 30).
    /// </summary>
    public Vector2 GetFourPosToIndex(Vector3 iPos, eFourPoint iPoint, float iDiffNum)
    {
        Vector3 tTargetFourPos = Vector3.one;
        float tDiffNum = iDiffNum;
        switch (iPoint)
        {
            case eFourPoint.RightUp:
                tTargetFourPos = new Vector3(iPos.x + CUBE_SIZE_HALF - tDiffNum, iPos.y + CUBE_SIZE_HALF - tDiffNum, iPos.z);
                break;
            case eFourPoint.RightDown:
                tTargetFourPos = new Vector3(iPos.x + CUBE_SIZE_HALF - tDiffNum, iPos.y - CUBE_SIZE_HALF + tDiffNum, iPos.z);
                break;
            case eFourPoint.LeftUp:
                tTargetFourPos = new Vector3(iPos.x - CUBE_SIZE_HALF + tDiffNum, iPos.y + CUBE_SIZE_HALF - tDiffNum, iPos.z);
                break;
            case eFourPoint.LeftDown:
                tTargetFourPos = new Vector3(iPos.x - CUBE_SIZE_HALF + tDiffNum, iPos.y - CUBE_SIZE_HALF + tDiffNum, iPos.z);
                break;
            default:
                break;
        }

        return GetThisPosInIndex(tTargetFourPos);
    }

    /// <summary>
    /// Row bounds stop at GAME_VIEW_H, so the top row GAME_VIEW_H + 1 always reports no cube here.
    /// </summary>
    public bool IsHaveCubeNew(int iIndexH, int iIndexW)
    {
        if (iIndexW < 0 || iIndexW > GAME_VIEW_W - 1)
            return false;

        if (iIndexH < 0 || iIndexH > GAME_VIEW_H)
            return false;

        if (m_CubeGround[iIndexH, iIndexW] != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves only the dragged cube and forces z to 0; does nothing when no cube is dragged.
    /// </summary>
    public void SetCubeGroupsPos(Vector3 iPos, bool iIsSmooth)
    {
        if (m_TargetCube == null)
            return;

        if (iIsSmooth)
        {
            m_TaregetPos = new Vector3(iPos.x, iPos.y, 0);
            // Lerp with 15 × deltaTime covers about a quarter of the remaining distance per frame
            // at 60 frames per second.
            m_TargetCube.transform.localPosition = Vector3.Lerp(m_TargetCube.transform.localPosition, m_TaregetPos, 15 * Time.deltaTime);
        }
        else
            m_TargetCube.transform.localPosition = new Vector3(iPos.x, iPos.y, 0);
    }

    /// <summary>
    /// Same bounds as IsHaveCubeNew: out-of-range indices and the top row give null.
    /// </summary>
    public MSteel GetCubeData(int iIndexH, int iIndexW)
    {
        if (iIndexW < 0 || iIndexW > GAME_VIEW_W - 1)
            return null;

        if (iIndexH < 0 || iIndexH > GAME_VIEW_H)
            return null;

        return m_CubeGround[iIndexH, iIndexW];
    }

    /// <summary>
    /// Snaps the dragged cube to the column of iCube's cell, and also to its row when iIsFixY is
    /// set.
    /// </summary>
    public void FixPosToGroupsNew(MSteel iCube, bool iIsFixY)
    {
        Vector2 nearestPoint = GetThisPosInIndex(iCube.transform.localPosition);

        // The cell lookup runs before the null check, so iCube must lie inside the grid even when
        // no cube is dragged.
        Vector3 HandleTargetFixPos = GetFixPos((int)nearestPoint.y, (int)nearestPoint.x);


        if (m_TargetCube == null)
            return;

        if (iIsFixY)
            m_TargetCube.transform.localPosition = new Vector3(HandleTargetFixPos.x, HandleTargetFixPos.y, 0);
        else
            m_TargetCube.transform.localPosition = new Vector3(HandleTargetFixPos.x, iCube.transform.localPosition.y, 0);
    }

    /// <summary>
    /// Returns iCube's cell centre when iIsFixHigh is set, otherwise only the x is snapped and y
    /// and z are kept.
    /// </summary>
    public Vector3 GetCubeFixPos(MSteel iCube, bool iIsFixHigh)
    {
        Vector2 nearestPoint = GetThisPosInIndex(iCube.transform.localPosition);
        Vector3 HandleTargetFixPos = GetFixPos((int)nearestPoint.y, (int)nearestPoint.x);

        if (iIsFixHigh)
            return HandleTargetFixPos;
        else
            return new Vector3(HandleTargetFixPos.x, iCube.transform.localPosition.y, iCube.transform.localPosition.z);
    }

    /// <summary>
    /// Clears the cell the cube's current position maps to, not the cell in its stored indices.
    /// </summary>
    public void RemoveCubeInGround(MSteel iCube)
    {
        Vector2 tIndexPos;
        int IndexH = 0;
        int IndexW = 0;
        tIndexPos = GetThisPosInIndex(iCube.transform.localPosition);

        IndexH = (int)tIndexPos.y;
        IndexW = (int)tIndexPos.x;

        RemoveCubeData(IndexH, IndexW);
    }

    /// <summary>
    /// Overwrites whatever the target cell held and copies the position-derived indices into the
    /// cube.
    /// </summary>
    public void SetCubeInGround(MSteel iCube)
    {
        Vector2 tIndexPos;
        int IndexH = 0;
        int IndexW = 0;
        tIndexPos = GetThisPosInIndex(iCube.transform.localPosition);

        IndexH = (int)tIndexPos.y;
        IndexW = (int)tIndexPos.x;
				
        m_CubeGround[IndexH, IndexW] = iCube;

        iCube.m_IndexH = IndexH;
        iCube.m_IndexW = IndexW;
    }

    /// <summary>
    /// Refreshes m_IndexH and m_IndexW from the current position; a null cube is ignored.
    /// </summary>
    public void UpdateIndexName(MSteel iCube)
    {
		if(iCube == null){
			return ;
		}
        Vector2 tIndexPos;
        int IndexH = 0;
        int IndexW = 0;
        tIndexPos = GetThisPosInIndex(iCube.transform.localPosition);

        IndexH = (int)tIndexPos.y;
        IndexW = (int)tIndexPos.x;

        iCube.m_IndexH = IndexH;
        iCube.m_IndexW = IndexW;
    }

    /// <summary>
    /// Resting cubes with nothing underneath become Down and leave the grid; SearchDownNew then
    /// queues them for falling.
    /// </summary>
    public void SearchDownForNonNew()
    {
        for (int i = 0; i < m_CurCubeList.Count; i++)
        {
            if (m_CurCubeList[i].m_State == eCubeState.Non
                && !IsCubeDownHaveCube(m_CurCubeList[i]))
            {
                m_CurCubeList[i].m_State = eCubeState.Down;

                RemoveCubeInGround(m_CurCubeList[i]);
            }
        }
    }

    /// <summary>
    /// Rising cubes with nothing underneath switch to Down and leave the up list, so SearchDownNew
    /// can queue them.
    /// </summary>
    public void SearchDownForUpNew()
    {
        for (int i = 0; i < m_UpCubeList.Count; i++)
        {
            if (m_UpCubeList[i].m_State == eCubeState.Up 
                && !IsCubeDownHaveCube(m_UpCubeList[i]))
            {
                m_UpCubeList[i].m_State = eCubeState.Down;

                RemoveToUpZone(m_UpCubeList[i]);

            }
        }
    }

    /// <summary>
    /// Passes through the cube's own IsDownHaveCube result.
    /// </summary>
    public bool IsCubeDownHaveCube(MSteel iCube)
    {

        bool IsHave = true;

        if (iCube.IsDownHaveCube())
        {
            IsHave = true;
        }
        else
        {
            IsHave = false;
        }

        return IsHave;
    }

    /// <summary>
    /// This and the three border getters below pass through the cube's own border values.
    /// </summary>
    public float GetDownCubeBorder(MSteel iTargetCube)
    {
        float DownBorder = 0;

        DownBorder = iTargetCube.GetThisCubeDownBorder();

        return DownBorder;
    }
    public float GetUpCubeBorder(MSteel iTargetCube)
    {
        float UpBorder = 0;
        UpBorder = iTargetCube.GetThisCubeUpBorder();

        return UpBorder;
    }

    public float GetLeftCubeBorder(MSteel iTargetCube)
    {
        float LeftBorder = 0;

        LeftBorder = iTargetCube.GetThisCubeLeftBorder();

        return LeftBorder;
    }

    public float GetRightCubeBorder(MSteel iTargetCube)
    {
        float RightBorder = 0;

        RightBorder = iTargetCube.GetThisCubeRightBorder();

        return RightBorder;
    }

    /// <summary>
    /// A cube may stop falling only when its own IsDownCubeNon check says so.
    /// </summary>
    public bool IsCubeCanStop(MSteel iCube)
    {
        bool tReturnBool = false;
        tReturnBool = iCube.IsDownCubeNon();
        return tReturnBool;
    }

    /// <summary>
    /// Resets the board, cube lists, counters and target for a new game; score fields are left for
    /// ResetScore and the fixed-position table is kept.
    /// </summary>
    public void ClearData()
    {
        m_eInGameState = EInGameState.Non;

        m_CubeGround = new MSteel[GAME_VIEW_H + 2, GAME_VIEW_W];
        m_CurCubeList.Clear();
        m_UpCubeList.Clear();
        m_FallCubeList.Clear();
        m_CurMaxMixCount = 0;
        m_RecordHighNum = 0;
        m_TargetCube = null;
        m_IsFirstMax = false;
    }

    public bool IsTargetOverBorderNew()
    {
        if (m_TargetCube == null)
            return false;

        // The literal 7 does not follow GAME_VIEW_H; with its default of 6 it equals the top row
        // GAME_VIEW_H + 1 that IsHaveCubeOnBorder checks.
        if (m_TargetCube.m_IndexH >= 7)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when any cell in the top row GAME_VIEW_H + 1, above the visible area, holds a cube.
    /// </summary>
    public bool IsHaveCubeOnBorder()
    {
        for (int x = 0; x < GAME_VIEW_W; x++)
        {
            if (m_CubeGround[GAME_VIEW_H + 1, x] != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True whenever m_CurMaxMixCount has been raised above 0; ClearData resets it.
    /// </summary>
    public bool IsHaveMergeMax()
    {
        if (m_CurMaxMixCount > 0)
        {
            return true;
        }

        return false;
    }
}
