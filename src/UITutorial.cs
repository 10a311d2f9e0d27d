/*
 * Tutorial panel that groups tutorial entries by kind into tabs and pages their names across five
 * top buttons. Entries are sorted into m_IDListAy once at load, and each list is indexed by kind
 * minus one. The setters of m_Kind, m_ID, m_TopPage and m_TopIndex each refresh their part of the
 * view, so assigning them is how the panel redraws. On open, the index is set before the page so
 * the page setter can keep the right slot highlighted. While open, the panel hides chat and the
 * main interface, and it restores them on close.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITutorial : UIController
{
    const byte MaxTabBtnCount = 5;
    const byte MaxTopBtnCount = 5;

    #region 控件

    /// <summary>
    /// Tab buttons in kind order: slot i belongs to kind i + 1.
    /// </summary>
    [SerializeField]
    private MUIBtnObj[] m_TabBtnAy = new MUIBtnObj[MaxTabBtnCount];
    [SerializeField]
    private MUIBtnObj[] m_TopBtnAy = new MUIBtnObj[MaxTopBtnCount];
    [SerializeField]
    private UIScrollView m_ScrollView;
    [SerializeField]
    private UISprite m_BackGround;
    [SerializeField]
    private UILabel m_Label_Terms;
    [SerializeField]
    private UILabel m_Label_Award;
    [SerializeField]
    private UILabel m_Label_Info;
    
    [SerializeField]
    private UIButton m_Btn_Pre;
    [SerializeField]
    private UIButton m_Btn_Next;

    #endregion

    #region 数据

    private TutorialData m_Data;

    [SerializeField]
    private ETutorialKind Kind = ETutorialKind.Battle;
    /// <summary>
    /// One ID list per tab. Slot i holds the entries whose kind value is i + 1, so every lookup
    /// subtracts one from the kind.
    /// </summary>
    public List<byte>[] m_IDListAy = new List<byte>[MaxTabBtnCount];
    private ETutorialKind m_Kind { 
        get 
        { 
            return Kind; 
        }
        // Assigning the kind highlights its tab.
        set 
        {
            Kind = value;
            SetTabBtn(Kind);
        }
    }
    [SerializeField]
    private byte ID;
    private byte m_ID
    {
        get 
        { 
            return ID;
        }
        // Assigning the ID fills the terms, award and info labels for that entry.
        set
        {
            ID = value;
            SetLabelInfo(ID); 
        }
    }
    [SerializeField]
    private byte TopPage;
    private byte m_TopPage
    {
        get
        {
            return TopPage;
        }
        // Puts this page's entries on the top buttons and hides the rest. On page 1, slots 0 to 4
        // show list items 5 to 9, and with 7 items, slots 2 to 4 are hidden.
        set
        {
            TopPage = value;
            SetPreNextBtn(m_Kind,TopPage);
            for (int i = 0, k = TopPage * MaxTopBtnCount; i < MaxTopBtnCount; i++, k++)
            {
                if (k < m_IDListAy[(byte)m_Kind - 1].Count)
                {
                    m_TopBtnAy[i].SetActive(true);
                    m_TopBtnAy[i].m_Label.text = Text.Get(Data.Inst.tutorialData[m_IDListAy[(byte)m_Kind - 1][k]].Name);
                }
                else
                {
                    m_TopBtnAy[i].SetActive(false);
                }
            }

            // Keeps the slot of m_TopIndex highlighted only if that index falls on this page.
            // Otherwise it passes 5, which matches no slot, so nothing is highlighted. Index 7 on
            // page 1 selects slot 2.
            SetTopBtn((m_TopIndex >= TopPage * MaxTopBtnCount && m_TopIndex < (TopPage + 1) * MaxTopBtnCount) ? (byte)(m_TopIndex % MaxTopBtnCount) : (byte)MaxTopBtnCount);
        }
    }
    [SerializeField]
    private byte TopIndex;
    private byte m_TopIndex
    {
        get
        {
            return TopIndex;
        }
        // Highlights slot index mod 5 and leaves the page unchanged, so the highlight is only
        // right once the page matches.
        set
        {
            TopIndex = value;
            SetTopBtn((byte)(m_TopIndex % MaxTopBtnCount));
        }
    }
    #endregion

    #region 内部变量

    private bool m_IsMainInterface;
    private bool m_IsChatOpen;
    private bool m_IsCloseOtherUI;

    #endregion

    #region 初始化
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        #region 初始化列表
        {
            for (int i = 0; i < MaxTabBtnCount; i++)
            {
                m_IDListAy[i] = new List<byte>();
            }

            // Each entry is filed under its kind. The setters run for every key, so the last
            // enumerated entry ends up as the default selection.
            foreach (byte ID in Data.Inst.tutorialData.Keys)
            {
                m_IDListAy[(byte)Data.Inst.tutorialData[ID].Kind - 1].Add(ID);

                m_ID = ID;
                m_Kind = Data.Inst.tutorialData[ID].Kind;
            }
        }
        #endregion
    }
    protected override void OnOpenUI(bool iCallByPrevius, params object[] iParamList)
    {
        base.OnOpenUI(iCallByPrevius, iParamList);

        // If given, the first parameter must be a byte tutorial ID. An unknown ID returns early,
        // before the index, page or other interfaces are touched.
        if (iParamList.Length >= 1)
        {
            m_ID = (byte)iParamList[0];
            if (!Data.Inst.tutorialData.TryGetValue(m_ID,out m_Data))
            {
                return;
            }
            m_Kind = m_Data.Kind;

            //界面特殊处理
            if (m_ID == 14)
            {
                // For this entry, the society panel is closed and a flag is set so OnCloseUI can
                // reopen it.
                m_IsCloseOtherUI = true;
                Society.Inst.m_IsOpenTutorial = true;
                UIs.CloseUI<UISociety>();
            }
        }
        else
        {
            // Self-assignment reruns the setters, which redraw the labels and tab for the
            // previously shown entry.
            m_ID = m_ID;
            m_Kind = m_Kind;
        }

        // The index must be set before the page, because the page setter reads it to decide which
        // slot stays highlighted. List position 12 gives page 2, slot 2.
        m_TopIndex = (byte)(m_IDListAy[(byte)m_Kind - 1].IndexOf(m_ID));
        m_TopPage = (byte)(m_TopIndex / MaxTopBtnCount);

        #region 界面
        //隐藏聊天界面
        m_IsChatOpen = UIs.GetUI<UIChat>().isVisible;
        // Visibility is recorded here so OnCloseUI restores only what this panel hid.
        if (m_IsChatOpen)
        {
            UIs.CloseUI<UIChat>();
        }

        //隐藏主界面
        m_IsMainInterface = UIs.GetUI<UIMain_interface>().isVisible;
        if (m_IsMainInterface)
        {
            UIs.CloseUI<UIMain_interface>();
        }
        #endregion

        RefreshScrollView();
    }
    protected override bool OnCloseUI(params object[] iParamList)
    {
        #region 界面
        if (m_IsChatOpen)
        {
            UIs.OpenUI<UIChat>();
        }
        if (m_IsMainInterface)
        {
            UIs.OpenUI<UIMain_interface>();
        }
        if(m_IsCloseOtherUI)
        {
            // The society panel is reopened only while the flag is still set. Clearing both flags
            // stops later closes from reopening it.
            if (Society.Inst.m_IsOpenTutorial)
            {
                UIs.OpenUI<UISociety>();
                Society.Inst.m_IsOpenTutorial = false;
            }
            m_IsCloseOtherUI = false;
        }
        #endregion

        return base.OnCloseUI(iParamList);
    }
    #endregion

    #region 设置文本
    private void SetLabelInfo(byte iID)
    {
        // An unknown ID changes nothing. A terms or award ID of 0 falls back to text entry 6010,
        // and the award label is moved 15 units below the bottom of the terms label.
        if (Data.Inst.tutorialData.TryGetValue(iID, out m_Data))
        {
            //目标
            m_Label_Terms.text = string.Format(Text.Get(6007), Text.Get(m_Data.Content_Terms != 0 ? m_Data.Content_Terms : 6010));
            //奖励
            m_Label_Award.text = string.Format(Text.Get(6008), Text.Get(m_Data.Content_Award != 0 ? m_Data.Content_Award : 6010));
            //介绍
            m_Label_Award.LocalPostion(new Vector3(m_Label_Terms.transform.localPosition.x, m_Label_Terms.transform.localPosition.y - m_Label_Terms.height - 15, 0));
            m_Label_Info.text = string.Format(Text.Get(6009), "\n" +Text.Get(m_Data.Content));
            // Dragging the background scrolls only when the info text is taller than the
            // background minus a 40-unit margin.
            m_BackGround.GetComponent<UIDragScrollView>().enabled = m_Label_Info.height > (m_BackGround.height - 40);
        }
    }
    #endregion

    #region Tab按钮
    /// <summary>
    /// 设置Tab按钮
    /// </summary>
    /// <param name="iSelect">选择的Kind</param>
    private void SetTabBtn(ETutorialKind iSelect = ETutorialKind.Battle)
    {
        // Kinds start at 1 and tabs at 0, so kind 3 selects tab 2.
        int index = (byte)(iSelect) - 1;
        for (int i = 0; i < MaxTabBtnCount; i++)
        {
            m_TabBtnAy[i].SetSelect(i == index);
        }
    }
    /// <summary>
    /// 设置Top按钮
    /// </summary>
    /// <param name="iSelect">选择的索引</param>
    private void SetTopBtn(byte iSelect = 0)
    {
        for (int i = 0; i < MaxTopBtnCount; i++)
        {
            m_TopBtnAy[i].SetSelect(i == iSelect);
        }
    }
    #endregion

    #region 按钮响应
    /// <summary>
    /// 界面关闭按钮
    /// </summary>
    public void OnClick_Close()
    {
        UIs.CloseUI<UITutorial>();
    }
    /// <summary>
    /// Tab按钮响应
    /// </summary>
    public void OnClick_TabBtn()
    {
        // The part of the clicked button's name after the first underscore is parsed as the tab
        // index, and one is added to get the kind. If that kind has no entries, the ID and page
        // stay as they were and only the tab highlight moves.
        m_Kind = (ETutorialKind)((byte)(int.Parse(UIButton.current.name.Split('_')[1]) + 1));
        if (m_IDListAy[(byte)m_Kind - 1].Count > 0)
        {
            m_ID = m_IDListAy[(byte)m_Kind - 1][0];
            // The page is set before the index, so the index setter then highlights slot 0 on the
            // freshly filled buttons.
            m_TopPage = 0;
            m_TopIndex = 0;
        }
        
        RefreshScrollView();
    }

    #region Pre&Next按钮
    /// <summary>
    /// 设置PreNext按钮
    /// </summary>
    /// <param name="iCurKind">当前选择的Kind</param>
    /// <param name="iCurPage">当前选择的页</param>
    private void SetPreNextBtn(ETutorialKind iCurKind, byte iCurPage)
    {
        // Next is hidden on the last page. With 12 entries (quotient 2, remainder 2), page 2 is
        // last, and with 10 entries (remainder 0), page 1 is last. On page 0, Pre is always
        // hidden, and Next is hidden too when the list fits one page (fewer than 5 entries, or
        // exactly 5).
        int tRemainder = m_IDListAy[(byte)iCurKind - 1].Count % MaxTopBtnCount;
        int tQuotient = m_IDListAy[(byte)iCurKind - 1].Count / MaxTopBtnCount;

        m_Btn_Pre.SetActive(true);
        m_Btn_Next.SetActive(true);

        if (iCurPage == 0)
        {
            m_Btn_Pre.SetActive(false);
            if (tQuotient == 0)
            {
                m_Btn_Next.SetActive(false);
            }
            else if (m_IDListAy[(byte)iCurKind - 1].Count == MaxTopBtnCount)
            {
                m_Btn_Next.SetActive(false);
            }
        }
        else if (iCurPage == tQuotient || (tRemainder == 0 && iCurPage == tQuotient - 1))
        {
            m_Btn_Next.SetActive(false);
        }
    }
    /// <summary>
    /// Pre&Next按钮响应
    /// </summary>
    public void OnClick_PreNext()
    {
        // The clicked button's name picks the direction, and the page setter redraws the buttons
        // and the Pre/Next visibility.
        switch (UIButton.current.name)
        {
            case "Btn_Pre":
                m_TopPage--;
                break;
            case "Btn_Next":
                m_TopPage++;
                break;
        }
    }
    #endregion

    /// <summary>
    /// Top按钮响应
    /// </summary>
    public void OnClick_TopBtn()
    {
        if (m_IDListAy[(byte)m_Kind - 1].Count > 0)
        {
            // The slot number from the button name plus the page offset gives the list position:
            // slot 2 on page 1 is position 7.
            m_TopIndex = (byte)(byte.Parse(UIButton.current.name.Split('_')[1]) + m_TopPage * MaxTopBtnCount);
            m_ID = m_IDListAy[(byte)m_Kind - 1][m_TopIndex];
        }
        
        RefreshScrollView();
    }
    #endregion

    #region 刷新界面

    /// <summary>
    /// Moves the scroll view back to its start so a newly chosen entry is shown from the top.
    /// </summary>
    private void RefreshScrollView()
    {
        //刷新界面
        m_ScrollView.ResetPosition();
    }
    #endregion
}
