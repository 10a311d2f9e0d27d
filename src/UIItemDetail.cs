/*
 * Shows a popup for one item with up to three sections: items this item is a material for, heroes
 * that equip it, and where it can be obtained. On load, a fixed pool of MAX_ITEM_NUM row objects
 * is cloned for each section. On every open, SetDetailInfo refills the pools from the shared data
 * singletons, hides unused rows and stacks each section below the one before it. Clicking a source
 * row maps the row's pool index back to the same index in m_DetailDataList. It then opens the
 * matching screen and usually closes this popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ProtoBuf;

//物品來源視窗
public class UIItemDetail : UIController
{
    /// <summary>
    /// SetScrollView compares this value with a count of filled grid slots plus header rows, not
    /// with the number of data entries.
    /// </summary>
    public const int SCROLLVIEW_ENABLE_COUNT = 12;               //注入多少資料時才啟動ScrollView
    /// <summary>
    /// Each section has exactly this many pooled rows, so data beyond the first 16 entries in a
    /// section is never shown.
    /// </summary>
    public const int MAX_ITEM_NUM = 16;                                  //scrollview item底板數量
    public const int SCROLL_START_Y = 175;                          //起始位置
    public const int ITEM_ROW_NUM = 2;                                        //item幾直行
    public const int ITEM_START_POS_X = -75;                             //ItemIcon起始位置X
    public const int ITEM_START_POS_Y = -60;                             //ItemIcon起始位置Y
    public const int ITEM_GAP_X = 195;                                  //Item間隔X
    public const int ITEM_GAP_Y = 60;                                   //Item間隔Y
    /// <summary>
    /// Shifts the icon left inside its row template so that the name label has room on the right.
    /// </summary>
    public const int ITEM_IN_BAKOBJ_X = -90;                            //ItemIcon移到背板位置X

    public GameObject m_CloseBtn;                                               //關閉按鈕
    public GameObject m_BGObj;                                                   //背景
    /// <summary>
    /// This serves as the template for the merge rows. It receives an "Item" child in
    /// InitBakItemFrame before InitDetailItem clones it.
    /// </summary>
    public GameObject m_NormalBakObj;                                          //Item背板
    public GameObject m_HeroBakObj;                                            //Hero背板
    /// <summary>
    /// The source row template is given no frame child. Its "Icon", "Label" and "Label_Chapter"
    /// children are used directly by SetDetailInfo.
    /// </summary>
    public GameObject m_SourceBakObj;                                          //來源Menu背板

    public GameObject m_CombineObj;                                             //合成公式
    public GameObject m_HeroObj;                                                 //裝備英雄
    public GameObject m_SourceObj;                                               //來源
    public GameObject m_NoDetailLabelObj;                                    //提示標籤

    public UIScrollView m_ScrollViewScript;                                                     //捲動視窗
    /// <summary>
    /// These three lists each hold MAX_ITEM_NUM pooled rows. They are created once in
    /// InitDetailItem and reused on every open.
    /// </summary>
    List<GameObject> m_CombineObjList;
    List<GameObject> m_HeroObjList;
    List<GameObject> m_SourceObjList;
    /// <summary>
    /// This holds the source entries from the most recent SetDetailInfo call. OnSourceBtnClick
    /// indexes into it with the position of the clicked pooled row.
    /// </summary>
    List<DetailItemData> m_DetailDataList;

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
        Init();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // paramList[0] must be a boxed ushort, because unboxing a boxed int or any other type into
        // ushort throws. The rows are filled before the base open runs.
        ushort iItemID = (ushort)paramList[0];
        SetDetailInfo(iItemID);
        base.OnOpenUI(callByPrevius, paramList);
    }

    public void Init()
    {
        // Order matters here. The frame children have to be added to the row templates before
        // InitDetailItem clones them, or the clones would have no "Item" or "Hero" child to find.
        InitBakItemFrame();
        InitEvent();
        InitDetailItem();
        m_DetailDataList = new List<DetailItemData>();
    }

    public void InitBakItemFrame()
    {
        UIFrame Item = UIs.GetUI<UIFrame>();
        // Calling with no flags gives a bare item frame, with number, mask, select and the other
        // optional parts removed.
        GameObject Temp = Item.GetItemFrameObj();
        Temp.transform.parent = m_NormalBakObj.transform;
        Temp.name = "Item";
        Temp.transform.localScale = new Vector3(.6f, .6f, .6f);
        Temp.transform.localPosition = new Vector3(ITEM_IN_BAKOBJ_X, 0f, 0f);
        Temp.SetActive(true);

        Temp = Item.GetHeroFrameObj();
        Temp.transform.parent = m_HeroBakObj.transform;
        Temp.name = "Hero";
        Temp.transform.localScale = new Vector3(.6f, .6f, .6f);
        Temp.transform.localPosition = new Vector3(ITEM_IN_BAKOBJ_X, 0f, 0f);
        Temp.SetActive(true);
    }

    /// <summary>
    /// Each of the three loops clones a template MAX_ITEM_NUM times into its section. Every clone
    /// keeps the "Item" or "Hero" child that the template carries.
    /// </summary>
    public void InitDetailItem()
    {
        m_CombineObjList = new List<GameObject>();
        for (int i = 0; i < MAX_ITEM_NUM; i++)
        {
            GameObject Temp = (GameObject)Instantiate(m_NormalBakObj, Vector3.zero, Quaternion.identity);
            Temp.transform.parent = m_CombineObj.transform;
            Temp.transform.localScale = Vector3.one;
            // Rows form a two-column grid, with x set by i % 2 and y by i / 2. For example, i = 3
            // gives x = -75 + 195 = 120 and y = -60 - 60 = -120. The z of -10 sits in front of the
            // section's parent.
            Temp.transform.localPosition = new Vector3((ITEM_START_POS_X + (i % ITEM_ROW_NUM) * ITEM_GAP_X), (ITEM_START_POS_Y - (i / ITEM_ROW_NUM) * ITEM_GAP_Y), -10.0f);
            m_CombineObjList.Add(Temp);
        }

        m_HeroObjList = new List<GameObject>();
        for (int i = 0; i < MAX_ITEM_NUM; i++)
        {
            GameObject Temp = (GameObject)Instantiate(m_HeroBakObj, Vector3.zero, Quaternion.identity);
            Temp.transform.parent = m_HeroObj.transform;
            Temp.transform.localScale = Vector3.one;
            Temp.transform.localPosition = new Vector3((ITEM_START_POS_X + (i % ITEM_ROW_NUM) * ITEM_GAP_X), (ITEM_START_POS_Y - (i / ITEM_ROW_NUM) * ITEM_GAP_Y), -10.0f);
            m_HeroObjList.Add(Temp);
        }

        m_SourceObjList = new List<GameObject>();
        for (int i = 0; i < MAX_ITEM_NUM; i++)
        {
            GameObject Temp = (GameObject)Instantiate(m_SourceBakObj, Vector3.zero, Quaternion.identity);
            Temp.transform.parent = m_SourceObj.transform;
            Temp.transform.localScale = Vector3.one;
            Temp.transform.localPosition = new Vector3((ITEM_START_POS_X + (i % ITEM_ROW_NUM) * ITEM_GAP_X), (ITEM_START_POS_Y - (i / ITEM_ROW_NUM) * ITEM_GAP_Y), -10.0f);
            // Only the source rows are clickable. The handler identifies the row by comparing
            // instance ids.
            UIEventListener.Get(Temp).onClick = OnSourceBtnClick;
            m_SourceObjList.Add(Temp);
        }
    }

    public void InitEvent()
    {
        // Clicking either the close button or the background closes the popup.
        UIEventListener.Get(m_CloseBtn).onClick = OnCloseBtnClicked;
        UIEventListener.Get(m_BGObj).onClick = OnCloseBtnClicked;
    }

    public void OnCloseBtnClicked(GameObject iObj)
    {
        UIs.CloseUI<UIItemDetail>();
    }

    /// <summary>
    /// The method fills the merge section, then the hero section, then the source section. OffsetY
    /// builds up across the sections so that each one starts below the rows of the one before it.
    /// Rows past the data count are hidden, and an empty section hides its whole parent.
    /// </summary>
    public void SetDetailInfo(ushort iItemID)
    {
        UILabel Label;                                                              //暫放Label的容器
        int ShowCount = 0;                                                          //實際顯示的數量
        float OffsetY = 0f;                                                         //往下位移的距離
        bool IsHaveDetail = false;                                                  //是否有任何資料

        List<MergeData> MergetItemList = new List<MergeData>();                 //用來取得此道具可做為合成材料的物件
        // The method scans every merge recipe and keeps those that list iItemID among their
        // materials. Recipes with an itemStrId that is already kept are skipped, so each result
        // appears once.
        foreach(var _Data in Singleton<Data>.Inst.mergeData)
        {
            if (Array.Exists(_Data.Value.materialData, Item => Item.materialID == iItemID))
            {
                if (!MergetItemList.Exists(Item => Item.itemStrId == _Data.Value.itemStrId))
                {
                    MergetItemList.Add(_Data.Value);
                }
            }
        }

        if (MergetItemList.Count != 0)
        {
            for (int i = 0; i < MAX_ITEM_NUM; i++)
            {
                if (i < MergetItemList.Count)                                   //如果資料數量未超出scrollview item背板數量,做多少顯示多少
                {
                    // The "Item" child exists because InitBakItemFrame added it to the template
                    // before cloning.
                    UIItemFrame TargetFrame = m_CombineObjList[i].FindChild("Item").GetComponent<UIItemFrame>();                    //找出合成公式中的Item(底板上的道具Icon)
                    TargetFrame.SetCommonInfoItem(MergetItemList[i].itemId);                                           //安裝ItemIcon圖片與相關資訊

                    Label = m_CombineObjList[i].FindChild("Label").GetComponent<UILabel>();                         //找出合成公式中的Label(底板上的道具名稱)
                    ItemUtil.SetItemLabelName(Label, MergetItemList[i].itemId);                                        //安裝Label名稱
                    ItemUtil.SetItemLabelColor(Label, MergetItemList[i].itemId);                                       //安裝Label字體顏色
                    m_CombineObjList[i].SetActive(true);
                }
                else
                {
                    m_CombineObjList[i].SetActive(false);
                }
            }

            m_CombineObj.SetActive(true);
            IsHaveDetail = true;
        }
        else
        {
            m_CombineObj.SetActive(false);
        }
        // The merge section always sits at the top, even when it is hidden.
        m_CombineObj.transform.localPosition = new Vector3(0f, SCROLL_START_Y, 0f);
        //==============================================================
        List<HeroEquipData> EquipHero = new List<HeroEquipData>();
        for (int i = 0; i < Singleton<Data>.Inst.heroEquipListData.Count; i++)
        {
            // A hero entry is kept when its useItemID array contains the item. Entries are kept in
            // list order, and duplicates are not removed.
            if (Array.Exists(Singleton<Data>.Inst.heroEquipListData[i].useItemID, Item => Item == iItemID))
            {
                EquipHero.Add(Singleton<Data>.Inst.heroEquipListData[i]);
            }
        }

        if (EquipHero.Count != 0)
        {
            for (int i = 0; i < MAX_ITEM_NUM; i++)
            {
                if (i < EquipHero.Count)                                          //如果資料數量未超出scrollview item背板數量,做多少顯示多少
                {
                    UIHeroFrame TargetFrame = m_HeroObjList[i].FindChild("Hero").GetComponent<UIHeroFrame>();      //找出此道具有指定裝備的英雄
                    TargetFrame.SetPropsEquipHeroPic(EquipHero[i]);                                                 //設定英雄圖片
                    Label = m_HeroObjList[i].FindChild("Label").GetComponent<UILabel>();                            //找出Label(底板上的英雄名稱)
                    // m_HeroData is indexed by heroID, and the name is taken from its string table
                    // index.
                    Label.text = Text.Get(Singleton<Data>.Inst.m_HeroData[EquipHero[i].heroID].NameStrIndex);      //設定英雄名稱
                    ItemUtil.SetItemLabelColor(Label, EquipHero[i].heroRare);                                       //依英雄的稀有度,設定顏色
                    m_HeroObjList[i].SetActive(true);
                }
                else
                {
                    m_HeroObjList[i].SetActive(false);
                }
            }

            m_HeroObj.SetActive(true);
            IsHaveDetail = true;
        }
        else
        {
            m_HeroObj.SetActive(false);
        }

        // The hero section is pushed down by the height of the merge grid: one row per pair, plus
        // one for the header, plus one more if the count is odd. For example, 3 recipes give (1 +
        // 1) * 60 + 60 = 180, and 4 recipes also give (2 + 1) * 60 = 180.
        if (MergetItemList.Count != 0)                                          //依合成公式的數量決定英雄區的位置
        {
            if (MergetItemList.Count > MAX_ITEM_NUM)
            {
                ShowCount = MAX_ITEM_NUM;
            }
            else
            {
                ShowCount = MergetItemList.Count;
            }
            OffsetY += (ShowCount / ITEM_ROW_NUM + 1) * ITEM_GAP_Y;
            if (ShowCount % ITEM_ROW_NUM != 0)
            {
                OffsetY += ITEM_GAP_Y;
            }
        }
        m_HeroObj.transform.localPosition = new Vector3(0f, SCROLL_START_Y - OffsetY, 0f);                  //設定需指定的文字與位置
        //==============================================================
        m_DetailDataList = Singleton<Bag>.Inst.GetItemWhereGet(iItemID);
        if (m_DetailDataList.Count != 0)
        {
            m_SourceObj.SetActive(true);
            for (int i = 0; i < MAX_ITEM_NUM; i++)
            {
                if (i < m_DetailDataList.Count)
                {
                    if (!m_DetailDataList[i].m_IsFromMall)
                    {
                        StageData Data = m_DetailDataList[i].m_StageData;
                        // Stage ids from 201 through 299 are special non-stage sources. They get
                        // an icon chosen by enum case and a centred label with no chapter line.
                        if ((Data.m_ID > 200) && (Data.m_ID < 300))
                        {
                            switch ((ESpecialStageID)Data.m_ID)
                            {
                                case ESpecialStageID.BraveAndWise:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_122";
                                    break;
                                case ESpecialStageID.FifteenGift:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_123";
                                    break;
                                case ESpecialStageID.GameZone:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_114";
                                    break;
                                case ESpecialStageID.SurpriseGift:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_122";
                                    break;
                                case ESpecialStageID.DailyMission:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_114";
                                    break;
                                case ESpecialStageID.VIPBag:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_122";
                                    break;
                                case ESpecialStageID.LegendBag:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_123";
                                    break;
                                case ESpecialStageID.FirstDeposit:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_122";
                                    break;
                                case ESpecialStageID.EntertainCode:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_116";
                                    break;
                                case ESpecialStageID.Achievement:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_122";
                                    break;
                                case ESpecialStageID.SnatchScrap:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_098";
                                    break;
                            }
                            // A special id with no matching case leaves the Icon sprite as the
                            // last fill of this pooled row set it.
                            m_SourceObjList[i].FindChild("Label").transform.localPosition = Vector3.zero;
                            m_SourceObjList[i].FindChild("Label_Chapter").SetActive(false);
                        }
                        else
                        {
                            // Ordinary stages get an icon by difficulty level, a chapter line
                            // formatted with the area number, and a name label moved down by 10 to
                            // make room for that line.
                            switch(Data.m_HardLevel)
                            {
                                case 1:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_089";
                                    break;
                                case 2:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_090";
                                    break;
                                case 3:
                                    m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_091";
                                    break;
                            }
                            m_SourceObjList[i].FindChild("Label_Chapter").GetComponent<UILabel>().text = string.Format(Text.Get(700096u), Data.m_Area.ToString());
                            m_SourceObjList[i].FindChild("Label_Chapter").SetActive(true);
                            m_SourceObjList[i].FindChild("Label").transform.localPosition = new Vector3(0f, -10f, 0f);
                        }
                        m_SourceObjList[i].FindChild("Label").GetComponent<UILabel>().text = Text.Get(Data.m_Name);
                    }
                    else
                    {
                        // Mall sources share one icon and take their label text from the mall
                        // type. A type with no case gets an empty label.
                        m_SourceObjList[i].FindChild("Icon").GetComponent<UISprite>().spriteName = "ICON_097";
                        string strTemp = string.Empty;
                        switch (m_DetailDataList[i].m_MallType)
                        {
                            case EMallType.Cash:
                                strTemp = Text.Get(610002u);
                                break;
                            case EMallType.Gold:
                                strTemp = Text.Get(610003u);
                                break;
                            case EMallType.Secret:
                                strTemp = Text.Get(610004u);
                                break;
                            case EMallType.Society:
                                strTemp = Text.Get(610005u);
                                break;
                            case EMallType.PVP:
                                strTemp = Text.Get(80014u);
                                break;
                        }
                        m_SourceObjList[i].FindChild("Label").GetComponent<UILabel>().text = strTemp;
                        m_SourceObjList[i].FindChild("Label").transform.localPosition = Vector3.zero;
                        m_SourceObjList[i].FindChild("Label_Chapter").SetActive(false);
                    }
                    m_SourceObjList[i].SetActive(true);
                }
                else
                {
                    m_SourceObjList[i].SetActive(false);
                }
            }
            IsHaveDetail = true;
        }
        else
        {
            m_SourceObj.SetActive(false);
        }

        // If all three sections are empty, the scroll view is hidden and the hint label is shown
        // instead. The popup itself is activated in both cases.
        m_ScrollViewScript.SetActive(IsHaveDetail);
        m_NoDetailLabelObj.SetActive(!IsHaveDetail);
        gameObject.SetActive(true);
        // The early return skips positioning the source section and updating the scroll view,
        // since nothing is visible to lay out.
        if (!IsHaveDetail)
        {
            return;
        }

        // The hero grid height is added to the merge height already stored in OffsetY, using the
        // same row rule. The source section therefore starts below both sections above it.
        if (EquipHero.Count != 0)                                               //依英雄的數量決定來源區的位置
        {
            if (EquipHero.Count > MAX_ITEM_NUM)
            {
                ShowCount = MAX_ITEM_NUM;
            }
            else
            {
                ShowCount = EquipHero.Count;
            }
            OffsetY += (ShowCount / ITEM_ROW_NUM + 1) * ITEM_GAP_Y;
            if (ShowCount % ITEM_ROW_NUM != 0)
            {
                OffsetY += ITEM_GAP_Y;
            }
        }
        m_SourceObj.transform.localPosition = new Vector3(0f, SCROLL_START_Y - OffsetY, 0f);

        // The count measures each section in grid slots: its entries rounded up to an even number,
        // plus 2 for the header row. For example, 3 recipes give 3 + 2 + 1 = 6 and 4 heroes give 4
        // + 2 = 6. Source entries are added without rounding. These counts are not capped at
        // MAX_ITEM_NUM.
        int DataCount = 0;                                                      //依注入資料決定滾動條狀態
        if (MergetItemList.Count != 0)
        {
            DataCount += MergetItemList.Count + 2;
            if (MergetItemList.Count % 2 != 0)
            {
                DataCount += 2 - MergetItemList.Count % 2;
            }
        }
        if (EquipHero.Count != 0)
        {
            DataCount += EquipHero.Count + 2;
            if (EquipHero.Count % 2 != 0)
            {
                DataCount += 2 - EquipHero.Count % 2;
            }
        }
        if (m_DetailDataList.Count != 0)
        {
            DataCount += m_DetailDataList.Count + 2;
        }
        SetScrollView(DataCount);
    }

    public void SetScrollView(int iDataCount)
    {
        // Dragging is turned on only when the total is more than 12. Either way, the spring below
        // moves the panel back to its origin.
        this.m_ScrollViewScript.enabled = (iDataCount > SCROLLVIEW_ENABLE_COUNT);
        // The spring is created with strength 13 and then set to 8, which replaces the value
        // passed in.
        SpringPanel.Begin(m_ScrollViewScript.gameObject, Vector3.zero, 13f).strength = 8f;
    }

    public void OnSourceBtnClick(GameObject iObj)
    {
        int Index = -1;

        // The clicked object is found by instance id. Because row i displays entry i, the index is
        // also the entry's position in m_DetailDataList.
        Index = m_SourceObjList.FindIndex(Item => Item.GetInstanceID() == iObj.GetInstanceID());

        if (Index != -1)
        {
            // Stage sources other than the special range open the stage info screen only if
            // CheckStageSign passes for the id. The popup closes in all stage cases.
            if (!m_DetailDataList[Index].m_IsFromMall)
            {
                ushort Id = m_DetailDataList[Index].m_StageData.m_ID;
                // This uses the same 201 to 299 range as SetDetailInfo. Each special id maps to a
                // screen opened through UILink. An id with no case opens nothing, but the popup
                // still closes.
                if (Id > 200 && Id < 300)
                {
                    switch((ESpecialStageID)Id)
                    {
                        case ESpecialStageID.BraveAndWise:
                            Singleton<UILink>.Inst.OpenUI(23, false, EWhereToGuild.Main);
                            break;
                        case ESpecialStageID.FifteenGift:
                        case ESpecialStageID.FirstDeposit:
                            Singleton<UILink>.Inst.OpenUI(40, false, EWhereToGuild.Main);
                            break;
                        case ESpecialStageID.GameZone:
                            Singleton<UILink>.Inst.OpenUI(21, false, EWhereToGuild.Main);
                            break;
                        case ESpecialStageID.SurpriseGift:
                            Singleton<UILink>.Inst.OpenUI(5, false, EWhereToGuild.Main);
                            break;
                        case ESpecialStageID.DailyMission:
                            Singleton<UILink>.Inst.OpenUI(24, false, EWhereToGuild.Main);
                            break;
                        case ESpecialStageID.VIPBag:
                            Singleton<UILink>.Inst.OpenUI(3, false, EWhereToGuild.Main);
                            break;
                        case ESpecialStageID.LegendBag:
                            Singleton<UILink>.Inst.OpenUI(32, false, EWhereToGuild.Main);
                            break;
                        case ESpecialStageID.EntertainCode:
                            Singleton<UILink>.Inst.OpenUI(4, false, EWhereToGuild.Main);
                            break;
                        case ESpecialStageID.Achievement:
                            Singleton<UILink>.Inst.OpenUI(31, false, EWhereToGuild.Main);
                            break;
                        case ESpecialStageID.SnatchScrap:
                            Singleton<UILink>.Inst.OpenUI(26, false, EWhereToGuild.Main);
                            break;
                    }
                }
                else
                {
                    if(Singleton<Role>.Inst.CheckStageSign(Id))
                    {
                        UIs.OpenUI<UIStageInfo>(EStageInfoType.MergeInfo, Id);
                    }
                }
                OnCloseBtnClicked(null);
            }
            else
            {
                // For the society store, the popup stays open and a message is shown when the
                // player has no guild. Otherwise it closes first and then opens the guild store
                // tab.
                if (m_DetailDataList[Index].m_MallType == EMallType.Society)
                {
                    if (Singleton<Society>.Inst.m_IsHaveGuild)
                    {
                        OnCloseBtnClicked(null);
                        UIs.OpenUI<UISociety>(EGuildChildUIType.Store);
                    }
                    else
                    {
                        UIs.AddCenterMessage(Text.Get(700107u));
                    }
                }
                else if (m_DetailDataList[Index].m_MallType == EMallType.PVP)
                {
                    Singleton<UILink>.Inst.OpenUI(38, false, EWhereToGuild.Main);
                    OnCloseBtnClicked(null);
                }
                else
                {
                    // Any other mall type opens the mall screen, passing the enum's numeric value
                    // as a byte, and then closes the popup.
                    UIs.OpenUI<UIMall>((byte)m_DetailDataList[Index].m_MallType);
                    OnCloseBtnClicked(null);
                }
                
            }
        }
    }
}
