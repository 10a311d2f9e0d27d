/*
 * Drives a leaderboard screen built from six main category tabs, a strip of at most five sub-tabs
 * for the boards inside the chosen category, a scrolling top-50 list and the player's own rank.
 * The first UpdateUI builds the tabs from the static leaderboard table, creates the role frame and
 * creates the scroll view; later opens only reselect tabs, refresh the row count and redraw the
 * rank. Clicking a main tab rebuilds the sub-tabs for that group. Clicking a sub-tab or sliding
 * the strip works out a board ID and passes it to Send_Leaderboard, which requests that board
 * unless it matches the last ID sent. The static currentMainPage, currentSecPage and list fields
 * are shared by every caller and are not tied to one instance.
 */
#define DEBUG_LEVEL_ERROR

using UnityEngine;
using System.Collections.Generic;

public class UILeaderboard : UIController
{
    #region
    private const int m_MainPageMax = 6;
    private const int m_SecPageMax = 5;

    private const float m_SecPageSpace = 134.42f;  //按钮间隔
    private const float m_SecPage_Pos = -268.84f; //按钮初始x位置
    #endregion

    #region  组建
    public GameObject m_Leaderboard;  //排行榜
    public UILabel m_Lab_Title;       //标题


    public GameObject m_MainPageGroup;  //大页
    public UIButton m_Btn_MainPage;   //第几大页按钮

    public GameObject m_SecPageGroup;   //小页
    public GameObject m_SecPage;  //小页Obj
    public UILabel m_Lab_GroupTag; //小页标示文字

    public UIButton m_Btn_MoreLeft;  //更多左按钮
    public UIButton m_Btn_MoreRight; //更多右按钮

    #endregion

    public static int currentMainPage = 0;  //点击第几个大页
    public static int currentSecPage = 0;   //点击第几个小页
    public static uint currentRank = 0;  //第几个大页 裡面的小页
    /// <summary>
    /// Slide offset of the sub-tab strip: how many entries the five visible tabs are shifted right.
    /// KindTag_OnClick resets it to 0, and MoreRightAndLeft_OnClick changes it one step at a time.
    /// </summary>
    private int m_ClickNum;      //点击小页按钮

    /// <summary>
    /// Per-group entry counts, indexed by group - 1 and incremented in UpdateUI.
    /// </summary>
    private int[] m_intData = new int[6]; //每页的内容数量
    private List<GameObject> m_MainPageList = new List<GameObject>();  //大页面的tag做个名单
    private List<GameObject> m_SecPageList = new List<GameObject>();   //小页面的tag做个名单
    /// <summary>
    /// Every table entry except Ids 5 and 6, kept in the table's enumeration order.
    /// CalculateCurrentID counts positions within a group in this list.
    /// </summary>
    public static List<LeaderboardData> LeaderAllDataList = new List<LeaderboardData>();  //把所有的数据放进去 <名字 数据>
    public static List<LeaderboardData> SecPageDataList = new List<LeaderboardData>();    //每个大页存在多少个小页
    /// <summary>
    /// RankName text IDs of the current group, in the same order as SecPageDataList. When the strip
    /// slides, each tab is relabelled from this list.
    /// </summary>
    private List<uint> SecPageRankNameList = new List<uint>(); //存放小页数据ID的名单
    /// <summary>
    /// Filled through the ref argument of InitGetComponent with the row objects that OnSetData
    /// later fills.
    /// </summary>
    private List<MLeaderboardData> ScrollViewList = new List<MLeaderboardData>(); //存放ScrollViewlist


    private GameObject m_DragUI; //Drag的GUI  传给组建
    public GameObject m_RankTopTmp; //Rank_排名前50的prefab
    public UIScrollViewEx m_Top50ScrollView; //scrollview
    public GameObject m_ContentsObj;  //显示DraggablePane的角色AV框
    private UIHeroFrame m_RoleFrame;
    public UILabel m_Lab_PlayerName; //角色名字
    public UILabel m_Lab_Rank; //角色现在位置
    public UISprite m_Spr_Rank;  //指标，上升或是下降
    public UILabel m_Lab_grade;

