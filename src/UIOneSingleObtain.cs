/*
 * Builds and animates one card of a reward "obtain" popup: NGUI labels, slot grids split into
 * ten-slot pages, and page-indicator spots. Init reads the parent UIObtain's intent to pick a
 * layout. In multi-reward mode it folds experience, warrior experience and money into three
 * summary labels. It then clones only the pages, slots and spots that earlier calls did not
 * create, fills the slot frames at an offset that centers short lists, and prepares a coroutine
 * that reveals slots one by one and finally hands off to UIObtain.ShowObtainDynamically. The slot
 * index offset m_StartFrom and the parent's m_SelectItem are shared by the fill, refresh and
 * selection methods, so Init must run before UpdateDataIntoUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 資料架構模組 ( 工作 / 任務 / 郵件 )
/// </summary>
public class UIOneSingleObtain : MonoBehaviour
{
    // SFX
    const UInt16 c_ObtainSound = 3035;

    //
    // Var
    //
    [HideInInspector]
    public int m_Index; // 第幾筆訊息來的 ( 用來判別哪筆是第一筆 -- 第一筆播放動畫 )

    /// <summary>
    /// Reward count rounded up to a multiple of five so that rows are full, e.g. 7 rewards become
    /// 10 slots.
    /// </summary>
    [HideInInspector]
    public int m_RequireSlotCount; // 有幾個獎勵

    /// <summary>
    /// Pages needed at ten slots (two rows of five) per page; it is never below one, even for zero
    /// rewards.
    /// </summary>
    [HideInInspector]
    public int m_RequirePlateCount; // 有幾個頁面


    //
    // Inspector
    //
    public UILabel m_Content_1;
    public UILabel m_Content_2;
    public UILabel m_Content_3;
    /// <summary>
    /// Index 0 shows summed experience, 1 warrior experience, 2 money, as filled by GetBasicReward.
    /// </summary>
    public UILabel[] m_Label_BasicReward = new UILabel[3];
    public UISprite[] m_Sprite_BasicReward = new UISprite[3];

    public GameObject m_GameObject_SlotBase;
    public GameObject m_GameObject_PlateBase;
    public GameObject m_GameObject_PageSpotBase;
    
    public UIPanel m_Panel_PlateScrollView;
    public UIScrollView m_PlateScrollView;
    public UIGrid m_Grid_PlateController;
    public BoxCollider m_DragControlZone;
    
    public UICenterOnChild m_CenterOnChild_PlateCenter;
    /// <summary>
    /// Plate that CheckPageSpotWhileManual last lit a spot for, so repeated momentum callbacks on
    /// the same plate do nothing.
    /// </summary>
    public GameObject m_LastCenterObject;

    private UIObtain m_ObtainMain;
    /// <summary>
    /// In multi-reward mode SetStyle replaces this with only the rewards that are not experience,
    /// warrior experience or money.
    /// </summary>
    private RewardData[] m_ThisRewardData;

    [HideInInspector]
    private List<GameObject> m_GameObject_SlotList = new List<GameObject>();
    
    [HideInInspector]
    private List<GameObject> m_GameObject_PlateList = new List<GameObject>();
    
    [HideInInspector]
    private List<GameObject> m_GameObject_PageSpotList = new List<GameObject>();

    /// <summary>
    /// Same order and count as m_GameObject_SlotList, so index i here is the UIItemFrame of slot
    /// object i.
    /// </summary>
    [HideInInspector]
    public List<UIItemFrame> m_ItemFrame_DataList = new List<UIItemFrame>();

    [HideInInspector]
    public List<UISprite> m_Sprite_PageSpotList = new List<UISprite>(); // GameObject_PageSpotList的 Sprite

    /// <summary>
    /// Created for every card but started here only when m_Index is 0; ResetObtainUI stops it
    /// through this reference.
    /// </summary>
    [HideInInspector]
    public IEnumerator m_Coroutine_Controller;

    [HideInInspector]
    public TweenPosition m_TweenPosition_Controller;

    /// <summary>
    /// Plate index the reveal coroutine has slid the grid to; ResetObtainUI sets it back to 0 with
    /// the grid position.
    /// </summary>
    [HideInInspector]
    public int m_PlateYouAreLookingAt;

    /// <summary>
    /// Slot index of the first reward, chosen so that short lists sit in the middle of the
    /// five-slot row.
    /// </summary>
    [HideInInspector]
    public int m_StartFrom;

    /// <summary>
    /// Exclusive end of the filled slot range, m_StartFrom plus the reward count.
    /// </summary>
    [HideInInspector]
    public int m_EndTo;

    /// <summary>
    /// Sprite names for the lit (current page) and dark page spots; they are swapped by both
    /// page-spot checks.
    /// </summary>
    string m_PageSpotLight = "ICON_040";

    string m_PageSpotDark = "ICON_041";
    
    /// <summary>
    /// SetStyle must run before SetData because in multi-reward mode it swaps m_ThisRewardData for
    /// the filtered list that the slots then show. Each call adds one more onMomentumMove handler.
    /// </summary>
    public void Init(RewardData[] iRewardData, string iContent)
    {
        m_ObtainMain = UIs.GetUI<UIObtain>();

        // 傳入物件
        m_ThisRewardData = iRewardData;

        // 顯示內容
        m_Content_1.text = iContent;
        m_Content_2.text = iContent;

        // 模式結構
        SetStyle(m_ObtainMain.m_Intent);

        // 建立所需物件
        SetData(m_ThisRewardData);

        // 拉到定點(換頁)
        m_PlateScrollView.onMomentumMove += CheckPageSpotWhileManual;
    }

    void SetStyle(UIObtain.EIntent iIntent) 
    {
        // Layout 2 is used only for MultiReward: second content label, summary labels, a taller
        // drag zone and lower positions; every other intent uses layout 1.
        int _Index = ( iIntent == UIObtain.EIntent.MultiReward) ? 2 : 1;

        m_Content_1.gameObject.SetActive(_Index == 1);
        m_Content_2.gameObject.SetActive(_Index == 2);

        for (int i = 0; i < 3; i++)
        {
            m_Sprite_BasicReward[i].gameObject.SetActive(_Index == 2);
            m_Label_BasicReward[i].gameObject.SetActive(_Index == 2);
        }

        // 拖戴區
        m_DragControlZone.size = ( _Index == 1 ) ? new Vector3(770f, 234f, 0f) : new Vector3(770f, 374f, 0f);

        // 一般户口獎勵 <- 抓出來 -> 獎勵內容
        if (_Index == 2)
        {
            // The three summed amounts go to the labels and are dropped from the slot list, so the
            // slots show only the remaining rewards.
            m_ThisRewardData = GetBasicReward();
        }
        
        m_PlateScrollView.enabled = true;
        // Scroll view, panel clip offset and position are reset so a reused card does not keep the
        // previous scroll position.
        m_PlateScrollView.ResetPosition();

        m_Panel_PlateScrollView.transform.localPosition = (_Index == 1) ? new Vector3(0f, -10f, 0f) : new Vector3(0f, -80f, 0f);
        m_Panel_PlateScrollView.clipOffset = Vector2.zero;
        
        m_GameObject_PageSpotBase.transform.parent.localPosition = (_Index == 1) ? new Vector3(0f, -115f, 0f) : new Vector3(0f, -185f, 0f);
    }

    /// <summary>
    /// Sums parameters[1] per kind and passes every other reward through in its original order. For
    /// example Exp 100, Item, Exp 50 gives an experience label of 150 and returns just the Item.
    /// </summary>
    RewardData[] GetBasicReward()
    {
        uint _AddExp = 0;
        uint _AddWarriorExp = 0;
        uint _AddMoney = 0;
        List<RewardData> _ResultReward = new List<RewardData>();
        
        for (int i = 0; i < m_ThisRewardData.Length; i++)
        {
            if (m_ThisRewardData[i].kind == EReward.Exp)
            {
                _AddExp += m_ThisRewardData[i].parameters[1];
            }
            else if (m_ThisRewardData[i].kind == EReward.WarriorExp)
            {
                _AddWarriorExp += m_ThisRewardData[i].parameters[1];
            }
            else if (m_ThisRewardData[i].kind == EReward.Money)
            {
                _AddMoney += m_ThisRewardData[i].parameters[1];
            }
            else
            {
                _ResultReward.Add(m_ThisRewardData[i]);
            }
        }

        // 數字顯示
        string _FullString = ( m_ObtainMain.m_BonusKind == UIObtain.EBonusKind.Mission ) ? "[FBB694]{0}[-]" : "[8AE48D]{0}[-]";


        // NGUI color tags wrap each number, with one color for Mission bonuses and another for all
        // other kinds.
        m_Label_BasicReward[0].text = string.Format(_FullString, _AddExp);
        m_Label_BasicReward[1].text = string.Format(_FullString, _AddWarriorExp);
        m_Label_BasicReward[2].text = string.Format(_FullString, _AddMoney);

        return _ResultReward.ToArray();
    }

    /// <summary>
    /// Slots are built for the given list's length, and the same list then fills them.
    /// </summary>
    void SetData(RewardData[] iRewardData) 
    {
        // GetItemFrame -> 簡單版
        int _SlotCount = iRewardData.Length;

        BuildObject(_SlotCount);

        SetDataIntoUI(iRewardData);
    }

    /// <summary>
    /// Placement example: 1 reward starts at slot 2 (middle of the row), 2 rewards use slots 1–2, 3
    /// use 1–3, and 4 or more start at 0. The slot list must hold at least m_EndTo entries, which
    /// BuildObject ensures by rounding up to five.
    /// </summary>
    public void SetDataIntoUI(RewardData[] iRewardData) 
    {
        // 從哪裡開始跑 ( 置中 )
        switch (iRewardData.Length)
        {
            case 1:
                m_StartFrom = 2;
                break;
            case 2:
            case 3:
                m_StartFrom = 1;
                break;
            default:
                m_StartFrom = 0;
                break;
        }

        m_EndTo = m_StartFrom + iRewardData.Length;

        // 沒資料的顯示處理
        if (iRewardData.Length == 0 && m_ObtainMain.m_Intent == UIObtain.EIntent.MultiReward)
        {
            // The empty-list message appears only in multi-reward mode; other intents show an
            // empty grid.
            m_Content_3.gameObject.SetActive(true);
        }
        else
        {
            m_Content_3.gameObject.SetActive(false);
        }

        for (int i = 0; i < iRewardData.Length; i++)
        {
            // The mask marks rewards whose quantity (parameters[1]) is zero.
            m_ItemFrame_DataList[i + m_StartFrom].SetAwardItem(iRewardData[i]);

            // 設定遮罩
            m_ItemFrame_DataList[i + m_StartFrom].m_MaskObj.SetActive(iRewardData[i].parameters[1] == 0);

            // Each filled frame stays hidden until the reveal coroutine activates its slot object.
            m_ItemFrame_DataList[i + m_StartFrom].gameObject.SetActive(false);

            // 判定選中的檯框要給哪一個，只趕在第一次做
            if (m_ObtainMain.m_SelectItem == null)
            {
                // Only the first frame without a mask becomes the selection, and only when nothing
                // is selected yet; if every quantity is zero nothing is selected.
                if (!m_ItemFrame_DataList[i + m_StartFrom].m_MaskObj.activeSelf)
                {
                    m_ObtainMain.m_SelectItem = m_ItemFrame_DataList[i + m_StartFrom];
                    SelectFrameController(m_ObtainMain.m_SelectItem);
                }
            }
        }

        // With no rewards, the start and end are both 0, so the coroutine only blocks input,
        // waits, and hands off.
        m_Coroutine_Controller = ShowObtainDynamically(m_StartFrom, m_EndTo);
        
        // 如果我是一開始創的，我就自己播動畫(要出現奇怪的堆疊)
        if (m_Index == 0) StartCoroutine(m_Coroutine_Controller);
    }

    // 每個物品框會是用這個function來檢查彼此狀態
    public void SelectFrameController(UIItemFrame iItemFrame)
    {
        // 如果是使用道具就例外狀況
        if (m_ObtainMain.m_Intent != UIObtain.EIntent.UseItem)
        {
            // 複數可以顯示 1:N
            for (int i = 0; i < m_ItemFrame_DataList.Count; i++)
            {
                // Outside UseItem every frame is deselected, whatever frame was passed in.
                m_ItemFrame_DataList[i].SetSelect(false);
            }
        }
        // 單一可以顯示 N:1
        else if (m_ItemFrame_DataList != null)
        {
            for (int i = 0; i < m_ItemFrame_DataList.Count; i++)
            {
                // In UseItem mode exactly the passed frame is selected and all others are cleared.
                m_ItemFrame_DataList[i].SetSelect(m_ItemFrame_DataList[i] == iItemFrame);
            }
        }
    }
    
    /// <summary>
    /// Rewrites every shown reward with current bag counts, keeping the same m_StartFrom offset, so
    /// the list length must not change since SetDataIntoUI. If the selection is null or now masked,
    /// the first unmasked frame takes over; later frames are skipped because that new selection is
    /// unmasked.
    /// </summary>
    public void UpdateDataIntoUI()
    {
        m_ThisRewardData = UpdateUseModeData(m_ThisRewardData);

        for (int i = 0; i < m_ThisRewardData.Length; i++)
        {
            m_ItemFrame_DataList[i + m_StartFrom].SetAwardItem(m_ThisRewardData[i]);

            // 設定遮罩
            m_ItemFrame_DataList[i + m_StartFrom].m_MaskObj.SetActive(m_ThisRewardData[i].parameters[1] == 0 );

            // 使用道具
            if (m_ObtainMain.m_SelectItem == null || m_ObtainMain.m_SelectItem.m_MaskObj.activeSelf )
            {
                if (!m_ItemFrame_DataList[i + m_StartFrom].m_MaskObj.activeSelf)
                {
                    m_ObtainMain.m_SelectItem = m_ItemFrame_DataList[i + m_StartFrom];
                    SelectFrameController(m_ObtainMain.m_SelectItem);
                }
            }
        }
    }

    // 在只有道具的時候做的動作
    public RewardData[] UpdateUseModeData(RewardData[] iUseModeData) 
    {
        // 生資料
        RewardData[] _UseModeData = new RewardData[iUseModeData.Length];

        // 資料類型
        EReward _RewardType = EReward.Item;
        
        // 所有道具的資料
        UInt16 _ItemID;
        int _ItemCount;

        // Each entry becomes an Item reward whose ID comes from parameters[0] (cast to UInt16) and
        // whose quantity is the current bag count, whatever its original kind was.
        for (int i = 0; i < iUseModeData.Length; i++)
        {
            // 結構出道具管理
            _ItemID = (UInt16)iUseModeData[i].parameters[0];
            _ItemCount = Bag.Inst.GetItemCount(_ItemID);
            _UseModeData[i] = new RewardData(_RewardType, _ItemID, (uint)_ItemCount);
        }

        return _UseModeData;
    } 

    /// <summary>
    /// Runs on scroll momentum. It lights the spot whose index matches the centered plate and
    /// darkens the rest; if no plate is centered, all spots go dark and m_LastCenterObject is kept.
    /// </summary>
    void CheckPageSpotWhileManual()
    {
        if (m_CenterOnChild_PlateCenter.centeredObject == m_LastCenterObject)
        {
            return;
        }
        else
        {
            for (int i = 0; i < m_GameObject_PlateList.Count; i++)
            {
                if (m_CenterOnChild_PlateCenter.centeredObject == m_GameObject_PlateList[i])
                {
                    m_Sprite_PageSpotList[i].spriteName = m_PageSpotLight;
                    m_LastCenterObject = m_CenterOnChild_PlateCenter.centeredObject;
                }
                else
                {
                    m_Sprite_PageSpotList[i].spriteName = m_PageSpotDark;
                }
            }
        }
    }

    /// <summary>
    /// Lights the spot for the given plate index and darkens all others; it depends on spot and
    /// plate lists having matching indexes, which BuildObject keeps.
    /// </summary>
    void CheckPageSpotWhileAuto(int iNowPlateIndex)
    {
        for (int i = 0; i < m_GameObject_PlateList.Count; i++)
        {
            if (i == iNowPlateIndex)
            {
                m_Sprite_PageSpotList[i].spriteName = m_PageSpotLight;
            }
            else
            {
                m_Sprite_PageSpotList[i].spriteName = m_PageSpotDark;
            }
        }
    }

    /// <summary>
    /// Stops the reveal coroutine and any page-slide tween first, so the grid position reset to
    /// zero is not overwritten by a running tween; slots are hidden but spots and selection are not
    /// touched.
    /// </summary>
    public void ResetObtainUI() 
    {
        if (m_Coroutine_Controller != null)
        {
            StopCoroutine(m_Coroutine_Controller);
            m_Coroutine_Controller = null;
        }
        if (m_TweenPosition_Controller != null)
        {
            m_TweenPosition_Controller.enabled = false;

            m_TweenPosition_Controller = null;
        }

        m_Grid_PlateController.transform.localPosition = Vector3.zero;
        m_PlateYouAreLookingAt = 0;
        
        for (int i = 0; i < m_GameObject_SlotList.Count; i++)
        {
            m_GameObject_SlotList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Worked sizes: 13 rewards give 15 slots and (14/10)+1 = 2 plates; 5 give 5 slots, 1 plate; 0
    /// give 0 slots and (-1/10)+1 = 1 plate, since integer division truncates toward zero. Lists
    /// only grow, so objects from an earlier, larger build are reused.
    /// </summary>
    void BuildObject(int iSlotCount) 
    {
        // 一個頁面一五格，不足5格的部分就補足格數，然後頁面數要除10以後要再+1
        m_RequireSlotCount = iSlotCount;
        m_RequireSlotCount += (m_RequireSlotCount % 5 == 0) ? 0 : (5 - m_RequireSlotCount % 5);
        m_RequirePlateCount = ((m_RequireSlotCount - 1) / 10) + 1;

        // 如果就一頁就不開啟
        m_PlateScrollView.enabled = (m_RequirePlateCount > 1);

        // 頁面Point
        m_GameObject_PageSpotBase.transform.parent.gameObject.SetActive((m_RequirePlateCount > 1));

        // 紀錄原本的GameObject數量
        int _SlotCount_Past = m_GameObject_SlotList.Count;
        int _PlateCount_Past = m_GameObject_PlateList.Count;

        //
        // 製作流程
        //
        
        // 如果沒有傳 物品框 GameObject則自己準備 ( 單價, 數量都要有遮罩 )
        if (m_GameObject_SlotBase == null)
        {
            // The base slot is parented under this object so that it stays out of the plate
            // clones.
            m_GameObject_SlotBase = UIs.GetUI<UIFrame>().GetItemFrameObj(true, true, true, false, false, false, false, false);
            m_GameObject_SlotBase.transform.parent = transform;
        }

        // 製作頁面
        for (int i = _PlateCount_Past; i < m_RequirePlateCount; i++)
        {
            // Each new plate is placed one panel width to the right of the previous one, which is
            // what the coroutine's one-width slide expects.
            m_GameObject_PlateList.Add(ReturnCloneObject(m_Grid_PlateController.transform, m_GameObject_PlateBase));

            // 沿X軸設定位置
            m_GameObject_PlateList[i].transform.localPosition = new Vector3(m_Panel_PlateScrollView.width * i, 0, 0);

            m_GameObject_PlateList[i].SetActive(true);
        }
        
        // 製作物品框
        int _PlateIndex;
        int _PlateSlotIndex;

        for (int i = _SlotCount_Past; i < m_RequireSlotCount; i++)
        {
            // 在哪個板子
            _PlateIndex = i / 10;

            // Slot i is parented under plate i / 10, e.g. slot 13 goes to plate 1.
            m_GameObject_SlotList.Add(ReturnCloneObject(m_GameObject_PlateList[_PlateIndex].transform, m_GameObject_SlotBase));

            m_ItemFrame_DataList.Add(m_GameObject_SlotList[i].GetComponent<UIItemFrame>());

            // 這個板子的位置
            _PlateSlotIndex = i % 10;

            // 每五個物品格往下滑一個位置 ( 9 8 7 6 5 4 3 2 1 0開始算 )
            if (_PlateSlotIndex < 5)
            {
                // The top row puts slot indexes 0–4 at x −190, −95, 0, 95, 190; the bottom row
                // maps 5–9 to the same x values via −665 + 95·k, one 95-unit row lower.
                m_GameObject_SlotList[i].transform.localPosition = new Vector3(-190 + 95 * _PlateSlotIndex, 47.5f, 0);
            }
            else
            {
                m_GameObject_SlotList[i].transform.localPosition = new Vector3(-665 + 95 * _PlateSlotIndex, -47.5f, 0);
            }
        }

        //
        // 製作後處理
        //

        // 關閉物品框
        for (int i = 0; i < m_GameObject_SlotList.Count; i++)
        {
            // Every slot, old or new, is hidden; only the reveal code turns them back on.
            m_GameObject_SlotList[i].SetActive(false);
        }
        
        // 計算Point位移量
        m_GameObject_PageSpotBase.transform.parent.localPosition = new Vector3( -15 * (m_RequirePlateCount - 1), 
                                                                                m_GameObject_PageSpotBase.transform.parent.localPosition.y,
                                                                                0f);

        // 做頁面Point
        for (int i = 0; i < m_RequirePlateCount; i++)
        {
            // Spots start at x = −15·(plates−1) and are 30 apart, so they center on zero, e.g. 3
            // plates give −30, 0, 30.
            if (i >= m_GameObject_PageSpotList.Count)
            {
                // 完成
                m_GameObject_PageSpotList.Add(ReturnCloneObject(m_GameObject_PageSpotBase.transform.parent, m_GameObject_PageSpotBase));

                // Sprite 拿出來
                m_Sprite_PageSpotList.Add(m_GameObject_PageSpotList[i].GetComponent<UISprite>());

                // 編位置
                m_GameObject_PageSpotList[i].transform.localPosition = new Vector3(30 * i, 0f, 0f);
                
            }
            
            m_GameObject_PageSpotList[i].SetActive(true);
        }

        // 關閉沒用的東西
        for (int i = m_RequirePlateCount; i < _PlateCount_Past; i++)
        {
            // Spots beyond the current plate count are hidden, from m_RequirePlateCount up to the
            // previous plate count.
            m_GameObject_PageSpotList[i].SetActive(false);
        }

        // 顯示區的 Item Frame 關閉
        m_GameObject_SlotBase.SetActive(false);
        // The templates stay inactive so they are not shown among their clones.
        m_GameObject_PlateBase.SetActive(false);
        m_GameObject_PageSpotBase.SetActive(false);
    }

    /// <summary>
    /// Activates the range of slots at once, with no sound, scaling or delay.
    /// </summary>
    void ShowObtainImmediately(int iStartFrom, int iEndTo)
    {
        for(int i = iStartFrom; i < iEndTo; i++)
        {
            m_GameObject_SlotList[i].SetActive(true);
        }
    }

    /// <summary>
    /// Disables the parent's mask collider, stage scroll and arrows, then reveals slots. For 13
    /// rewards (2 plates), plate 0 slots take 0.05 s each and the last plate's 3 take 0.5/3 s each,
    /// so each plate takes about 0.5 s. It ends by starting the parent's text animation and does
    /// not re-enable those controls itself.
    /// </summary>
    public IEnumerator ShowObtainDynamically(int iStartFrom, int iEndTo)
    {
        // 看不見後面
        m_ObtainMain.m_Collider_Mask.gameObject.SetActive(true);
        m_ObtainMain.m_StageScrollView.enabled = false;
        m_ObtainMain.m_Button_LeftArrow.enabled = false;
        m_ObtainMain.m_Button_RightArrow.enabled = false;
       
        yield return new WaitForSeconds(0.25f);

        // ✿✿✿✿✿✿✿✿✿✿第零階段補丁✿✿✿✿✿✿✿✿✿✿ //
        // 紀錄本次獎勵總共幾個    iStartFrom在0或1或2要修正才算的出來總數
        int _TotalSlotCount = iEndTo - iStartFrom;

        // 總共有幾個板子
        int _TotalPlateCount = (_TotalSlotCount % 10 == 0) ? ( _TotalSlotCount / 10) : ( _TotalSlotCount / 10 ) + 1;

        // ✿✿✿✿✿✿✿✿✿✿第一階段顯示所有東西✿✿✿✿✿✿✿✿✿✿ //
        float _BaseDuration = 0.5f;

        // 判斷換頁 頁面Spot
        CheckPageSpotWhileAuto(0);

        for(int i = iStartFrom; i < iEndTo; i++)
        {
            // 判斷在哪個板子
            int _ThisObjectBelongTo = i / 10;

            // 如果你想看的板子不是這個板子那就更換 ( 換頁繪製 )
            if (_ThisObjectBelongTo != m_PlateYouAreLookingAt) 
            {
                // When a slot lies on a new plate, the grid slides left one panel width over 0.5 s
                // and the coroutine waits for the slide before revealing that slot.
                Vector3 _NowPlatePosition = m_Grid_PlateController.transform.localPosition;
                Vector3 _NewPlatePosition = new Vector3(_NowPlatePosition.x - m_Panel_PlateScrollView.width, _NowPlatePosition.y, _NowPlatePosition.z);
                
                // 创建TweenPosition之前，考虑到实际情况，Y轴不需要动
                m_TweenPosition_Controller = TweenPosition.Begin(m_Grid_PlateController.gameObject, 0.5f, _NewPlatePosition);

                // 自動換頁
                m_PlateYouAreLookingAt = _ThisObjectBelongTo;

                CheckPageSpotWhileAuto(_ThisObjectBelongTo);

                yield return new WaitForSeconds(0.5f);
            }

            // 如果不是使用道具才需要
            if (m_ObtainMain.m_Intent != UIObtain.EIntent.UseItem) 
            { 
                // 播放SE
                Audio.PlaySound(c_ObtainSound, null);

                // 判斷是幾幾格顯示 => 如果8顆要平均分散而不是 => [0.5  0.5  0.5  0.5  0.5  0.5  0.5  0.5  ] => [0.4  0.4  0.4  0.4  0.4  0.4  0.5  0.5  0.5  0.5]
                float _Duration;
                // Full plates use a tenth of the base time per slot; the last plate divides it by
                // its real slot count.
                if (_ThisObjectBelongTo + 1 < _TotalPlateCount) 
                {
                    _Duration = _BaseDuration / 10f;
                }
                else
                {
                    _Duration = _BaseDuration / ( (_TotalSlotCount % 10) == 0 ? 10 : (_TotalSlotCount % 10) );
                }

                // Each slot pops from 0.9 scale to full size over its duration while the obtain
                // sound plays.
                m_GameObject_SlotList[i].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                m_GameObject_SlotList[i].SetActive(true);

                TweenScale.Begin(m_GameObject_SlotList[i].gameObject, _Duration, Vector3.one);

                yield return new WaitForSeconds(_Duration);
            }
            else
            {
                // In UseItem mode slots appear at once, with no sound and no per-slot wait.
                m_GameObject_SlotList[i].SetActive(true);
            }
        }

        // ✿✿✿✿✿✿✿✿✿✿第二階段文字框動畫✿✿✿✿✿✿✿✿✿✿ //
        StartCoroutine(m_ObtainMain.ShowObtainDynamically(m_Index));
    }

    /// <summary>
    /// Setting transform.parent keeps the clone's world transform, so local scale and position are
    /// reset afterwards so that clones match the layout positions set by their callers.
    /// </summary>
    GameObject ReturnCloneObject(Transform iParent, GameObject iBaseObject) 
    {
        // 物品框副本
        GameObject _CloneObject = Instantiate(iBaseObject) as GameObject;

        _CloneObject.transform.parent = iParent;

        _CloneObject.transform.localScale = Vector3.one;

        _CloneObject.transform.localPosition = Vector3.zero;

        return _CloneObject;
    }
}
