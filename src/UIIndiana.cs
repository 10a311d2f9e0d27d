/*
 * Runs a treasure-map merge screen. It loads page and recipe tables from the shared Data
 * singleton, groups the recipes by page, and shows them in a row of type buttons, a pooled item
 * list and a panel of shard slots around the result item. Choosing a page fills
 * m_ShowCompositeData and choosing an item sets m_CurrentMergeData; both the panel and the combine
 * button read shard counts from the Bag singleton. Server replies come in through static entry
 * points that forward to the open instance and refresh the combine count, protection countdown and
 * history button. A successful combine runs a coroutine that plays effects, locks input and then
 * rebuilds the lists at the same item.
 */
#define DEBUG_LEVEL_WARN
#define DEBUG_LEVEL_ERROR

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 藏寶圖判斷機制邏輯
/// 
/// UI BtnType按類Index
///     全部    = 0
///     秘笈    = 1   MainType
///     寶石    = 2   MainType
/// 不同MainType有不同Merge Item要呈現。
/// 在同一個UI BtnType頁面有的Item有SubKind之分。
/// <example>
///     在UIBtnType = 2，寶石頁面。Merge寶石1、寶石2、寶石3、寶石4，
///     在IndianMerge表格的資料
///         MainKind = 2, SubKind = 2
///         MainKine = 2, SubKind = 0
///         MainKine = 1, SubKind = 1
///     表示顯示此類型的Merge Item、1類型的Merge Item。
///     排列順序為，第一個、第二個 MainKind=2。
/// 
/// SubKind == 1
///     Merge Item狀況依預設呈現。
/// SubKind == 2
///     Merge Item須依狀況來判斷是否呈現。須持有任一碎片，
///     此藏寶圖才會開啟。預設不開啟。
/// </example>
/// 
/// 先梳理過一遍TableTool的藏寶圖，顯示在UI/Log/EX資料夾的Excel。
/// 有些實際情況跟Table描述是不同的。
/// 
/// </summary>
public class UIIndiana : UIController
{
    #region ConstValue

    /// <summary>
    /// Scrolling on the type row is enabled only when there are more open pages than this; with
    /// three or fewer pages the row stays fixed.
    /// </summary>
    private const int Type_ScrollView_DisplayMax = 3;
    /// <summary>
    /// More recipes than this on the current page turn on scrolling of the item list in
    /// UpdateItemScrollView.
    /// </summary>
    private const int Item_ScrollView_DisplayMax = 3;

    /// <summary>
    /// Rows and columns of the pooled item grid; Init_ItemScrollView passes the literals 1 and 6,
    /// which match these values.
    /// </summary>
    private const int Item_ScrollViewEx_RowObjNum = 1;  // 水平列 
    private const int Item_ScrollViewEx_ColObjNum = 6;      // 垂直欄
    /// <summary>
    /// Number of item objects the pooled scroll view is set up with; SetSingleItemData fills them
    /// and hides any object past the page's recipe count.
    /// </summary>
    private const int Item_ScrollViewEX_InitNum = 10;

    private const string Type_Selected_SpriteName = "button_001_D";
    private const string Type_Deselected_SpriteName = "button_001_N";
    private const string Combine_EnableSpriteName = "button_004_N";
    private const string Combine_DisableSpriteName = "button_4or5_D";

    /// <summary>
    /// Type and shard objects are named with these prefixes; OnClick_TypeObj and OnClick_ShardObj
    /// strip the prefix and parse the rest as an index, so the naming and the parsing must stay in
    /// step.
    /// </summary>
    private const string Type_ScrollViewObj_Prefix = "Type_";
    private const string Item_ScrollViewObj_Prefix = "Item_";
    private const string CenterObj_Prefix = "Center_";
    private const string ShardObj_Prefix = "Shard_";

    /// <summary>
    /// Seconds the shard combine effect object stays active in CombineShardsEffect before it is
    /// hidden again.
    /// </summary>
    private const float CombineEffect_Length = 1.0f;
    private const ushort ItemLight_PlayEffect = 5144;
    /// <summary>
    /// Seconds the light effect on the combined item plays; ServerActive_CombineShards also waits
    /// this long before it restores input.
    /// </summary>
    private const float ItemLightEffect_Length = 1.7f;
    private readonly Vector3 ItemLightEffect_Pos = new Vector3(-180f, 0f, 0f);
    private readonly Vector3 ItemLightEffect_Rot = Vector3.zero;
    private const float ItemLightEffect_ScaleRatio = 1.5f;

    private readonly Vector3 Item_Collider_Size_With_Selection = new Vector3(110f, 110f, 1f);

    private const ushort ItemClick_Sound = 3039;    // 點擊Item
    private const ushort ItemCombine_Sound = 10021; // 合成物品
    private const int DailyNoticeFlag = 2412;
    private enum ENoticeKind : byte
    {
        DailyNotice = 1,
    }

    #endregion ConstValue

    #region BaseDataManager

    /// <summary>
    /// Page positions in m_CompositeItemList. The value is used directly as the list index and as
    /// the type button index, so All must stay 0.
    /// </summary>
    private enum EItemType
    {
        All = 0,
        Skill = 1,
        Gem = 2,
    }

    public readonly string[] Type_Name_Array = { "全部", "秘笈", "寶石" };

    /// <summary>
    /// Compared against a recipe's SubKind in Init_ItemList: NotOpen recipes are dropped, AllTime
    /// recipes are always listed, and NeedShard recipes are listed only when any of their shards is
    /// held.
    /// </summary>
    private enum EShardType
    {
        NotOpen = 0,
        AllTime = 1,
        NeedShard = 2,
    }

    #endregion BaseDataManager

    #region ViewUIComponent

    // Type ScrollView //
    public GameObject m_TypeSampleObj;
    public UIScrollView m_TypeScrollView;
    private PanelStatRecorder m_TypePanelRecord;

    // Item ScrollView //
    public GameObject m_ItemSampleObj;
    public UIScrollView m_ItemScrollView;
    public UIScrollViewEx m_ItemScrollViewEx;

    // TreasurePanle //
    public UILabel m_LabelTitle;			// 寶圖合成
    public UILabel m_LabelCombineLeftTimes;	// 剩餘合成次數 
    public UILabel m_LabelProtectLeftTime;	// 保護時間

    public GameObject[] m_NeededShardsPos;
    private UIItemFrame[] m_NeededShardObj;
    public UILabel m_LabelCenterItemName;
    public GameObject m_ShardCenterPos;
    private UIItemFrame m_ShardCenterObj;

    public UIButton m_History;
    public UILabel m_LabelHistory;
    public GameObject m_HistoryNoticeDot;

    public UIButton m_Combine;
    public UILabel m_LabelCombine;
    public UIButton m_Protect;
    public UILabel m_LabelProtect;

