/*
 * Drives the society screen, a tab bar over child panels shown one at a time and picked by the
 * numeric value of EGuildChildUIType. SetOpenChildUI is the switch point that the tab clicks and
 * OnOpenUI lead into. It restyles the tabs, shows the matching panel, stores the open type in the
 * shared Society singleton, closes or opens the activity, mall and function-column screens, and
 * refreshes the panel and red dots. OnOpenUI reads the wanted child type and the source screen
 * from its parameters, then closes that source screen. OnCloseUI reopens the source screen unless
 * a Society flag marks the close as coming from an activity, cash purchase, tutorial or bag path.
 */
using UnityEngine;

public class UISociety : UIController
{
    public EGuildChildUIType m_CurOpenUI;
    public GameObject m_MainTabMenu;
    /// <summary>
    /// Tab buttons indexed by the byte value of EGuildChildUIType; SetTabBtnState highlights the
    /// one whose index matches, and OnOpenUI reads index 2 for a red-dot child.
    /// </summary>
    public UIButton[] m_TabBtnAry;
    public GameObject m_ReturnObj;
    public GameObject m_ServerGuildListUIObj;
    public MGuildListUI m_GuildListUI;
    public GameObject m_GuildInfoUIObj;
    public MGuildInfoUI m_GuildInfoUI;
    public MGuildBuildUI m_GuildBuildUI;
    /// <summary>
    /// Child panel roots indexed the same way as the tabs; SetOpenChildUI activates only the entry
    /// whose index equals the requested type's byte value, so the array order has to follow the
    /// enum order.
    /// </summary>
    public GameObject[] m_UIObjAry;

    public GameObject m_QuestionObj;

    public GameObject m_BuildTabRedDot;

    /// <summary>
    /// Sprite names written into both normalSprite and hoverSprite, the first for the selected tab
    /// and the second for every other tab.
    /// </summary>
    private string BG_DONE_NAME = "button_001_D";
    private string BG_NON_NAME = "button_001_N";

    private UIPanel m_MainPanel;

    // 商店小红点
    public GameObject m_MallRedDot;

    //是否开启组织派对
    public bool m_IsOpenParty = false;

    // 社会类型
    byte SocietyNum = 4;

    UIMain m_uimain;

    // 是那个界面进来的  1为主界面的公会，2为密令，3为弗丽亚公会，4为悬红
    public EWhereToGuild m_FromUI;

    //外围UI设置
    protected override void OnLoadComplete()
    {
        // Sets up the scroll lists of the list, info and build panels once loading completes,
        // ahead of SetOpenChildUI asking those panels to refresh.
        m_uimain = UIs.GetUI<UIMain>();
        m_MainPanel = m_uimain.GetComponent<UIPanel>();
        InitLoop();

    }

    //按钮隐藏开关
    void QuestionControll(EGuildChildUIType iUIType)
    {
        // The help button is visible only on the guild list or when no child type is set; every
        // other tab hides it.
        if( iUIType == EGuildChildUIType.GuildList || iUIType == EGuildChildUIType.Non )
        {
            m_QuestionObj.SetActive( true );
        }
        else
        {
            m_QuestionObj.SetActive( false );
        }
    }

    public void UpdateBuildTabRedDot()
    {
        // Follows Society.IsCanUpgradBuild, and SetOpenChildUI calls this again after every tab
        // switch.
        if( Singleton<Society>.Inst.IsCanUpgradBuild() )
        {
            m_BuildTabRedDot.SetActive( true );
        }
        else
        {
            m_BuildTabRedDot.SetActive( false );
        }
    }

    //更新商城标签红点
    public void UpdateMallTabRedDot()
    {
        // The dot is shown as soon as any society store item can still be bought; with an empty
        // store it is hidden.
        var mallItemList = Singleton<Mall>.Inst.m_SocietyStore;

        var tHaveCanBuy = false;
        for( int i = 0 ; i < mallItemList.Count ; i++ )
        {
            if( !MallUtil.IsGoodsSoldOut(mallItemList[i] ) )
            {
                tHaveCanBuy = true;
                break;
            }
        }
        m_MallRedDot.SetActive( tHaveCanBuy );
    }