    public UILabel m_Lab_Word; //右下角 资料来源 文字
    public UILabel m_Lab_Description; //小页描述文字 

    private UIButton m_Btn_ChangeColor; //改变顏色按鈕
    private Color m_Color_SecPage; //改变顏色

    /// <summary>
    /// 1-based slot (1..5) of the sub-tab clicked last. It is used with m_ClickNum to pick the
    /// description after a slide.
    /// </summary>
    private int m_ClickNameNum; //按到的小页名
    /// <summary>
    /// Becomes true at the end of the first UpdateUI, so the one-time build runs once per instance.
    /// </summary>
    private bool m_IsReOpen;
    /// <summary>
    /// OnSetData ignores every call that arrives before this is set, that is, until the scroll view
    /// rows and ScrollViewList have been created.
    /// </summary>
    private bool m_IsScrollInit = false;
    private bool m_IsFirstOpne;

    protected override void OnLoadComplete()
    {
        m_MainPageList.Clear();
        LeaderAllDataList.Clear();
        // Both calls look up the same Btn_1..Btn_6 children. Only MainPageGroup fills
        // m_MainPageList, which UpdateUI indexes by group - 1, so this must run before the first
        // open.
        InitMainPage();
        MainPageGroup();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // UpdateUI runs before the base open.
        UpdateUI();
        base.OnOpenUI(callByPrevius, paramList);
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Leaderboard_01_OpenUI);
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        RenderTextureManager.ClearAll();
        return base.OnCloseUI(paramList);
    }
    public void UpdateUI()
    {
        if (!m_IsReOpen)
        {
            InitRoleFrameObj();


            GameObject obj;
            int tInt = 0;
            foreach (KeyValuePair<byte, LeaderboardData> item in Singleton<Data>.Inst.leaderboardData)
            {
                // Ids 5 and 6 get no tab count and are kept out of LeaderAllDataList.
                // UpdateSecPage reads the table directly, so it does not apply this filter.
                if (item.Value.Id == 5 || item.Value.Id == 6 )
                    continue;

                // Groups 1 to 6 show their main tab and add to m_intData[group - 1]. An entry of
                // any other group shows no tab, yet it is still added to LeaderAllDataList below.
                switch (item.Value.group)
                {

                    case 1:
                        m_MainPageList[item.Value.group - 1].SetActive(true);
                        m_intData[item.Value.group - 1]++;
                        break;
                    case 2:
                        m_MainPageList[item.Value.group - 1].SetActive(true);
                        m_intData[item.Value.group - 1]++;
                        break;
                    case 3:
                        m_MainPageList[item.Value.group - 1].SetActive(true);
                        m_intData[item.Value.group - 1]++;
                        break;
                    case 4:
                        m_MainPageList[item.Value.group - 1].SetActive(true);
                        m_intData[item.Value.group - 1]++;
                        break;
                    case 5:
                        m_MainPageList[item.Value.group - 1].SetActive(true);
                        m_intData[item.Value.group - 1]++;
                        break;
                    case 6:
                        m_MainPageList[item.Value.group - 1].SetActive(true);
                        m_intData[item.Value.group - 1]++;
                        break;
                }
                LeaderAllDataList.Add(item.Value);
                tInt++;
            }

            // All six main tab labels get text IDs 500007 to 500012, including tabs left hidden.
            for (int i = 0; i < 6; i++)
            {
                m_MainPageList[i].gameObject.FindChild("Animation/Label")
                .GetComponent<UILabel>().text = Text.Get((uint)(500007 + i));

            }
            m_Lab_Word.text = Text.Get(500004); //資料來自...
            m_Lab_Title.text = Text.Get(500001); //標題

            currentMainPage = 1;
            currentSecPage = 1;

            m_Lab_PlayerName.text = Singleton<Role>.Inst.appearanceData.name; //角色名字

            // If no board has been chosen yet, board 1 is the default and is requested through
            // Send_Proto. This path does not update m_int_SendProto, which Send_Leaderboard uses
            // to skip repeats.
            if (Singleton<Leaderboard>.Inst.m_leaderboardID == 0)
            {
                Singleton<Leaderboard>.Inst.m_leaderboardID = 1;
                Singleton<Leaderboard>.Inst.Send_Proto(Singleton<Leaderboard>.Inst.m_leaderboardID);
            }

            m_DragUI = this.FindChild("Contents").gameObject;

            Transform BgTrans = m_DragUI.FindChild("Drag/Btn_TabBak4").transform;
            // Only the item count comes from the current Top50List. The rows are returned in
            // ScrollViewList, OnSetData fills a row object from a data index, and iClick handles
            // row clicks.
            m_Top50ScrollView.InitGetComponent<MLeaderboardData>(1, 9, new Vector2(0, 80), new Vector3(-34,83,0), Singleton<Leaderboard>.Inst.Top50List.Count, BgTrans, OnSetData, ref ScrollViewList, iClick);
            for (int i = 0; i < ScrollViewList.Count; i++)
                ScrollViewList[i].Init();

            m_IsReOpen = true;
            m_IsScrollInit = true;


        }
        // These steps run on every open, including the first. RsInit resizes the list to the
        // Top50List count of that moment.
        SetUI_OnOpen();
        m_RoleFrame.SetLeaderBoardRoleInfo(); //角色资讯
        m_Top50ScrollView.RsInit(Singleton<Leaderboard>.Inst.Top50List.Count);
        ReSet_GradeRank(); //玩家排名
    }
    public void OnSetData(int iDataIndex, int iObjIndex)  //把items设置成data的资料
    {
        if(!m_IsScrollInit)
            return;

        // Row objects are reused. A data index past the end of Top50List hides the row instead of
        // filling it. For example, with 30 entries, data index 30 hides its row.
        if (iDataIndex < Singleton<Leaderboard>.Inst.Top50List.Count)
        {
            ScrollViewList[iObjIndex].SetData(Singleton<Leaderboard>.Inst.Top50List[iDataIndex], iDataIndex);
            ScrollViewList[iObjIndex].gameObject.SetActive(true);
        }
        else
        {
            ScrollViewList[iObjIndex].gameObject.SetActive(false);
        }
    }
    public void iClick(GameObject iObj)
    {
        MLeaderboardData tData = iObj.GetComponent<MLeaderboardData>();
        // NPC rows do nothing when clicked. For a player row, board IDs 12, 13 and 14 send team
        // kind ID - 10 (2, 3 or 4), and every other board sends ETeamKind.Non.
        if (tData.m_IsNpc == false)
        {
            if (Singleton<Leaderboard>.Inst.m_leaderboardID > 11 && Singleton<Leaderboard>.Inst.m_leaderboardID < 15)
            {
                Singleton<Friends>.Inst.SendGetDetailInfo(tData.m_RoleID, EOpeningUI.Rank, (ETeamKind)(byte)(Singleton<Leaderboard>.Inst.m_leaderboardID - 10));
            }
            else
            {
                Singleton<Friends>.Inst.SendGetDetailInfo(tData.m_RoleID, EOpeningUI.Rank, ETeamKind.Non);
            }
        }
    }
    #region 点击排行榜功能
    /// <summary>
    /// 初始主要分页组 
    /// </summary>
    private void MainPageGroup()
    {
        for (int i = 0; i < 6; i++)
        {
            // The main tab buttons must be named Btn_1 to Btn_6. m_MainPageList index i holds
            // Btn_(i+1), matching group i + 1.
            GameObject Obj = m_MainPageGroup.FindChild("Btn_" + (i + 1)).gameObject;
            m_MainPageList.Add(Obj);
        }
    }

    /// <summary>
    /// 初始排行榜 UI 内容
    /// </summary>
    private void InitMainPage()
    {
        for (int i = 0; i < 6; i++)
        {
            // Each item is built as a local and goes out of scope after the loop. Only the
            // triggerInfo written onto each Btn_ child's UIEventTrigger remains.
            MainPageItem item = new MainPageItem();

            item.eventTrigger = m_MainPageGroup.FindChild("Btn_" + (i + 1)).GetComponent<UIEventTrigger>();

            string ip = m_MainPageGroup.FindChild("Btn_" + (i + 1)).gameObject.name;
            // The fifth character of the name is taken, so "Btn_3" gives "3". Only single-digit
            // button numbers survive this.
            item.eventTrigger.triggerInfo = ip.Substring(4, 1);
            item.label_Name = m_MainPageGroup.FindChild("Btn_" + (i + 1) + "/Animation/Label").GetComponent<UILabel>();
        }
    }
    public void KindTag_OnClick(GameObject iObj) //点击按钮要做的事
    {
        // The rank info is cleared first, so any rank state from the previous board is dropped
        // before the new one loads.
        Singleton<Leaderboard>.Inst.m_CurrentRank = Leaderboard.RankInfo.Non;
        string tTagNum = iObj.name.Substring(4, 1); //Btn_1 点选第一个

        // int.Parse of "3" gives 3, the 1-based group number.
        int tTag = int.Parse(tTagNum);

        currentMainPage = (byte)tTag;

        m_ClickNum = 0;

        // Picks the first sub-board of the group. m_ClickNum is reset before this call, so no
        // slide offset from the previous group applies to this lookup.
        CalculateCurrentID(tTag, 1); //要送proto的id

        // Index 0 selects the description of the group's first entry, matching the first sub-tab,
        // which UpdateSecPage marks as selected.
        UpdateSecPage(tTag, 0);

        UpdateColor(iObj);
        // Before the scroll view exists, a click only rebuilds and recolours the tabs and no
        // request is sent.
        if (m_IsScrollInit)
            Send_Leaderboard(currentSecPage);
    }

    #endregion

    #region  改变分页UI
    private void UpdateSecPage(int _Int, byte iKind)
    {
        int tint = 0;
        // These lists are rebuilt from scratch on every call, so entries from the previous group
        // never carry over.
        SecPageDataList.Clear();
        m_SecPageList.Clear();
        SecPageRankNameList.Clear();   //将名单清空 

        foreach (KeyValuePair<byte, LeaderboardData> item in Singleton<Data>.Inst.leaderboardData)
        {
            // Entries keep the table's enumeration order, which sets the tab order. This list
            // includes Ids 5 and 6 when they belong to the group.
            if (item.Value.group == _Int)
            {
                tint++;
                SecPageDataList.Add(item.Value);  //从data里面拿取
                // Once a sixth entry is added, only the right More button is shown. The left one
                // stays hidden because the strip always starts at offset 0. With five or fewer
                // entries, both are hidden.
                if (SecPageDataList.Count > 5)
                {
                    m_Btn_MoreLeft.gameObject.SetActive(false);
                    m_Btn_MoreRight.gameObject.SetActive(true);
                }
                else
                {
                    m_Btn_MoreRight.gameObject.SetActive(false);
                    m_Btn_MoreLeft.gameObject.SetActive(false);
                }
            };
        };

        // Every entry's name goes into SecPageRankNameList, but only the first five get a tab
        // object in m_SecPageList.
        for (int i = 0; i < tint; i++)
        {
            uint ts = SecPageDataList[i].RankName;
            SecPageRankNameList.Add(ts); //将资料装进名单
            if (i < 5)
            {
                GameObject obj = m_SecPageGroup.FindChild("Btn_" + (i + 1)).gameObject; //初始第几个小页ui
                obj.SetActive(true);
                obj.FindChild("Animation/Label")
                    .GetComponent<UILabel>().text = Text.Get(SecPageDataList[i].RankName); //找到Animation/Label底下的UILabel 设定名字

                // Tabs are right-aligned to the five-slot row: slot x = -268.84 + (5 - (min(tint, 5)
                // - i)) * 134.42. With tint = 3, tab 0 sits at -268.84 + 2 * 134.42 = 0 and tab 2 at
                // 268.84. With more than five tabs (tint > 5) the five tabs fill slots 0..4, and
                // the More buttons relabel them in place.
                obj.transform.localPosition = new Vector2(m_SecPage_Pos + (5 - (Mathf.Min(tint, 5) - i)) * m_SecPageSpace, 0); //让一个位置定位，控制小页资料在最左边
                
                m_SecPageList.Add(obj);
            }

        }

        // Tabs Btn_i with i above the entry count are hidden. For example, with 3 entries, Btn_4
        // and Btn_5 are hidden and Btn_1 to Btn_3 stay shown.
        for (int i = 1; i < 6; i++)
        {
            if (i > SecPageDataList.Count)
            {
                GameObject obj = m_SecPageGroup.FindChild("Btn_" + i).gameObject;
                obj.SetActive(false);
            }
        }

        // The first tab is drawn as selected, with an opaque white background and a white label.
        // The others get a transparent background and a brown label (139, 109, 79).
        for (int i = 0; i < m_SecPageList.Count; i++)
        {
            if (i == 0)
            {
                m_Btn_ChangeColor = m_SecPageList[i].GetComponent<UIButton>();
                m_Btn_ChangeColor.defaultColor = new Color(1, 1, 1, 1);

                UILabel tUILabel = m_SecPageList[i].FindChild("Animation/Label").GetComponent<UILabel>();
                tUILabel.color = new Color(1, 1, 1, 1);
            }
            else
            {
                m_Btn_ChangeColor = m_SecPageList[i].GetComponent<UIButton>();
                m_Btn_ChangeColor.defaultColor = new Color(1, 1, 1, 0);

                UILabel tUILabel = m_SecPageList[i].FindChild("Animation/Label").GetComponent<UILabel>();
                tUILabel.color = new Color32((byte)139, (byte)109, (byte)79, (byte)255);
            }
        }
        // iKind is a 0-based index into this group's entries, so it must be below the entry count.
        // KindTag_OnClick passes 0 and ChanegColor_ForOtherLink passes RankKind - 1.
        m_Lab_Description.text = Text.Get(SecPageDataList[iKind].ValueInfo);
    }

    /// <summary>
    /// 要送proto的ID
    /// </summary>
    private void CalculateCurrentID(int MainPageID, int SecPageID)
    {
        // If no entry of the group is at the target position, currentSecPage is left at 0.
        currentSecPage = 0;
        int tInt = 1;
        // The target position is 1-based and counts the slide offset. For example, a group whose
        // entries have Ids 7, 8 and 9 in that order, with SecPageID 2 and m_ClickNum 1, targets
        // position 3, so currentSecPage becomes 9.
        int tCurrentSecPage = SecPageID + m_ClickNum;

        for (int i = 0; i < LeaderAllDataList.Count; i++)
        {
            if (LeaderAllDataList[i].group == MainPageID)
            {
                if (tCurrentSecPage == tInt)
                {
                    currentSecPage = LeaderAllDataList[i].Id;
                    return;
                }
                tInt++;

            }
        }
    }
    #endregion
    /// <summary>
    /// 更多其他的信息
    /// </summary>
    public void SecPage_OnClick(GameObject iObj)
    {
        Singleton<Leaderboard>.Inst.m_CurrentRank = Leaderboard.RankInfo.Non;
        string tSecPageNum = iObj.name.Substring(4, 1); //Btn_1 点选第一个
        m_ClickNameNum = int.Parse(tSecPageNum);

        CalculateCurrentID(currentMainPage, m_ClickNameNum);

        // The description index is the absolute 0-based entry position. Clicking Btn_2 with the
        // strip slid by 1 gives 2 - 1 + 1 = 2, the third entry of the group.
        m_Lab_Description.text = Text.Get(SecPageDataList[m_ClickNameNum - 1 + m_ClickNum].ValueInfo);

        UpdateSecColor(iObj);


        Send_Leaderboard(currentSecPage);

    }

    /// <summary>
    /// 更多左右的按钮
    /// </summary>
    public void MoreRightAndLeft_OnClick(GameObject iObj) //改变更多左右按鈕
    {
        GameObject obj;
        int tInt = 0;
        switch (iObj.name)
        {
            case "Btn_2":
                // tInt is the largest allowed offset. With 7 entries it is 2, so the strip can
                // show entries 0–4, 1–5 or 2–6.
                tInt = SecPageRankNameList.Count - 5;
                if (tInt > m_ClickNum)
                {
                    m_ClickNum++;
                    // All five slots are relabelled with names shifted by the new offset. The
                    // highlighted slot stays where it is, so it now stands for the next entry.
                    for (int i = 0; i < 5; i++)
                    {
                        obj = m_SecPageList[i].gameObject;
                        obj.FindChild("Animation/Label")
                            .GetComponent<UILabel>().text = Text.Get(SecPageRankNameList[i + m_ClickNum]);
                    }
                }
                // At the largest offset the right button hides. Once the offset is above 0 the
                // left button shows, so the strip can go back.
                if (tInt == m_ClickNum)
                {
                    m_Btn_MoreRight.gameObject.SetActive(false);
                    m_Btn_MoreLeft.gameObject.SetActive(true);
                }
                else if (m_ClickNum > 0)
                    m_Btn_MoreLeft.gameObject.SetActive(true);

                // The same slot, now shifted by the offset: with m_ClickNameNum 2 and m_ClickNum
                // 1, this is entry 2.
                m_Lab_Description.text = Text.Get(SecPageDataList[m_ClickNameNum + m_ClickNum - 1].ValueInfo);
                D.Log("//////////currentSecpage" + currentSecPage);
                // The board ID is moved by one here, not recomputed through CalculateCurrentID.
                currentSecPage++;
                break;

            case "Btn_1":
                if (m_ClickNum > 0)
                {
                    m_ClickNum--;
                    for (int i = 0; i < 5; i++)
                    {
                        obj = m_SecPageList[i].gameObject;
                        obj.FindChild("Animation/Label")
                            .GetComponent<UILabel>().text = Text.Get(SecPageRankNameList[m_ClickNum + i]);
                    }
                }
                // Back at offset 0, the strip is at its start. The left button hides and the right
                // one shows.
                if (m_ClickNum == 0)
                {
                    m_Btn_MoreRight.gameObject.SetActive(true);
                    m_Btn_MoreLeft.gameObject.SetActive(false);
                }
                else if (m_ClickNum > 0)
                    m_Btn_MoreRight.gameObject.SetActive(true);

                m_Lab_Description.text = Text.Get(SecPageDataList[m_ClickNameNum + m_ClickNum - 1].ValueInfo);
                // The board ID moves down by one, mirroring the right-slide case.
                currentSecPage--;
                break;

        }
        D.Log("////////////////////currentSecpage = " + currentSecPage);
        // Send_Leaderboard skips the request if this ID equals the last one sent.
        Send_Leaderboard(currentSecPage);
    }

    #region 改变颜色

    private void UpdateColor(GameObject iObj)
    {
        GameObject obj;
        for (int i = 0; i < m_MainPageList.Count; i++)
        {
            obj = m_MainPageList[i].gameObject;
            // The selected tab is matched by GameObject name. It gets the "button_001_D" sprites
            // and all others get "button_001_N".
            if (m_MainPageList[i].name == iObj.name)
            {
                iObj.GetComponent<UIButton>().normalSprite = "button_001_D";
                iObj.GetComponent<UIButton>().hoverSprite = "button_001_D";
            }
            else
            {
                obj.GetComponent<UIButton>().normalSprite = "button_001_N";
                obj.GetComponent<UIButton>().hoverSprite = "button_001_N";
            }
            // Every main tab label gets the same colour, whether or not it is selected.
            obj.FindChild("Animation/Label")
                .GetComponent<UILabel>().color = new Color(1, 1, 0.9f, 1);
        }

    }
    private void UpdateSecColor(GameObject iObj)
    {
        // All visible sub-tabs are first reset to the unselected look, so only the one clicked
        // ends up highlighted.
        for (int i = 0; i < m_SecPageList.Count; i++)
        {
            m_Btn_ChangeColor = m_SecPageList[i].GetComponent<UIButton>();
            m_Btn_ChangeColor.defaultColor = new Color(1, 1, 1, 0);
            m_Btn_ChangeColor.hover = new Color(1, 1, 1, 0);
            m_SecPageList[i].FindChild("Animation/Label")
                .GetComponent<UILabel>().color = new Color32((byte)139, (byte)109, (byte)79, (byte)255);

        }

        m_Btn_ChangeColor = iObj.GetComponent<UIButton>(); //设定成可选状态
        // The clicked tab's previous default colour is kept in m_Color_SecPage before it is
        // overwritten.
        m_Color_SecPage = m_Btn_ChangeColor.defaultColor;
        m_Btn_ChangeColor.defaultColor = new Color(1, 1, 1, 1);
        m_Btn_ChangeColor.hover = new Color(1, 1, 1, 1);
        // The TweenColor on the tween target is turned off, so the white set on the next line is
        // not replaced by the tween.
        m_Btn_ChangeColor.tweenTarget.GetComponent<TweenColor>().enabled =  false;
        m_Btn_ChangeColor.tweenTarget.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
        
        UILabel tUILabel = iObj.FindChild("Animation/Label").GetComponent<UILabel>();
        tUILabel.color = new Color(1, 1, 1, 1);
    }

    #endregion



    private void Send_Leaderboard(int _int)
    {
        // Requests are deduplicated against the last ID sent, so reselecting the current board
        // sends nothing.
        if (Singleton<Leaderboard>.Inst.m_int_SendProto != _int)
        {
            m_Top50ScrollView.gameObject.SetActive(true);
            D.Log(_int);
            // m_leaderboardID is updated before sending. iClick and RoleFrame_OnClick read it to
            // choose the team kind.
            Singleton<Leaderboard>.Inst.m_leaderboardID = (byte)_int;
            Packet tPacket = new Packet();
            tPacket.Add((byte)_int);
            ClientSocket.Send(19, 3, tPacket, true, true);

            D.Log("Send 19_3 + KindID = " + _int);
        }
        else
            return;

        // The ID is recorded only after a request has actually been sent.
        Singleton<Leaderboard>.Inst.m_int_SendProto = _int;
    }

    #region 玩家排名UI
    private void ReSet_GradeRank()
    {
        int tVulume = 0;
        // Old rank minus new rank. A positive value means the player moved up: from 20 to 15 gives
        // 5, and from 10 to 14 gives -4.
        tVulume = Singleton<Leaderboard>.Inst.OldRankID - Singleton<Leaderboard>.Inst.RankID;

        // "---" is shown when both ranks are 0. A rank above 10000 shows "10000+", and any other
        // rank shows its number.
        if (Singleton<Leaderboard>.Inst.OldRankID == 0 && Singleton<Leaderboard>.Inst.RankID == 0)
            m_Lab_Rank.text = "---";
        else
            if (Singleton<Leaderboard>.Inst.RankID > 10000)
                m_Lab_Rank.text = "10000+";
        else
            m_Lab_Rank.text = Singleton<Leaderboard>.Inst.RankID.ToString();

        // With no old rank there is nothing to compare, so the arrow is hidden and m_Lab_grade is
        // left unchanged.
        if (Singleton<Leaderboard>.Inst.OldRankID == 0)//没排名 红绿箭头不见
        {
            m_Spr_Rank.gameObject.SetActive(false);
        }
        else
        {
            m_Spr_Rank.SetActive(true);
            // Zero (no change) also takes the green ICON_039 branch. Negative values take the red
            // ICON_038 branch.
            if (tVulume >= 0)
            {
                m_Spr_Rank.spriteName = "ICON_039";
                m_Lab_grade.text = tVulume.ToString();
                m_Lab_grade.color = new Color32(35, 88, 42, 255);
            }
            else
            {
                m_Spr_Rank.spriteName = "ICON_038";
                m_Lab_grade.text = tVulume.ToString();
                m_Lab_grade.color = new Color32(255, 85, 85, 255);
            }
        }
    }

    #endregion

    private void RoleFrame_OnClick(GameObject iObj)
    {
        uint tID = iObj.GetComponent<UIHeroFrame>().m_RoleId;

        // Same team-kind rule as iClick, but the role ID comes from the clicked hero frame.
        if (Singleton<Leaderboard>.Inst.m_leaderboardID > 11 && Singleton<Leaderboard>.Inst.m_leaderboardID < 15)
        {
            Singleton<Friends>.Inst.SendGetDetailInfo(tID, EOpeningUI.Rank, (ETeamKind)(byte)(Singleton<Leaderboard>.Inst.m_leaderboardID - 10));
        }
        else
        {
            Singleton<Friends>.Inst.SendGetDetailInfo(tID, EOpeningUI.Rank, ETeamKind.Non);
        }
    }

    private void InitRoleFrameObj()
    {
        // The hero frame object from UIFrame is moved under m_ContentsObj at a fixed local
        // position. This runs only on the first UpdateUI.
        UIFrame tUI = UIs.GetUI<UIFrame>();
        GameObject obj = tUI.GetHeroFrameObj();
        obj.transform.parent = m_ContentsObj.transform;
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.transform.localPosition = new Vector3(445.0f, 6.4f, 0.0f);
        obj.SetActive(true);
        m_RoleFrame = obj.GetComponent<UIHeroFrame>();
        m_RoleFrame.name = "Role_FrameObj";
    }

    public void Close_OnClick()
    {
        UIs.CloseUI<UILeaderboard>();
    }

    #region 改变按钮来源 Leader info

    /// <summary>
    /// Holds references to a main tab's trigger, background and label.
    /// </summary>
    private class MainPageItem
    {
        public UIEventTrigger eventTrigger;
        public UISprite sprite_BG;
        public UILabel label_Name;
    }

    private void ChanegColor_ForOtherLink(byte iID)
    {
        LeaderboardData ts;
        // With a known ID, the group's sub-tabs are rebuilt with the description for RankKind - 1.
        // Then the main tab at group - 1 and the sub-tab at RankKind - 1 are highlighted.
        if (Singleton<Data>.Inst.leaderboardData.TryGetValue(iID, out ts))
        {
            UpdateSecPage(ts.group, (byte)(ts.RankKind - 1));
            for (int i = 0; i < m_MainPageList.Count; i++)
            {
                if (i == (ts.group - 1))
                    UpdateColor(m_MainPageList[i].gameObject);
            }

            // Only the visible tabs (at most five) are checked here, so a RankKind above that
            // count leaves every sub-tab unselected.
            for (int i = 0; i < m_SecPageList.Count; i++)
            {
                if (i == (ts.RankKind - 1))
                    UpdateSecColor(m_SecPageList[i]);
            }
        }
        else
            D.Log("error cant find ID");


    }
    #endregion


    /// <summary>
    /// 从别的功能进去 先选取大小页
    /// </summary>
    private void SetUI_OnOpen()
    {
        LeaderboardData ts;
        ts = new LeaderboardData();
        // The entry for the current board is looked up in LeaderAllDataList, which excludes Ids 5
        // and 6.
        ts = LeaderAllDataList.Find(
            (LeaderboardData Item) =>
            {
                return Item.Id == Singleton<Leaderboard>.Inst.m_leaderboardID;
            }
        );
        // The tabs are matched to the current board, so opening the screen from elsewhere shows
        // that board already selected.
        ChanegColor_ForOtherLink(Singleton<Leaderboard>.Inst.m_leaderboardID);

        currentMainPage = ts.group;
        // currentSecPage is set from the Leaderboard's RankKind, not from the entry Id that
        // CalculateCurrentID stores there.
        currentSecPage = Singleton<Leaderboard>.Inst.RankKind;
        
    }
}
