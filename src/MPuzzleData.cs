/*
 * Drives one stage node on a puzzle map, keyed by a base ID plus a level offset into the stage
 * table. InitData or SetLevelData looks up the stage record for the chosen level. It then
 * positions the node, sets its name and prerequisite signs, and refreshes the per-level finish
 * flags. Next it applies Big or Small visuals, loads the boss model and updates the three star
 * icons. The finish flags are shared state read by most setters, so SetPuzzleFinish must run
 * before them. OnClick opens the stage info only when a prerequisite sign is set.
 */
using UnityEngine;
using System;

public class MPuzzleData : MonoBehaviour
{
    public readonly Color LabelColor = new Color(0.8f, 0.77f, 0.71f, 1f);
    public readonly Color LabelColor_Finish = new Color(0.93f, 0.85f, 0.63f, 1f);
    /// <summary>
    /// Indexed by (byte)m_Level in OnClick, so it needs one entry per level.
    /// </summary>
    private readonly ushort[] CantDoStrIDAy = { 2178, 2178, 2178 };
    /// <summary>
    /// Sizes both the star sprites and the finish flags, one slot per level; (byte)EPuzzleLevel
    /// values are used directly as indexes and as stage-ID offsets.
    /// </summary>
    const byte MaxStarCount = 3;
    public const string SName_Small = "Backplane_019";
    public const string SName_SmallFinish = "Backplane_020";
    public const string SName_BigStage = "Backplane_021";
    public const string SName_Star = "ICON_027";
    public const string SName_Star_Gray = "ICON_027_B";
    [SerializeField]
    GameObject m_BigInfoObj;
    [SerializeField]
    UISprite m_SpriteState;
    [SerializeField]
    UISprite m_SpriteBG;
    [SerializeField]
    UISprite[] m_SpriteStarAy = new UISprite[MaxStarCount];
    [SerializeField]
    public UILabel m_Label_Name;
    EPuzzleType Type;
    public EPuzzleType m_Type
    {
        get { return Type; }
        set
        {
            Type = value;
            // A Big node shows the extra info object and gets a larger sprite and a taller
            // collider centred higher (y 85, height 220) than a Small node (y 20, height 80).
            if (value == EPuzzleType.Big)
            {
                m_SpriteState.spriteName = SName_BigStage;
                m_BigInfoObj.SetActive(true);
                m_SpriteState.width = 76; m_SpriteState.height = 40;
                ((BoxCollider)m_SpriteState.gameObject.collider).center = new Vector3(0, 85, 0);
                ((BoxCollider)m_SpriteState.gameObject.collider).size = new Vector3(70, 220, 0);
            }
            else if (value == EPuzzleType.Small)
            {
                // Reads the finish flag for level offset 0, so the flags must already be filled
                // in.
                m_SpriteState.spriteName = m_IsPuzzleFinishAy[0] ? SName_SmallFinish : SName_Small;
                m_BigInfoObj.SetActive(false);
                m_SpriteState.width = 58; m_SpriteState.height = 32;
                ((BoxCollider)m_SpriteState.gameObject.collider).center = new Vector3(0, 20, 0);
                ((BoxCollider)m_SpriteState.gameObject.collider).size = new Vector3(70, 80, 0);
            }
        }
    }

    EPuzzleLevel Level;
    public EPuzzleLevel m_Level
    {
        get { return Level; }
        set
        {
            Level = value;
            // Only Big nodes tint their background and label: a finished level gets opaque black
            // and the finish colour, otherwise half-transparent black and the normal colour.
            if (m_Type == EPuzzleType.Big)
            {
                m_SpriteBG.color = m_IsPuzzleFinishAy[(byte)Level] ? Color.black : new Color(0, 0, 0, 0.5f);
                m_Label_Name.color = m_IsPuzzleFinishAy[(byte)Level] ? LabelColor_Finish : LabelColor; 
            }
        }
    }