    //////////////////////////////////////////////////////////////////////////
    // 打开子界面
    public void SetOpenChildUI(EGuildChildUIType iUIType)
    {
        //如第次进入，点击的子类型不是主界面就弹出主界面的蒙版菜单栏
        SetTabBtnState( iUIType );
        QuestionControll( iUIType );

        // If the type's byte value is 2, only m_UIObjAry[2] stays active; a value at or past the
        // array length matches no index and leaves every panel hidden.
        for( int i = 0 ; i < m_UIObjAry.Length ; i++ )
        {
            if( i == (byte)iUIType )
            {
                m_UIObjAry[i].SetActive( true );
            }
            else
            {
                m_UIObjAry[i].SetActive( false );
            }
        }

        // Each tab case writes itself into Society.m_OpenType, which the click handlers test, then
        // closes the neighbouring screens before reopening one; GuildList and Non match no case
        // and leave m_OpenType unchanged.
        switch( iUIType )
        {
            case EGuildChildUIType.Info:{
                    Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.Info;
                    m_IsOpenParty = false;

                    UIs.CloseUI<UIActivity>();
                    UIs.CloseUI<UIMall>();
                    UIs.CloseUI<UIFunctionColumns>();
                }
                break;
            case EGuildChildUIType.Build:{
                    Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.Build;
                    m_IsOpenParty = false;

                    UIs.CloseUI<UIActivity>();
                    UIs.CloseUI<UIMall>();
                    UIs.CloseUI<UIFunctionColumns>();
                }
                break;
            case EGuildChildUIType.Party:{
                    Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.Party;
                    m_IsOpenParty = true;

                    UIs.CloseUI<UIActivity>();
                    UIs.CloseUI<UIMall>();
                    UIs.CloseUI<UIFunctionColumns>();

                    // Opened again with the guild tag after the close above, which Party and War
                    // both do before opening with their own tag.
                    UIs.OpenUI<UIActivity>( EActivityTag.Guild );
                }
                break;
            case EGuildChildUIType.War:{
                    Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.War;
                    m_IsOpenParty = false;

                    UIs.CloseUI<UIActivity>();
                    UIs.CloseUI<UIMall>();
                    UIs.CloseUI<UIFunctionColumns>();

                    UIs.OpenUI<UIActivity>( EActivityTag.War );
                }
                break;
            // Store keeps UIMall out of its close list and opens it with SocietyNum, which is 4,
            // as its parameter.
            case EGuildChildUIType.Store:{
                    Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.Store;
                    m_IsOpenParty = false;

                    UIs.CloseUI<UIActivity>();
                    UIs.CloseUI<UIFunctionColumns>();

                    UIs.OpenUI<UIMall>( SocietyNum );
                }
                break;
        }

        // Only the list, info and build panels have content refreshed here; party, war and store
        // content comes from the screens opened in the switch.
        UpdateUI( iUIType );
        UpdateBuildTabRedDot();

        // The guide step continues only when the guild list is the screen being opened.
        if(iUIType == EGuildChildUIType.GuildList)
        {
            //微创新-----开启新手引导系统
            Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue( RookieGuideMgr.ESpecailLessonID.Guild_01_OpenUI );
        }
    }

