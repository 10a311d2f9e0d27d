/*
 * Fills one welfare reward row in the welfare window and sets its claim button to one of three
 * looks. FreeInit builds six reward frames and finds the goal labels and button, while SpecialInit
 * binds two mall item slots for the discount tab; each runs its setup only once, and the one a tab
 * needs must run before SetData reads its fields. SetData branches on the window's current tab and
 * decides from role flags, server time, fighting power, level or a spend counter whether the
 * reward is claimed, claimable or not yet reached. It then calls the matching AchieveTarGet
 * method. For the discount tab it instead narrows mall events through GetMalleventdata and
 * GetMalleventDays and shows up to two of them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 福利条目类，信息填充和领取按钮状态
/// </summary>
public class MWelfare_Data : MonoBehaviour
{
    /// <summary>
    /// Number of reward frames FreeInit creates; SetData indexes them by reward slot, so a row can
    /// show at most this many rewards.
    /// </summary>
    private const int m_ItemMax = 6;
    private const int m_DaysMax = 15;
    /// <summary>
    /// Purchase limit shown on a discount item that is not tagged; the remaining label shows this
    /// value or 0.
    /// </summary>
    private const int m_BuyCount = 1;
    private const int m_BuyOut = 0;
    /// <summary>
    /// Overwritten with the event id on every SetData call, so it names the event the row currently
    /// shows.
    /// </summary>
    public UInt16 m_WelfareID = 0;

    UILabel m_Lab_Traget;   //达成目标描述标签
    UILabel m_Lab_Title;    //描述标题
    UILabel m_Lab_Discount; //特惠内容描述
    GameObject m_Lab_RemainCount1; //剩余数量1
    GameObject m_Spr_SoldOut1; //售完1

    GameObject m_Lab_RemainCount2;//剩余数量2
    GameObject m_Spr_SoldOut2;//售完2

    UISprite m_Spr_GoldLeaf;    //金叶子
    UIButton m_Btn_Receive;     //获取按钮
    BoxCollider m_Box_Recveive; //获取按钮的碰撞范围
    UIMallItem m_MallItemObj;
    UIMallItem m_MallItemObj2;
    UILabel m_Lab_SpecialTitle; //特惠标题
    UIItemFrame m_MallItemFrame;

    /// <summary>
    /// Filled once by FreeInit in creation order; index i holds reward slot i, placed at x = 32 +
    /// 75 * i.
    /// </summary>
    List<UIItemFrame> m_ItemFreamList = new List<UIItemFrame>();
    /// <summary>
    /// Working list for the discount tab; SetData clears it and GetMalleventdata and
    /// GetMalleventDays replace it with the matching events.
    /// </summary>
    List<MallEventData> m_MallFindAllList = new List<MallEventData>();
    UIItemFrame m_ItemFrame;

    private bool m_IsInit = false;
    private bool m_IsSpecialInit = false;

    /// <summary>
    /// Builds the goal-tab layout once: a hidden template frame, six visible copies, and the target
    /// label, title label, icon, button and button collider.
    /// </summary>
    public void FreeInit()
    {
        if (!m_IsInit)
        {
            UIFrame ui = UIs.GetUI<UIFrame>();
            //生成6个Item 格子集
            GameObject tempObj = ui.GetItemFrameObj(true, false, false, false, false, false, false, false);
            tempObj.transform.parent = this.FindChild("Animation/Object").transform;
            tempObj.transform.localScale = new Vector3(0.83f, 0.83f, 0.83f);
            tempObj.transform.localPosition = new Vector3(0, 0, 0);
            tempObj.SetActive(true);
            m_ItemFrame = tempObj.GetComponent<UIItemFrame>();
            // The first frame only serves as a template and is hidden; the six visible frames are
            // clones.
            m_ItemFrame.SetActive(false);
            GameObject childClone;
            for (int i = 0; i < m_ItemMax; i++)
            {
                // m_ItemFrame is reassigned to each new clone below, so every clone after the
                // first is copied from the previous clone, not from the template.
                childClone = Instantiate(m_ItemFrame.gameObject) as GameObject;
                childClone.transform.parent = this.FindChild("Animation/Object").transform;
                childClone.transform.localScale = new Vector3(0.83f, 0.83f, 0.83f);
                // Frames step 75 units right from x = 32: slot 0 at 32, slot 5 at 407, all at y =
                // -18.
                childClone.transform.localPosition = new Vector3(32 + 75 * i, -18, 0);
                childClone.name = "Welfare" + i;
                childClone.SetActive(true);
                m_ItemFrame = childClone.GetComponent<UIItemFrame>();
                m_ItemFreamList.Add(m_ItemFrame);
            }
            //挂点获取文本，左标题文本
            m_Lab_Traget = this.FindChild("Animation/Label_1").GetComponent<UILabel>();
            m_Lab_Title = this.FindChild("Animation/Label_2").GetComponent<UILabel>();
            m_Spr_GoldLeaf = this.FindChild("Animation/ICON").GetComponent<UISprite>();
            m_Btn_Receive = this.FindChild("Animation/Btn").GetComponent<UIButton>();
            m_Box_Recveive = m_Btn_Receive.GetComponent<BoxCollider>();

            m_IsInit = true;
        }
    }

    /// <summary>
    /// Binds the discount layout once: two mall item slots, each initialised, plus the title and
    /// discount labels, which use the same Label_1 and Label_2 paths FreeInit reads.
    /// </summary>
    public void SpecialInit()
    {
        if (!m_IsSpecialInit)
        {
            // The flag is set before the lookups, so if one throws, later calls skip the setup.
            m_IsSpecialInit = true;
            UIWelfare ui = UIs.GetUI<UIWelfare>();
            m_MallItemObj = this.FindChild("Animation/Object1").GetComponent<UIMallItem>();
            m_MallItemObj.Init();
            m_Lab_RemainCount1 = this.FindChild("Animation/Object1/Animation/Label_ItemRemain").gameObject;
            m_Spr_SoldOut1 = this.FindChild("Animation/Object1/Animation/Sprite_Tag").gameObject;
            m_MallItemObj2 = this.FindChild("Animation/Object2").GetComponent<UIMallItem>();
            m_MallItemObj2.Init();
            m_Lab_RemainCount1 = this.FindChild("Animation/Object2/Animation/Label_ItemRemain").gameObject;
            m_Spr_SoldOut1 = this.FindChild("Animation/Object2/Animation/Sprite_Tag").gameObject;
            m_Lab_SpecialTitle = this.FindChild("Animation/Label_1").GetComponent<UILabel>();
            m_Lab_Discount = this.FindChild("Animation/Label_2").GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// 设置商城信息
    /// </summary>
    public void SetData(MallEventData iData, int iDataIndex)
    {
        m_WelfareID = iData.Id;

        UIWelfare ui = UIs.GetUI<UIWelfare>();
        
        // The discount tab writes its day text through m_Lab_SpecialTitle further down. Text ids
        // here are offset by Days, e.g. Days 3 reads text 611030.
        if (ui.m_CurrentType != EWelfareType.Discount)
        {
            m_Lab_Traget.text = Text.Get(611027u + iData.Days);
        }
        // Time elapsed since the server start; only the daily tab compares it.
        TimeSpan subTime = Singleton<Role>.Inst.serverDateTime-Singleton<Welfare>.Inst.m_ServerStartTime ;
           
        if (ui.m_CurrentType == EWelfareType.Daily)
        {
            m_Lab_Title.text = Text.Get(611118u + iData.Days);
            // The TagID bit in the role flag array marks a reward already claimed; every goal tab
            // checks it first, so a claimed reward never shows as claimable.
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, iData.TagID))
            {
                AchieveTarGet_Over();
            }
            else if (subTime.Days >= (iData.Days - 1))//点亮成功
            {
                // Day N opens once N - 1 whole days have passed: Days 1 on the start day, Days 3
                // after two full days. Days is a byte, so the subtraction runs in int and Days 0
                // gives -1, always met.
                AchieveTarGet_Success();
            }
            else
            {
                AchieveTarGet_Defeated();
            }
        }
        else if (ui.m_CurrentType == EWelfareType.Mission)
        {
            StageData outData;
            string title;
            string part;
            string level;
            // TargetNum is the stage id; if no stage matches, the title keeps its previous text
            // and the row falls to the not-reached state.
            bool hasStage = Singleton<Data>.Inst.stageData.TryGetValue((UInt16)iData.TargetNum, out outData);
            if (hasStage)
            {
                title = Text.Get(outData.m_Name);
                part = string.Format(Text.Get(611142), outData.m_Area);
                level = string.Format(Text.Get(611142u + outData.m_HardLevel));
                // Title reads text 611047, the area line, the difficulty text, then the stage name
                // on a new line.
                m_Lab_Title.text = Text.Get(611047) + part + level + "\n" + title;
            }
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, iData.TagID))
            {
                AchieveTarGet_Over();
            }
            else if (hasStage && Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, outData.m_StageSign))//这是那一关
            {
                // The stage's own m_StageSign flag marks it cleared; hasStage guards this so the
                // default outData is never read.
                AchieveTarGet_Success();
            }
            else
            {
                AchieveTarGet_Defeated();
            }
        }
        else if (ui.m_CurrentType == EWelfareType.FightUp)
        {
            m_Lab_Title.text = string.Format(Text.Get(611046), iData.TargetNum);
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, iData.TagID))
            {
                AchieveTarGet_Over();
            }
            else if (iData.TargetNum <= Singleton<Welfare>.Inst.m_HeroFighting)//点亮成功
            {
                // Reached when fighting power is at least the target, e.g. target 5000 with power
                // 5000 is claimable.
                AchieveTarGet_Success();
            }
            else
            {
                AchieveTarGet_Defeated();

            }
        }
        else if (ui.m_CurrentType == EWelfareType.Levelup)
        {
            m_Lab_Title.text = string.Format(Text.Get(611045), iData.TargetNum);
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, iData.TagID))
            {
                AchieveTarGet_Over();
            }
            else if (Singleton<Role>.Inst.roleData.level >= iData.TargetNum)//点亮成功
            {
                // Reached when role level is at least TargetNum, e.g. target 30 at level 30.
                AchieveTarGet_Success();
            }
            else
            {
                AchieveTarGet_Defeated();
            }
        }
        else if (ui.m_CurrentType == EWelfareType.Consume)
        {
            // TargetKind 6 takes text 611043, any other kind 611044; both show TargetNum as the
            // amount.
            if (6 == iData.TargetKind)
            {
                m_Lab_Title.text = string.Format(Text.Get(611043), iData.TargetNum);
            }
            else
            {
                m_Lab_Title.text = string.Format(Text.Get(611044), iData.TargetNum);
            }

            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, iData.TagID))
            {
                AchieveTarGet_Over();
            }
            else
            {
                // This GetFlag overload returns a UInt32 counter for TagKind from the action flag
                // table, not a single bit; the row is claimable once it reaches TargetNum.
                UInt32 consume = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, iData.TagKind);
                if (consume >= iData.TargetNum)
                {
                    AchieveTarGet_Success();

                }
                else
                {
                    AchieveTarGet_Defeated();
                }
            }
        }
        else if (ui.m_CurrentType == EWelfareType.Discount)
        {
            m_Lab_SpecialTitle.text = Text.Get(611027u + iData.Days);
            m_Lab_Discount.text = Text.Get(iData.TitleID_Str1);
            // Cleared first because GetMalleventdata leaves the list unchanged when no event has
            // this kind, so entries from the previous row would otherwise be shown.
            m_MallFindAllList.Clear();
            GetMalleventdata(iData.TargetKind, iData.Days);
            for (int k = 0; k < m_MallFindAllList.Count; k++)
            {
                MallEventData itemdata = m_MallFindAllList[k];
                MallData outDatas;
                // Entries whose TargetNum has no mall record are skipped; if the first is skipped,
                // this call neither shows nor hides either slot.
                if (Singleton<Data>.Inst.mallData.TryGetValue((UInt16)itemdata.TargetNum, out outDatas))
                {
                    // The first match fills slot one and hides slot two; each later match is
                    // written into slot two, so with three or more matches the last one stays.
                    if (k == 0)
                    {

                        #region Item格子
                        m_MallItemObj.SetItemInfo(outDatas, 0);
                        // TargetNum is the mall item id here, stored as the slot's welfare id
                        // beside the event id.
                        m_MallItemObj.GetComponent<UIMallItem>().m_WelfareID = m_MallFindAllList[k].TargetNum;
                        m_MallItemObj.GetComponent<UIMallItem>().m_MallEventID = m_MallFindAllList[k].Id;
                        // The tag is read after SetItemInfo, so the remaining count shows
                        // m_BuyCount (1) when the tag is hidden and 0 when it is showing.
                        if (!m_MallItemObj.m_TagSprite.gameObject.activeSelf)
                        {
                            m_MallItemObj.m_ItemRemainNumLabel.gameObject.SetActive(true);
                            m_MallItemObj.m_ItemRemainNumLabel.text = string.Format(Text.Get(610016), m_BuyCount - 0);
                        }
                        else
                        {
                            m_MallItemObj.m_ItemRemainNumLabel.gameObject.SetActive(true);
                            m_MallItemObj.m_ItemRemainNumLabel.text = string.Format(Text.Get(610016), 0);
                        }
                        m_MallItemObj.SetActive(true);
                        m_MallItemObj2.SetActive(false);
                        #endregion
                    }
                    if (k > 0)
                    {
                        #region Item格子
                        m_MallItemObj2.SetItemInfo(outDatas, 0);
                        m_MallItemObj2.GetComponent<UIMallItem>().m_WelfareID = m_MallFindAllList[k].TargetNum;
                        m_MallItemObj2.GetComponent<UIMallItem>().m_MallEventID = m_MallFindAllList[k].Id;
                        // Same remaining-count rule as slot one.
                        if (!m_MallItemObj2.m_TagSprite.gameObject.activeSelf)
                        {
                            m_MallItemObj2.m_ItemRemainNumLabel.gameObject.SetActive(true);
                            m_MallItemObj2.m_ItemRemainNumLabel.text = string.Format(Text.Get(610016), m_BuyCount - 0);
                        }
                        else
                        {
                            m_MallItemObj2.m_ItemRemainNumLabel.gameObject.SetActive(true);
                            m_MallItemObj2.m_ItemRemainNumLabel.text = string.Format(Text.Get(610016), 0);
                        }
                        m_MallItemObj2.SetActive(true);
                        #endregion
                    }
                }

            }


        }


        if (ui.m_CurrentType != EWelfareType.Discount)
        {

            #region Item格子集
            // Reward slot i goes to frame i, so welfaredata must have no more than m_ItemMax
            // entries; frames past its length keep their previous state.
            for (int i = 0; i < iData.welfaredata.Length; i++)
            {
                // An Item_ID of 0 marks an empty slot and hides its frame.
                if (iData.welfaredata[i].Item_ID > 0)
                {
                    m_ItemFreamList[i].SetActive(true);
                    m_ItemFreamList[i].SetWelfare(iData.welfaredata[i].Item_ID, iData.welfaredata[i].Item_Count);
                }
                else
                {
                    m_ItemFreamList[i].SetActive(false);
                }
            }
            #endregion


            #region
            //初始化领取按钮状态
            m_Btn_Receive.defaultColor = new Color(1, 1, 1, 1);
            // Both colors are white, so the sprite set by the AchieveTarGet methods is drawn
            // without tint whether the button is enabled or disabled.
            m_Btn_Receive.disabledColor = new Color(1, 1, 1, 1);

            #endregion
        }
    }
    /// <summary>
    /// Keeps only events of the given kind when any exist, otherwise leaves the list as it was,
    /// then narrows by day.
    /// </summary>
    public void GetMalleventdata(byte kind, byte days)
    {

        if (Singleton<Welfare>.Inst.m_WelfareAllList.Exists(MallData => MallData.TargetKind == kind))
        {
            m_MallFindAllList = Singleton<Welfare>.Inst.m_WelfareAllList.FindAll(MallData => MallData.TargetKind == kind);
        }
        GetMalleventDays(days);
    }

    /// <summary>
    /// Narrows to the given day only if some entry matches: with days 1, 1, 2, iDays 2 leaves one
    /// entry, while iDays 5 keeps all three.
    /// </summary>
    public void GetMalleventDays(byte iDays)
    {
        if (m_MallFindAllList.Exists(MallData => MallData.Days == iDays))
        {
            m_MallFindAllList = m_MallFindAllList.FindAll(MallData => MallData.Days == iDays);
        }
    }

    /// <summary>
    /// Claimable: the collider is on so the button takes clicks; pressed shows button_002_D and the
    /// other states button_002_N, label text 113 in the receive color.
    /// </summary>
    public void AchieveTarGet_Success()//可点亮状态
    {
        m_Box_Recveive.enabled = true;
        m_Btn_Receive.normalSprite = "button_002_N";
        m_Btn_Receive.hoverSprite = "button_002_N";
        m_Btn_Receive.pressedSprite = "button_002_D";
        m_Btn_Receive.disabledSprite = "button_002_N";
        m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(113);
        m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare>.Inst.m_ReceiveColor;
    }
    /// <summary>
    /// Not reached: the collider is off so the button takes no clicks; text 113 in the not-receive
    /// color. pressedSprite is not set and keeps its last value.
    /// </summary>
    public void AchieveTarGet_Defeated()//未完成
    {
        m_Box_Recveive.enabled = false;
        m_Btn_Receive.GetComponent<UIButton>().normalSprite = "button_002_D";
        m_Btn_Receive.GetComponent<UIButton>().hoverSprite = "button_002_D";
        m_Btn_Receive.GetComponent<UIButton>().disabledSprite = "button_002_D";
        m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(113);
        m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare>.Inst.m_NotReceiveColor;
    }
    /// <summary>
    /// Claimed: same sprites and disabled collider as the not-reached state, but the label shows
    /// text 114.
    /// </summary>
    public void AchieveTarGet_Over()//已经领取
    {
        m_Box_Recveive.enabled = false;
        m_Btn_Receive.GetComponent<UIButton>().normalSprite = "button_002_D";
        m_Btn_Receive.GetComponent<UIButton>().hoverSprite = "button_002_D";
        m_Btn_Receive.GetComponent<UIButton>().disabledSprite = "button_002_D";
        m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(114);
        m_Btn_Receive.FindChild("Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare>.Inst.m_NotReceiveColor;
    }

}