    public ushort m_ID;
    /// <summary>
    /// Stage key of the shown level, or 0 while the node is hidden; for example, m_ID 1000 at level
    /// byte 1 gives 1001.
    /// </summary>
    public ushort m_CurLevelID { get { return gameObject.activeSelf ? (ushort)(m_ID + (byte)Level) : (ushort)0; } }
    public ushort m_Sign;
    public ushort m_PreSign;
    public ushort m_PreSign2;
    [SerializeField]
    GameObject m_ModelRoot;
    Appearance m_Appearance;
    ModelController m_ModelController;

    ushort ModelID;
    public ushort m_ModelID
    {
        get { return ModelID; }
        set
        {
            // Assigning the same ID does not reload anything and only replays idle motion, with
            // variant 1 when the current level is finished and 2 otherwise.
            if (ModelID == value)
            {
                if (m_ModelController != null)
                {
                    m_ModelController.SetModelMotion(EModelMotionKind.Idle, m_IsPuzzleFinishAy[(byte)Level] ? 1 : 2);
                }
                return;
            }
            ModelID = value;

            // A new non-zero ID hides the old model and reuses the Appearance and ModelController,
            // creating them only on first use. The body is then rebuilt asynchronously through a
            // coroutine.
            if (ModelID > 0)
            {
                if (m_ModelController != null && m_ModelController.m_Model != null)
                {
                    m_ModelController.m_Model.SetActive(false);
                }

                if (m_Appearance == null)
                {
                    m_Appearance = new Appearance(0, EModelKind.Npc, ModelID);
                }
                m_Appearance.m_DataIndex = ModelID;
                if (m_ModelController == null)
                {
                    m_ModelController = m_ModelRoot.AddComponent<ModelController>();
                }
                m_ModelController.enabled = true;
                CoroutineMgr.StartCoroutineEx(m_ModelController.UpdateBody(m_ModelRoot.transform, m_Appearance, EModelUseKind.User2D, EModelMotionKind.Idle, m_IsPuzzleFinishAy[(byte)Level] ? 1 : 2));
            }
            else if (ModelID == 0 && m_ModelController.m_Model != null)
            {
                ModelID = 0;
                m_ModelController.Clear();
                m_ModelController.enabled = false;
                UnityEngine.Object.Destroy(m_ModelController.m_Model);
            }
        }
    }

    public bool[] m_IsPuzzleFinishAy = new bool[MaxStarCount];
    /// <summary>
    /// An ID of 0 hides the node and skips every lookup.
    /// </summary>
    public void InitData(ushort iID, EPuzzleLevel iLevel = EPuzzleLevel.Normal)
    {
        m_ID = iID;
        if (m_ID <= 0)
        {
            gameObject.SetActive(false);
            return;
        }
        SetLevelData(iLevel);
    }