    /// <summary>
    /// 初始化滚动列表
    /// </summary>
    public void InitLoop()
    {
        m_GuildListUI.InitLoop();
        m_GuildInfoUI.InitAllTabLoop();
        m_GuildBuildUI.InitLoop();
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    /// <param name="iUIType"></param>
    public void UpdateUI( EGuildChildUIType iUIType )
    {
        // Party, War, Store and any other value do nothing here.
        switch( iUIType )
        {
            case EGuildChildUIType.GuildList:
                m_GuildListUI.UpdateUI(); //初始化界面
                break;
            case EGuildChildUIType.Info:
                m_GuildInfoUI.UpdateUI();  //初始化界面 
                break;
            case EGuildChildUIType.Build:
                m_GuildBuildUI.UpdateUI(); // 刷新UI
                break;
            case EGuildChildUIType.Party:
                break;
            case EGuildChildUIType.War:
                break;
            case EGuildChildUIType.Store:
                break;
            default:
                break;
        }
    }

    //设置标签按钮状态
    public void SetTabBtnState(EGuildChildUIType iUIType )
    {
        // The guild list hides the tab bar and returns early, so the tab sprites keep whatever
        // state they had before.
        if( iUIType == EGuildChildUIType.GuildList )
        {
            m_MainTabMenu.SetActive( false );
            return;
        }

        m_MainTabMenu.SetActive( true );
        // E.g. a type with byte value 1 gives tab 1 the selected sprite and every other tab the
        // unselected one.
        for( int i = 0 ; i < m_TabBtnAry.Length ; i++ )
        {
            if( i == (byte)iUIType )
            {
                m_TabBtnAry[i].normalSprite = BG_DONE_NAME;
                m_TabBtnAry[i].hoverSprite = BG_DONE_NAME;
            }
            else
            {
                m_TabBtnAry[i].normalSprite = BG_NON_NAME;
                m_TabBtnAry[i].hoverSprite = BG_NON_NAME;
            }
        }
    }

    // 切换界面为信息界面
    public void OnClick_Info()
    {
        // Unlike the other tabs, this guard returns only when no child type has been set, so
        // clicking Info while Info is open still runs the full switch and refresh.
        if( Singleton<Society>.Inst.m_OpenType == EGuildChildUIType.Non )
        {
            return;
        }
        SetOpenChildUI( EGuildChildUIType.Info );
    }

    private void ShowInfo()
    {
        Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.Info;
        m_IsOpenParty = false;

        UIs.CloseUI<UIActivity>();
        UIs.CloseUI<UIMall>();
        UIs.CloseUI<UIFunctionColumns>();
    }

    // 切换界面为建设界面
    public void OnClick_Build()
    {
        if( Singleton<Society>.Inst.m_OpenType == EGuildChildUIType.Build )
        {
            return;
        }
        SetOpenChildUI( EGuildChildUIType.Build );
    }

    /// <summary>
    /// Asks Society to show all build data before the switch, then goes through SetOpenChildUI,
    /// whose Build case also closes the three screens listed after it.
    /// </summary>
    private void ShowBuild()
    {
        Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.Build;
        Singleton<Society>.Inst.ShowAllBuildData();

        m_IsOpenParty = false;

        SetOpenChildUI( EGuildChildUIType.Build );

        UIs.CloseUI<UIActivity>();
        UIs.CloseUI<UIMall>();
        UIs.CloseUI<UIFunctionColumns>();
    }

    // 切换界面为派对界面
    public void OnClick_Party()
    {
        if( Singleton<Society>.Inst.m_OpenType == EGuildChildUIType.Party )
        {
            return;
        }
        SetOpenChildUI( EGuildChildUIType.Party );
    }

    private void ShowParty()
    {
        Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.Party;
        UIs.CloseUI<UIActivity>();
        m_IsOpenParty = true;

        UIs.CloseUI<UIMall>();
        UIs.CloseUI<UIFunctionColumns>();

        UIs.OpenUI<UIActivity>( EActivityTag.Guild );
    }


    // 切换界面为战斗界面
    public void OnClick_War()
    {
        if( Singleton<Society>.Inst.m_OpenType == EGuildChildUIType.War )
        {
            return;
        }
        SetOpenChildUI( EGuildChildUIType.War );
    }

    private void ShowWar()
    {
        Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.War;
        m_IsOpenParty = false;

        UIs.OpenUI<UIActivity>( EActivityTag.War );

        UIs.CloseUI<UIActivity>();
        UIs.CloseUI<UIMall>();
        UIs.CloseUI<UIFunctionColumns>();
    }

    // 切换界面为商城界面
    public void OnClick_Store()
    {
        if( Singleton<Society>.Inst.m_OpenType == EGuildChildUIType.Store )
        {
            return;
        }
        SetOpenChildUI( EGuildChildUIType.Store );
    }

    private void ShowStore()
    {
        Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.Store;
        m_IsOpenParty = false;

        SetOpenChildUI( EGuildChildUIType.Store );

        UIs.CloseUI<UIActivity>();
        UIs.CloseUI<UIFunctionColumns>();
        UIs.OpenUI<UIMall>( SocietyNum );
    }

    //按下返回主界面
    public void OnClick_Return()
    {
        // CloseAllUI closes this screen along with the mall and activity screens and sets the top
        // status bar back.
        CloseAllUI();

        UIMain tUI = UIs.GetUI<UIMain>();
    }

    //关闭全部UI
    private void CloseAllUI()
    {
        // Also runs at the end of OnCloseUI; TopStatus(1) here pairs with TopStatus(2) set in
        // OnOpenUI.
        UIs.CloseUI<UIMall>(); 
        UIs.CloseUI<UIActivity>();
        UIs.CloseUI<UISociety>(); 
        UIs.GetUI<UIMain_interface>().TopStatus( 1 );
    }

    protected override void OnOpenUI( bool callByPrevius, object[] paramList )
    {
        base.OnOpenUI( callByPrevius, paramList );

        // Clearing the previous flag and the UI stack leaves this screen as the only recorded
        // entry, so backing out does not return to earlier screens.
        havePrevious = false;
        //按下界面时，清于以前记录，只记录1个打开的界面
        UIs.ClearUIStack( "UISociety" );

        // Parameter 0 is the child type and parameter 1 the source screen, each cast straight from
        // object. A null list opens the guild list with Main as the source. An empty non-null
        // array opens no panel and keeps the earlier m_FromUI.
        if( paramList != null )
        {
            if( paramList.Length > 0 )
            {
                SetOpenChildUI( (EGuildChildUIType)paramList[0] );

                // Sets the red point on the "Animation/Sprite_ChatTip" child of tab 2 for guild
                // activity.
                Singleton<Society>.Inst.SetGuildRedPoint(m_TabBtnAry[2].FindChild("Animation/Sprite_ChatTip"), ERedDotInfo.ActivityGuild, true);
            }

            // With only one parameter, m_FromUI keeps the value left from a previous open.
            if( paramList.Length >1 )
            {
                m_FromUI = (EWhereToGuild)paramList[1];
            }
        }
        else
        {
            SetOpenChildUI( EGuildChildUIType.GuildList );
            m_FromUI = EWhereToGuild.Main;
        }

        UpdateMallTabRedDot();

        UIs.GetUI<UIMain_interface>().TopStatus(2);

        //当没有加入公会而从弗丽亚，密令，悬赏进来的情况下，关闭来源界面，公会的取消返回保存以前的UI调用

        CloseFromUI( m_FromUI );
    }

    /// <summary>
    /// Closes the screen the player came from; Mission also clears its stack, closes a visible
    /// puzzle screen and resets Mission.M_INUIName, while values with no case are ignored.
    /// </summary>
    void CloseFromUI( EWhereToGuild iWhereToGuild )
    {
        switch( iWhereToGuild )
        {
            case EWhereToGuild.Main:
            {
                //界面状态放于主界面
                UIs.GetUI<UIMain>().UpdataUI(false);
                //关闭UIFunctionColumns
                UIs.CloseUI<UIFunctionColumns>();
            }
                break;
            case EWhereToGuild.Feats:
            {
                UIs.ClearUIStack("UIFeats");
                //关闭疾风铁血界面
                UIs.CloseUI<UIFeats>();
            }
                break;
            case EWhereToGuild.Mission:
            {
                UIs.ClearUIStack("UIMission");
                //关闭密令
                UIs.CloseUI<UIMission>(); 
                //防止在弗丽亚密令的问题
                if( UIs.GetUI<UIPuzzle>() != null && UIs.Visible<UIPuzzle>() )
                {
                    UIs.CloseUI<UIPuzzle>();
                }
                Singleton<Mission>.Inst.M_INUIName = EWhereToGuild.Non;
            }
                break;
        }
    }

    /// <summary>
    /// Reverse of CloseFromUI, run from OnCloseUI to bring back the source screen; Main refreshes
    /// the main UI instead of opening a screen.
    /// </summary>
    void OpenFromUI( EWhereToGuild iWhereToGuild )
    {
        switch( iWhereToGuild )
        {
            case EWhereToGuild.Main:
            {
                //界面状态放于主界面
                UIMain tmp = UIs.GetUI<UIMain>();
                UIs.GetUI<UIMain>().UpdataUI();
            }
                break;
            case EWhereToGuild.Feats:
            {
                UIs.OpenUI<UIFeats>();
                UIs.CloseUI<UIFunctionColumns>();
            }
                break;
            case EWhereToGuild.Mission:
            {
                UIs.OpenUI<UIMission>();
                UIs.CloseUI<UIFunctionColumns>();
            }
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Closes the info frame and sends the function-column confirmation before deciding whether to
    /// reopen the source screen.
    /// </summary>
    protected override bool OnCloseUI(object[] paramList)
    {
        m_GuildInfoUI.CloseFrame();

        UIs.GetUI<UIFunctionColumns>().ConfirmationMessage();
       

        //关闭报名成功界面，无需打开加载的加号的界面
        if( Singleton<Society>.Inst.m_IsOpenActivity)
        {
            // The activity flag is consumed here, so the next close reopens the source screen
            // again.
            Singleton<Society>.Inst.m_IsOpenActivity = false;
        }
        //关闭兑换会充界面，无需打开从加载加号进来的界面
        else if( Singleton<Society>.Inst.m_IsOpenBuyCash )
        {

        }
        else if ( //关闭新手引导打开的影子
            Singleton<Society>.Inst.m_IsOpenTutorial)
        {
            // A tutorial close reopens nothing this time and resets the source to Main for later
            // closes.
            m_FromUI = EWhereToGuild.Main;
        }
        else if( Singleton<Society>.Inst.m_IsOpenBag )
        {

        }
        else
        {
            OpenFromUI( m_FromUI );
        }

        // Runs on every branch, after any source screen has been reopened.
        CloseAllUI();

        return base.OnCloseUI(paramList);
    }
}