    // EntranceSwitch //
    public GameObject m_MainEntrance;
    public GameObject m_SubEntrance;
    public GameObject m_SubBackgroundObj;

    // SubUI //
    public MSelectFriendOrFoe m_SelectFriendOrFoeUI;           // 選擇尋寶.奪寶
    public MIndianaFindTreasure m_IndianaFindTreasureUI;       // 開始尋寶（請問要裝備..)
    public MIndianaHistory m_IndianaHistoryUI;                 // 過往歷史紀錄
    public MIndianaReward m_IndianaRewardUI;                   // 使用過的藏寶圖合成獎勵

    // Animation //
    public GameObject m_CombineShardsEffectObj;
    /// <summary>
    /// m_IsInit stays false through the first open, so OnOpenUI skips a second refresh. m_CanPlay
    /// gates shard clicks and is false when the page has no recipes. m_IsCombinePlaying blocks item
    /// clicks while the combine animation runs.
    /// </summary>
    private bool m_IsInit;                                 // 初始化
    private bool m_CanPlay;
    private bool m_IsCombinePlaying;

    #endregion ViewUIComponent

    #region BussinessData

    // Instance_Data //
    private IndianaMergeData m_CurrentMergeData;
    /// <summary>
    /// m_CurrentItemID is the selected recipe's result item and survives list rebuilds.
    /// m_CurrentSelectID is the index of the highlighted pooled item object, not a data index.
    /// </summary>
    private EItemType m_CurrentType;                   // 當前選取
    private ushort m_CurrentItemID;                    // 當前選取
    private int m_CurrentSelectID;                          // 當前選取
    /// <summary>
    /// Static, so these values outlive a closed screen. SavePlayerInfo writes PlayerLevelBeforeAct,
    /// and Static_ReceiveProtocol_SetCombineLeftTimes can set Combine_Left_Times even when no
    /// instance is open.
    /// </summary>
    private static ushort PlayerLevelBeforeAct;
    private static byte Combine_Left_Times;
    /// <summary>
    /// Number of sets asked for in the last combine request, kept for the success message.
    /// </summary>
    private byte m_RequestCombineNum;

    // Protect Time //
    private uint m_ProtectLeftTime;
    /// <summary>
    /// m_HasHistroyLog decides whether the history button shows and m_HasUnreadLog whether its
    /// notice dot shows. Both, and m_ProtectLeftTime in seconds, come from the page data reply.
    /// </summary>
    private bool m_HasHistroyLog;
    private bool m_HasUnreadLog;

    // ScrollView //
    private List<IndianaPageData> m_CompositeTypeList;    // 界面秀出的Merge Type。全部、秘笈、寶石。
    private List<MTreasureTypeComponent> m_ShowTypeList;
    private List<GameObject> m_CompositeTypeObjList;
    private NGUIButtonGroupController m_BtnTypeGroupControll;

    /// <summary>
    /// One list per open page, in the same order as m_CompositeTypeList. After Init_ItemList, entry
    /// 0 also holds every other page's recipes appended, so it serves as the All page.
    /// </summary>
    private List<List<IndianaMergeData>> m_CompositeItemList;    // 此界面秀出的Merge Item
    /// <summary>
    /// References one entry of m_CompositeItemList rather than a copy; UpdateItemScrollView and
    /// Init_ItemList reassign it.
    /// </summary>
    private List<IndianaMergeData> m_ShowCompositeData;  // 此界面秀出的Merge Item
    /// <summary>
    /// Pooled item objects filled by m_ItemScrollViewEx; they are indexed by object, not by recipe.
    /// </summary>
    private List<MTreasureItemComponent> m_ShowItemFrameList;
    #endregion BussinessData

    #region OverrideFunction

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
        m_TypePanelRecord = new PanelStatRecorder(m_TypeScrollView.gameObject);
        // The reply to this request fills the combine count, protection time and history flags.
        // These are separate from the recipe lists built below.
        SendProtocol_RequestIndianaPageData();

        // InitData must run before InitUI, because InitUI sizes the type row and item pool from
        // the lists InitData builds and then selects the All page.
        m_IsInit = false;
        InitData();
        InitUI();
        InitSubUI();