    public void SetLevelData(EPuzzleLevel iLevel)
    {
        if (m_ID <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

        // Stored early so the stored level is current; the setter's tinting is applied again at
        // the second assignment, once flags and type are fresh.
        m_Level = iLevel;
        // Example: m_ID 1000 with level byte 2 looks up stage 1002.
        ushort key = (ushort)(m_ID + (byte)iLevel);
        if (Singleton<Data>.Inst.stageData.ContainsKey(key))
        {
            StageData iData = Singleton<Data>.Inst.stageData[key];
            gameObject.LocalPostion(new Vector3(iData.m_PosX, iData.m_PosY, 0));
            gameObject.LocalScale(Vector3.one);
            m_Label_Name.text = Text.Get(iData.m_Name);
            m_Sign = iData.m_StageSign;
            m_PreSign = iData.m_PreposStageSignOne;
            m_PreSign2 = iData.m_PreposStageSignTwo;
            // Must come before m_Type, m_Level, m_ModelID and SetSpriteStar, since each of them
            // reads m_IsPuzzleFinishAy.
            SetPuzzleFinish();

            // Stage type 1 means Small; every other value gives Big.
            m_Type = iData.m_StageTypeToBigorSmall == 1 ? EPuzzleType.Small : EPuzzleType.Big;
            m_Level = iLevel;

            m_ModelID = iData.m_BossTextrue;
            gameObject.SetActive(true);

            SetSpriteStar(EPuzzleLevel.Normal);
            SetSpriteStar(EPuzzleLevel.Hard);
            SetSpriteStar(EPuzzleLevel.Hero);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A star is visible if its level is not above the current one and the role meets that level's
    /// required level. A finished level always shows its star, in gold rather than gray. Example:
    /// current Normal and checking Hard, unfinished, gives a hidden star.
    /// </summary>
    void SetSpriteStar(EPuzzleLevel iLevel)
    {
        m_SpriteStarAy[(byte)iLevel].SetActive(true);
        bool iCanShow = true;
        if ((byte)m_Level < (byte)iLevel)
        {
            iCanShow = false;
        }
        if (Singleton<Role>.Inst.roleData.level < Consts.PUZZLE_LEVEL_NEED_LV[(byte)iLevel])
        {
            iCanShow = false;
        }
        if (m_IsPuzzleFinishAy[(byte)iLevel])
        {
            iCanShow = true;
        }
        m_SpriteStarAy[(byte)iLevel].SetActive(iCanShow);
        m_SpriteStarAy[(byte)iLevel].spriteName = m_IsPuzzleFinishAy[(byte)iLevel] ? SName_Star : SName_Star_Gray;
    }

    public void SetPuzzleFinish()
    {
        ushort key = 0;
        // Levels missing from stageData are marked as not finished.
        for (int i = 0; i < MaxStarCount; i++)
        {
            // Probes m_ID, m_ID+1 and m_ID+2, matching the offsets SetLevelData uses.
            key = (ushort)(m_ID + i);
            if (Singleton<Data>.Inst.stageData.ContainsKey(key))
            {
                m_IsPuzzleFinishAy[i] = Singleton<Role>.Inst.GetRDBFlag(Singleton<Data>.Inst.stageData[key].m_StageSign);
            }
            else
            {
                m_IsPuzzleFinishAy[i] = false;
            }
        }
    }

    /// <summary>
    /// Adds to the caller's running total instead of resetting it, and only active Big nodes count.
    /// For example, two finished levels add 2.
    /// </summary>
    public void GetStarCount(ref int iStarCount)
    {
        if (gameObject.activeSelf && m_Type == EPuzzleType.Big)
        {
            for (int i = 0; i < MaxStarCount; i++)
            {
                iStarCount += m_IsPuzzleFinishAy[i] ? 1 : 0;
            }
        }
    }

    /// <summary>
    /// A hidden node reports finished, so it never blocks a completion check.
    /// </summary>
    public bool CheckFinish(EPuzzleLevel iLevel)
    {
        if (!gameObject.activeSelf)
        {
            return true;
        }
        return m_IsPuzzleFinishAy[(byte)iLevel];
    }

    public void DestoryModel()
    {
        // Routes through the m_ModelID setter's zero branch, which destroys a loaded model.
        m_ModelID = 0;
    }

    public void OnClick()
    {
        // Entry is refused only when both prerequisite flags are unset, and the refusal message
        // depends on the current level.
        if (!Singleton<Role>.Inst.GetRDBFlag(m_PreSign) && !Singleton<Role>.Inst.GetRDBFlag(m_PreSign2))
        {
            UIs.AddCenterMessage(Text.Get(CantDoStrIDAy[(byte)m_Level]));
            return;
        }

        // Passes the puzzle info type and the current level's stage key, the same value as
        // m_CurLevelID for an active node.
        UIs.OpenUI<UIStageInfo>(new object[] { EStageInfoType.Puzzle, (ushort)(m_ID + (byte)m_Level) });
    }

    public void SetIcontEffect(GameObject iObj)
    {
        ((UISprite)m_SpriteState).AddChild(iObj);
        // The effect sits 10 units above the state sprite; SetIcontArrow uses 40 up and z -600.
        iObj.LocalPostion(new Vector3(0, 10, 0));
        iObj.SetActive(true);
    }

    public void SetIcontArrow(GameObject iObj)
    {
        ((UISprite)m_SpriteState).AddChild(iObj);
        iObj.LocalPostion(new Vector3(0, 40, -600));
        iObj.SetActive(true);
    }
}
