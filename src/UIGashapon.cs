/*
 * Runs a capsule-draw shop screen with three box kinds, each handled through per-kind arrays
 * indexed by (byte)kind - 1. OnLoadComplete builds the main, box-info, adjunct, result and
 * roulette panels once; OnOpenUI then refreshes prices, coupons and free-draw timers. Buy buttons
 * go through OnClick_Expend to Send_ExpendToServer and ConsumptionExport, which send a paid, free
 * or coupon request. The server reply enters Rcv_ObtianInfo: single draws spin the roulette
 * (RunningMario) before the result panel, ten draws open the result panel directly.
 * OnClick_CloseUI steps back one panel at a time, and m_IsMarioRunning and m_IsShowObtianItem
 * block buying and closing while animations run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

/// <summary>
///
/// 扭蛋機
/// </summary>
public class UIGashapon : UIController
{
    /// <summary>
    /// Box kinds 1..3 map to array slots 0..2 through (byte)kind - 1, so every per-kind array in
    /// this class has BOX_MAX entries and most lookups first check kind &gt; 0 &amp;&amp; kind &lt;
    /// 4.
    /// </summary>
    private const int BOX_MAX = 3;
    /// <summary>
    /// The box-info preview shows at most five frames, placed at X = -175 + i * 88, so the frames
    /// sit at -175, -87, 1, 89 and 177.
    /// </summary>
    private const byte REVEAL_MAX = 5;
    private const int REVEAL_POS_X = - 175;
    private const int REVEAL_PSO_Y = 0;
    private const int REVEAL_GAP = 88;
    /// <summary>
    /// OpenBoxInfoPanel shows ACCUMULATION minus the kind's count in Mall.m_GashaponAccumulation;
    /// for example, 3 counted draws display 7.
    /// </summary>
    private	const byte ACCUMULATION = 10;
    private const int CONTEXT_POS_Y1 = - 44;
    private const int CONTEXT_POS_Y2 = - 60;
    /// <summary>
    /// The single-draw result list holds ONCE_ITEM_MAX + 2 = 3 frames: slot 0 for the drawn item
    /// and slots 1 and 2 for the two adjunct items. A ten-draw fills TENTH_ITEM_MAX frames.
    /// </summary>
    private	const byte ONCE_ITEM_MAX = 1;
    private	const byte TENTH_ITEM_MAX = 10;
    private	const ushort OBTIAN_OPENSOUND = 3036;
    /// <summary>
    /// The roulette has BLOCK_NUM * BLOCK_COL_NUM * BLOCK_ROW_NUM = 36 cells. IntiMarioPanel lays
    /// each block out three cells across (it wraps when i % BLOCK_NUM == 0) and four rows down (it
    /// changes block when row reaches BLOCK_COL_NUM).
    /// </summary>
    private const byte BLOCK_NUM = 3;
    private const byte BLOCK_COL_NUM = 4;
    private const byte BLOCK_ROW_NUM = 3;
    /// <summary>
    /// Distance in local units between neighbouring roulette cells, both across and down.
    /// </summary>
    private const int ITEM_GAP_SIZE = 100;
    /// <summary>
    /// 只循環播放
    /// </summary>
    private const ushort MARIO_RUNSOUND = 3038;
    /// <summary>
    /// 遊戲開始時的音效
    /// </summary>
    private const ushort MARIO_GETSOUND1 = 3004;
    /// <summary>
    /// 獲得物品時的金幣音效
    /// </summary>
    private const ushort MARIO_GETSOUND2 = 3043;

    /// <summary>
    /// Coupon item per box kind, indexed by (byte)kind - 1. GetCouponItemID looks these up in the
    /// bag, and OpenObtianPanel compares against entry 0 to choose between two coupon labels.
    /// </summary>
    public static readonly uint[] COUPON_ITEM_ID = new uint[] { 33036, 33037, 0 };

    /// <summary>
    /// Index 0 is used for Cash and VCash prices, index 1 for Money. OpenObtianPanel and
    /// OpenAdjunctPanel pick the index from the consumer's currency kind.
    /// </summary>
    private static readonly string[] CurrencyMatName = new string[]
    {
        "ICON_023", // 點券
        "ICON_022"  // 金葉子
    };

    /// <summary>
    /// Indexed by DisCount - 1, and only when 1 &lt;= DisCount &lt;= 5. A DisCount of 5 selects the
    /// empty last entry.
    /// </summary>
    private static readonly string[] AdjunctDiscountMatName = new string[]
    {
        "ICON_110",	// 28折
        "ICON_109",	// 6折
        "ICON_094", // 5折
        "ICON_108", // 4折
        string.Empty
    };

    /// <summary>
    /// Role flag indices read by CheckFirsTenth: entry 0 belongs to the legend box label, entry 1
    /// to the hero box label.
    /// </summary>
    private static readonly ushort[] ONCE_IN_A_LIFETIME_MARK = new ushort[]
    {
        1236, 1214
    };

   /// <summary>
   /// Text IDs shown in place of the guarantee hint while the matching flag in
   /// ONCE_IN_A_LIFETIME_MARK is still unset. They line up with that array by index.
   /// </summary>
   private static readonly uint[] ONCE_IN_A_LIFETIME_STRING = new uint[]
    {
        620048,
        620049
    };

    /// <summary>
    /// Top-left cell position of each roulette block. IntiMarioPanel fills block 1 first, then
    /// block 0, then block 2, so cells 0..11 are the middle block, 12..23 the left and 24..35 the
    /// right.
    /// </summary>
    internal static readonly int[] BLOCK_POS_X = new int[] { -424, -93, 239 };
    internal static readonly int[] BLOCK_POS_Y = new int[] { 163, 163, 163 };

    #region // 控制部分

    // 所有綁定的扭蛋種類
    private static string[] BoxName;
    // 所有組件
    // UIGashapon
    private GameObject m_MainPanel;
    /// <summary>
    /// Toggled by every panel switch. During the roulette it shows only when AutoCloseTime is 0, so
    /// the player has a way out.
    /// </summary>
    private GameObject m_PreviosBtn;
    private GameObject m_QuestionBtn;
	/// <summary>
	/// The button and hint arrays below are filled in InitMainPanel with one entry per box kind.
	/// Click handlers find their slot by comparing the clicked object against these arrays.
	/// </summary>
	private GameObject[] m_BoxInfoBtn;
	private GameObject[] m_AdjunctBtn; // 附加獎勵按鈕
	private GameObject[] m_OnceBtn; // 單抽
	private GameObject[] m_TenthBtn; // 十連抽
	private GameObject[] m_OnceConsumer; // 計費按鈕
	private GameObject[] m_OnceCoupon; // 扭蛋優惠卷
    private GameObject[] m_OnceFree; // 免費提示
    private UILabel[] m_OnceFreeTime;
    /// <summary>
    /// Parallel pairs of consumer ID and Mall data for single draw, ten draw and adjunct purchase,
    /// in kind order. A data slot stays null when Mall.uiConsumer has no entry, so readers check
    /// for null before using it.
    /// </summary>
    private EUISell[] m_OnceSellEnum;
    private Mall.UIConsumerData[] m_OnceSellData;
	private EUISell[] m_TentheSellEnum;
    private Mall.UIConsumerData[] m_TentheSellData;
    private EUISell[] m_AdjunctSellEnum;
    private Mall.UIConsumerData[] m_AdjunctSellData;

    // 傳說跟一般寶箱的保底提示字串
    private string m_LegendBoxStr;
    /// <summary>
    /// Built by SelectString. Both stay null unless both the legend and hero kinds have at least
    /// one guarantee item.
    /// </summary>
    private string m_GeneralBoxStr;

	// BoxInfoPanel
	private GameObject m_BoxInfoPanel;
	private UILabel m_BoxInfoTitle;
	private UILabel m_BoxInfoContext;
	private UILabel m_BoxInfoAccumulation;
	/// <summary>
	/// Per-kind preview item IDs, at most REVEAL_MAX each. The five frames in m_RevealList are
	/// shared and refilled for whichever kind is opened.
	/// </summary>
	private List<ushort>[] m_RevealItemList;
	private List<UIItemFrame> m_RevealList;
	
	// AdjunctPanel
	private GameObject m_AdjunctPanel;
	private List<UIItemFrame> m_AdjunctList;
	/// <summary>
	/// Filled by OpenAdjunctPanel or OpenObtianPanel, whichever ran last. OnClick_Expend reads its
	/// ConsumerID and Price when an adjunct buy button is pressed.
	/// </summary>
	private GashaponAdjunctInfo m_AdjunctData;
	private GameObject m_AdjunctCloseBtn;
	private GameObject m_AdjunctBuyBtn;
	private UILabel m_AdjunctBuyLabel;
	private UISprite m_AdjunctCurrencySprite;
	private UISprite m_AdjunctDiscountSprite;
	/// <summary>
	/// First index is the adjunct slot (0 or 1). In m_AdjunctEffect the second index picks the gold
	/// swell (0) or the whirlwind (1); in m_AdjunctItemInfo it picks the name label (0) or the
	/// shard-count label (1).
	/// </summary>
	private GameObject[,] m_AdjunctEffect;
	private UILabel[,] m_AdjunctItemInfo;

    // ObtianPanel
    private bool m_IsTenth;
    private GameObject m_ObtianPanel;
    private List<UIItemFrame> m_OnceList;
    private GameObject m_OnceListObj;
    private List<UIItemFrame> m_TenthList;
    private GameObject m_TenthListObj;
    /// <summary>
    /// True while ShowObtianItem reveals the result frames. OnClick_Expend, OnClick_HeroBtn and the
    /// result-panel branch of OnClick_CloseUI do nothing while it is set.
    /// </summary>
    private bool m_IsShowObtianItem; // 檢查是否在抽動畫播放中
    private EUISell m_ObtianConsumerID;
    /// <summary>
    /// Four parallel lists of equal length written by Rcv_ObtianInfo. Index i in each list
    /// describes the same draw, and the ten-draw swap moves all four entries together to keep them
    /// aligned.
    /// </summary>
    private List<ushort> m_ObtianIDs;
    private List<ushort> m_ObtianNums;
    private List<ushort> m_BeforeItemIDs;
    private List<ushort> m_BeforeItemNums;
    private UILabel m_ObtianOnceLabel;
    private GameObject m_ObtianAgainBtn;
    private UILabel m_ObtianAgainLabel1;
    private UILabel m_ObtianAgainLabel2;
    private UILabel m_ObtianAgainLabel3;
    private UISprite m_ObtianAgainSprite;
    private GameObject m_ObtianAdjunctBtn;
    private UISprite m_ObtianAdjunctSprite1;
    private UISprite m_ObtianAdjunctSprite2;
    private UILabel m_ObtianAdjunctLabel;
    /// <summary>
    /// First hero from the draw that is not yet recruited and already has enough shards; 0 means
    /// none. It decides whether the invite button and 3D model appear.
    /// </summary>
    private ushort m_ObtianHeroID;
    private UILabel m_ObtianHeroNameLabel;
    private GameObject m_ObtianHeroInviteObj;
    private GameObject m_ObtianHeroInviteBtn;
    private MNewRoleManager m_ObtianHeroModel;
    private c_AnimatorData m_AnimatorData;
    /// <summary>
    /// Voice clip started by OnClickHero. It is stopped before a new one plays so voices do not
    /// overlap.
    /// </summary>
    private ushort m_LastAudioID;
    private UILabel[] m_OnceListItemName;
    private UILabel[] m_OnceListItemNum;
    private GameObject[,] m_TenthListEffectFourLevel;
    private GameObject[,] m_OnceListEffectFourLevel;
    private GameObject m_ObtianCloseInfo;
    private UISprite m_ObtianBackplane;

    // MarioPanel
    private EGashaponKind m_GashaponKind;
    private GameObject m_MarioPanel;
    /// <summary>
    /// Per-kind item IDs for the 36 roulette cells. OpenMarioPanel reads indices 0..35 of the
    /// selected list, so each kind is expected to supply a full 36 entries.
    /// </summary>
    private List<ushort>[] m_MarioItemList;
    private List<UIItemFrame> m_MarioList;
    private bool m_IsMarioRunning; // 是否在Mario輪詢中
    /// <summary>
    /// Cell indices in the roulette: [0] for the drawn item, [1] and [2] for the two adjunct items.
    /// OpenMarioPanel sets them, and an item it does not find leaves the previous value in place.
    /// </summary>
    private int[] m_MarioNdx;
    /// <summary>
    /// Three highlight frames. Each one is reparented under the cell it currently marks and reset
    /// to local zero.
    /// </summary>
    private GameObject[] m_MarioFrame;
    /// <summary>
    /// Set by OnClick_CloseUI while the roulette is running. RunningMario checks it at each step,
    /// clears it and leaves.
    /// </summary>
    private bool m_MarioSkip;

    /// <summary>
    /// 轉盤設定::
    /// 會先緩急再加速，一共兩種方式 每種方式可調整時間(runningTime)及停止時轉盤變動性(spaceRatio)
    /// 速度先慢再快,附加獎勵時加速
    /// </summary>
    [System.Serializable]
    public struct MarioSetting
    {
        /// <summary>
        /// One spin phase. RunTimes is its length in seconds. Each step waits elapsed seconds /
        /// SpaceRatio, so steps slow down over time: with SpaceRatio 20 the wait is 0.05 s at 1 s
        /// and 0.15 s at 3 s. SoundDalay N plays the run sound on every Nth step, and 0 plays it on
        /// every step. SwitchTimes counts steps and is reset at the start of each spin.
        /// </summary>
        [System.Serializable]
        public struct MarioSwitch
        {
            /// <summary>
            /// 執行時間
            /// </summary>
            public float RunTimes;
            /// <summary>
            /// 間隔時格子變動性比率
            /// </summary>
            public float SpaceRatio;
            /// <summary>
            /// 產生音效延遲次數
            /// </summary>
            public byte SoundDalay;
            /// <summary>
            /// 切換次數
            /// </summary>
            [HideInInspector] public int SwitchTimes;
        }

        /// <summary>
        /// The Obtian pair drives the first spin, which lands on the drawn item; the Adjunct pair
        /// drives the second spin. In each spin the Fast settings apply while elapsed &lt;
        /// Fast.RunTimes, then the Slow settings apply until the two RunTimes added together have
        /// passed.
        /// </summary>
        public MarioSwitch ObtianFast;
        public MarioSwitch ObtianSlow;
        public MarioSwitch AdjunctFast;
        public MarioSwitch AdjunctSlow;
        /// <summary>
        /// 獎勵物品前的延遲時間, 只播放一次音效
        /// </summary>
        public float AdjunctDelayTime;
        /// <summary>
        /// 自動關閉時間; 但若為零時，將不會產生自動關閉功能了
        /// </summary>
        public float AutoCloseTime;
    }

    /// <summary>
    /// Public, so Unity serializes it and its values come from the component's saved data. A
    /// positive AutoCloseTime also hides the previous button during the roulette.
    /// </summary>
    public MarioSetting m_MarioSetting;

    /// <summary>
    /// Pay goes through Mall.Send_UIConsume. Free and Tickets build their own packets in
    /// ConsumptionExport.
    /// </summary>
    private enum ConsumptionType
    {
        Pay = 0,
        Free,
        Tickets
    }

    #region // Get

    /// <summary>
    /// Exposes the hero invite object so other code can read or replace it.
    /// </summary>
    public GameObject m_GetObtianHeroInviteObj
    {
        get
        {
            return m_ObtianHeroInviteObj;
        }

        set
        {
            m_ObtianHeroInviteObj = value;
        }
    }

    /// <summary>
    /// Lets other code see whether the roulette spin is still running.
    /// </summary>
    public bool m_GetMarioRunning
    {
        get
        {
            return m_IsMarioRunning;
        }
    }

    #endregion

    #endregion
    
    #region // 初始化與開關 //

    /// <summary>
    /// Runs once after the UI loads. InitMainPanel runs SelectString before it writes the hint
    /// labels, and the result panel must exist before OnOpenUI lights m_ObtianHeroModel.
    /// </summary>
    protected override void OnLoadComplete()
    {
        InitMainPanel();
        InitBoxInfoPanel();
        InitAdjunctPanel();
        InitObtianPanelPanel();
        IntiMarioPanel();
    }

    /// <summary>
    /// Each open lights the hero model and refreshes the price, coupon and free badges; that
    /// refresh may start the once-per-second timer loop. It then advances the guide lesson, and
    /// CheckFirsTenth rewrites the legend and hero hint labels last.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        UIs.current.m_UILightController.SetUILight(m_ObtianHeroModel.transform, 0.5f, 0f, 200f, 0.5f, new Color32(255, 241, 216, 255));
        UpdateCouponOrAdjunctHint();
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Gashop_04_OpenUI);

        CheckFirsTenth();
    }

    /// <summary>
    /// 檢查是否第一次十連抽
    /// </summary>
    private void CheckFirsTenth()
    {
        // Only the legend (case 0) and hero (case 1) labels are rewritten; the third kind's label
        // is left alone. An unset flag shows the one-time text, and a set flag shows the guarantee
        // string from SelectString.
        for (byte i = 0; i < ONCE_IN_A_LIFETIME_MARK.Length; i++)
        {
            switch (i)
            {
            case 0: // 傳說
                if(!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, ONCE_IN_A_LIFETIME_MARK[i]))
                {
                    m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/Object/Label1", i)).GetComponent<UILabel>().text = Text.Get(ONCE_IN_A_LIFETIME_STRING[i]);
                }
                else
                {
                    m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/Object/Label1", i)).GetComponent<UILabel>().text = m_LegendBoxStr;
                }
                 break;
            case 1: // 俠客
                if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, ONCE_IN_A_LIFETIME_MARK[i]))
                {
                    m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/Object/Label1", i)).GetComponent<UILabel>().text = Text.Get(ONCE_IN_A_LIFETIME_STRING[i]);
                }
                else
                {
                    m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/Object/Label1", i)).GetComponent<UILabel>().text = m_GeneralBoxStr;
                }
                    break;
            }
        }
    }

    /// <summary>
    /// Adds nothing to the base close behaviour.
    /// </summary>
    protected override bool OnCloseUI(object[] paramList)
    {
        return base.OnCloseUI(paramList);
    }

    /// <summary>
    /// 找出傳說及一般扭蛋保底物品並加入提示
    /// </summary>
    private void SelectString()
    {
        // 傳說、俠客寶箱區少保底物品提示
        uint[] inStr = { 0, 620042, 620041}; 
        // inStr holds format templates chosen by item count: index 1 for one guarantee item, index
        // 2 for two. outStr holds texts that are stripped out of each coloured item name before it
        // is inserted.
        uint[] outStr = { 620039, 620040, 620043 };
        // Keys start at 1 and follow the order in which guarantee items are found, so key i + 1
        // becomes format argument i.
        Dictionary<byte, string> legendStr = new Dictionary<byte, string>();
        Dictionary<byte, string> generalStr = new Dictionary<byte, string>();
        EGashaponKind kind;
        byte legendIndex = 0;
        byte generalIndex = 0;
        GashaponItemDataType gashaponItemData;
        ItemData itemData;

        // 傳說、俠客的扭蛋物品至少必出之字串
        Dictionary<byte, GashaponItemDataType> gashapon = Singleton<Data>.Inst.m_GashaponItemData;
        //取得出key
        byte[] keys = new byte[gashapon.Count];
        // Keys are copied into an array so the loop can walk them by index, following the
        // dictionary's enumeration order.
        gashapon.Keys.CopyTo(keys, 0);
        for (byte i = 0; i < keys.Length; i++)
        {
            if (gashapon.ContainsKey(keys[i]))
            {
                gashapon.TryGetValue(keys[i], out gashaponItemData);
                // Only entries with Ensure == 1 count as guarantee items for the legend (VipBox)
                // or hero (HeroBox) kinds.
                kind = (EGashaponKind)gashaponItemData.Kind;
                switch (kind)
                {
                    case EGashaponKind.VipBox:
                        if (gashaponItemData.Ensure == 1)
                        {
                            legendIndex++;
                            Singleton<Data>.Inst.itemData.TryGetValue(gashaponItemData.ItemID, out itemData);
                            legendStr.Add(legendIndex, Singleton<Mission>.Inst.InsertColorcode(itemData));
                        }
                        break;
                    case EGashaponKind.HeroBox:
                        if (gashaponItemData.Ensure == 1)
                        {
                            generalIndex++;
                            Singleton<Data>.Inst.itemData.TryGetValue(gashaponItemData.ItemID, out itemData);
                            generalStr.Add(generalIndex, Singleton<Mission>.Inst.InsertColorcode(itemData));  
                        }
                        break;
                }
                 // Meeting a TaelBox entry ends the whole scan, so guarantee entries enumerated
                 // after it are never counted.
                 if(kind == EGashaponKind.TaelBox)
                {
                    break;
                }
            }
            else
            {
                D.Log("Get Data Error!!");
            }
        }
        // 組合傳說與一般至少必出之字串
        if (legendIndex != 0 && generalIndex != 0)
        {
            // 傳說
            string itemStr;
            // Reached only when both kinds have at least one guarantee item. Otherwise both hint
            // strings stay unset and only the counts are logged.
            string[] outStrs = new string[legendIndex];
            for (byte i = 0; i < legendIndex; i++)
            {
                if (legendStr.ContainsKey((byte)(i + 1)))
                {
                    legendStr.TryGetValue((byte)(i + 1), out itemStr);
                    for (byte j = 0; j < outStr.Length; j++)
                    {
                        if (Text.Get(outStr[j]) != string.Empty)
                        {
                            itemStr = itemStr.Replace(Text.Get(outStr[j]), string.Empty);
                        }
                    }
                    outStrs[i] = itemStr;
                }
                else
                {
                    D.Log("Get StringData Error");
                }
            }
            // Only one or two items have templates; any other count matches no case and leaves
            // m_LegendBoxStr unchanged. For example, with items A and B the string becomes
            // string.Format(Text.Get(inStr[2]), A, B).
            switch (legendIndex)
            {
                case 1:
                    m_LegendBoxStr = string.Format(Text.Get(inStr[(int)legendIndex]), outStrs[0]);
                    break;
                case 2:
                    m_LegendBoxStr = string.Format(Text.Get(inStr[(int)legendIndex]), outStrs[0], outStrs[1]);
                    break;
            }

            // 一般
            outStrs = new string[generalIndex];
            // The same strip-and-format steps as the legend block, applied to the hero box items
            // to build m_GeneralBoxStr.
            for (byte i = 0; i < generalIndex; i++)
            {
            if (generalStr.ContainsKey((byte)(i + 1)))
            {
                generalStr.TryGetValue((byte)(i + 1), out itemStr);
                for (byte j = 0; j < outStr.Length; j++)
                {
                    if (Text.Get(outStr[j]) != string.Empty)
                    {
                        itemStr = itemStr.Replace(Text.Get(outStr[j]), string.Empty);
                    }
                }
                outStrs[i] = itemStr;
            }
            else
            {
                D.Log("Get StringData Error");
            }
        }
            switch (generalIndex)
            {
                case 1:
                    m_GeneralBoxStr = string.Format(Text.Get(inStr[(int)generalIndex]), outStrs[0]);
                    break;
                case 2:
                    m_GeneralBoxStr = string.Format(Text.Get(inStr[(int)generalIndex]), outStrs[0], outStrs[1]);
                    break;
            }
        }
        else
        {
            D.Log("Error!! 傳說、俠客寶箱區少保底物品!!");
            D.Log(string.Format("傳說寶箱必出數量:{0}、一般寶箱必出數量:{1}", legendIndex, generalIndex));
        }
    }

    /// <summary>
    /// MainPanel主初始化
    /// </summary>
    private void InitMainPanel()
    {
        // Must run first, because the loop below writes m_LegendBoxStr and m_GeneralBoxStr into
        // labels.
        SelectString();
        // Kinds 1, 2 and 3 get rarity colours 5, 4 and 3. Each name is wrapped in a colour code
        // and closed with "[-]".
        BoxName = new string[BOX_MAX];
        BoxName[0] = string.Format("{0}{1}[-]", Consts.Rare_InsertColorAy[5], Text.Get(620016));
        BoxName[1] = string.Format("{0}{1}[-]", Consts.Rare_InsertColorAy[4], Text.Get(620017));
        BoxName[2] = string.Format("{0}{1}[-]", Consts.Rare_InsertColorAy[3], Text.Get(620018));

        // 抓控制部分物件
        m_MainPanel = this.FindChild("Mall/Page1").gameObject;
        m_PreviosBtn = this.FindChild("Mall/button/Animation/Btn_Previous").gameObject;
        m_QuestionBtn = this.FindChild("Mall/button/Animation/Btn_Question").gameObject;
        // The enum arrays are in kind order, so slot i is kind i + 1 in every parallel array
        // below.
        m_OnceSellEnum = new EUISell[] {EUISell.GashaponVip, EUISell.GashaponHero, EUISell.GashaponTael};
        m_OnceSellData = new Mall.UIConsumerData[BOX_MAX];
        for (int i = 0; i < m_OnceSellEnum.Length; i++)
        {
            // TryGetValue leaves the slot null when the consumer is missing; the price labels then
            // show an empty string.
            Singleton<Mall>.Inst.uiConsumer.TryGetValue(m_OnceSellEnum[i], out m_OnceSellData[i]);
        }
        m_TentheSellEnum = new EUISell[] {EUISell.GashaponVip10, EUISell.GashaponHero10, EUISell.GashaponTael10 };
        m_TentheSellData = new Mall.UIConsumerData[BOX_MAX];
        for (int i = 0; i < m_TentheSellEnum.Length; i++)
        {
            Singleton<Mall>.Inst.uiConsumer.TryGetValue(m_TentheSellEnum[i], out m_TentheSellData[i]);
        }
        m_AdjunctSellEnum = new EUISell[] { EUISell.GashaponVipAdjunct, EUISell.GashaponHeroAdjunct, EUISell.GashaponTaelAdjunct};
        m_AdjunctSellData = new Mall.UIConsumerData[BOX_MAX];
        for (int i = 0; i < m_AdjunctSellEnum.Length; i++)
        {
            Singleton<Mall>.Inst.uiConsumer.TryGetValue(m_AdjunctSellEnum[i], out m_AdjunctSellData[i]);
        }
        m_BoxInfoBtn = new GameObject[BOX_MAX];
        m_AdjunctBtn = new GameObject[BOX_MAX];
        m_OnceBtn = new GameObject[BOX_MAX];
        m_TenthBtn = new GameObject[BOX_MAX];
        m_OnceConsumer = new GameObject[BOX_MAX];
        m_OnceCoupon = new GameObject[BOX_MAX];
        m_OnceFree = new GameObject[BOX_MAX];
        m_OnceFreeTime = new UILabel[BOX_MAX];
        foreach (GashaponKindDataType item in Singleton<Data>.Inst.m_GashaponKindData.Values)
        {
            // The slot comes from the kind data itself, so this loop fills the arrays for each
            // kind present in m_GashaponKindData.
            int ndx = (byte)item.Kind - 1;

            // 跳板顯示文字
              m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/Object/Label2", ndx)).GetComponent<UILabel>().text = BoxName[ndx];
            // 動態保底提示字串
            if(ndx != (int)EGashaponKind.TaelBox - 1)
            {
                // The Tael box has no guarantee hint. Slot 0 gets the legend string and slot 1 the
                // hero string.
                m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/Object/Label1", ndx)).GetComponent<UILabel>().text = ndx == 0 ? m_LegendBoxStr : m_GeneralBoxStr;
            }
            // 資訊鈕
            m_BoxInfoBtn[ndx] = m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/button/BoxInfo", ndx)).gameObject;
            UIEventListener.Get(m_BoxInfoBtn[ndx]).onClick = OnClick_BoxInfoBtn;
            // 箱子圖片
            UITexture texture = m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/Object/Texture", ndx)).GetComponent<UITexture>();
            TextureManager.Load(item.Material, texture);
            // 附加圖片包
            m_AdjunctBtn[ndx] = m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/button/Adjunct", ndx)).gameObject;
            UIEventListener.Get(m_AdjunctBtn[ndx]).onClick = OnClick_AdjunctBtn;
            // 單抽
            m_OnceBtn[ndx] = m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/button/Once", ndx)).gameObject;
            m_OnceBtn[ndx].FindChild("Animation/Consumer/Label2").GetComponent<UILabel>().text = m_OnceSellData[ndx] != null ? m_OnceSellData[ndx].nextPrice.ToString() : string.Empty;
            // Single and ten-draw buttons share OnClick_Expend, which tells them apart by matching
            // the clicked object against m_OnceBtn and m_TenthBtn.
            UIEventListener.Get(m_OnceBtn[ndx]).onClick = OnClick_Expend;
            // 十連抽
            m_TenthBtn[ndx] = m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/button/Tenth", ndx)).gameObject;
            m_TenthBtn[ndx].FindChild("Animation/Label2").GetComponent<UILabel>().text = m_TentheSellData[ndx] != null ? m_TentheSellData[ndx].nextPrice.ToString() : string.Empty;
            UIEventListener.Get(m_TenthBtn[ndx]).onClick = OnClick_Expend;
            // 消去使購買計費與優惠卷
            m_OnceConsumer[ndx] = m_OnceBtn[ndx].FindChild("Animation/Consumer").gameObject;
            m_OnceCoupon[ndx] = m_OnceBtn[ndx].FindChild("Animation/Coupon").gameObject;
            m_OnceFree[ndx] = m_OnceBtn[ndx].FindChild("Animation/Free").gameObject;
            m_OnceFreeTime[ndx] = m_MainPanel.FindChild(string.Format("G01/Animation/Object_{0}/Object/Label3", ndx)).GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// BoxInfo主初始化
    /// </summary>
    private void InitBoxInfoPanel()
    {
        // 抓控制部分物件
        m_BoxInfoPanel = this.FindChild("Mall/Page2").gameObject;
        m_BoxInfoTitle = m_BoxInfoPanel.FindChild("G01/Animation/Object/Label").GetComponent<UILabel>();
        m_BoxInfoContext = m_BoxInfoPanel.FindChild("G01/Animation/Object/Label1").GetComponent<UILabel>();
        m_BoxInfoAccumulation = m_BoxInfoPanel.FindChild("G01/Animation/Object/Label2").GetComponent<UILabel>();
        // Clicking the backdrop collider closes this panel through OnClick_CloseUI.
        UIEventListener.Get(m_BoxInfoPanel.FindChild("G02/Animation/Sprite_2/Sprite_2").GetComponent<BoxCollider>().gameObject).onClick = OnClick_CloseUI;
        m_RevealList = new List<UIItemFrame>();
        GameObject obj;
        Transform head = m_BoxInfoPanel.FindChild("G01/Animation/Object/Head");
        var frame = UIs.GetUI<UIFrame>();
        Transform effect = m_BoxInfoPanel.FindChild("G01/Animation/Object/PARTICLE_05031");
        Transform tmp;
        // Builds five item frames under Head. Each one gets its own copy of the particle effect,
        // centred on the frame.
        for (int i = 0; i < REVEAL_MAX; i++)
        {
            obj = frame.GetItemFrameObj(false, false, false, false, false, false, false, false);
            obj.transform.parent = head;
            obj.transform.SetActive(true);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(REVEAL_POS_X + i * REVEAL_GAP, 0, 0);
            tmp = Instantiate(effect) as Transform;
            obj.AddChild(tmp);
            tmp.SetActive(true);
            tmp.localScale = Vector3.one;
            tmp.localPosition = Vector3.zero;
            m_RevealList.Add(obj.GetComponent<UIItemFrame>());
        }
        head.GetComponent<UIGrid>().enabled = true;
        m_RevealItemList = new List<ushort>[BOX_MAX];
        for (int i = 0; i < m_RevealItemList.Length; i++)
        {
            m_RevealItemList[i] = new List<ushort>();
        }
        GashaponItemDataType gashaponItemData;
        EGashaponKind kind;
        // Visits keys 1..Count and skips missing ones, so any key above Count is never read.
        for (byte num0 = 1; num0 <= Singleton<Data>.Inst.m_GashaponItemData.Count; num0++)
        {
            if (!Singleton<Data>.Inst.m_GashaponItemData.TryGetValue(num0, out gashaponItemData))
            {
                continue;
            }
            kind = (EGashaponKind)gashaponItemData.Kind;
            // Keeps entries marked Reveal == 1 for kinds 1..3, and only the first five per kind in
            // key order.
            if (gashaponItemData.Reveal == 1 && kind > 0 && kind < (EGashaponKind)4 && m_RevealItemList[(byte)kind - 1].Count < REVEAL_MAX)
            {
                m_RevealItemList[(byte)kind - 1].Add(gashaponItemData.ItemID);
            }
        }
    }

    /// <summary>
    /// AdjunctPanel主初始化
    /// </summary>
    private void InitAdjunctPanel()
    {
        // 抓控制部分物件
        m_AdjunctPanel = this.FindChild("Mall/Page5").gameObject;
        // Btn_1 closes the panel, and Btn_2 buys the adjunct pair through OnClick_Expend.
        UIEventListener.Get(m_AdjunctPanel.FindChild("G01/Animation/Btn_1").gameObject).onClick = OnClick_CloseUI;
        m_AdjunctBuyBtn = m_AdjunctPanel.FindChild("G01/Animation/Btn_2").gameObject;
        UIEventListener.Get(m_AdjunctBuyBtn).onClick = OnClick_Expend;
        m_AdjunctBuyLabel = m_AdjunctBuyBtn.FindChild("Animation/Label2").GetComponent<UILabel>();
        m_AdjunctCurrencySprite = m_AdjunctBuyBtn.FindChild("Animation/ICON").GetComponent<UISprite>();
        m_AdjunctDiscountSprite = m_AdjunctBuyBtn.FindChild("Animation/ICON2").GetComponent<UISprite>();
        Transform head = m_AdjunctPanel.FindChild("G01/Animation");
        var frame = UIs.GetUI<UIFrame>();
        GameObject obj;
        // Two item frames at x = -100 and x = 100, both at y = -30.
        float x = -100f;
        m_AdjunctEffect = new GameObject[2, 2];
        m_AdjunctItemInfo = new UILabel[2, 2];
        m_AdjunctList = new List<UIItemFrame>();
        for (int i = 0; i < 2; i++)
        {
            obj = frame.GetItemFrameObj(true, false, false, false, false, false, false, false);
            obj.transform.SetActive(true);
            obj.transform.parent = head;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(x, -30f);
            x += 200;
            m_AdjunctList.Add(obj.GetComponent<UIItemFrame>());

            m_AdjunctEffect[i, 0] = head.FindChild(string.Format("Animation_{0}/PARTICLE_05006", i)).gameObject; // 金色膨脹效果
            m_AdjunctEffect[i, 1] = head.FindChild(string.Format("Animation_{0}/PARTICLE_05012", i)).gameObject; // 旋風
            m_AdjunctItemInfo[i, 0] = head.FindChild(string.Format("Animation_{0}/Label1", i)).GetComponent<UILabel>();
            m_AdjunctItemInfo[i, 1] = head.FindChild(string.Format("Animation_{0}/Label2", i)).GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// Builds the 36-cell roulette. Trace: i = 1 is block 1, col 0, row 0 at (-93, 163); i = 2 is
    /// at (7, 163); i = 3 is at (107, 163) and then wraps to row 1. After i = 12, row reaches 4, so
    /// row resets and the block changes to 0; after i = 24 it changes to 2.
    /// </summary>
    private void IntiMarioPanel()
    {
        m_MarioPanel = this.FindChild("Mall/Page3").gameObject;
        // 區塊格子初始化 
        m_MarioList = new List<UIItemFrame>();
        GameObject obj;
        Transform item = m_MarioPanel.FindChild("G01/Animation/ItemFrame");
        UIFrame frame = UIs.GetUI<UIFrame>();
        byte blockCapacity = BLOCK_NUM * BLOCK_COL_NUM * BLOCK_ROW_NUM;
        byte blockNdx = 1;
        byte col = 0;
        byte row = 0;
        int posX = BLOCK_POS_X[blockNdx];
        int posY = BLOCK_POS_Y[blockNdx];
        for (byte i = 1; i <= blockCapacity; i++)
        {
            obj = frame.GetItemFrameObj(false, true, false, false, false, false, false, false);
            obj.transform.parent = item;
            obj.transform.SetActive(true);
            obj.transform.localScale = Vector3.one;
            // Any cell click goes to OnClick_CloseUI. That click skips a running spin, or moves on
            // to the result panel once the spin has stopped.
            UIEventListener.Get(obj).onClick = OnClick_CloseUI;
            posX = BLOCK_POS_X[blockNdx] + ITEM_GAP_SIZE * col;
            posY = BLOCK_POS_Y[blockNdx] - ITEM_GAP_SIZE * row;
            obj.transform.localPosition = new Vector3(posX, posY);
            if (i % BLOCK_NUM != 0)
            {
                col++;
            }
            else
            {
                col = 0;
                row++;
                if (row == BLOCK_COL_NUM)
                {
                    row = 0;
                    // 更換block區
                    if (blockNdx == 1)
                    {
                        blockNdx = 0;
                    }
                    else
                    {
                        blockNdx = 2;
                    }
                }
            }
            m_MarioList.Add(obj.GetComponent<UIItemFrame>());
        }

        // 註冊物品列表
        m_MarioItemList = new List<ushort>[BLOCK_NUM];
        for (int i = 0; i < m_MarioItemList.Length; i++)
        {
            m_MarioItemList[i] = new List<ushort>();
        }
        GashaponItemDataType gashaponItemData;
        EGashaponKind kind;
        for (byte num0 = 1; num0 <= Singleton<Data>.Inst.m_GashaponItemData.Count; num0++)
        {
            if (!Singleton<Data>.Inst.m_GashaponItemData.TryGetValue(num0, out gashaponItemData))
            {
                continue;
            }
            kind = (EGashaponKind)gashaponItemData.Kind;
            if (kind > 0 && kind < (EGashaponKind)4 && m_MarioItemList[(byte)kind - 1].Count < blockCapacity)
            {
                m_MarioItemList[(byte)kind - 1].Add(gashaponItemData.ItemID);
            }
        }

        // 區塊選擇框
        m_MarioNdx = new int[BLOCK_NUM];
        m_MarioFrame = new GameObject[BLOCK_NUM];
        for (int i = 0; i < m_MarioFrame.Length; i++)
        {
            // Three highlight frames, named PARTICLE_0 to PARTICLE_2. Frame 0 marks the drawn
            // item, frames 1 and 2 mark the adjunct items.
            m_MarioFrame[i] = m_MarioPanel.FindChild(string.Format("G01/Animation/ItemFrame/PARTICLE_{0}", i)).gameObject;
        }

        // 關閉按鈕
        UIEventListener.Get(m_MarioPanel.FindChild("G01/Animation/CloseInfo/Sprite_BG").gameObject).onClick = OnClick_CloseUI;
    }

    /// <summary>
    /// ObtianPanel主初始化
    /// </summary>
    private void InitObtianPanelPanel()
    {
        // 抓控制部分物件
        m_ObtianPanel = this.FindChild("Mall/Page4").gameObject;
        m_OnceListObj = m_ObtianPanel.FindChild("G01/OnceList").gameObject;
        m_TenthListObj = m_ObtianPanel.FindChild("G01/TenthList").gameObject;
        m_ObtianOnceLabel = m_OnceListObj.FindChild("Animation_0/Label1").GetComponent<UILabel>();
        m_ObtianCloseInfo = m_ObtianPanel.FindChild("G01/Animation/CloseInfo").gameObject;
        m_ObtianBackplane = m_ObtianPanel.FindChild("G02/Animation/Sprite_1/Sprite_1").GetComponent<UISprite>();
        m_ObtianAgainBtn = m_ObtianPanel.FindChild("G01/Animation/Btn_1").gameObject;
        // The again and adjunct buttons share OnClick_Expend; OnClick_Expend checks for
        // m_ObtianAgainBtn by reference and for m_ObtianAdjunctBtn as an adjunct purchase.
        UIEventListener.Get(m_ObtianAgainBtn).onClick = OnClick_Expend;
        m_ObtianAgainLabel1 = m_ObtianAgainBtn.FindChild("Animation/Label").GetComponent<UILabel>();
        m_ObtianAgainLabel2 = m_ObtianAgainBtn.FindChild("Animation/Label2").GetComponent<UILabel>();
        m_ObtianAgainLabel3 = m_ObtianAgainBtn.FindChild("Animation/Coupon").GetComponent<UILabel>();
        m_ObtianAgainSprite = m_ObtianAgainBtn.FindChild("Animation/ICON").GetComponent<UISprite>();
        m_ObtianAdjunctBtn = m_ObtianPanel.FindChild("G01/Animation/Btn_2").gameObject;
        UIEventListener.Get(m_ObtianAdjunctBtn).onClick = OnClick_Expend;
        m_ObtianAdjunctSprite1 = m_ObtianAdjunctBtn.FindChild("Animation/ICON").GetComponent<UISprite>();
        m_ObtianAdjunctSprite2 = m_ObtianAdjunctBtn.FindChild("Animation/ICON2").GetComponent<UISprite>();
        m_ObtianAdjunctLabel = m_ObtianAdjunctBtn.FindChild("Animation/Label2").GetComponent<UILabel>();
        m_ObtianHeroInviteObj = m_ObtianPanel.FindChild("G01/Animation/HeroInvite").gameObject;
        m_ObtianHeroInviteBtn = m_ObtianHeroInviteObj.FindChild("Btn").gameObject;
        UIEventListener.Get(m_ObtianHeroInviteBtn).onClick = OnClick_HeroBtn;
        m_ObtianHeroNameLabel = m_ObtianHeroInviteObj.FindChild("Name").GetComponent<UILabel>();
        m_ObtianHeroModel = m_ObtianHeroInviteObj.FindChild("Role").GetComponent<MNewRoleManager>();
        // Fixed size and position for the invited hero's model. Clicking the model plays the
        // attack animation set in m_AnimatorData.
        m_ObtianHeroModel.m_RoleSize = 0.95f;
        m_ObtianHeroModel.m_RolePos = new Vector3(50f, -140f, -500f);
        m_AnimatorData = new c_AnimatorData();
        m_AnimatorData.m_IdleType = 2f;
        m_AnimatorData.m_Click = Consts.MecanimT_Attack;
        UIEventListener.Get(m_ObtianPanel.FindChild("G02/Animation/Sprite_2").GetComponent<BoxCollider>().gameObject).onClick = OnClick_CloseUI;

        // 初始化單抽、十連抽的網格
        var frame = UIs.GetUI<UIFrame>();
        GameObject obj;
        // Maps single-draw slots 0..2 to the children Animation_0..Animation_2: slot 0 is the
        // drawn item, slots 1 and 2 are the adjunct items.
        byte[] ndx = { 0, 1, 2 };
        m_OnceListItemName = new UILabel[ndx.Length];
        m_OnceListItemNum = new UILabel[ndx.Length];
        m_OnceListEffectFourLevel = new GameObject[ndx.Length, 2];
        m_TenthListEffectFourLevel = new GameObject[TENTH_ITEM_MAX, 2];
        m_OnceList = new List<UIItemFrame>();
        for (int i = 0; i < ONCE_ITEM_MAX + 2; i++)
        {
            obj = frame.GetItemFrameObj(true, false, false, false, false, false, false, false);
            obj.transform.SetActive(true);
            obj.transform.parent = m_OnceListObj.FindChild(string.Format("Animation_{0}", ndx[i]));
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            m_OnceList.Add(obj.GetComponent<UIItemFrame>());
            m_OnceListItemName[i] = m_OnceListObj.FindChild(string.Format("Animation_{0}/Label1", ndx[i])).GetComponent<UILabel>();
            m_OnceListItemNum[i] = m_OnceListObj.FindChild(string.Format("Animation_{0}/Label2", ndx[i])).GetComponent<UILabel>();
            m_OnceListEffectFourLevel[i, 0] = m_OnceListObj.FindChild(string.Format("Animation_{0}/PARTICLE_05006", ndx[i])).gameObject; // 金色膨脹效果
            m_OnceListEffectFourLevel[i, 1] = m_OnceListObj.FindChild(string.Format("Animation_{0}/PARTICLE_05012", ndx[i])).gameObject; // 旋風
        }
        m_TenthList = new List<UIItemFrame>();
        // One item frame per ten-draw slot, each with its own SR effects, parented under
        // Animation_0..Animation_9.
        for (int i = 0; i < TENTH_ITEM_MAX; i++)
        {
            obj = frame.GetItemFrameObj(true, false, false, false, false, false, false, false);
            obj.transform.SetActive(true);
            obj.transform.parent = m_TenthListObj.FindChild(string.Format("Animation_{0}", i));
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            m_TenthList.Add(obj.GetComponent<UIItemFrame>());
            m_TenthListEffectFourLevel[i, 0] = m_TenthListObj.FindChild(string.Format("Animation_{0}/PARTICLE_05006", i)).gameObject; // 金色膨脹效果
            m_TenthListEffectFourLevel[i, 1] = m_TenthListObj.FindChild(string.Format("Animation_{0}/PARTICLE_05012", i)).gameObject; // 旋風
        }
        m_TenthListObj.transform.localPosition = new Vector3(10f, -40f, -400f);
    }

    #endregion

    #region // UI功能 //

    /// <summary>
    /// 檢查是否可展開寶箱(VIP寶箱及暨寶箱門檻為資深VIP會員)
    /// </summary>
    /// <param name="iBoxKind"> 寶箱種類 </param>
    /// <param name="iOpenCheckBox"> 是否立即打開勾選窗 </param>
    /// <returns> 是否可以開啟寶箱 </returns>
    private bool CheckCanExpendBox(EGashaponKind iBoxKind, bool iOpenCheckBox = true)
    {
        // Only the VIP box is gated, and only when the role's vip level is 0. The optional check
        // box sends a Yes answer through GoToDepositUI to open the deposit screen.
        if(iBoxKind == EGashaponKind.VipBox && Singleton<Role>.Inst.roleData.vip == 0)
        {
            if(iOpenCheckBox == true)
            {
                UIs.OpenUI<UICheckBox>(string.Empty, Text.Get(620013), Text.Get(640008), string.Empty, string.Empty, new UICheckBox.CheckCallback(GoToDepositUI));
            }
            return false;
        }
        return true;
    }

    private void GoToDepositUI(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        // The check box is closed whichever way the player answered.
        if (result == UICheckBox.ECheckResult.Yes)
        {
            UIs.OpenUI<UIDeposit>();
        }
        UIs.CloseUI<UICheckBox>();
    }

    /// <summary>
    /// 取得扭蛋使用的優惠卷，若沒有優惠卷回傳值為零
    /// </summary>
    /// <param name="iBoxKind"> 箱子 </param>
    /// <returns> 背包裡有優惠卷，將顯示優惠卷id，其它則回傳零 </returns>
    private uint GetCouponItemID(EGashaponKind iBoxKind)
    {
        // Returns the kind's coupon item ID only for kinds 1..3 and only when the bag holds that
        // item.
        if(iBoxKind > 0 && iBoxKind < (EGashaponKind)4 && Singleton<Bag>.Inst.IsBagHasItem((ushort)COUPON_ITEM_ID[(byte)iBoxKind - 1]) == true)
        {
            return COUPON_ITEM_ID[(byte)iBoxKind - 1];
        }
        return 0;
    }

    /// <summary>
    /// 傳送單抽、十連抽資料到伺服器
    /// </summary>
    /// <param name="iConsumerData"> 消費種類 </param>
    /// <param name="iPirce"> 消費價格 </param>
     private void Send_ExpendToServer(Mall.UIConsumerData iConsumerData, uint iPirce)
    {
        // The checks run in a set order: missing data, full bag, free draw, coupon, VIP gate, then
        // paid purchase. Because the free check comes before the coupon check, a free draw does
        // not use up a coupon.
        if(iConsumerData == null)
        {
            return;
        }

        if(Singleton<Bag>.Inst.IsBagFull() == true)
        {
            Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
            return;
        }

        // Maps the consumer ID back to a box kind. It is used for the coupon lookup and the VIP
        // gate below.
        EGashaponKind kind = Singleton<Mall>.Inst.GetGashaponKindByConsumerID(iConsumerData.consumerId);
        // 免費扭蛋
        if ((iConsumerData.consumerId == EUISell.GashaponVip && Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Consts.FREEBOX_FLAGS[0])) ||
            (iConsumerData.consumerId == EUISell.GashaponHero && Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Consts.FREEBOX_FLAGS[1])) ||
            (iConsumerData.consumerId == EUISell.GashaponTael && Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Consts.FREEBOX_FLAGS[2])))
        {
            // A set free-box flag for the matching single draw sends the free request with no
            // price.
            ConsumptionExport(iConsumerData, UIGashapon.ConsumptionType.Free);
            return;
        }

        // 檢查是否有優惠卷
        if ((iConsumerData.consumerId == EUISell.GashaponVip || iConsumerData.consumerId == EUISell.GashaponHero))
        {
            // Coupons apply only to single VIP and hero draws. When a coupon is found, only its ID
            // is sent.
            uint itemID = GetCouponItemID(kind);
            if (itemID != 0)
            {
                ConsumptionExport(iConsumerData, UIGashapon.ConsumptionType.Tickets, 0, itemID);
                return;
            }
        }

        // 買附加物品就不需要檢查是否為VIP會員
        if (iConsumerData.consumerId == EUISell.GashaponVipAdjunct)
        {
        }
        else if (kind == 0 || CheckCanExpendBox(kind, true) != true) 
        { 
            // The VIP adjunct purchase skips the VIP gate. Every other purchase stops here if it
            // has no kind or fails CheckCanExpendBox.
            return; 
        }

        ConsumptionExport(iConsumerData, UIGashapon.ConsumptionType.Pay, iPirce);
    }

    /// <summary>
    /// 接收抽獎資訊
    /// </summary>
    /// <param name="iPak"></param>
    public void Rcv_ObtianInfo(Packet iPak)
    {
        // Read order must match the server: consumer byte, item count byte, then for each item
        // four ushorts (obtained ID, obtained count, before ID, before count).
        m_ObtianConsumerID = (EUISell)iPak.Get<byte>();
        byte itemMax = iPak.Get<byte>();
        m_ObtianIDs = new List<ushort>(itemMax);
        m_ObtianNums = new List<ushort>(itemMax);
        m_BeforeItemIDs = new List<ushort>(itemMax);
        m_BeforeItemNums = new List<ushort>(itemMax);
        for (int i = 0; i < itemMax; i++)
        {
            m_ObtianIDs.Add(iPak.Get<ushort>());
            m_ObtianNums.Add(iPak.Get<ushort>());
            m_BeforeItemIDs.Add(iPak.Get<ushort>());
            m_BeforeItemNums.Add(iPak.Get<ushort>());
        }

        // 十連抽中將固定位置的物品與隨機一項交換(傳說寶箱為最後一項，一般寶箱為第八項)
        if (m_ObtianConsumerID == EUISell.GashaponVip10 ||  // 傳說
            m_ObtianConsumerID == EUISell.GashaponHero10)   // 一般
        {
            ushort tmp0;
            ushort tmp1;
            ushort tmp2;
            ushort tmp3;
            // The integer Random.Range excludes its maximum, so ndx1 falls in 0..8. A VIP ten-draw
            // swaps slot 9 with ndx1; a hero ten-draw swaps slot 7, and nothing changes when ndx1
            // is 7. Both swaps assume at least ten items were read.
            int ndx1 = UnityEngine.Random.Range(0, TENTH_ITEM_MAX - 1);
            int ndx2;

            // 交換傳說寶箱最後一項物品
            if (m_ObtianConsumerID == EUISell.GashaponVip10) // 傳說
            {
                ndx2 = TENTH_ITEM_MAX - 1;
                tmp0 = m_ObtianIDs[ndx2];
                tmp1 = m_ObtianNums[ndx2];
                tmp2 = m_BeforeItemIDs[ndx2];
                tmp3 = m_BeforeItemNums[ndx2];
                m_ObtianIDs[ndx2] = m_ObtianIDs[ndx1];
                m_ObtianNums[ndx2] = m_ObtianNums[ndx1];
                m_BeforeItemIDs[ndx2] = m_BeforeItemIDs[ndx1];
                m_BeforeItemNums[ndx2] = m_BeforeItemNums[ndx1];
                m_ObtianIDs[ndx1] = tmp0;
                m_ObtianNums[ndx1] = tmp1;
                m_BeforeItemIDs[ndx1] = tmp2;
                m_BeforeItemNums[ndx1] = tmp3;
            }

            // 交換一般寶箱第八項物品
            if (m_ObtianConsumerID == EUISell.GashaponHero10) // 一般
            {
                ndx2 = TENTH_ITEM_MAX - 3;
                tmp0 = m_ObtianIDs[ndx2];
                tmp1 = m_ObtianNums[ndx2];
                tmp2 = m_BeforeItemIDs[ndx2];
                tmp3 = m_BeforeItemNums[ndx2];
                m_ObtianIDs[ndx2] = m_ObtianIDs[ndx1];
                m_ObtianNums[ndx2] = m_ObtianNums[ndx1];
                m_BeforeItemIDs[ndx2] = m_BeforeItemIDs[ndx1];
                m_BeforeItemNums[ndx2] = m_BeforeItemNums[ndx1];
                m_ObtianIDs[ndx1] = tmp0;
                m_ObtianNums[ndx1] = tmp1;
                m_BeforeItemIDs[ndx1] = tmp2;
                m_BeforeItemNums[ndx1] = tmp3;
            }
        }

        // 是否為十連抽
        m_IsTenth = (m_ObtianConsumerID == EUISell.GashaponVip10 || m_ObtianConsumerID == EUISell.GashaponHero10 || m_ObtianConsumerID == EUISell.GashaponTael10);
        // After the items, a single draw carries an adjunct count byte. When it is 2, the packet
        // holds two (ID, count) pairs, a uint and a byte. The kind byte comes last for both single
        // and ten draws.
        if (!m_IsTenth)
        {
            itemMax = iPak.Get<byte>();
            if (itemMax == 2)
            {
                ushort[] adjunctItem = new ushort[itemMax];
                ushort[] adjunctNum = new ushort[itemMax];
                for (int i = 0; i < itemMax; i++)
                {
                    adjunctItem[i] = iPak.Get<ushort>();
                    adjunctNum[i] = iPak.Get<ushort>();
                }

                // C# evaluates arguments left to right, so the uint is read from the packet before
                // the byte, matching the packet layout.
                Singleton<Mall>.Inst.UpdateGashaponAdjunctData(m_ObtianConsumerID, adjunctItem, adjunctNum, iPak.Get<uint>(), iPak.Get<byte>());
            }

            m_GashaponKind = (EGashaponKind)iPak.Get<byte>();
            // A single draw shows the roulette first; the result panel follows from
            // OnClick_CloseUI once the spin ends.
            OpenMarioPanel();
        }
        else
        {
            m_GashaponKind = (EGashaponKind)iPak.Get<byte>();
            OpenObtianPanel();
        }
    }

    /// <summary>
    /// 產生不重複整數亂數陣列
    /// </summary>
    /// <param name="iList"></param>
    /// <param name="iNumberCount"> 資料數量; 例:使用Array.length</param>
    /// <param name="iRangMin"> 區間最小值 </param>
    /// <param name="iRangMax"> 區間最大值 </param>
    public void RandomUnRepeatNumber(List<int> iList, int iNumberCount, int iRangMin = 0, int iRangMax = 0)
    {
        // A zero maximum is replaced by iRangMin + iNumberCount - 1.
        if (iRangMax == 0)
        {
            iRangMax = iRangMin + iNumberCount - 1;
        }
        // The pool holds iRangMin..iRangMin + iNumberCount - 1. Each step picks an index below
        // pool_count - 1, appends that number to iList, moves the last live number into the freed
        // slot and shrinks the pool. iList is appended to and never cleared.
        int[] numbers = new int[iNumberCount];
        for (int i = 0; i < iNumberCount; i++)
        {
            numbers[i] = i + iRangMin;
        }
        // Fisher-Yates 洗牌法
        int pool_count = numbers.Length;
        for (int i = 0; i < iNumberCount; i++)
        {
            // 随机选0~pool_count-1
            int index = UnityEngine.Random.Range(0, pool_count - 1);
            // 获取选中的数
            iList.Add(numbers[index]);
            // 交换random位和池末位
            numbers[index] = numbers[pool_count - 1];
            // 尾部索引-1
            pool_count--;
        }
    }

    /// <summary>
    /// 開始執行Mario轉盤
    /// </summary>
    private void OpenMarioPanel()
    {
        // Only kinds 1..3 have roulette items.
        EGashaponKind kind = Singleton<Mall>.Inst.GetGashaponKindByConsumerID(m_ObtianConsumerID);
        if (kind <= 0 || kind >= (EGashaponKind)4)
        {
            return;
        }

        // 設定面板
        m_ObtianPanel.SetActive(false);
        m_MainPanel.SetActive(false);
        // The previous button appears only when AutoCloseTime is 0, because otherwise the panel
        // closes by itself.
        m_PreviosBtn.SetActive(m_MarioSetting.AutoCloseTime == 0);
        m_QuestionBtn.SetActive(false);
        m_MarioPanel.SetActive(true);
        List<ushort> list = m_MarioItemList[(byte)kind - 1];

        // 取得管轄扭蛋
        GashaponAdjunctInfo adjunctInfo;
        // Adjunct data supplies the two items that the second spin lands on.
        if (Singleton<Mall>.Inst.GetGashaponAdjunctData(kind, out adjunctInfo) == false)
        {
            return;
        }

        // 排盤
        int volume = BLOCK_COL_NUM * BLOCK_ROW_NUM;
        List<int> originNdx = new List<int>();
        RandomUnRepeatNumber(originNdx, volume);
        RandomUnRepeatNumber(originNdx, volume*2, volume);
        for (int i = 0; i < originNdx.Count; i++)
        {
            // Records which cell holds the drawn item and each adjunct item. If an ID appears in
            // more than one cell, the last match is kept.
            m_MarioList[i].SetCommonInfoItem(list[originNdx[i]], false, 1);
            if (list[originNdx[i]] == m_ObtianIDs[0])
            {
                m_MarioNdx[0] = i;
            }

            if (list[originNdx[i]] == adjunctInfo.ItemID[0])
            {
                m_MarioNdx[1] = i;
            }

            if (list[originNdx[i]] == adjunctInfo.ItemID[1])
            {
                m_MarioNdx[2] = i;
            }
        }

        StartCoroutine(RunningMario());
    }

    /// <summary>
    /// 轉盤特效
    /// </summary>
    private IEnumerator RunningMario()
    {
        // Cleared on normal finish and on skip. MarioInfo and OnClick_CloseUI read it to wait for
        // or ignore the spin.
        m_IsMarioRunning = true;

        // 開始抽獎
        Stopwatch sw = new Stopwatch();
        // Current and previous cell for each of the three frames, both starting at cell 0.
        int[] _RandNdx = new int[m_MarioNdx.Length];
        int[] _PreRandNdx = new int[m_MarioNdx.Length];
        for (int i = 0; i < _RandNdx.Length; i++)
        {
            _RandNdx[i] = 0;
            _PreRandNdx[i] = 0;
        }
        // Hides every frame and its lights, and masks every cell, so the spin starts from a blank
        // board.
        for (int i = 0; i < m_MarioFrame.Length; i++)
        {
            m_MarioFrame[i].SetActive(false);
            if (i == 0)
            {
                 m_MarioFrame[i].FindChild("Light11").SetActive(false);
            }
            m_MarioFrame[i].FindChild("Light07").SetActive(false);
        }
        for (int i = 0; i < m_MarioList.Count; i++)
        {
            m_MarioList[i].m_MaskObj.SetActive(true);// 隱藏物品名稱
        }

        // The stopwatch measures the first spin phase; it is reset again for the adjunct phase.
        sw.Reset();
        sw.Start();

        m_MarioSetting.ObtianFast.SwitchTimes = 0;
        m_MarioSetting.ObtianSlow.SwitchTimes = 0;
        float _WaitSeconds = 0.0f;
        bool _IsPlaySound;
        // Each step masks the previous cell, draws a different random cell, unmasks it, moves
        // frame 0 onto it and then waits.
        while (sw.Elapsed.TotalSeconds < m_MarioSetting.ObtianFast.RunTimes + m_MarioSetting.ObtianSlow.RunTimes)
        {
            // 略過
            if(m_MarioSkip == true)
            {
                // Clearing m_IsMarioRunning before calling OnClick_CloseUI makes that call take
                // the stopped-roulette branch and open the result panel. m_MarioSkip is cleared so
                // the next spin starts unskipped.
                m_IsMarioRunning = false;
                m_MarioSkip = false;
                OnClick_CloseUI(null);
                yield break;
            }

            m_MarioList[_PreRandNdx[0]].m_MaskObj.SetActive(true);
            // Redraws until the new cell differs from the previous one, so the highlight always
            // moves.
            while (_RandNdx[0] == _PreRandNdx[0])
            {
                _RandNdx[0] = Random.Range(0, m_MarioList.Count - 1);
            }
            m_MarioList[_RandNdx[0]].m_MaskObj.SetActive(false);
            _PreRandNdx[0] = _RandNdx[0];
            m_MarioFrame[0].SetActive(true);
            m_MarioFrame[0].transform.parent = m_MarioList[_RandNdx[0]].transform;
            m_MarioFrame[0].transform.localPosition = Vector3.zero;
            // 前半段轉盤
            if (sw.Elapsed.TotalSeconds < m_MarioSetting.ObtianFast.RunTimes)
            {
                m_MarioSetting.ObtianFast.SwitchTimes++;
                // The wait grows with elapsed time. With SpaceRatio 10, a step at 2.5 s waits 0.25
                // s.
                _WaitSeconds = (float)sw.Elapsed.TotalSeconds / m_MarioSetting.ObtianFast.SpaceRatio;
                // The counter is checked against SoundDalay; with SoundDalay 3, steps 3, 6, 9 and
                // so on play the sound.
                _IsPlaySound = m_MarioSetting.ObtianFast.SoundDalay == 0 || m_MarioSetting.ObtianFast.SwitchTimes % m_MarioSetting.ObtianFast.SoundDalay == 0;
            }
            // 後半段轉盤
            else
            {
                m_MarioSetting.ObtianSlow.SwitchTimes++;
                _WaitSeconds = (float)sw.Elapsed.TotalSeconds / m_MarioSetting.ObtianSlow.SpaceRatio;
                _IsPlaySound = m_MarioSetting.ObtianSlow.SoundDalay == 0 || m_MarioSetting.ObtianSlow.SwitchTimes % m_MarioSetting.ObtianSlow.SoundDalay == 0;
            }
            if(_IsPlaySound == true)
            {
                Audio.PlaySound(MARIO_RUNSOUND);
            }
            yield return new WaitForSeconds(_WaitSeconds);
        }
        // 顯示物品(箱子內物品)
        if (_PreRandNdx[0] != m_MarioNdx[0])
        {
            // Re-masks the last random cell unless it is the drawn item's cell, then reveals the
            // drawn cell and moves frame 0 and its two lights onto it.
            m_MarioList[_RandNdx[0]].m_MaskObj.SetActive(true);
        }
        if (m_MarioNdx[0] >= 0 && m_MarioNdx[0] < m_MarioList.Count)
        {
            m_MarioList[m_MarioNdx[0]].m_MaskObj.SetActive(false);
            m_MarioFrame[0].SetActive(true);
            m_MarioFrame[0].transform.parent = m_MarioList[m_MarioNdx[0]].transform;
            m_MarioFrame[0].transform.localPosition = Vector3.zero;
        }
        m_MarioFrame[0].FindChild("Light11").SetActive(true);
        m_MarioFrame[0].FindChild("Light07").SetActive(true);
        Audio.PlaySound(MARIO_GETSOUND1);
        // Pauses before the adjunct spin. The start sound plays once during this pause.
        yield return new WaitForSeconds(m_MarioSetting.AdjunctDelayTime);

        sw.Reset();
        sw.Start();

        m_MarioSetting.AdjunctFast.SwitchTimes = 0;
        m_MarioSetting.AdjunctSlow.SwitchTimes = 0;
        // Each pass moves frame 1 and then frame 2, each with its own wait, so the two highlights
        // take turns moving.
        while (sw.Elapsed.TotalSeconds < m_MarioSetting.AdjunctFast.RunTimes + m_MarioSetting.AdjunctSlow.RunTimes)
        {
            // 附加物品轉盤
            for (int i = 1; i < _RandNdx.Length; i++)
            {
                // 略過
                if(m_MarioSkip == true)
                {
                    m_IsMarioRunning = false;
                    m_MarioSkip = false;
                    OnClick_CloseUI(null);
                    yield break;
                }
                // The drawn item's cell stays revealed even while an adjunct highlight passes over
                // it.
                if (_PreRandNdx[i] != m_MarioNdx[0])
                {
                    m_MarioList[_PreRandNdx[i]].m_MaskObj.SetActive(true);
                }
                while (_RandNdx[i] == _PreRandNdx[i])
                {
                    _RandNdx[i] = Random.Range(0, m_MarioList.Count - 1);
                }
                m_MarioList[_RandNdx[i]].m_MaskObj.SetActive(false);
                _PreRandNdx[i] = _RandNdx[i];
                m_MarioFrame[i].SetActive(true);
                m_MarioFrame[i].transform.parent = m_MarioList[_RandNdx[i]].transform;
                m_MarioFrame[i].transform.localPosition = Vector3.zero;
                // 前半段轉盤
                if (sw.Elapsed.TotalSeconds < m_MarioSetting.AdjunctFast.RunTimes)
                {
                    m_MarioSetting.AdjunctFast.SwitchTimes++;
                    _WaitSeconds = (float)sw.Elapsed.TotalSeconds / m_MarioSetting.AdjunctFast.SpaceRatio;
                    _IsPlaySound = m_MarioSetting.AdjunctFast.SoundDalay == 0 || m_MarioSetting.AdjunctFast.SwitchTimes % m_MarioSetting.AdjunctFast.SoundDalay == 0;
                }
                // 後段轉盤
                else
                {
                    m_MarioSetting.AdjunctSlow.SwitchTimes++;
                    _WaitSeconds = (float)sw.Elapsed.TotalSeconds / m_MarioSetting.AdjunctSlow.SpaceRatio;
                    _IsPlaySound = m_MarioSetting.AdjunctSlow.SoundDalay == 0 || m_MarioSetting.AdjunctSlow.SwitchTimes % m_MarioSetting.AdjunctSlow.SoundDalay == 0;
                }
                if (_IsPlaySound == true)
                {
                    Audio.PlaySound(MARIO_RUNSOUND);
                }
                yield return new WaitForSeconds(_WaitSeconds);
            }
        }
        // 顯示物品(箱子內物品)
        for (int i = 1; i < _RandNdx.Length; i++)
        {
            if (_PreRandNdx[i] != m_MarioNdx[i] && _PreRandNdx[i] != m_MarioNdx[0])
            {
                // Re-masks the last random cell unless it is that frame's target cell or the drawn
                // item's cell.
                m_MarioList[_RandNdx[i]].m_MaskObj.SetActive(true);
            }
        }
        for (int i = 1; i < _RandNdx.Length; i++)
        {
            // Target indices are bounds-checked before the cell is revealed and the frame moved.
            if (m_MarioNdx[i] >= 0 && m_MarioNdx[i] < m_MarioList.Count)
            {
                m_MarioList[m_MarioNdx[i]].m_MaskObj.SetActive(false);
                m_MarioFrame[i].SetActive(true);
                m_MarioFrame[i].transform.parent = m_MarioList[m_MarioNdx[i]].transform;
                m_MarioFrame[i].transform.localPosition = Vector3.zero;
            }
        }
        for (int i = 1; i < _RandNdx.Length; i++)
        {
            m_MarioFrame[i].FindChild("Light07").SetActive(true);
        }
        Audio.PlaySound(MARIO_GETSOUND2);
        // Clearing the flag lets messages queued through WaitMarioStop appear, and lets the next
        // click move on to the result panel.
        m_IsMarioRunning = false;
        // 略過
        m_MarioSkip = false;
        // 自動關閉
        if (m_MarioSetting.AutoCloseTime > 0)
        {
            // After the delay, OnClick_CloseUI sees a stopped roulette and opens the result panel.
            yield return new WaitForSeconds(m_MarioSetting.AutoCloseTime);
            OnClick_CloseUI(null);
        }
    }

    /// <summary>
    /// 輪詢結束，開始抽獎面板
    /// </summary>
    private void OpenObtianPanel()
    {
        // 資訊錯誤
        if ((m_IsTenth == false && m_ObtianIDs.Count != 1) || (m_IsTenth == true && m_ObtianIDs.Count != TENTH_ITEM_MAX))
        {
            // A single draw must carry exactly one item and a ten-draw exactly ten; otherwise
            // nothing is shown.
            return;
        }

        EGashaponKind kind = Singleton<Mall>.Inst.GetGashaponKindByConsumerID(m_ObtianConsumerID);
        if (kind == 0)
        {
            return;
        }

        // 控制面板
        m_ObtianPanel.SetActive(false);
        m_MainPanel.SetActive(false);
        m_PreviosBtn.SetActive(true);
        m_QuestionBtn.SetActive(false);
        // 關閉轉盤面板
        m_MarioPanel.SetActive(false);
        // Shows the result panel with only the list that matches the draw type.
        m_ObtianPanel.SetActive(true);
        m_OnceListObj.SetActive(!m_IsTenth);
        m_TenthListObj.SetActive(m_IsTenth);

        // 先關閉英雄招攬與再次招攬與獎勵物品
        m_ObtianHeroInviteObj.SetActive(false);
        // The invite, again and adjunct buttons stay hidden until ShowObtianItem finishes the
        // reveal.
        m_ObtianHeroInviteBtn.SetActive(false);
        m_ObtianAgainBtn.SetActive(false);
        m_ObtianAdjunctBtn.SetActive(false);

        // 播放開啟音效
        Audio.PlaySound(OBTIAN_OPENSOUND, null, 0f);

        // 設定再抽按鈕名稱
        m_ObtianOnceLabel.text = m_IsTenth ? string.Empty : string.Format(Text.Get(620014), BoxName[(byte)kind - 1]);

        // 取得箱子裡道具資訊，附加禮盒直接取物件庫的數量
        ItemData itemData;
        itemData = new ItemData();
        m_ObtianHeroID = 0;
        bool isFourLvEffect;
        int heroID = 0;
        // Single draws fill m_OnceList slot 0 here and adjunct slots 1..2 further down. Ten draws
        // fill all ten m_TenthList slots.
        List<UIItemFrame> list = m_IsTenth ? m_TenthList : m_OnceList;
        for (int i = 0; i < m_ObtianIDs.Count; i++)
        {
            list[i].SetCommonInfoItem(m_ObtianIDs[i], true, m_ObtianNums[i]);
            if (!m_IsTenth)
            {
                m_ObtianCloseInfo.SetActive(true);
                m_ObtianBackplane.SetActive(true);
                if (Singleton<Data>.Inst.itemData.TryGetValue(m_ObtianIDs[i], out itemData))
                {
                    m_OnceListItemName[i].text = Singleton<Mission>.Inst.InsertHeroColorcode(itemData);
                    // Items at colour SR or above turn on the gold swell and whirlwind effects for
                    // their slot.
                    isFourLvEffect = (byte)itemData.color >= (byte)EItemColor.SR;
                    m_OnceListEffectFourLevel[i, 0].SetActive(isFourLvEffect);
                    m_OnceListEffectFourLevel[i, 1].SetActive(isFourLvEffect);

                    heroID = m_ObtianIDs[i];
                }
            }
            else
            {
                m_ObtianCloseInfo.SetActive(false);
                m_ObtianBackplane.SetActive(false);
                if (Singleton<Data>.Inst.itemData.TryGetValue(m_ObtianIDs[i], out itemData))
                {
                    isFourLvEffect = (byte)itemData.color >= (byte)EItemColor.SR;
                    m_TenthListEffectFourLevel[i, 0].SetActive(isFourLvEffect);
                    m_TenthListEffectFourLevel[i, 1].SetActive(isFourLvEffect);
                    heroID = m_ObtianIDs[i];
                }
            }
            // Item IDs are turned into hero IDs by subtracting 42000; only results in 1..500 are
            // treated as heroes. For example, 42015 gives hero 15, and an ID below 42000 gives a
            // negative value that fails the check.
            heroID = m_ObtianIDs[i] - 42000;
            // Only the first qualifying hero in list order is considered. Single draws also show
            // that hero's shard count as owned/needed, or owned/Max at colour MAX.
            if (m_ObtianHeroID == 0 && heroID > 0 && heroID <= 500)
            {
                if (m_IsTenth == false)
                {
                    m_OnceListItemNum[i].SetActive(true);
                    int num = Function.Query_ShardNum((ushort)heroID);
                    int num2 = Function.Query_NeedShardNum((ushort)heroID);
                    D.Log("目前持有俠客令數量 : " + num);
                    D.Log("升階所需俠客令數量 : " + num2);
                    if (itemData.color == EItemColor.MAX)
                    {
                        m_OnceListItemNum[i].text = string.Format("[02F9F6]{0}/{1}", num, "Max");
                    }
                    else
                    {
                        m_OnceListItemNum[i].text = string.Format("[02F9F6]{0}/{1}", num, num2);
                    }
                }
                // A hero becomes the invite target only when it is not yet recruited and already
                // owns at least the needed shard count.
                if (Singleton<Warrior>.Inst.GetWarriorIndex((ushort)heroID) == 0 && Function.Query_ShardNum((ushort)heroID) >= Function.Query_NeedShardNum((ushort)heroID))
                {
                    m_ObtianHeroID = (ushort)heroID;
                }
            }
            else if (m_IsTenth == false)
            {
                // Non-hero single-draw items hide the shard-count label.
                m_OnceListItemNum[i].SetActive(false);
            }
        }

        if (m_ObtianHeroID != 0)
        {
            HeroData hero;
            // If the hero has no data, the method returns here, before the again button text is
            // set and before the reveal coroutine starts.
            if (Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)m_ObtianHeroID, out hero) == false)
            {
                m_ObtianHeroInviteObj.SetActive(false);
                return;
            }
            m_ObtianHeroNameLabel.text = Text.Get(hero.NameStrIndex);
            Load3DModel(0);
        }
        // The again button copies the draw type just made. Its labels are updated only when that
        // consumer exists and has a nonzero next price.
        Mall.UIConsumerData consumerData = m_IsTenth ? m_TentheSellData[(byte)kind - 1] : m_OnceSellData[(byte)kind - 1];
        if (consumerData != null && consumerData.nextPrice != 0)
        {
            // 顯示優惠卷圖示
            uint itemID = GetCouponItemID(kind);
            // For a single draw with a coupon in the bag, only the coupon label shows; entry 0 of
            // COUPON_ITEM_ID selects text 701047, any other coupon selects 701048.
            if (!m_IsTenth && itemID != 0)
            {
                m_ObtianAgainLabel1.SetActive(false);
                m_ObtianAgainLabel2.SetActive(false);
                m_ObtianAgainSprite.SetActive(false);
                m_ObtianAgainLabel3.SetActive(true);
                m_ObtianAgainLabel3.text = itemID == COUPON_ITEM_ID[0] ? Text.Get(701047) : Text.Get(701048);
            }
            else
            {
                m_ObtianAgainLabel3.SetActive(false);
                m_ObtianAgainLabel1.SetActive(true);
                m_ObtianAgainLabel2.SetActive(true);
                m_ObtianAgainSprite.SetActive(true);
                m_ObtianAgainLabel1.text = !m_IsTenth ? Text.Get(620023) : Text.Get(620025);
                m_ObtianAgainLabel2.text = string.Format("X{0}", consumerData.nextPrice);
                // Cash and VCash use sprite index 0 and Money uses index 1. Any other currency is
                // logged and keeps index 0.
                if (consumerData.kind >= 0) // 依照幣別(金幣 或 點劵)
                {
                    byte matNdx = 0;
                    switch ((ECurrency)(byte)consumerData.kind)
                    {
                        case ECurrency.Cash:
                        case ECurrency.VCash:
                            matNdx = 0; // 點券
                            break;
                        case ECurrency.Money:
                            matNdx = 1; // 金葉
                            break;
                        default:
                            D.Log("尚未定義的消費類型，預設金葉");
                            break;
                    }
                    m_ObtianAgainSprite.spriteName = CurrencyMatName[matNdx];
                    m_ObtianAdjunctSprite1.spriteName = CurrencyMatName[matNdx];
                }
            }
        }

        // 判定是否有附加物品
        if (!m_IsTenth)
        {
            // TryGetValue replaces this object, setting null when the adjunct consumer is missing.
            // For consumer IDs outside the three cases the fresh object remains.
            Mall.UIConsumerData adjunctSellData = new Mall.UIConsumerData();
            switch (m_ObtianConsumerID)
            {
                case EUISell.GashaponVip:
                    Singleton<Mall>.Inst.uiConsumer.TryGetValue(EUISell.GashaponVipAdjunct, out adjunctSellData);
                    break;
                case EUISell.GashaponHero:
                    Singleton<Mall>.Inst.uiConsumer.TryGetValue(EUISell.GashaponHeroAdjunct, out adjunctSellData);
                    break;
                case EUISell.GashaponTael:
                    Singleton<Mall>.Inst.uiConsumer.TryGetValue(EUISell.GashaponTaelAdjunct, out adjunctSellData);
                    break;
            }
            // Refreshes m_AdjunctData for this kind, so a later adjunct buy button press buys this
            // kind's pair.
            Singleton<Mall>.Inst.GetGashaponAdjunctData(Singleton<Mall>.Inst.GetGashaponKindByConsumerID(m_ObtianConsumerID), out m_AdjunctData);
            if (adjunctSellData != null && m_AdjunctData.Price != 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    // The adjunct items fill slots 1 and 2, with the same name, SR effect and
                    // shard-count rules as the drawn item.
                    list[i + 1].SetCommonInfoItem(m_AdjunctData.ItemID[i], true, m_AdjunctData.ItemNum[i]);
                    if (Singleton<Data>.Inst.itemData.TryGetValue(m_AdjunctData.ItemID[i], out itemData))
                    {
                        m_OnceListItemName[i + 1].text = Singleton<Mission>.Inst.InsertHeroColorcode(itemData);

                        isFourLvEffect = (byte)itemData.color >= (byte)EItemColor.SR;
                        m_OnceListEffectFourLevel[i + 1, 0].SetActive(isFourLvEffect);
                        m_OnceListEffectFourLevel[i + 1, 1].SetActive(isFourLvEffect);

                        heroID = m_AdjunctData.ItemID[i] - 42000;
                        if (heroID > 0 && heroID <= 500)
                        {
                            m_OnceListItemNum[i + 1].SetActive(true);
                            int num = Function.Query_ShardNum((ushort)heroID);
                            int num2 = Function.Query_NeedShardNum((ushort)heroID);
                            D.Log("目前持有俠客令數量 : " + num);
                            D.Log("升階所需俠客令數量 : " + num2);
                            if (itemData.color == EItemColor.MAX)
                            {
                                m_OnceListItemNum[i + 1].text = string.Format("[02F9F6]{0}/{1}", num, "Max");
                            }
                            else
                            {
                                m_OnceListItemNum[i + 1].text = string.Format("[02F9F6]{0}/{1}", num, num2);
                            }
                        }
                        else
                        {
                            m_OnceListItemNum[i + 1].SetActive(false);
                        }
                    }
                }
                m_ObtianAdjunctLabel.text = string.Format("X{0}", m_AdjunctData.Price);
                // The discount sprite changes only when DisCount is between 1 and the number of
                // discount sprite names.
                if (m_AdjunctData.DisCount > 0 && (byte)m_AdjunctData.DisCount <= AdjunctDiscountMatName.Length)
                {
                    m_ObtianAdjunctSprite2.spriteName = AdjunctDiscountMatName[(byte)m_AdjunctData.DisCount - 1];
                }
            }
            else
            {
                m_ObtianAdjunctBtn.SetActive(false);
            }
        }

        // The reveal coroutine runs on whichever list was just filled.
        StartCoroutine(ShowObtianItem(m_IsTenth ? m_TenthListObj : m_OnceListObj));
    }

    /// <summary>
    /// 開始獲得物品動畫
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowObtianItem(GameObject iObj)
    {
        // Children are looked up by the name Animation_i for i below childCount, so the names must
        // run from 0 without gaps. Each is hidden and then shown 0.3 s apart; ten children take 3
        // s.
        for (int i = 0; i < iObj.transform.childCount; i++)
        {
            iObj.FindChild(string.Format("Animation_{0}", i)).gameObject.SetActive(false);
        }
        m_IsShowObtianItem = true;
        for (int i = 0; i < iObj.transform.childCount; i++)
        {
            iObj.FindChild(string.Format("Animation_{0}", i)).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }
        // Once the reveal ends, the buttons appear: adjunct only for single draws, invite only
        // when a hero qualified. The drawn items are then passed to GetHero.
        m_IsShowObtianItem = false;
        m_ObtianAgainBtn.SetActive(true);
        m_ObtianAdjunctBtn.SetActive(!m_IsTenth);
        m_ObtianHeroInviteObj.SetActive(!(m_ObtianHeroID == 0));
        m_ObtianHeroInviteBtn.SetActive(!(m_ObtianHeroID == 0));
        CheckAndShoGetHero();
	}

    /// <summary>
    /// 下一幀時更新優惠卷與免費提示
    /// </summary>
    public void UpdateCouponOrAdjunctHint()
    {
        // Badge priority per kind: when the free flag is set, only the free badge shows. Otherwise
        // a coupon in the bag shows the coupon badge, and if there is no coupon the price shows.
        bool inCounting = false;
        foreach (var gashapon in Singleton<Data>.Inst.m_GashaponKindData.Values)
        {
            if (gashapon.Kind > 0 && gashapon.Kind < (EGashaponKind)4)
            {       
                // 檢查時間為免費
                m_OnceConsumer[(byte)gashapon.Kind - 1].SetActive(GetCouponItemID(gashapon.Kind) == 0 && !Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Consts.FREEBOX_FLAGS[(byte)gashapon.Kind - 1]));
                // 檢查優惠卷
                m_OnceCoupon[(byte)gashapon.Kind - 1].SetActive(!m_OnceConsumer[(byte)gashapon.Kind - 1].activeSelf && !Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Consts.FREEBOX_FLAGS[(byte)gashapon.Kind - 1]));
                // 檢查免費
                m_OnceFree[(byte)gashapon.Kind - 1].SetActive(!m_OnceConsumer[(byte)gashapon.Kind - 1].activeSelf && !m_OnceCoupon[(byte)gashapon.Kind - 1].activeSelf);
                // 免費倒數
                if(!m_OnceFree[(byte)gashapon.Kind - 1].activeSelf)
                {
                    // Whenever the free badge is hidden, the countdown shows BoxTime minus server
                    // time, with days folded into hours. For example, 1 day 2 h 3 min 4 s shows as
                    // 26:03:04.
                    m_OnceFreeTime[(byte)gashapon.Kind - 1].SetActive(true);
                    System.TimeSpan t = Singleton<Role>.Inst.BoxTime[(byte)gashapon.Kind - 1] - Singleton<Role>.Inst.serverDateTime;
                    int hours_inDays = t.Days;
                    int hours_inHours = ((int)t.Hours + (hours_inDays * 24));
                    int minute = (int)t.Minutes;
                    int second = (int)t.Seconds;
                    m_OnceFreeTime[(byte)gashapon.Kind - 1].text = string.Format("{0:00}:{1:00}:{2:00}", hours_inHours, minute, second);
                    // Only the counting branch sets this, so it ends true if any kind is counting
                    // down.
                    inCounting = m_OnceFreeTime[(byte)gashapon.Kind - 1].gameObject.activeSelf;
                }
                else
                {
                    m_OnceFreeTime[(byte)gashapon.Kind - 1].SetActive(false);
                }
                // 檢查是否有禮包
                m_AdjunctBtn[(byte)gashapon.Kind - 1].SetActive(Singleton<Mall>.Inst.IsHasAdjunctItem(gashapon.Kind));
            }
        }
        // While counting and active, schedules another refresh in one second; that refresh calls
        // this method again, forming a repeating loop.
        if (inCounting && gameObject.activeSelf)
        {
            StartCoroutine(Repeat_Time());
        }
    }

    private IEnumerator Repeat_Time()
    {
		// Waits once for one second, then refreshes again. The repeating comes from
		// UpdateCouponOrAdjunctHint starting it anew.
		yield return new WaitForSeconds(1f);
        UpdateCouponOrAdjunctHint();
	}

    /// <summary>
    /// 轉盤停止後顯示公告
    /// </summary>
    /// <param name="iStr"></param>
    public void WaitMarioStop(string iStr)
    {
        // Queues a top message that appears only after the roulette stops.
        StartCoroutine(MarioInfo(iStr));
    }

    /// <summary>
    /// 等待轉盤停止後顯示公告
    /// </summary>
    /// <returns></returns>
    private IEnumerator MarioInfo(string iStr)
    {
        // Polls once per second, so the message can appear up to a second after the spin ends.
        while (m_IsMarioRunning)
        {
            yield return new WaitForSeconds(1f);
        }
        UIs.AddTopSysMessage(iStr);
    }

    /// <summary>
    /// 抽獎視窗中的3D模型讀取
    /// </summary>
    public void Load3DModel(byte iRoleStar)
    {
         // Loads the model of m_ObtianHeroID into the invite slot with the animator settings from
         // InitObtianPanelPanel; iRoleStar is passed straight to Init.
         m_ObtianHeroModel.Init(m_ObtianHeroID, EModelKind.Hero, m_ObtianHeroModel.transform, 5, m_AnimatorData, iRoleStar, false);
     }

    /// <summary>
    /// 招募英雄後顯示3D英雄並隱藏邀請鈕
    /// </summary>
    public void AfterInviteHero()
    {
        // Once the hero is recruited, the invite button is hidden and the hero's click voice and
        // animation play.
        m_ObtianHeroInviteBtn.SetActive(false);
        OnClickHero(m_ObtianHeroModel.gameObject);
    }

    /// <summary>
    /// 點擊事件::箱子資訊鈕
    /// </summary>
    private void OnClick_BoxInfoBtn(GameObject iObj)
    {
        for (int i = 0; i < m_BoxInfoBtn.Length; i++)
        {
            if (m_BoxInfoBtn[i] == iObj)
            {
                // Button slot i maps to a kind through the single-draw consumer ID for that slot.
                OpenBoxInfoPanel(Singleton<Mall>.Inst.GetGashaponKindByConsumerID(m_OnceSellEnum[i]));
            }
        }
    }

    /// <summary>
    /// 開啟箱子資訊功能
    /// </summary>
    /// <param name="iKind"></param>
    private void OpenBoxInfoPanel(EGashaponKind  iKind)
    {
        // Both the range check and the kind-data lookup must pass before the panel opens.
        if (iKind <= 0 || iKind >= (EGashaponKind)4)
        {
            return;
        }

        GashaponKindDataType gashaponKind;
        if(!Singleton<Data>.Inst.m_GashaponKindData.TryGetValue(iKind, out gashaponKind))
        {
            return;
        }
        m_MainPanel.SetActive(false);
        m_QuestionBtn.SetActive(false);
        m_BoxInfoPanel.SetActive(true);
        // 箱子名稱
        m_BoxInfoTitle.text = BoxName[(byte)iKind - 1];
        // 箱子內容物
        for (int i = 0; i < m_RevealList.Count; i++)
        {
            // Frames past the kind's preview count are hidden; the rest show the preview items in
            // order.
            m_RevealList[i].gameObject.SetActive(i < m_RevealItemList[(byte)iKind - 1].Count);
            if (m_RevealList[i].gameObject.activeSelf)
            {
                m_RevealList[i].SetCommonInfoItem(m_RevealItemList[(byte)iKind - 1][i], true, 1);
            }
        }
        // 箱子說明
        m_BoxInfoContext.text = Text.Get(gashaponKind.Illustrate);
        // 消費次數
        m_BoxInfoAccumulation.gameObject.SetActive(iKind != EGashaponKind.TaelBox);
        if (m_BoxInfoAccumulation.gameObject.activeSelf)
        {
            // Not shown for the Tael box. For the others the template receives the draws
            // remaining: with 4 counted, 10 - 4 = 6.
            m_BoxInfoAccumulation.text = string.Format(Text.Get(gashaponKind.Ensure), ACCUMULATION - Singleton<Mall>.Inst.m_GashaponAccumulation[(byte)iKind - 1]);
        }
    }

    /// <summary>
    /// 點擊事件::附加物品按鈕
    /// </summary>
    /// <param name="iObj"></param>
    private void OnClick_AdjunctBtn(GameObject iObj)
    {
        for (int i = 0; i < m_AdjunctBtn.Length; i++)
        {
            if (m_AdjunctBtn[i] == iObj)
            {
                // Slot i maps to a kind through the adjunct consumer ID; the loop stops at the
                // first match.
                OpenAdjunctPanel(Singleton<Mall>.Inst.GetGashaponKindByConsumerID(m_AdjunctSellEnum[i]));
                break;
            }
        }
    }

    /// <summary>
    /// 開啟附加物品功能
    /// </summary>
    /// <param name="iKind"></param>
    private void OpenAdjunctPanel(EGashaponKind iKind)
    {
        // Opens only when adjunct data exists and its price is nonzero.
        if (Singleton<Mall>.Inst.GetGashaponAdjunctData(iKind, out m_AdjunctData) == true)
        {
            if (m_AdjunctData.Price == 0)
            {
                return;
            }

            m_AdjunctPanel.SetActive(true);
            m_MainPanel.SetActive(false);
            m_PreviosBtn.SetActive(false);
            m_QuestionBtn.SetActive(false);

            // 販賣物品
            ItemData itemData;
            itemData = new ItemData();
            // Both item frames get their item, count, name, SR effects and hero shard label,
            // following the same rules as the result panel.
            for (int i = 0; i < m_AdjunctList.Count; i++)
            {
                m_AdjunctList[i].SetCommonInfoItem(m_AdjunctData.ItemID[i], true, m_AdjunctData.ItemNum[i]);
                if (Singleton<Data>.Inst.itemData.TryGetValue(m_AdjunctData.ItemID[i], out itemData))
                {
                    m_AdjunctItemInfo[i, 0].text = Singleton<Mission>.Inst.InsertHeroColorcode(itemData);
                    bool have4lvlEffect = ((byte)itemData.color >= (byte)EItemColor.SR);
                    m_AdjunctEffect[i, 0].SetActive(have4lvlEffect);
                    m_AdjunctEffect[i, 1].SetActive(have4lvlEffect);

                    int heroID = m_AdjunctData.ItemID[i] - 42000;
                    if (heroID > 0 && heroID <= 500)
                    {
                        m_AdjunctItemInfo[i, 1].SetActive(true);
                        int num = Function.Query_ShardNum((ushort)heroID);
                        int num2 = Function.Query_NeedShardNum((ushort)heroID);
                        D.Log("目前持有俠客令數量 : " + num);
                        D.Log("升階所需俠客令數量 : " + num2);
                        if (itemData.color == EItemColor.MAX)
                        {
                            m_AdjunctItemInfo[i, 1].text = string.Format("[02F9F6]{0}/{1}", num, "Max");
                        }
                        else
                        {
                            m_AdjunctItemInfo[i, 1].text = string.Format("[02F9F6]{0}/{1}", num, num2);
                        }
                    }
                    else
                    {
                        m_AdjunctItemInfo[i, 1].SetActive(false);
                    }
                }
            }
            m_AdjunctBuyLabel.text = string.Format("X{0}", m_AdjunctData.Price);
            // The currency icon follows the adjunct consumer's currency kind: Cash and VCash use
            // index 0, Money uses index 1.
            int moneyKind = m_AdjunctSellData[(byte)iKind - 1].kind;
            if (moneyKind >= 0) // 依照幣別(金幣 或 點劵)
            {
                byte matNdx = 0;
                switch ((ECurrency)(byte)moneyKind)
                {
                    case ECurrency.Cash:
                    case ECurrency.VCash:
                        matNdx = 0; // 點券
                        break;
                    case ECurrency.Money:
                        matNdx = 1; // 金葉
                        break;
                    default:
                        D.Log("尚未定義的消費類型，預設金葉");
                        break;
                }
                m_AdjunctCurrencySprite.spriteName = CurrencyMatName[matNdx];
            }
            if (m_AdjunctData.DisCount > 0 && (byte)m_AdjunctData.DisCount <= AdjunctDiscountMatName.Length)
            {
                m_AdjunctDiscountSprite.spriteName = AdjunctDiscountMatName[(byte)m_AdjunctData.DisCount - 1];
            }
        }
    }

    /// <summary>
    /// 點擊事件::輪詢中時略過動畫或其他功能
    /// </summary>
    /// <param name="iObj"></param>
    private void OnClick_Expend(GameObject iObj)
    {
        // 檢查是否正在執行動畫(Mario輪詢及獲得物品)
        if (m_IsMarioRunning || m_IsShowObtianItem)
        {
            // Ignores every buy click while the roulette spins or results are being revealed.
            return;
        }
        Mall.UIConsumerData consumerData = null;
        uint price = 0;
        // Both adjunct buy buttons buy whatever m_AdjunctData currently holds, using its kind's
        // adjunct consumer and price.
        if (iObj == m_AdjunctBuyBtn || iObj == m_ObtianAdjunctBtn) // 附加物品直接購買
        {
            EGashaponKind kind = Singleton<Mall>.Inst.GetGashaponKindByConsumerID(m_AdjunctData.ConsumerID);
            if (kind > 0 && kind < (EGashaponKind)4)
            {
                consumerData = m_AdjunctSellData[(byte)kind - 1];
                price = m_AdjunctData.Price;
            }
        }
        else
        {
            // Searches single-draw buttons first, then ten-draw buttons, then the again button.
            // The again button repeats the last draw's kind and its single or ten type.
            for (int i = 0; i < m_OnceBtn.Length; i++)
            {
                if (m_OnceBtn[i] == iObj)
                {
                    consumerData = m_OnceSellData[i];
                    break;
                }
            }
            if (consumerData == null)
            {
                for (int i = 0; i < m_TenthBtn.Length; i++)
                {
                    if (m_TenthBtn[i] == iObj)
                    {
                        consumerData = m_TentheSellData[i];
                        break;
                    }
                }
            }
            // 再次抽獎
            if (consumerData == null && m_ObtianAgainBtn == iObj)
            {
                EGashaponKind kind = Singleton<Mall>.Inst.GetGashaponKindByConsumerID(m_ObtianConsumerID);
                if (kind > 0 && kind < (EGashaponKind)4)
                {
                    consumerData = m_IsTenth ? m_TentheSellData[(byte)kind - 1] : m_OnceSellData[(byte)kind - 1];
                }
            }
            if (consumerData != null)
            {
                // Single-draw consumer IDs leave price at 0 whether or not the free flag is set;
                // every other consumer ID takes its nextPrice.
                if (consumerData.consumerId == EUISell.GashaponVip || consumerData.consumerId == EUISell.GashaponHero || consumerData.consumerId == EUISell.GashaponTael)
                {
                    EGashaponKind kind = Singleton<Mall>.Inst.GetGashaponKindByConsumerID(consumerData.consumerId);
                    if (kind > 0 && kind < (EGashaponKind)4 && Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Consts.FREEBOX_FLAGS[(byte)kind - 1]))
                    {
                        price = 0;
                    }
                }
                else
                {
                    price = (uint)consumerData.nextPrice;
                }
            }
        }

        // A null consumer is ignored by Send_ExpendToServer.
        Send_ExpendToServer(consumerData, price);
    }

    /// <summary>
    /// 招攬英雄
    /// </summary>
    /// <param name="iObj"></param>
    private void OnClick_HeroBtn(GameObject iObj)
    {
        // 檢查是否正在執行動畫(Mario輪詢及獲得物品)
        if (m_IsShowObtianItem == true)
        {
            return;
        }
        HeroData hero;
        // The hero lookup uses m_ObtianHeroID cast to a byte, as OpenObtianPanel and OnClickHero
        // also do.
        if (Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)m_ObtianHeroID, out hero) == false)
        {
            return;
        }
        // Opens a yes/no confirmation naming the hero. The Warrior callback receives the hero ID
        // as its parameter.
        UIs.OpenUI<UICheckBox>(Text.Get(334), string.Format(Text.Get(5134), Function.GetHeroName(hero.ID) + "[-]"), Text.Get(111), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(Singleton<Warrior>.Inst.InviteWarriorCheckCallback), (ushort)hero.ID);
    }

    /// <summary>
    /// 英雄按下
    /// </summary>
    /// <param name="iObj"></param>
    public void OnPressHero(GameObject iObj)
    {
       // Forwards the press to the hero model.
       m_ObtianHeroModel.OnPressNPC(iObj);
    }

    /// <summary>
    /// 英雄旋轉
    /// </summary>
    /// <param name="iObj"></param>
    public void HeorRotation(GameObject iObj)
    {
        // Forwards the rotate input to the hero model.
        m_ObtianHeroModel.NPCRotation(iObj);
    }

    /// <summary>
    /// 點擊英雄時會有招募台詞
    /// </summary>
    /// <param name="iObj"></param>
    public void OnClickHero(GameObject iObj)
    {
        HeroData hero;
        if (Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)m_ObtianHeroID, out hero) == false)
        {
            return;
        }

        // 將聲音物件關閉
        if (m_LastAudioID != (ushort)0)
        {
            Audio.StopSound(m_LastAudioID);
            m_LastAudioID = (ushort)0;
        }
        // The integer Random.Range(0, 2) returns 0 or 1, so one of the hero's first two voice
        // clips plays.
        m_LastAudioID = hero.Voice[UnityEngine.Random.Range(0, 2)];
        Audio.PlaySound(m_LastAudioID);
        m_ObtianHeroModel.GetComponent<MNewRoleManager>().OnClickNPC(iObj);
    }

    /// <summary>
    /// 關閉UI
    /// </summary>
    /// <param name="iObj"></param>
    public void OnClick_CloseUI(GameObject iObj)
    {
        // Props or lucky-bag windows on top block the branches that would close the box info,
        // result or adjunct panel.
        UIPropsItem UIItem = UIs.GetUI<UIPropsItem>();
        UIPropsFudai UIFudai = UIs.GetUI<UIPropsFudai>();
        bool UIItemFudaiIsOpen = (UIItem != null && UIItem.isVisible) || (UIFudai != null && UIFudai.isVisible);
        // Checks each panel in a fixed order: from the main panel the whole UI closes; the box
        // info, result and adjunct panels go back to the main panel. A stopped roulette moves on
        // to the result panel, and a running one is asked to skip.
        if (m_MainPanel.activeSelf)
        {
            StopCoroutine(Repeat_Time());
            UIs.CloseUI<UIGashapon>();
        }
        else if (m_BoxInfoPanel.activeSelf && !UIItemFudaiIsOpen)
        {
            m_BoxInfoPanel.SetActive(false);
            m_MainPanel.SetActive(true);
            m_PreviosBtn.SetActive(true);
            m_QuestionBtn.SetActive(true);
        }
        else if (m_MarioPanel.activeSelf && !m_IsMarioRunning)
        {
            OpenObtianPanel();
        }
        else if (m_ObtianPanel.activeSelf && !UIItemFudaiIsOpen && !m_IsShowObtianItem)
        {
            m_ObtianPanel.SetActive(false);
            m_MainPanel.SetActive(true);
            m_QuestionBtn.SetActive(true);
            // Returning from results re-runs CheckFirsTenth, because a draw may have set a
            // one-time flag.
            CheckFirsTenth();
        }
        else if (m_AdjunctPanel.activeSelf && !UIItemFudaiIsOpen)
        {
            m_AdjunctPanel.SetActive(false);
            m_MainPanel.SetActive(true);
            m_PreviosBtn.SetActive(true);
            m_QuestionBtn.SetActive(true);
        }
        else if (m_MarioPanel.activeSelf && m_IsMarioRunning && !m_MarioSkip)
        {
            // Only sets the request; RunningMario acts on it at its next step.
            m_MarioSkip = true;
            D.Log("點擊Skip");
        }
    }

    /// <summary>
    /// 將抽到的物品加入獲得英雄顯示
    /// </summary>
    private void CheckAndShoGetHero()
    {
        if (m_ObtianIDs != null)
        {
            // Each result is added as a whole item and its before-ID as scrap, both using the
            // obtained count.
            for (int count = m_ObtianIDs.Count, i = 0; i < count; i++)
            {
                Singleton<GetHero>.Inst.AddHero(m_ObtianIDs[i], m_ObtianNums[i], EGetHero.Intact);
                Singleton<GetHero>.Inst.AddHero(m_BeforeItemIDs[i], m_ObtianNums[i], EGetHero.Scrap);
            }
        }
    }

    /// <summary>
    /// 計費點的文字說明
    /// </summary>
    /// <param name="iConsumerData"></param>
    /// <param name="iType"></param>
    /// <param name="iPirce"></param>
    /// <param name="iCouponID"></param>
    private void ConsumptionExport(Mall.UIConsumerData iConsumerData, ConsumptionType iType, uint iPirce = 0, uint iCouponID = 0)
    {
        // The indexer requires the consumer to exist in Mall.uiConsumer.
        byte count = Singleton<Mall>.Inst.uiConsumer[iConsumerData.consumerId].count;
        // 只有優惠卷不判定次數(除非系統不再堆疊優惠卷交易後刪除)
        if (iType != ConsumptionType.Tickets && count >= byte.MaxValue)
        {
            // A count of 255 or more blocks paid and free requests; coupon requests skip this
            // limit.
            UIs.AddCenterMessage(Text.Get(620050));
            D.Log("今日購買次數已達最大上限\"255\"次");
            return;
        }

        Packet pak = new Packet();

        switch (iType)
        {
            case ConsumptionType.Pay:
                // 檢查是否有足夠貨幣
                if (Singleton<Role>.Inst.CheckPrice((ECurrency)(byte)iConsumerData.kind, (uint)iPirce, true) == false)
                {
                    // CheckPrice runs with its last argument true, and a failed check stops the
                    // purchase.
                    return;
                }
                // Paid draws go through Mall with a quantity of 1.
                Singleton<Mall>.Inst.Send_UIConsume(iConsumerData.consumerId, 1, iPirce);
                break;
            case ConsumptionType.Free:
                // Free packet layout: consumer ID byte, currency byte, the price argument (0 on
                // this path), then the literal 1. It is sent with codes 5 and 90.
                byte currency = (byte)Singleton<Data>.Inst.uiSellData[iConsumerData.consumerId].currency;
                pak.Add((byte)iConsumerData.consumerId);
                pak.Add(currency);
                pak.Add(iPirce);
                pak.Add(1);
                // 將封包發到伺服器
                ClientSocket.Send((byte)5, (byte)90, pak);
                break;
            case ConsumptionType.Tickets:
                // 優惠卷
                pak.Add(iCouponID);
                // 傳送扭蛋優惠卷
                ClientSocket.Send((byte)5, (byte)105, pak);
                break;
        }
    }

    #endregion

    public void OnClick_Question( GameObject iObj )
    {
        // Opens the tutorial attached to the question button.
        MOpenTutorial _T = m_QuestionBtn.GetComponent<MOpenTutorial>();
        _T.OnClick_OpenUI();
    }

    #region 新手相關方法

    /// <summary>
    /// 提供給新手教學開啟俠客寶箱使用
    /// </summary>
    public void RookieGuideUseCoupn()
    {
        // Presses slot 1's single-draw button (the hero box), so all the usual coupon, free and
        // bag checks still apply.
        OnClick_Expend( m_OnceBtn[ 1 ] );
    }

    /// <summary>
    /// 關閉抽蛋畫面
    /// </summary>
    public void RookieGuide_CloseUI()
    {
        // Two close steps: from the result panel the first returns to the main panel and the
        // second closes the UI. From a stopped roulette the first opens the results and the second
        // returns to the main panel.
        OnClick_CloseUI( null );
        OnClick_CloseUI( null );
    }

    #endregion
}