        D.Log("Base.OnLoadComplete() at UITreasureHunt.");
    }


    protected override void OnOpenUI(bool callByPrevius , object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        D.Log("Base.OnOpenUI() at UITreasureHunt.");

        // On later opens the data is requested again and the lists are rebuilt around the item
        // shown last. The first open skips this because OnLoadComplete has just done it.
        if (m_IsInit)
        {
            SendProtocol_RequestIndianaPageData(); // 重新請求更新
            RefreshToTargetMergeItem(m_CurrentItemID); //依剛剛顯示的選項顯示界面
        }

        m_IsInit = true;

        Function.DelayShowUI(gameObject);
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Indiana_03_OpenIndianaUI);
    }

    #endregion OverrideFunction

    #region Init

    private void InitSubUI()
    {
        m_SelectFriendOrFoeUI.Init();
        m_IndianaFindTreasureUI.Init();
        m_IndianaHistoryUI.Init();
        m_IndianaRewardUI.Init();
    }

    private void InitData()
    {
        Init_TypeList();
        Init_ItemList();
    }

    private void Init_TypeList()
    {
        // Open == 1 marks a page as shown. Its position in the filtered list, not any ID, becomes
        // the page index used everywhere else.
        List<IndianaPageData> _Copy = new List<IndianaPageData>(Singleton<Data>.Inst.indianaPageData);
        // 過濾開啟的TypeData
        m_CompositeTypeList = _Copy.FindAll(x => x.Open == 1);
    } // Set m_CompositeTypeList

    private void Init_ItemList()
    {
        m_CompositeItemList = new List<List<IndianaMergeData>>();
        List<IndianaMergeData> _Copy = new List<IndianaMergeData>(Singleton<Data>.Inst.indianaMergeData);

        #region Generate Sort List Array
        // One empty list per open page, so a recipe's MainKind must be below the open page count
        // for the recipe to be placed.
        for (int i = 0; i < m_CompositeTypeList.Count; i++)
        {
            List<IndianaMergeData> _SortedList = new List<IndianaMergeData>();
            m_CompositeItemList.Add(_SortedList);
        }
        #endregion

        #region Sort Composite Data By MainKind
        // Each recipe is placed by its MainKind. Example with three open pages: a recipe with
        // MainKind 2 and SubKind 1 goes into list 2; with SubKind 2 it goes there only if
        // Query_HasAnyShard finds a held shard; SubKind 0 is skipped; MainKind 3 logs an error and
        // is dropped.
        for (int i = 0; i < _Copy.Count; i++)
        {
            IndianaMergeData _Data = _Copy[i];
            if(_Data.SubKind == (byte)EShardType.NotOpen) // 未開啟不能合成
            {
                continue;
            }
            else if(_Data.SubKind == (byte)EShardType.NeedShard) // 有些藏寶圖是在世界進度開放的。要判斷是否有任何碎片，有才可以開啟藏寶圖。。
            {
                bool _HasAnyShard = Query_HasAnyShard(_Data);
                if(_HasAnyShard == false)
                {
                    continue;
                }
            }

            #region 排進ItemList
            if (_Data.MainKind < m_CompositeItemList.Count)
            {
                m_CompositeItemList[_Data.MainKind].Add(_Data);
            }
            else
            {
                D.LogError("串檔資料異常.");
            }
            #endregion
        }
        #endregion

        #region Rearrange Sort Composite Data
        // Appends pages 1 and up onto list 0, so the All page shows MainKind 0 recipes first, then
        // page 1's, then page 2's, while each recipe also stays in its own page list.
        for (int i = 1; i < m_CompositeItemList.Count; i++)
        {
            m_CompositeItemList[0].AddRange(m_CompositeItemList[i]);
        }

        // 預設顯示第一頁
        m_ShowCompositeData = m_CompositeItemList[0];
#endregion
    } // Set m_ShowCompositeData

    private void InitUI()
    {
        // Label 顯示
        m_LabelTitle.text = Text.Get(285);
        m_LabelHistory.text = Text.Get(290); // 希王行動紀錄
        m_LabelCombine.text = Text.Get(291); // 我要合成

        // Btn Type List
        Init_TypeScrollView();
        // Order matters: the item pool and shard frames must exist before UpdateSelectType fills
        // the panel and highlights the first item.
        Init_ItemScrollView();
        Init_ShardContainer();
        UpdateSelectType(EItemType.All);
    }

    private void Init_TypeScrollView()
    {
        m_ShowTypeList = new List<MTreasureTypeComponent>();
        m_CompositeTypeObjList = new List<GameObject>();

        // 實例化物件 //
        Function.GenerateObjsToScrollViewParent<MTreasureTypeComponent>(m_CompositeTypeList.Count,
                                                     m_TypeScrollView.gameObject,
                                                     m_TypeSampleObj,
                                                     EMovementDirection.Horizontal,
                                                     Type_ScrollViewObj_Prefix,
                                                     m_ShowTypeList);

        // Each type object gets its page's text and the shared click handler. The objects are then
        // handed to the group controller so that SelectButton can light one of them by index.
        for (int i = 0; i < m_ShowTypeList.Count; i++)
        {
            m_ShowTypeList[i].m_Label.text = Text.Get(m_CompositeTypeList[i].TextIndex);
            m_CompositeTypeObjList.Add(m_ShowTypeList[i].gameObject);
            UIEventListener.Get(m_ShowTypeList[i].gameObject).onClick = OnClick_TypeObj;
        }

        // NGUIButton裡 //
        m_BtnTypeGroupControll = new NGUIButtonGroupController(m_CompositeTypeObjList);
        if (m_ShowTypeList.Count > Type_ScrollView_DisplayMax)
        {
            m_TypeScrollView.enabled = true;
        }
        else
        {
            m_TypeScrollView.enabled = false;
        }
    }

    private void Init_ItemScrollView()
    {
        #region Set ItemFrame
        // The sample object gets an item frame under its placeholder sprite, and the placeholder
        // is then hidden. The pool below is set up from this sample.
        MTreasureItemComponent _ItemC = m_ItemSampleObj.GetComponent<MTreasureItemComponent>();
        GameObject _ItemFrameObj = UIs.GetUI<UIFrame>().GetItemFrameObj(true, false, true, false, false, false, false, false);

        _ItemFrameObj.SetActive(true);
        _ItemFrameObj.FollowParent(_ItemC.m_SprItemPos.gameObject, string.Format("ItemFrameObj"));

        _ItemC.m_ItemFrame = _ItemFrameObj.GetComponent<UIItemFrame>();
        _ItemC.m_ItemFrame.AdjustToSize(_ItemC.m_SprItemPos);
        // The frame's collider is switched off so that the frame itself does not take the clicks
        // on the item.
        _ItemC.m_ItemFrame.GetComponent<BoxCollider>().enabled = false;

        _ItemC.m_SprItemPos.SetActive(false);
        #endregion

        #region Center Item Intervel
        // The sample's collider size sets the grid spacing, so resizing that collider changes the
        // gap between items.
        Vector3 _Interval = m_ItemSampleObj.GetComponent<BoxCollider>().size;
        Vector2 _BoxInterval = new Vector2(_Interval.x, _Interval.y); // 紀錄間距 //

        #endregion

        #region Init ScrollView
        m_ShowItemFrameList = new List<MTreasureItemComponent>();

        // 使用自動產生Grid組件排列
        m_ItemScrollViewEx.InitGetComponent<MTreasureItemComponent>(1, // Number of rows
                                                                    6, // Number of columns
                                                                    _BoxInterval, // Interval
                                                                    m_ItemSampleObj.transform.localPosition, // ReserveItemPos
                                                                    Item_ScrollViewEX_InitNum, // 初始化數量：程式依此數量實例化物件
                                                                    m_ItemSampleObj.transform, // SampleObj
                                                                    SetSingleItemData, // SetData delegate
                                                                    ref m_ShowItemFrameList, // ShowObjList
                                                                    OnClick_ItemObj // Onclick delegate
                                                                    );
        #endregion
    }

    private void Init_ShardContainer()
    {
        #region Needed Shards
        // One frame per marker in m_NeededShardsPos. Each frame copies its marker's parent,
        // position and scale, and the marker is then hidden.
        m_NeededShardObj = new UIItemFrame[m_NeededShardsPos.Length];
        GameObject _ObjFrame;
        for (int i = 0; i < m_NeededShardsPos.Length; i++)
        {
            _ObjFrame = UIs.GetUI<UIFrame>().GetItemFrameObj(true, true, false, false, false, false, false, false);
            _ObjFrame.transform.parent = m_NeededShardsPos[i].transform.parent;
            _ObjFrame.transform.localPosition = m_NeededShardsPos[i].transform.localPosition;
            _ObjFrame.transform.localScale = m_NeededShardsPos[i].transform.localScale;
            // Named Shard_0, Shard_1 and so on; OnClick_ShardObj parses this index back to pick
            // the materialData entry at the same position.
            _ObjFrame.name = string.Format("{0}{1}", ShardObj_Prefix, i);

            _ObjFrame.SetActive(true);
            m_NeededShardsPos[i].SetActive(false);

            m_NeededShardObj[i] = _ObjFrame.GetComponent<UIItemFrame>();
            UIEventListener.Get(m_NeededShardObj[i].gameObject).onClick = OnClick_ShardObj;
        }
        #endregion

        #region Center Final Item
        // The center frame only shows the merge result; no click handler is attached to it.
        GameObject _CenterObjFrame = UIs.GetUI<UIFrame>().GetItemFrameObj(true, false, false, false, false, false, false, false);
        _CenterObjFrame.transform.parent = m_ShardCenterPos.transform.parent;
        _CenterObjFrame.transform.localPosition = m_ShardCenterPos.transform.localPosition;
        _CenterObjFrame.transform.localScale = m_ShardCenterPos.transform.localScale;
        _CenterObjFrame.name = string.Format("{0}", CenterObj_Prefix);

        _CenterObjFrame.SetActive(true);
        m_ShardCenterPos.SetActive(false);

        m_ShardCenterObj = _CenterObjFrame.GetComponent<UIItemFrame>();
        #endregion
    }
    #endregion Init

    #region ScrollView

    // Type //
    private void UpdateSelectType(EItemType iSelectType)
    {
        // 更新Type Scroll
        if (iSelectType >= (EItemType)m_CompositeItemList.Count)
        {
            // A type past the last open page falls back to All. For example, with two open pages
            // Gem (2) becomes All (0) before SelectButton lights the button at that index.
            iSelectType = EItemType.All;
        }
        m_CurrentType = iSelectType;
        m_BtnTypeGroupControll.SelectButton((int)m_CurrentType, m_BtnTypeGroupControll.UIIndiana_LightType);

        // 更新Item Scroll
        UpdateItemScrollView();

        // 按第一個Item
        if (m_ShowCompositeData.Count > 0)
        {
            // When the page has recipes, the highlight is cleared and the first recipe is
            // selected. When it has none, the panel shows empty slots and both shard clicks and
            // the combine button are turned off.
            Helper_CloseAllItemSelect();
            UpdateSelectItem(0, m_ShowCompositeData[0].ItemID);
            m_CanPlay = true;
            m_Combine.enabled = true;
        }
        else // 空的
        {
            DisplayEmptyContainer();
            m_CanPlay = false;
            m_Combine.enabled = false;
        }
    }

    // Item //
    private void UpdateItemScrollView()
    {
        #region UpdateItemScrollView
        // The byte cast turns the type into the page index. RsInit gets the recipe count so the
        // pool redraws for this page.
        m_ShowCompositeData = m_CompositeItemList[(byte)m_CurrentType];
        m_ItemScrollViewEx.RsInit(m_ShowCompositeData.Count);
		if (m_ShowCompositeData.Count > Item_ScrollView_DisplayMax) {
			m_ItemScrollView.enabled = true;
		} else {
			m_ItemScrollView.enabled = false;
		}
        #endregion
    }

    private void SetSingleItemData(int iDataIndex, int iObjIndex)
    {
        // m_ItemScrollViewEx calls this for each pooled object, with the recipe index that object
        // should show. Indexes past the page's recipe count hide the object.
        MTreasureItemComponent _Item = m_ShowItemFrameList[iObjIndex];
        if (iDataIndex < m_ShowCompositeData.Count)
        {
            IndianaMergeData _Data = m_ShowCompositeData[iDataIndex];
            _Item.m_LabItemName.text = string.Format(Text.Get(517),Text.Get(Singleton<Data>.Inst.itemData[_Data.ItemID].name));
            _Item.m_LabItemDesc.text = Text.Get(_Data.ItemDescribe);
            _Item.m_ItemFrame.SetIndianaMergeListItem(_Data.ItemID);

            // Selection is matched by item ID rather than by object index, because a recycled
            // object may now show a different recipe.
            _Item.m_ItemFrame.SetSelect((_Data.ItemID == m_CurrentItemID) ? true : false);
            // 如果有該物品的所有碎片，則開啟紅色點點
            bool _HasAllShard = Query_HasAllShards(_Data);
            _Item.m_RedDotObj.SetActive(_HasAllShard);
            _Item.gameObject.SetActive(true);
        }
        else
        {
            _Item.gameObject.SetActive(false);
        }
    }

    #endregion ScrollView

    #region SelectItem

    /// <summary>
    /// 更新選擇Item。
    /// </summary>
    /// <param name="iSelectID"></param>
    /// <param name="iItemID"></param>
    private void UpdateSelectItem(int iSelectID, ushort iItemID)
    {
        // Clears the previous object's highlight before moving to the new one. The red dot on the
        // new object is then refreshed from the current shard counts.
        m_ShowItemFrameList[m_CurrentSelectID].m_ItemFrame.SetSelect(false);
        m_CurrentSelectID = iSelectID;

        m_CurrentItemID = iItemID;
        m_ShowItemFrameList[m_CurrentSelectID].m_ItemFrame.SetSelect(true);

        // Looks up the recipe by item ID; an ID that is not on this page falls back to the page's
        // first recipe.
        int _Index = m_ShowCompositeData.FindIndex(x => x.ItemID == m_CurrentItemID);
        if (_Index < 0)
            _Index = 0;
        m_CurrentMergeData = m_ShowCompositeData[_Index];

        bool _HasAllShard = Query_HasAllShards(m_CurrentMergeData);
        m_ShowItemFrameList[m_CurrentSelectID].m_RedDotObj.SetActive(_HasAllShard);
        UpdateCombinePanel(m_CurrentMergeData);
        UpdateCombineButton(m_CurrentMergeData);
    }

    /// <summary>
    /// 更新合成面板。指定Slot裡顯示所需碎片，物件Name顯示最後結果。
    /// </summary>
    /// <param name="iMergeData"></param>
    private void UpdateCombinePanel(IndianaMergeData iMergeData)
    {
        // Walks the shard slots and reads materialData at the same index, so each recipe needs at
        // least as many material entries as there are slots. A materialID of 0 hides the slot.
        for (int i = 0; i < m_NeededShardObj.Length; i++)
        {
            if (iMergeData.materialData[i].materialID == 0)
            {
                m_NeededShardObj[i].gameObject.SetActive(false);
            }
            else
            {
                m_NeededShardObj[i].gameObject.SetActive(true);
                m_NeededShardObj[i].SetIndianaShards(iMergeData.materialData[i].materialID , iMergeData.materialData[i].num);
            }
        }

        m_LabelCenterItemName.text = Text.Get(Singleton<Data>.Inst.itemData[iMergeData.ItemID].name);
        m_LabelCenterItemName.gameObject.SetActive(true);

        m_ShardCenterObj.SetIndianaMergeItem(iMergeData.ItemID);
    }

    private void DisplayEmptyContainer()
    {
        for (int i = 0; i < m_NeededShardObj.Length; i++)
        {
            // Unlike UpdateCombinePanel, this shows every slot, each in its empty state.
            m_NeededShardObj[i].gameObject.SetActive(true);
            m_NeededShardObj[i].SetEmpty();
        }
        m_ShardCenterObj.SetEmpty();
        m_LabelCenterItemName.gameObject.SetActive(false);
    }

    private void UpdateCombineButton(IndianaMergeData iMergeData)
    {
        // Only the button's sprite changes here. The button stays clickable, and OnClick_Combine
        // checks the shards again.
        bool _HasAllShard = Query_HasAllShards(iMergeData);
        if (_HasAllShard)
        {
            m_Combine.SetNonePressSprite_Same(Combine_EnableSpriteName);
        }
        else
        {
            m_Combine.SetNonePressSprite_Same(Combine_DisableSpriteName);
        }
    }

    private void UpdateCombineLeftTimes()
    {
        // Appends the static count to the text, so the label reflects values that were set while
        // the screen was closed.
        m_LabelCombineLeftTimes.text = Text.Get(316) + Combine_Left_Times;
    }

    private void UpdateProtectLeftTime()
    {
        // Starts a once-per-second repeat that ticks the countdown, cancelling any earlier repeat
        // first so that only one runs. The protect button stays locked while protection lasts.
        // Because the time is unsigned, the two checks cover every value.
        if (m_ProtectLeftTime > 0)
        {
            m_LabelProtectLeftTime.gameObject.SetActive(true);
            m_LabelProtectLeftTime.text = string.Empty;
            CancelInvoke(InvokeNameStr_ProtectLeft);
            InvokeRepeating(InvokeNameStr_ProtectLeft, 0f, 1f);

            m_Protect.enabled = false;
            m_LabelProtect.text = Text.Get(293);
        }

        if(m_ProtectLeftTime == 0)
        {
            m_LabelProtectLeftTime.gameObject.SetActive(false);
            m_Protect.enabled = true;
            m_LabelProtect.text = Text.Get(292);
        }
    }

    /// <summary>
    /// The repeat is started and cancelled by this string, so it must match the name of the method
    /// below.
    /// </summary>
    public const string InvokeNameStr_ProtectLeft = "Repeat_ProtectLeftTime";
    private void Repeat_ProtectLeftTime()
    {
        // When the countdown reaches zero, the label hides, the protect button unlocks and the
        // repeat stops.
        if (m_ProtectLeftTime == 0)
        {
            m_LabelProtectLeftTime.gameObject.SetActive(false);
            m_Protect.enabled = true;
            m_LabelProtect.text = Text.Get(292);
            CancelInvoke(InvokeNameStr_ProtectLeft);
            return;
        }

        // Decrements before formatting, so the first call, which runs at once, already shows one
        // second less. Example: 3725 becomes 3724, which gives 1 hour, (3724 / 60) % 60 = 2
        // minutes and 4 seconds, shown as 01:02:04.
        --m_ProtectLeftTime;
        uint _Hour = m_ProtectLeftTime / 3600;
        uint _Min = (m_ProtectLeftTime / 60) % 60;
        uint _Sec = m_ProtectLeftTime % 60;
        m_LabelProtectLeftTime.text = string.Format("{0:00}:{1:00}:{2:00}", _Hour, _Min, _Sec);
    }

    /// <summary>
    /// Sets only the unread flag; whether the button itself shows still depends on m_HasHistroyLog.
    /// </summary>
    public void SetHasHistoryLog(bool iHasLog)
    {
        m_HasUnreadLog = iHasLog;
        UpdateHistoryButton();
    }

    private void UpdateHistoryButton()
    {
        m_History.SetActive(m_HasHistroyLog);
        m_HistoryNoticeDot.SetActive(m_HasUnreadLog);
    }

    #endregion SelectItem

    #region Helper
    
    private void Helper_CloseAllItemSelect()
    {
        for (int i = 0; i < m_ShowItemFrameList.Count; i++)
        {
            m_ShowItemFrameList[i].m_ItemFrame.SetSelect(false);
        }
    }

    private bool Query_HasAnyShard(IndianaMergeData iCompositeData)
    {
        // 檢查一般碎片
        MaterialData[] _NormalShards = iCompositeData.materialData;

        // Returns true at the first material the bag holds any of; empty material data gives
        // false.
        byte _ShardNum = 0;
        for (int i = 0; i < _NormalShards.Length; i++)
        {
            _ShardNum = Singleton<Bag>.Inst.GetIndianaShardCount(_NormalShards[i].materialID);
            if(_ShardNum > 0){
                return true;
            }
        }
        return false;
    }

    private bool Query_HasAllShards(IndianaMergeData iMergeData)
    {
        // Starts true and stops at the first material held in a smaller number than its num.
        // Entries with materialID 0 are skipped, so a recipe with no materials counts as complete.
        bool _HasAllShard = true;
        ushort _ShardID = 0;
        for (int i = 0; i < iMergeData.materialData.Length; i++)
        {
            _ShardID = iMergeData.materialData[i].materialID;
            if (_ShardID == 0)
                continue;
			
            if (Singleton<Bag>.Inst.GetIndianaShardCount(_ShardID) < iMergeData.materialData[i].num)
            {
                _HasAllShard = false;
                break;
            }
        }
        return _HasAllShard;
    }

    private byte Query_ShardSetNumber(IndianaMergeData iMergeData)
    {
        // Starts at 255 (byte max) so the first real shard count always lowers it. The result is
        // the number of full sets owned, capped by remaining combine attempts. Example: owned
        // counts 4 and 2 with 3 attempts left gives 2; each count is first divided by the per-slot
        // num requirement, so it counts full recipes, not shards.
        byte _SetNum = 255;
        for (int i = 0; i < iMergeData.materialData.Length; i++)
        {
            MaterialData _Material = iMergeData.materialData[i];

            if (_Material.materialID == 0)
                continue;
            
            byte _ShardNum = (byte)(Singleton<Bag>.Inst.GetIndianaShardCount(_Material.materialID) / _Material.num);

            if (_SetNum > _ShardNum)
            {
                _SetNum = _ShardNum;
            }
        }

        if (_SetNum > Combine_Left_Times)
        {
            _SetNum = Combine_Left_Times;
        }

        return _SetNum;
    }

    private GameObject Query_ObjInShowList(ushort iFindItemID)
    {
        GameObject _TargetObj = null;
        // Searches only the pooled objects, so a recipe is found only while it is bound to one of
        // them; otherwise the result is null.
        for (int i = 0; i < m_ShowItemFrameList.Count; i++)
        {
            _TargetObj = m_ShowItemFrameList[i].gameObject;
            MTreasureItemComponent _IC = _TargetObj.GetComponent<MTreasureItemComponent>();
            if (_IC.m_ItemFrame.ItemID == iFindItemID)
                return _TargetObj;
        }

        return null;
    }
    #endregion Helper

    #region Public Function

    #region SubUI

    /// <summary>
    /// Runs on each return from a sub panel: it hides every sub panel and restores the main
    /// entrance. The lists are rebuilt only when iIsNeedRefresh is set.
    /// </summary>
    public void SwitchToMainUI(bool iIsNeedRefresh = false)
    {
        // 一定會調用的（每一次子面板出來在關掉都會執行） //
        m_MainEntrance.SetActive(true);
        m_SubEntrance.SetActive(false);
        m_SelectFriendOrFoeUI.SetActive(false);
        m_IndianaFindTreasureUI.SetActive(false);
        m_IndianaHistoryUI.SetActive(false);
        m_IndianaRewardUI.SetActive(false);

        // 更新裡面的資訊 //
        if (iIsNeedRefresh)
        {
            RefreshToTargetMergeItem(m_CurrentItemID);
        }
    }

    public void RefreshToTargetMergeItem(ushort iMergeItemID)
    {
        // Rebuilds the lists so held shards are counted again, which can add or remove NeedShard
        // recipes. It then reselects the current page, which selects that page's first recipe.
        InitData();
        UpdateSelectType(m_CurrentType);
        int _Index = m_ShowCompositeData.FindIndex(x => x.ItemID == iMergeItemID);
        if (_Index == -1)
        {
            _Index = 0;
        }
        D.LogWarning("※ JumpData DataIndex : " + _Index);
        // The scroll jumps to the target's index, or to 0 when the target is not on the page, so
        // that the target can be among the bound objects searched below.
        m_ItemScrollViewEx.JumpData(_Index);
        // The highlight is cleared first. If the item's object is not found, nothing ends up
        // highlighted, while m_CurrentItemID still holds the first recipe chosen by
        // UpdateSelectType.
        Helper_CloseAllItemSelect();

        GameObject _TargetObj = Query_ObjInShowList(iMergeItemID);
        if (_TargetObj != null)
        {
            OnClick_ItemObj(_TargetObj);
        }
    }
    #endregion

    #region Callback or Event

    /// <summary>
    /// 點選藏寶圖類型
    /// </summary>
    /// <param name="iButton"></param>
    public void OnClick_TypeObj(GameObject iButton)
    {
        // The text after Type_ in the button's name is parsed as the page index.
        byte _Index = (byte)StringUtil.ToInt(iButton.name.Replace(Type_ScrollViewObj_Prefix, string.Empty));
        // 呼叫選取類型动作
        UpdateSelectType((EItemType)_Index);
    }

    /// <summary>
    /// 點選某個藏寶圖物件
    /// </summary>
    /// <param name="iButton"></param>
    public void OnClick_ItemObj(GameObject iButton)
    {
        // Item clicks are ignored while the combine animation runs.
        if (m_IsCombinePlaying == true)
            return;

        // The whole object name is parsed as the pooled object index, so pooled items must be
        // named by their index. The item ID comes from the object's frame.
        int _SelectID = StringUtil.ToInt(iButton.name);
        ushort _SelectItemID = iButton.GetComponent<MTreasureItemComponent>().m_ItemFrame.ItemID;
        D.Log("Select New Item, ItemID : " + _SelectItemID );
        // 呼叫選取Item动作
        UpdateSelectItem(_SelectID, _SelectItemID);
    }

    /// <summary>
    /// 點選碎片
    /// </summary>
    /// <param name="iShard"></param>
    public void OnClick_ShardObj(GameObject iShard)
    {
        // m_CanPlay is false when the page has no recipes, so clicks on empty slots do nothing.
        if (m_CanPlay == false)
        {
            return;
        }

        Audio.PlaySound(ItemClick_Sound);

        int _Index = (ushort)StringUtil.ToInt(iShard.name.Replace(ShardObj_Prefix, string.Empty));
        D.Log("Shard ID : " + _Index);

        MaterialData _MaterialData = m_CurrentMergeData.materialData[_Index];
        // When the held count meets this slot's num, no search dialog opens; a message appears
        // only if every slot of the recipe is complete.
        byte _HasNum = Singleton<Bag>.Inst.GetIndianaShardCount(_MaterialData.materialID);

        // 判斷充足
        if (_HasNum >= _MaterialData.num)
        {
            bool _HasAllShard = Query_HasAllShards(m_CurrentMergeData);
            if(_HasAllShard){
                UIs.AddCenterMessage(Text.Get(2299));
            }
            return;
        }

        // 開啟CheckBox顯示尋寶、奪寶
        UIs.OpenUI<UICheckBox>(Text.Get(322) , Text.Get(2170) , Text.Get(295), Text.Get(294), string.Empty , (UICheckBox.CheckCallback)CheckBoxReact_ClickShardObj ,_MaterialData.materialID, string.Empty, false, true);
    }
    /// <summary>
    /// Gets back as iParam the materialID that was passed to the check box. The False result starts
    /// a foe search; if protection time remains, a second check box must first be confirmed through
    /// CheckBoxReact_ClickHunt. True starts a friend search, and any other result does nothing.
    /// </summary>
    private void CheckBoxReact_ClickShardObj(UICheckBox.ECheckResult iClick, object iParam, bool iExtraCheck)
    {
        D.Log("CheckBoxReact_ClickShardObj - 玩家 CheckBox 操作結果：" + iClick.ToString());
        ushort _MaterialID = (ushort)iParam;
        UIs.CloseUI<UICheckBox>();
        // 如果選左邊為奪寶
        if (iClick == UICheckBox.ECheckResult.False)
        {
            // 先判斷請求奪寶是否受保護，受保護出現對話框。詢問是否繼續奪寶。
            if (m_ProtectLeftTime > 0)
            {
                UIs.OpenUI<UICheckBox>(Text.Get(303), Text.Get(2133), Text.Get(111), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)CheckBoxReact_ClickHunt, _MaterialID, string.Empty, false, true);
            }

            if (m_ProtectLeftTime == 0)
            {
                D.Log("奪寶.");
                m_SelectFriendOrFoeUI.Request_ShowFoe(_MaterialID);
            }
        } // 尋寶
        else if (iClick == UICheckBox.ECheckResult.True)
        {
            D.Log("尋寶.");
            m_SelectFriendOrFoeUI.Request_ShowFriend(_MaterialID);
        }
        else // Cancel
        {
            // Nothing
        }
    }

    /// <summary>
    /// Runs only after the protection warning. Confirming goes on with the foe search for the same
    /// material.
    /// </summary>
    private void CheckBoxReact_ClickHunt(UICheckBox.ECheckResult iClick, object iParam, bool iExtraCheck)
    {
        D.Log("CheckBoxReact_ClickHunt - 玩家 CheckBox 操作結果：" + iClick.ToString());
        ushort _MaterialID = (ushort)iParam;
        UIs.CloseUI<UICheckBox>();
        if (iClick == UICheckBox.ECheckResult.True)
        {
            D.Log("奪寶.");
            m_SelectFriendOrFoeUI.Request_ShowFoe(_MaterialID);
        }
        else
        {

        }
    }

    /// <summary>
    /// 點擊購買保護時間。
    /// </summary>
    public void OnClick_Protect()
    {
        // The price is passed to the check box and comes back as iParam, so the consume request
        // uses the price the player was shown.
        uint _Price = Singleton<Mall>.Inst.GetUISellPrice(EUISell.IndianaProtectTime, 1);
        // 詢問是否購買
        UIs.OpenUI<UICheckBox>(Text.Get(321) , Text.Get(2132), Text.Get(111), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)CheckBoxReact_ClickProtectBtn, _Price, string.Empty, false, true);
    }

    private void CheckBoxReact_ClickProtectBtn(UICheckBox.ECheckResult iClick, object iParam, bool iExtraCheck)
    {
        D.Log("CheckBoxReact_ClickProtectBtn - 玩家 CheckBox 操作結果：" + iClick.ToString());
        UIs.CloseUI<UICheckBox>();
        if (iClick == UICheckBox.ECheckResult.True)
        {
            Singleton<Mall>.Inst.Send_UIConsume(EUISell.IndianaProtectTime, 1, (uint)iParam);
        }
    }
    /// <summary>
    /// A successful purchase requests the page data again, and the reply restarts the countdown
    /// with the new protection time.
    /// </summary>
    public void Receive_BuyProtectSuccess()
    {
        SendProtocol_RequestIndianaPageData();
    }

    public void OnClick_Combine()
    {
        // 檢查玩家是否能接受新的成品
        bool _HasTarget = (Singleton<Bag>.Inst.GetItemCount(m_CurrentItemID) > 0);
        // A full bag blocks combining only when none of the result item is held yet. A result that
        // is already held is then checked against its stack limit.
        bool _IsBagFull = Singleton<Bag>.Inst.IsBagFull();
        if (_HasTarget == false && _IsBagFull)
        {
            Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByBag);
            return;
        }

        // 檢查成品是否會超過儲存上限。
        if( Singleton<Bag>.Inst.IsItemStackOver(m_CurrentItemID)){
            string _ItemName = "N/A";
            _ItemName = ItemUtil.SetItemNameAndColor(_ItemName, m_CurrentItemID);
            string _Msg = string.Format(Text.Get(700022),_ItemName);
            UIs.AddCenterMessage(_Msg);
            return;
        }

        // With attempts left, the request asks for as many full shard sets as are held, capped by
        // the attempts (Query_ShardSetNumber), and keeps that number for the success message. With
        // no attempts left, a check box offers to buy one instead.
        if (Combine_Left_Times > 0)
        {
            bool _HasAllShard = Query_HasAllShards(m_CurrentMergeData);
            if (_HasAllShard == false)
            {
                UIs.AddCenterMessage(Text.Get(322));
                return;
            }

            // The recipe's own ID, not the item ID, is sent to the server.
            ushort _CombineID = m_ShowCompositeData.Find(x => x.ItemID == m_CurrentItemID).ID;
            // 合成藏寶圖
            m_RequestCombineNum = Query_ShardSetNumber(m_CurrentMergeData);
            SendProtocol_CombineItem(_CombineID, m_RequestCombineNum);
        }

        if (Combine_Left_Times == 0)
        {
            uint _Price = Singleton<Mall>.Inst.GetUISellPrice(EUISell.IndianaCombineTime, 1);
            UIs.OpenUI<UICheckBox>(Text.Get(304), Text.Get(2142), Text.Get(111), Text.Get(112), string.Empty, (UICheckBox.CheckCallback)CheckBoxReact_ClickCombineBtn, _Price, string.Empty, false, true);
        }
    }

    /// <summary>
    /// Confirming buys one combine attempt at the price shown. Receive_BuyCombineSuccess then
    /// requests the page data again, and the reply brings the new count.
    /// </summary>
    private void CheckBoxReact_ClickCombineBtn(UICheckBox.ECheckResult iClick, object iParam, bool iExtraCheck)
    {
        D.Log("CheckBoxReact_ClickProtectBtn - 玩家 CheckBox 操作結果：" + iClick.ToString());
        UIs.CloseUI<UICheckBox>();
        if (iClick == UICheckBox.ECheckResult.True)
        {
            Singleton<Mall>.Inst.Send_UIConsume(EUISell.IndianaCombineTime, 1, (uint)iParam);
        }
    }
    public void Receive_BuyCombineSuccess(){
        SendProtocol_RequestIndianaPageData();
    }

    public void OnClick_History()
    {
        D.Log("OnClick_History() at UITreasureHunt.");
        m_IndianaHistoryUI.ShowHistory();
    }

    public void OnClick_ReturnPreviousUI()
    {
        UIs.CloseUI<UIIndiana>();
        UIs.OpenUI<UIRoleMoreInfo>();
        D.Log("OnClick_ReturnPreviousUI() at UITreasureHunt.");
    }

    public void OnClick_CloseUI()
    {
        // The countdown repeat is cancelled before closing so that it stops ticking.
        CancelInvoke(InvokeNameStr_ProtectLeft);
        UIs.CloseUI<UIIndiana>();
    }

    #endregion


    #endregion Public Function

    #region Communicate

    /// <summary>
    /// 請求寶圖合成資料
    /// UI_INDIANA_SHOW_INDIANA
    /// </summary>
    private void SendProtocol_RequestIndianaPageData()
    {
        // An empty packet is enough for this request.
        Packet _Pkt = new Packet();
        ClientSocket.Send((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_SHOW_INDIANA, _Pkt);
    }

    /// <summary>
    /// 接收資料
    /// UI_INDIANA_SHOW_INDIANA
    /// </summary>
    public static void Static_ReceiveProtocol_IndianaPageData(byte iRequestResult, Packet iPacket)
    {
        // Static entry point: the reply is dropped when the screen has no instance, and otherwise
        // it is forwarded to that instance.
        if (UIs.GetUI<UIIndiana>() != null)
        {
            UIs.GetUI<UIIndiana>().ReceiveProtocol_IndianaPageData(iRequestResult, iPacket);
        }
    }

    /// <summary>
    /// 接收資料：請求寶圖合成資料
    /// </summary>
    /// <param name="iRequestResult"></param>
    /// <param name="iPacket"></param>
    public void ReceiveProtocol_IndianaPageData(byte iRequestResult, Packet iPacket)
    {
        D.Log("ReceiveProtocol_IndianaPageData.");
        D.Log("iRequestResult : " + iRequestResult);

        // Values are reset first, so a failed reply shows zero attempts, no protection and a
        // hidden history button. On success they are read in packet order, a uint then three
        // bytes, and this order must match the sender.
        Combine_Left_Times = 0;
        m_ProtectLeftTime = 0;
        m_HasHistroyLog = false;
        m_HasUnreadLog = false;

        if (iRequestResult == (byte)EPackageFuncResult.SUCCEED)
        {
            m_ProtectLeftTime = iPacket.Get<uint>();
            Combine_Left_Times = iPacket.Get<byte>();
            m_HasHistroyLog = Convert.ToBoolean(iPacket.Get<byte>());
            m_HasUnreadLog = Convert.ToBoolean(iPacket.Get<byte>());
        }

        if (iRequestResult != (byte)EPackageFuncResult.SUCCEED)
        {
            D.LogWarning("Request Indiana Data Error.");
        }
        UpdateCombineLeftTimes();
        UpdateProtectLeftTime();
        UpdateHistoryButton();
    }

    /// <summary>
    /// 發送資料：合成指定物品
    /// </summary>
    /// <param name="iItemID"></param>
    private void SendProtocol_CombineItem(ushort iItemID , byte iCombineNum = 1)
    {
        Packet _Pkt = new Packet();
        // The recipe ID goes in first and the set count second.
        _Pkt.Add(iItemID);
        _Pkt.Add(iCombineNum);
        ClientSocket.Send((byte)EPacketFuncType.UI, (byte)EMFUI_INDIANA.UI_INDIANA_MERGE_ITEM, _Pkt);
    }

    /// <summary>
    /// 接收資料：合成指定物品結果
    /// </summary>
    /// <param name="iCombineReuslt"></param>
    /// <param name="iPacket"></param>
    public void ReceiveProtocol_CombineResult(byte iCombineReuslt, Packet iPacket)
    {
        // A failure only logs a warning; the animation and the rebuild run only on success.
        if (iCombineReuslt != (byte)EPackageFuncResult.SUCCEED)
        {
            D.LogWarning("Combine Result Error.");
        }

        if (iCombineReuslt == (byte)EPackageFuncResult.SUCCEED)
        {
            // The three result fields are read in packet order before the animation starts.
            byte _ListIndex = iPacket.Get<byte>();
            ushort _ItemID = iPacket.Get<ushort>();
            byte _ItemNum = iPacket.Get<byte>();
            CoroutineMgr.StartCoroutineEx(ServerActive_CombineShards());
        }
    }

    IEnumerator ServerActive_CombineShards()
    {

        #region 關閉合成相關按鈕
        // Combining, list scrolling and item clicks are locked for the whole animation and
        // unlocked before the rebuild below.
        m_Combine.SetNonePressSprite_Same(Combine_DisableSpriteName);
        m_Combine.enabled = false;
        m_ItemScrollView.enabled = false;
        m_IsCombinePlaying = true;
        #endregion

        #region 播放碎片合成特效
        // Waits for the shard effect to finish before the item light plays.
        yield return CoroutineMgr.StartCoroutineEx(CombineShardsEffect()).coroutine;
        #endregion

        // 消逝選取
        for (int i = 0; i < m_ShowItemFrameList.Count; i++)
        {
            m_ShowItemFrameList[i].m_ItemFrame.SetSelect(false);
        }
        // Query_ObjInShowList returns null when no match is found, and the light is then skipped.
        GameObject _TargetObj = Query_ObjInShowList(m_CurrentItemID)?.GetComponent<MTreasureItemComponent>().m_ItemFrame.gameObject;

        if (_TargetObj != null)
        {
            Effect.Play(
                ItemLight_PlayEffect,
                false,
                Consts.Unity_Layer_UI,
                _TargetObj.transform,
                ItemLightEffect_Pos,
                ItemLightEffect_Rot,
                ItemLightEffect_ScaleRatio,
                1.0f,
                ItemLightEffect_Length
                );
        }

        // Waits the light's full length before unlocking, whether or not the light played.
        yield return new WaitForSeconds(ItemLightEffect_Length);

        #region 開啟合成相關按鈕
        m_ItemScrollView.enabled = true;
        m_Combine.enabled = true;
        m_IsCombinePlaying = false;
        #endregion

        // Rebuilds the lists at the same item so the new shard counts show, then reports the item
        // name and m_RequestCombineNum.
        RefreshToTargetMergeItem(m_CurrentItemID);

        string _Msg = string.Format(Text.Get(2416) , Text.Get(Singleton<Data>.Inst.itemData[m_CurrentItemID].name) , m_RequestCombineNum);
        UIs.AddCenterMessage(_Msg);
    }

    public static void Static_ReceiveProtocol_SetCombineLeftTimes(byte iLeftTimes)
    {
        // The static count is updated even when no instance exists; if the screen is open, its
        // label refreshes from this value.
        Combine_Left_Times = iLeftTimes;
        if (UIs.GetUI < UIIndiana>() != null)
        {
            UIs.GetUI<UIIndiana>().ReceiveProtocol_UpdateCombineLeftTimes();
        }
    }

    public void ReceiveProtocol_UpdateCombineLeftTimes()
    {
        UpdateCombineLeftTimes();
    }
    #endregion Communicate

    /// <summary>
    /// Shows the combine effect object and plays the combine sound for CombineEffect_Length
    /// seconds, then hides the object.
    /// </summary>
    IEnumerator CombineShardsEffect()
    {
        D.Log("碎片合成特效開始,長度：" + CombineEffect_Length);
        m_CombineShardsEffectObj.SetActive(true);
        Audio.PlaySound(ItemCombine_Sound);
        yield return new WaitForSeconds(CombineEffect_Length);
        m_CombineShardsEffectObj.SetActive(false);
        D.Log("碎片合成特效結束.");
    }

    /// <summary>
    /// Records the role's current level both in m_PlayerInfo and in PlayerLevelBeforeAct for a
    /// later CheckLevelUp. It must run before that call, since PlayerLevelBeforeAct otherwise stays
    /// at 0.
    /// </summary>
    public static void SavePlayerInfo()
    {
        if (Singleton<Role>.Inst.m_PlayerInfo == null)
            Singleton<Role>.Inst.m_PlayerInfo = new InfoTmpData();
        Singleton<Role>.Inst.m_PlayerInfo.SetData(0, Singleton<Role>.Inst.roleData.level, Singleton<Role>.Inst.roleData.exp, 0);
        PlayerLevelBeforeAct = Singleton<Role>.Inst.roleData.level;
    }

    /// <summary>
    /// Opens the level up screen only when the level has risen above the one saved by
    /// SavePlayerInfo, passing the saved level from m_PlayerInfo and the current one.
    /// </summary>
    public static void CheckLevelUp()
    {
        if (Singleton<Role>.Inst.roleData.level > PlayerLevelBeforeAct)
        {
            UIs.OpenUI<UILevelUp>(Singleton<Role>.Inst.m_PlayerInfo.m_Lv, Singleton<Role>.Inst.roleData.level);
        }
    }

}
