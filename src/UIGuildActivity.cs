/*
 * Shows one guild activity panel at a time (salary, donating to heroes, the master/apprentice
 * cycle, or the gathering sign-in), picked by the first parameter passed when the UI opens.
 * OnLoadComplete clones the row templates and builds four nested helper objects, each bound to one
 * child GameObject, and OnOpenUI validates the kind and calls InitDanamicUI to show and fill just
 * that panel. The helpers read shared state from Singleton<Society> and Singleton<Role> (server
 * time, cash, money, level, VIP and the RDB flag bytes), and send requests on socket group 21 with
 * different command codes. Update ticks a countdown only for the activity being shown, and Start
 * attaches the refresh callbacks those countdowns call. Button handlers check local conditions
 * first (flags, bag space, currency, a 0.5 second click throttle), then send a packet or open a
 * confirmation box whose callback does the purchase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 軍團活動的UI
/// </summary>
public class UIGuildActivity : UIController
{
    /// <summary>活動名稱</summary>
    public UILabel m_Label_ActivityTitle;
    /// <summary>活動獎勵</summary>
    public UILabel[] m_Label_Award = new UILabel[2];
    /// <summary>參與條件</summary>
    public UILabel[] m_Label_ConditionOfParticipation = new UILabel[2];
    /// <summary>活動玩法</summary>
    public UILabel[] m_Label_GamePlay = new UILabel[2];
    /// <summary>軍團薪資</summary>
    public GameObject m_Salary;
    /// <summary>軍團捐贈</summary>
    public GameObject m_GiveOtherMoney;
    /// <summary>師徒系統</summary>
    public GameObject m_MasterTeachMe;
    /// <summary>聚眾喊話</summary>
    public GameObject m_GaterGroupOfPeople;
    /// <summary>每日任務</summary>
    public GameObject m_Mession;
    /// <summary>
    /// Text IDs for the third label of each gathering row. CreateUI fills it for the gathering
    /// rows, SetGuildActivityGatherGroundOfPeopleLabel takes one entry per row in order, and
    /// CreateUI clears it at the end.
    /// </summary>
    private Queue<uint> m_QueueStr = new Queue<uint>();
    /// <summary>
    /// Activity being shown. OnOpenUI sets it, and it selects the panel in InitDanamicUI and the
    /// countdown that Update ticks.
    /// </summary>
    private EActivityType m_Kind;
    /// <summary>
    /// Time of the last action that CheckSendTime let through, used for its 0.5 second throttle.
    /// </summary>
    private DateTime m_SendTime;
    /// <summary>
    /// Countdown driver for the donation panel. It is built in OnLoadComplete, its m_Func is set in
    /// Start, and Update ticks it through TimeisUP.
    /// </summary>
    private GetEndTime m_ClassEndTimeGiveOtherMoney;
    /// <summary>
    /// Countdown driver for the master/apprentice panel, wired the same way as the donation
    /// countdown.
    /// </summary>
    private GetEndTime m_ClassEndTimeMasterTeamchMe;
    /// <summary>
    /// The four helpers below are each built once in OnLoadComplete around their panel GameObject.
    /// </summary>
    public GuildActivityMasterTeachMe m_ClassMasterTeachMe;
    public GuildActivityGiveOtherMoney m_ClassGiveOtherMoney;
    public GuildActivitySalary m_ClassSalary;
    public GuildActivityGatherGroundOfPeople m_ClassGatherGroundOfPeople;

    /// <summary>
    /// 軍團活動的介面內容生成,這一層是基礎的介面生成
    /// </summary>
    protected override void OnLoadComplete()
    {
        // Starts one hour in the past so the first CheckSendTime call passes: 3600 seconds is well
        // over 0.5.
        m_SendTime = DateTime.Now.AddHours(-1f);
        //Salary = "薪資待歸軍團時發放"
        CreateUI(m_Salary.FindChild("Info_Title/SalaryInfo"),
                 9, EActivityType.Salary);
        // The nine salary rows are cloned before this helper is built, because its constructor
        // sizes its VIP array from the child count of Info_Title, which is where CreateUI parents
        // the clones.
        m_ClassSalary = new GuildActivitySalary(m_Salary);
        //GiveOtherMoney = "獎金捐贈"
        CreateUI(m_GiveOtherMoney.FindChild("Info_Title/GiveOtherMoneyInfo"),
                 3, EActivityType.GiveOtherMoney);
        // The donation panel gets three info rows from the CreateUI call just above, plus a
        // countdown.
        m_ClassEndTimeGiveOtherMoney = new GetEndTime(1000);
        // The constructor reparents five pooled hero frames into this panel and hooks their click
        // handlers.
        m_ClassGiveOtherMoney = new GuildActivityGiveOtherMoney(
        m_GiveOtherMoney);
        //MasterTeachMe = "師徒循環"
        m_ClassEndTimeMasterTeamchMe = new GetEndTime(1000);
        // This panel has no cloned rows; only its countdown and helper are created.
        m_ClassMasterTeachMe = new GuildActivityMasterTeachMe(m_MasterTeachMe);
        //GatherGroundOfPeople = "聚眾喊話"
        CreateUI(m_GaterGroupOfPeople.FindChild
                 ("Info_Title/GaterGroupOfPeopleInfo"),
                 4, EActivityType.GatherGroundOfPeople);
        // Built after the four gathering rows have been cloned and labelled by the CreateUI call
        // above.
        m_ClassGatherGroundOfPeople = new GuildActivityGatherGroundOfPeople(
            m_GaterGroupOfPeople);
    }

    /// <summary>
    /// 打開UI(打開活動和介面)
    /// </summary>
    /// <param name="callByPrevius"></param>
    /// <param name="paramList"></param>
    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        // The base class runs first, then the activity kind is read from the parameters.
        base.OnOpenUI(callByPrevius, paramList);

        // The first parameter is converted to EActivityType through Enum.ToObject. With no
        // parameters the kind becomes 0, and it then goes through the same check as any other
        // value.
        m_Kind = (EActivityType)((paramList.Length > 0) ?
                                 (byte)System.Enum.ToObject(typeof(EActivityType), paramList[0]) : (byte)0);
        // Only these four kinds are accepted. Any other value, including ComplishDailyMession,
        // closes this panel, reopens the society Party page and logs the rejected number.
        if (false == GUtil.In(m_Kind, EActivityType.GiveOtherMoney,
                        EActivityType.MasterTeachMe, EActivityType.Salary,
                        EActivityType.GatherGroundOfPeople))
        {
            UIs.CloseUI<UIGuildActivity>();
            UIs.OpenUI<UISociety>(EGuildChildUIType.Party);
            D.Log("軍團活動無此編號" + (byte)m_Kind);
            return;
        }

        // Marks on the shared Society state that an activity panel is open, and hides the society
        // UI this panel replaces.
        Singleton<Society>.Inst.m_IsOpenActivity = true;
        UIs.CloseUI<UISociety>();
        // Switches the main top bar to its sub-function state. OnCloseUI switches it back to
        // normal.
        UIs.GetUI<UIMain_interface>().TopStatus(UIMain_interface.ETopStatus
                                                .Status_SubFunction);
        // Chooses and fills the panel for m_Kind.
        InitDanamicUI();
    }

    /// <summary>
    /// Puts the top bar back to its normal state before the base close runs.
    /// </summary>
    protected override bool OnCloseUI(params object[] paramList)
    {
        UIs.GetUI<UIMain_interface>().TopStatus(
            UIMain_interface.ETopStatus.Status_Normal);
        return base.OnCloseUI(paramList);
    }

    /// <summary>
    /// Attaches the countdown callbacks. This relies on the GetEndTime objects already existing
    /// from OnLoadComplete.
    /// </summary>
    private void Start()
    {
        //GiveOtherMoney
        m_ClassEndTimeGiveOtherMoney.m_Func = delegate
        {
            // Refreshes the donation time label only while the donation panel object is active.
            if (m_ClassGiveOtherMoney != null && m_GiveOtherMoney.activeSelf)
            {
                m_ClassGiveOtherMoney.SurplusTime();
            }
        };
        //MasterTeachMe
        m_ClassEndTimeMasterTeamchMe.m_Func = delegate
        {
            // Refreshes the master countdown only when its panel is active and the shared page
            // kind is 2, which is the page that shows the remaining time.
            if (m_MasterTeachMe.activeSelf &&
                Singleton<Society>.Inst.m_MasterTeachMe != null &&
                Singleton<Society>.Inst.m_MasterTeachMe.m_PageKind == 2)
            {
                m_ClassMasterTeachMe.SurplusTime();
            }
        };
    }

    /// <summary>
    /// Ticks only the countdown for the current activity. The salary and gathering panels have no
    /// timer here.
    /// </summary>
    private void Update()
    {
        if (m_Kind == EActivityType.GiveOtherMoney)
            m_ClassEndTimeGiveOtherMoney.TimeisUP();
        else if (m_Kind == EActivityType.MasterTeachMe)
            m_ClassEndTimeMasterTeamchMe.TimeisUP();
    }

    /// <summary>
    /// 按下領取薪資的鈕
    /// </summary>
    public void OnClick_Salary()
    {
        // Ignores clicks that come within 0.5 seconds of the last accepted one.
        if (false == CheckSendTime()) return;
        // The player must reach at least the minimum level of reward row 21 (the lowest salary
        // tier scanned by GetSalary) and have at least 200 guild reputation. Otherwise message
        // 511033 is shown.
        if (Singleton<Role>.Inst.roleData.level < Singleton<Data>.Inst.guildActivityRewardData[21].condition[0] ||
            Singleton<Role>.Inst.roleData.m_GuildReputation < 200)
        {
            UIs.AddCenterMessage(Text.Get(511033));
            return;
        }
        // Flag 2403 marks the salary as claimed, and GetSalary sets it. The request 21/63 goes out
        // only while the flag is clear.
        if (false == Function.GetFlag(
                Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2403))
        {
            ClientSocket.Send(21, 63);
        }
        else return;
    }

    /// <summary>
    /// 打開獲得界面
    /// </summary>
    public void GetSalary()
    {
        // Scans reward rows 21 to 29 for the first Level-condition tier whose inclusive range
        // [condition[0], condition[1]] contains the player's level. If none matches, nothing is
        // shown or flagged.
        for (int i = 21; i < 30; ++i)
        {
            GuildActivityRewardData data = Singleton<Data>.Inst.
                                           guildActivityRewardData[i];
            if (data.conditionKind == EGuildRewardConditionKind.Level &&
                Singleton<Role>.Inst.roleData.level >= data.condition[0] &&
                Singleton<Role>.Inst.roleData.level <= data.condition[1])
            {
                RewardData[] ObjectArray = new RewardData[1];
                // The VIP bonus is the base amount times the VIP row's percentage over 100. For
                // example, base 1000 with bonus 20 gives 200.0.
                float reward = data.rewardData[0].parameters[1] *
                               (Singleton<Data>.Inst.vipData[
                                    (ushort)Singleton<Role>.Inst.roleData.vip].
                                GuildActivitySalaryAddtion / 100.0f);
                // The cast applies only to the bonus, which is truncated and then added to the
                // base. In the example above that is 200 + 1000 = 1200 of the row's first reward
                // item.
                ObjectArray[0] = new RewardData(data.rewardData[0].kind,
                                                data.rewardData[0].parameters[0], (uint)
                                                reward + data.rewardData[0].parameters[1]);
                // Shows the reward popup. When it closes, obtaincallback plays a sound and an
                // effect on the salary panel.
                UIs.OpenUI<UIObtain>(ObjectArray, UIObtain.EIntent.GetReward,
                                     UIObtain.ELimitKind.None, UIObtain.EBonusKind.None,
                                     string.Empty, null,
                                     new UIObtain.CloseButtonCallback(
                                         obtaincallback));
                // Also posts the gain to the system chat channel.
                AddSystemChannel(ObjectArray[0]);
                // Sets the claimed flag locally, so OnClick_Salary stops sending and UpDateUI
                // shows the claimed button label.
                Function.SetFlag(
                    Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2403,
                    true);
                m_ClassSalary.UpDateUI();
                // Only the first matching tier is paid.
                break;
            }
        }
    }

    /// <summary>
    /// Close callback of the salary reward popup. It plays sound 3016 and effect 5036 on the salary
    /// panel.
    /// </summary>
    private void obtaincallback(object[] iobj)
    {
        Audio.PlaySound(3016);
        Effect.Play(5036, false, Consts.Unity_Layer_UI, m_Salary.transform, Vector3.zero,
                    Vector3.zero);
    }

    /// <summary>
    /// 給予其他人錢UI的按鈕用
    /// </summary>
    public void PlayGiveotherMoneySuccessEffect()
    {
        // Plays the same sound as the salary popup with effect 5040, parented to the donation
        // panel.
        Audio.PlaySound(3016);
        Effect.Play(5040, false, Consts.Unity_Layer_UI, m_GiveOtherMoney.transform, Vector3.zero,
                    Vector3.zero);
    }

    /// <summary>
    /// 給別人錢刷新按鈕的按下動作
    /// </summary>
    public void OnClick_GiveOtherMoneyRefresh()
    {
        // Once the donation count reaches the maximum, refreshing is refused. Message 512028 is
        // shown at most once per 0.5 seconds through CheckSendTime on the open UIGuildActivity
        // instance.
        if (Singleton<Society>.Inst.m_GiveOtherMoney.m_DoanteCount >=
            Singleton<Society>.Inst.m_GiveOtherMoney.MaxDonateCount)
        {
            if (UIs.GetUI<UIGuildActivity>().CheckSendTime())
            {
                UIs.AddCenterMessage(Text.Get(512028));
            }
            return;
        }
        // Otherwise the player is asked to confirm. The answer goes to
        // GiveOtherMoneyRefreshCallback.
        UIs.OpenUI <UICheckBox>(Text.Get(512024), Text.Get(512025), Text.Get(512026), Text.Get(512027),
                                string.Empty,new UICheckBox.CheckCallback(GiveOtherMoneyRefreshCallback));
    }

    /// <summary>
    /// 給予其他人錢刷新的確認動作
    /// </summary>
    public void GiveOtherMoneyRefreshCallback(UICheckBox.ECheckResult result,
            object param, bool extraCheck)
    {
        // The confirmation box is closed before the answer is handled, whatever the answer is.
        UIs.CloseUI<UICheckBox>();
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                {
                    // The refresh is paid in cash. The balance is cast to long so it can be
                    // compared with the price, and if it is short the deposit prompt from
                    // ShowCheck appears instead.
                    ulong role = Singleton<Role>.Inst.roleData.cash;
                    UISellData cost = Singleton<Data>.Inst.uiSellData[EUISell.GiveOtherMoneyHeroFresh];
                    if ((long)role < cost.price)
                    {
                        ShowCheck();
                        break;
                    }
                    // Sends a consume request for one GiveOtherMoneyHeroFresh item.
                    Singleton<Mall>.Inst.Send_UIConsume(EUISell.GiveOtherMoneyHeroFresh, 1, 0);
                    break;
                }
            case UICheckBox.ECheckResult.False:
                break;
        }
    }

    /// <summary>
    /// 師徒系統的按下切換動作
    /// </summary>
    public void OnClick_MasterTeachMe()
    {
        // Page kind 1 is the purchase page and page kind 2 is the countdown page, the same split
        // that SurplusTime and the Start callback rely on.
        switch (Singleton<Society>.Inst.m_MasterTeachMe.m_PageKind)
        {
            case 1:

                // An m_Zendean value of 1 means the purchase was already done, so the click does
                // nothing. Otherwise a confirmation shows the BuyMasterTeachMe price.
                if (Singleton<Society>.Inst.m_MasterTeachMe.m_Zendean == 1)
                    return;
                //此為點下動作
                UIs.OpenUI<UICheckBox>(Text.Get(513014), string.Format(Text.Get(513019),
                                       Singleton<Data>.Inst.uiSellData[
                                           EUISell.BuyMasterTeachMe].price), Text.Get(512026), Text.Get(512027),
                                       string.Empty, new UICheckBox.CheckCallback(MasterTeachMeCallback));
                break;
            case 2:

                // Page 2 is refused when m_Baijin is already 1, when the bag is full (the
                // expand-bag prompt is shown), or when the master ID is the player's own role ID
                // (message 513025).
                if (Singleton<Society>.Inst.m_MasterTeachMe.m_Baijin == 1)
                    return;
                if (Singleton<Bag>.Inst.IsBagFull())
                {
                    Singleton<Bag>.Inst.ShowCheckBagFull(Bag.
                                                         EExpandBagType.ByBag);
                    return;
                }
                if (Singleton<Society>.Inst.m_MasterTeachMe.m_ZedeanID ==
                    Singleton<Role>.Inst.roleId)
                {
                    UIs.AddCenterMessage(Text.Get(513025));
                    return;
                }
                // All checks passed, so request 21/61 is sent.
                ClientSocket.Send(21, 61, false);

                break;
        }
    }

    /// <summary>
    /// 師徒系統的按下確認動作
    /// </summary>
    public void MasterTeachMeCallback(UICheckBox.ECheckResult result,
            object param, bool extraCheck)
    {
        // Same flow as the refresh callback: close the box, check cash against the
        // BuyMasterTeachMe price, then either show the deposit prompt or consume one item.
        UIs.CloseUI<UICheckBox>();
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                {
                    ulong role = Singleton<Role>.Inst.roleData.cash;
                    UISellData cost = Singleton<Data>.Inst.uiSellData[EUISell.BuyMasterTeachMe];
                    if ((long)role < cost.price)
                    {
                        ShowCheck();
                        break;
                    }
                    Singleton<Mall>.Inst.Send_UIConsume(EUISell.BuyMasterTeachMe, 1, 0);
                    break;
                }
            case UICheckBox.ECheckResult.False:
                break;
        }
    }

    /// <summary>
    /// 聚眾喊話(簽到)
    /// </summary>
    public void OnClick_GatherGroundOfPeopleSign()
    {
        // Flag 2801 marks today's sign-in as done, and a set flag makes the click a no-op.
        if (Function.GetFlag(
                Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2801))
        {
            return;
        }
        // Command 21/52 carries a one-byte subcode: 1 signs in, 2 claims the reward, and 3 (sent
        // by InitDanamicUI) asks for the panel data.
        Packet temp = Packet.GetTemp();
        temp.Add((byte)1);
        ClientSocket.Send(21, 52, temp);
    }

    /// <summary>
    /// 聚眾喊話(領取)
    /// </summary>
    public void OnClick_GatherGroundOfPeopleReward()
    {
        // Flag 2802 marks the lucky bag as claimed. A claim also needs at least one bag available
        // and free bag space.
        if (Function.GetFlag(
                Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2802))
        {
            return;
        }
        if (Singleton<Society>.Inst.m_GatherGroundOfPeople.
            GetLuckyBagCount() == 0)
        {
            UIs.AddCenterMessage(Text.Get(514036));
            return;
        }
        if (Singleton<Bag>.Inst.IsBagFull())
        {
            Singleton<Bag>.Inst.ShowCheckBagFull(Bag.
                                                 EExpandBagType.ByBag);
            return;
        }
        // Subcode 2 requests the lucky bag reward.
        Packet temp = Packet.GetTemp();
        temp.Add((byte)2);
        ClientSocket.Send(21, 52, temp);
    }

    /// <summary>
    /// UIObtain,用
    /// </summary>
    public static void AddSystemChannel(RewardData iRewarddata)
    {
        // Posts a system chat line with the coloured item name and the amount taken from
        // parameters[1].
        string iWord = "已獲得{0}x{1}個";
        Singleton<Chat>.Inst.Chat_SystemMsg(string.Format(iWord,
                                            ItemUtil.SetItemNameAndColor(iRewarddata.itemId),
                                            iRewarddata.parameters[1]));
    }

    /// <summary>
    /// 離開UI回到原本的社交
    /// </summary>
    public void OnClick_CloseThisUI()
    {
        // Goes back to the society Party page and records Party as the society open type.
        UIs.CloseUI<UIGuildActivity>();
        UIs.OpenUI<UISociety>(EGuildChildUIType.Party);
        Singleton<Society>.Inst.m_OpenType = EGuildChildUIType.Party;
    }

    /// <summary>
    /// 建立基礎的UI架構
    /// </summary>
    /// <param name="iTransForm">生出來的目標物體的Transform</param>
    /// <param name="iLength">需要生出幾個UI</param>
    /// <param name="iActivity">生出來的UI是誰的</param>
    private void CreateUI(Transform iTransForm, int iLength, EActivityType iActivity)
    {
        // LocalPos holds the y position for each cloned row. Index 0 is never read, because row 0
        // is the template itself and keeps its place.
        float[] LocalPos = null;

        // With no template there is nothing to clone, so the call does nothing.
        if (null == iTransForm)
            return;
        GameObject gbj;
        string sgbjName = string.Empty;

        if (iActivity == EActivityType.Salary)
        {
            // Salary rows step down 30 units from -68. For example, index 1 is at -98 and index 8
            // at -308.
            sgbjName = "SalaryInfo_";
            LocalPos = new float[9];
            for (int i = 0; i < LocalPos.Length; ++i)
            {
                LocalPos[i] = -68 + (i) * (-30);
            }
        }
        else if (iActivity == EActivityType.GiveOtherMoney)
        {
            sgbjName = "GiveOtherMoneyInfo_";
            // The donation rows use three fixed y values rather than an even step.
            LocalPos = new[] { -64f, -96.6f, -126.4f };
        }
        else if (iActivity == EActivityType.GatherGroundOfPeople)
        {
            // Gathering rows step down 34 units from -64. For example, index 3 is at -64 - 102 =
            // -166.
            LocalPos = new float[4];
            for (int i = 0; i < LocalPos.Length; ++i)
            {
                LocalPos[i] = -64 - (i) * (34);
            }

            // Four text IDs are queued in row order. The label setter takes one per row, so
            // iLength must not exceed four here.
            uint[] ObjectArray = { 514019u, 514010u, 514020u, 514011u };
            for (int i = 0; i < ObjectArray.Length; ++i)
            {
                m_QueueStr.Enqueue(ObjectArray[i]);
            }

            sgbjName = "GatherGroundOfPeople_";
        }

        // Row 0 renames the template to prefix+"1". Every other row is a clone under the same
        // parent, at the template's x and the LocalPos y, named prefix+(i+1). The three callers
        // pass 9, 3 and 4, which match the LocalPos sizes.
        for (int i = 0; i < iLength; i++)
        {
            if (i != 0)
            {
                gbj = Instantiate(iTransForm.gameObject) as GameObject;
                gbj.name = sgbjName + (i + 1).ToString();
                gbj.transform.parent = iTransForm.transform.parent;
                gbj.transform.localScale = Vector3.one;
                gbj.transform.localPosition = new Vector3(iTransForm.
                        transform.localPosition.x, LocalPos[i], 0);
            }
            else
            {
                iTransForm.name = sgbjName + (i + 1).ToString();
                gbj = iTransForm.gameObject;
            }
            // Each row is labelled by the setter for its activity, using its zero-based index.
            if (iActivity == EActivityType.Salary)
            {
                SetGuildActivitySalaryLabel(gbj, i);
            }
            else if (iActivity == EActivityType.GiveOtherMoney)
            {
                SetGuildActivityGiveOtherMoneyLabel(gbj, i);
            }
            else if (iActivity == EActivityType.GatherGroundOfPeople)
            {
                SetGuildActivityGatherGroundOfPeopleLabel(gbj, i);
            }
        }
        // Clears the queue so leftover IDs cannot carry into a later call.
        m_QueueStr.Clear();
    }

    /// <summary>
    /// Handles the not-enough-cash prompt from ShowCheck. Only "True" moves on to the deposit
    /// screen.
    /// </summary>
    private void BuyInterfaceCheckCallback(UICheckBox.ECheckResult result,
                                           object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        D.Log("CheckBox : " + result.ToString());
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                IntoVIP();
                break;
            case UICheckBox.ECheckResult.False:
                break;
        }
    }

    /// <summary>
    /// Opens the deposit UI and closes this panel, the society panel and the activity panel.
    /// </summary>
    private void IntoVIP()
    {
        UIs.OpenUI<UIDeposit>();
        UIs.CloseUI<UIGuildActivity>();
        UIs.CloseUI<UISociety>();
        UIs.CloseUI<UIActivity>();
    }

    /// <summary>
    /// Shown whenever cash is below a price. The message body is an inline string rather than a
    /// Text ID, and the answer goes to BuyInterfaceCheckCallback.
    /// </summary>
    public void ShowCheck()
    {
        UIs.OpenUI <UICheckBox>(Text.Get(640025), "金葉不夠了立馬前往儲值", Text.Get(512026), Text.Get(640014), string.Empty,
                               new UICheckBox.CheckCallback(BuyInterfaceCheckCallback));
    }

    /// <summary>
    /// 依活動種類初始化介面
    /// </summary>
    public void InitDanamicUI()
    {
        // All four panels are hidden first so only the selected one is left active.
        m_Salary.SetActive(false);
        m_MasterTeachMe.SetActive(false);
        m_GiveOtherMoney.SetActive(false);
        m_GaterGroupOfPeople.SetActive(false);
        switch (m_Kind)
        {
            case EActivityType.Salary:
                // Each case sets the four header texts, then activates its panel before refreshing
                // it. Each helper's update returns early while its panel is inactive.
                BaseInitDanamicUI(511001, 511007, 511008, 511009);
                m_ClassSalary.Self.SetActive(true);
                m_ClassSalary.UpDateUI();
                break;
            case EActivityType.GiveOtherMoney:
                BaseInitDanamicUI(512001, 512007, 512008, 512009);
                m_ClassGiveOtherMoney.Self.SetActive(true);
                m_ClassGiveOtherMoney.UpdateUI();
                break;
            case EActivityType.MasterTeachMe:
                BaseInitDanamicUI(513001, 513008, 513009, 513010);
                m_ClassMasterTeachMe.Self.SetActive(true);
                // If the master/apprentice period has already ended by server time, the panel asks
                // the server with 21/62 instead of drawing stale data.
                if (Singleton<Society>.Inst.m_MasterTeachMe.m_EndDataTime <=
                    Singleton<Role>.Inst.serverDateTime)
                {
                    ClientSocket.Send(21, 62);
                }
                else
                {
                    m_ClassMasterTeachMe.UpdateUI();
                }
                break;
            case EActivityType.GatherGroundOfPeople:
                // The gathering panel is activated, then filled later from server data. Here it
                // only sends the data request, subcode 3 on 21/52.
                m_ClassGatherGroundOfPeople.Self.SetActive(true);
                BaseInitDanamicUI(514001, 514004, 514006, 514008);
                Packet temp = Packet.GetTemp();
                temp.Add((byte)3);
                ClientSocket.Send(21, 52, temp);
                break;
            // The daily mission kind has no panel setup. OnOpenUI also rejects it before this
            // point.
            case EActivityType.ComplishDailyMession:
                break;
        }
    }

    /// <summary>
    /// 初始化一般項目的介面，然後再把特地的投入進去初始化UI
    /// </summary>
    private void BaseInitDanamicUI(uint iTitle, uint iReward, uint iParticipation, uint iGamePlay)
    {
        // Only index 1 of each label array is written. Index 0 is left as it is.
        m_Label_ActivityTitle.text = Text.Get(iTitle);
        m_Label_Award[1].text = Text.Get(iReward);
        m_Label_ConditionOfParticipation[1].text = Text.Get(iParticipation);
        m_Label_GamePlay[1].text = Text.Get(iGamePlay);
    }

    /// <summary>
    /// 確認可否傳送
    /// </summary>
    /// <returns>False代表不可送，True代表可送</returns>
    private bool CheckSendTime()
    {
        // Accepts an action and stamps the time only when more than 0.5 seconds have passed since
        // the last accepted one. Rejections do not move the stamp, so clicks at 0.0, 0.3 and 0.6
        // seconds give true, false, true.
        if (((DateTime.Now - m_SendTime).TotalSeconds) > 0.5f)
        {
            m_SendTime = DateTime.Now;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 設定軍團活動薪資table的文字排序
    /// </summary>
    /// <param name="iGbj">UI物件</param>
    /// <param name="iIndex">順序，從0開始</param>
    private void SetGuildActivitySalaryLabel(GameObject iGbj, int iIndex)
    {
        // The level and money texts are consecutive IDs per row: row 2 uses 511015 and 511025. The
        // contribution text is the same for every row.
        iGbj.FindChild("Label_Lv").GetComponent<UILabel>().text =
        Text.Get((uint)(511013 + iIndex));
        iGbj.FindChild("Label_Contribution").GetComponent<UILabel>().text =
        Text.Get(511022);
        iGbj.FindChild("Label_GuildMoney").GetComponent<UILabel>().text =
        Text.Get((uint)(511023 + iIndex));
    }

    /// <summary>
    /// 設定軍團活動給別人錢的文字排序
    /// </summary>
    /// <param name="iGbj">UI物件</param>
    /// <param name="iIndex">順序，從0開始</param>
    private void SetGuildActivityGiveOtherMoneyLabel(GameObject iGbj, int iIndex)
    {
        // The three donation rows read IDs from three runs of three: 512013-512015, 512016-512018
        // and 512019-512021.
        iGbj.FindChild("Label_GuildLevel").GetComponent<UILabel>().text =
        Text.Get((uint)(512013 + iIndex));
        iGbj.FindChild("Label_HeroCount").GetComponent<UILabel>().text =
        Text.Get((uint)(512016 + iIndex));
        iGbj.FindChild("Label_DonateCount").GetComponent<UILabel>().text =
        Text.Get((uint)(512019 + iIndex));
    }

    /// <summary>
    /// 設定聚眾喊話的文字排序
    /// </summary>
    /// <param name="iGbj">UI物件</param>
    /// <param name="iIndex">順序，從0開始</param>
    private void SetGuildActivityGatherGroundOfPeopleLabel(GameObject iGbj, int iIndex)
    {
        // The first, second and fourth labels use base plus row index. The third takes the next ID
        // from m_QueueStr, so rows must be labelled in order from 0.
        iGbj.FindChild("Label_LuckyBagMenCount").GetComponent<UILabel>().text =
        Text.Get((uint)(514010 + iIndex));
        iGbj.FindChild("Label_LuckyBagCount").GetComponent<UILabel>().text =
        Text.Get((uint)(514015 + iIndex));
        iGbj.FindChild("Label_ExpMoenyMenCount").GetComponent<UILabel>().text =
            Text.Get(m_QueueStr.Dequeue());
        iGbj.FindChild("Label_ExpMoenyPersent").GetComponent<
        UILabel>().text = Text.Get((uint)(514022 + iIndex));
    }

    /// <summary>
    /// 給予俠客錢的結構物件
    /// </summary>
    public class GuildActivityGiveOtherMoney
    {
        /// <summary>生成自身用</summary>
        public GameObject Self;
        /// <summary>需要載入的俠客頭像造型</summary>
        public UIHeroFrame[] m_HeroFrame = new UIHeroFrame[5];
        /// <summary>
        /// Holds the five hero frames. Its starting position is kept in m_OriginPos so
        /// DanamicGiveOtherMoney can re-centre it.
        /// </summary>
        private Transform m_HeroParent;
        /// <summary>時間</summary>
        public UILabel m_Label_Time;
        /// <summary>貢獻度幾次</summary>
        public UILabel m_Label_DonateContent;
        private bool m_IsTimeUp;
        private Vector3 m_OriginPos;

        /// <summary>
        /// 生成給予俠客錢的UI
        /// </summary>
        /// <param name="iGbj">UI物件</param>
        public GuildActivityGiveOtherMoney(GameObject iGbj)
        {
            // Expects HeroParent to have at least five placeholder children and one particle child
            // named PARTICLE_05031.
            Self = iGbj;
            m_Label_Time = Self.FindChild("Label_Time").GetComponent<UILabel>();
            m_Label_DonateContent = Self.FindChild("Label_DonateCount").GetComponent<UILabel>();
            m_HeroParent = Self.FindChild("HeroParent");
            m_OriginPos = m_HeroParent.localPosition;
            GameObject Particle = m_HeroParent.FindChild("PARTICLE_05031").gameObject;
            GameObject gbj;
            Vector3 pos;
            float yLocalPostion = -73;
            float LocalScale = 1f;
            // Each placeholder gives its position and is then hidden, and a pooled hero frame from
            // UIFrame takes its place at that position with a click handler.
            for (int i = 0; i < 5; i++)
            {
                pos = m_HeroParent.transform.GetChild(i).localPosition;
                m_HeroParent.transform.GetChild(i).gameObject.SetActive(false);
                m_HeroFrame[i] = UIs.GetUI<UIFrame>().GetHeroFrameObj().
                                 GetComponent<UIHeroFrame>();
                m_HeroFrame[i].transform.parent = m_HeroParent;
                m_HeroFrame[i].transform.localScale = new Vector3(LocalScale,
                        LocalScale, LocalScale);
                m_HeroFrame[i].LocalPostion(pos);
                m_HeroFrame[i].gameObject.SetActive(true);
                m_HeroFrame[i].AddComponent<UIEventListener>().
                onClick = OnClick_HeroGiveOtherMoney;
                //先把第一個粒子效果生出來，給你當典藏，這是第一個粒子的
                if (i == 0)
                {
                    Particle.transform.parent = m_HeroFrame[i].transform;
                    Particle.transform.localPosition = Vector3.zero;
                    Particle.LocalScale(Vector3.one);
                }
                else
                {
                    gbj = Instantiate(Particle) as GameObject;
                    gbj.name = "PARTICLE_05031";
                    gbj.transform.parent = m_HeroFrame[i].transform;
                    gbj.transform.localPosition = Vector3.zero;
                    gbj.LocalScale(Vector3.one);
                }
            }
        }

        /// <summary>
        /// 刷新給予俠客錢的UI
        /// </summary>
        public void UpdateUI()
        {
            // Does nothing while the panel is inactive.
            if (false == Self.activeSelf) return;
            // When the end time has been reached and the shared time-up flag is still clear,
            // subcode 1 goes out once on 21/57. The flag is then set so neither this method nor
            // SurplusTime sends it again, and the method returns without drawing.
            if (Singleton<Society>.Inst.m_GiveOtherMoney.m_EndDataTime <=
                Singleton<Role>.Inst.serverDateTime &&
                Singleton<Society>.Inst.m_GiveOtherMoney.m_IsTimeUp == false)
            {
                Packet temp = Packet.GetTemp();
                temp.Add((byte)1);
                ClientSocket.Send(21, 57, temp);
                Singleton<Society>.Inst.m_GiveOtherMoney.m_IsTimeUp = true;
                return;
            }
            // The hours are the whole TotalHours, so days fold into hours. For example, 1 day 2 h
            // 5 min 9 s shows as 26, 5, 9.
            if (Singleton<Society>.Inst.m_GiveOtherMoney.m_EndDataTime >
                Singleton<Role>.Inst.serverDateTime)
            {
                TimeSpan timepsan =
                    Singleton<Society>.Inst.m_GiveOtherMoney.m_EndDataTime -
                    Singleton<Role>.Inst.serverDateTime;
                m_Label_Time.text = string.Format(Text.Get(512023), Mathf.FloorToInt((float)timepsan.TotalHours),
                                                  Mathf.FloorToInt((float)(timepsan.TotalMinutes % 60)),
                                                  timepsan.Seconds);
            }
            // Rebuilds the hero list and then shows the donation count against its maximum.
            DanamicGiveOtherMoney();
            m_Label_DonateContent.text = string.Format(Text.Get(512022),
                                                       Singleton<Society>.Inst.m_GiveOtherMoney.m_DoanteCount,
                                                       Singleton<Society>.Inst.m_GiveOtherMoney.MaxDonateCount);
            Self.SetActive(true);
        }

        /// <summary>
        /// 刷新時間就好
        /// </summary>
        public void SurplusTime()
        {
            // Called by the countdown. While time remains it redraws only the time label with the
            // same format as UpdateUI.
            TimeSpan timepsan = Singleton<Society>.Inst.m_GiveOtherMoney.
                                m_EndDataTime -
                                Singleton<Role>.Inst.serverDateTime;
            if (timepsan.TotalSeconds > 0)
            {
                m_Label_Time.text = string.Format(Text.Get(512023), Mathf.FloorToInt((float)timepsan.TotalHours),
                                                  Mathf.FloorToInt((float)(timepsan.TotalMinutes % 60)),
                                                  timepsan.Seconds);
            }
            else if (timepsan.TotalSeconds < 0 &&
                     Singleton<Society>.Inst.m_GiveOtherMoney.m_IsTimeUp == false)
            {
                // This branch runs only when the time is strictly negative and the shared flag is
                // clear. At exactly zero seconds, neither branch runs on that tick.
                Packet temp = Packet.GetTemp();
                temp.Add((byte)1);
                // The flag is set before sending so a later tick cannot send twice.
                Singleton<Society>.Inst.m_GiveOtherMoney.m_IsTimeUp = true;
                ClientSocket.Send(21, 57, temp);
            }
        }

        /// <summary>
        /// 刷新給予其他人錢的UI
        /// </summary>
        public void DanamicGiveOtherMoney()
        {
            // index counts the frames filled so far. Every frame is hidden first, then frames are
            // filled in order.
            int index = 0;
            for (int i = 0; i < m_HeroFrame.Length; i++)
            {
                m_HeroFrame[i].gameObject.SetActive(false);
            }
            // A member gets a frame only when its ID is above 1 and it has not been donated to
            // yet. The frame's name is set to the ID, and OnClick_HeroGiveOtherMoney reads that
            // name back.
            for (int i = 0;
                    i < Singleton<Society>.Inst.m_GiveOtherMoney.m_MenData.Length;
                    i++)
            {
                if (Singleton<Society>.Inst.m_GiveOtherMoney.
                    m_MenData[i].m_ID > 1 &&
                    Singleton<Society>.Inst.m_GiveOtherMoney.
                    m_MenData[i].m_donation == 0)
                {
                    m_HeroFrame[index].gameObject.SetActive(true);
                    m_HeroFrame[index].gameObject.name = Singleton<Society>.
                                                         Inst.m_GiveOtherMoney.m_MenData[i].m_ID.ToString();
                    m_HeroFrame[index++].SetGuildActivityGiveOtherMoney(
                        Singleton<Society>.Inst.m_GiveOtherMoney.m_MenData[i].m_ID);
                }
            }
            float totalpos = 0;
            GiveOtherMoneyData DonateData = Singleton<Society>.Inst.
                                            m_GiveOtherMoney;
            // With one member, the parent is shifted by minus frame 0's x so that frame sits at
            // the original x.
            if (1 == DonateData.m_MenCount)
            {
                m_HeroParent.localPosition = new Vector3(m_OriginPos.x -
                        m_HeroFrame[0].transform.localPosition.x, m_OriginPos.y, 0);
            }
            else if (DonateData.m_MenCount > 1)
            {
                // With several members, the parent is shifted so the midpoint of the first and
                // m_MenCount-th frames sits at the original x. For frames at -200 and -100, the
                // midpoint is -150 and the parent moves to origin.x + 150.
                totalpos = (m_HeroFrame[DonateData.m_MenCount -
                                        1].transform.localPosition.x +
                            m_HeroFrame[0].transform.localPosition.x) / 2;
                totalpos = m_OriginPos.x - totalpos;
                m_HeroParent.localPosition = new Vector3(totalpos,
                        m_OriginPos.y, 0);
            }
        }

        /// <summary>
        /// 按下俠客時的功能
        /// </summary>
        /// <param name="iGbj">俠客ID的物件</param>
        public void OnClick_HeroGiveOtherMoney(GameObject iGbj)
        {
            int iPrice = 0;
            int addValue = 0;
            int iReward = 0;
            // The hero ID comes from the frame name, and reward row ID-1 is used. That row's
            // condition[0], cast to EUISell, picks the sell entry whose price applies.
            iPrice = Singleton<Data>.Inst.uiSellData[
                         (EUISell)(int)Singleton<Data>.Inst.guildActivityRewardData[
                             iGbj.name.ToInt() - 1].condition[0]].price;
            iReward = (int)Singleton<Data>.Inst.guildActivityRewardData[
                          iGbj.name.ToInt() - 1].rewardData[1].parameters[1];

            // At the donation cap, the same throttled message 512028 is shown as for the refresh
            // button.
            if (Singleton<Society>.Inst.m_GiveOtherMoney.m_DoanteCount >=
                Singleton<Society>.Inst.m_GiveOtherMoney.MaxDonateCount)
            {
                if (UIs.GetUI<UIGuildActivity>().CheckSendTime())
                {
                    UIs.AddCenterMessage(Text.Get(512028));
                }
                return;
            }
            // Donations are paid in money, not cash. If the balance is short, the silver purchase
            // UI opens.
            if ((long)Singleton<Role>.Inst.roleData.money <
                iPrice)
            {

                UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver);
                return;
            }
            D.Log("俠客ID : " + iGbj.name);
            int pageindex = (iGbj.name.ToInt() - 2) / 5;
            // The row's text is formatted with the price, rewardData[1] amount and rewardData[0]
            // amount, in that order.
            addValue = (int)Singleton<Data>.Inst.guildActivityRewardData[
                           iGbj.name.ToInt() - 1].rewardData[0].parameters[1];
            string text = string.Format(
                              string.Format(Text.Get(Singleton<Data>.Inst.guildActivityRewardData[
                                                         iGbj.name.ToInt() - 1].rewardString), iPrice, iReward, addValue));
            // The title ID is 512056 + ID - 2, so ID 2 gives 512056 and ID 6 gives 512060. The ID
            // is passed as a byte parameter to the callback.
            UIs.OpenUI < UICheckBox > (Text.Get((uint) (512056
                                                        + iGbj.name.ToInt()
                                                        - 2)), text, Text.Get(512026), Text.Get(512027),
                                       string.Empty, new UICheckBox.CheckCallback(GiveOtherMoneyCallback), (byte)iGbj.name.ToInt());
        }

        /// <summary>
        /// 給予其他人錢開啟
        /// </summary>
        public void GiveOtherMoneyCallback(UICheckBox.ECheckResult result,
                                           object param, bool extraCheck)
        {
            // The box is closed first. The byte parameter is the hero ID passed in by
            // OnClick_HeroGiveOtherMoney.
            UIs.CloseUI<UICheckBox>();
            byte id = (byte)param;
            // Resolves the same sell entry from the reward row as the click handler did.
            EUISell uisell = (EUISell)(int)Singleton<Data>.Inst.
                             guildActivityRewardData[id -
                                     1].condition[0];
            switch (result)
            {
                case UICheckBox.ECheckResult.True:
                    {
                        // Money is checked again at confirm time, because the balance may have
                        // changed while the box was open.
                        ulong role = Singleton<Role>.Inst.roleData.money;
                        UISellData cost =
                            Singleton<Data>.Inst.uiSellData[uisell];
                        if ((long)role < cost.price)
                        {
                            UIs.OpenUI<UIBuy_interface>(
                                EUISell.BuySilver);
                            break;
                        }
                        // Consumes one of the sell entry and sends the hero ID as a consume
                        // parameter.
                        Singleton<Mall>.Inst.Send_UIConsume(uisell, 1, 0, new
                                                            UIConsumerParams[] { new UIConsumerParams(id, 0) });
                        break;
                    }
                case UICheckBox.ECheckResult.False:
                    break;
            }
        }
    }

    /// <summary>
    /// 師徒系統的UI架構
    /// </summary>
    public class GuildActivityMasterTeachMe
    {
        /// <summary>
        /// The root of the master/apprentice panel.
        /// </summary>
        public GameObject Self;
        public UILabel m_Label_Title;
        public UILabel m_Label_Btn_MasterTeachMe;
        public UILabel m_Label_SurplusTime;
        /// <summary>
        /// UpdateUI shows Baizen while the countdown has time left and Zendean otherwise.
        /// </summary>
        public GameObject m_Baizen;
        public GameObject m_Zendean;
        public UILabel m_Label_BaizenReward;
        public UILabel m_Label_ZendeanReward;
        /// <summary>
        /// All UIButton components on the single action button. They are enabled and disabled
        /// together.
        /// </summary>
        private UIButton[] m_BtnArray_MasterTeamchMe;
        public UIHeroFrame m_MasterTeamchMeFrame;

        /// <summary>
        /// Looks up the fixed child paths and fills the cost text from the BuyMasterTeachMe price
        /// once.
        /// </summary>
        public GuildActivityMasterTeachMe(GameObject iGbj)
        {
            Self = iGbj;
            m_Baizen = Self.FindChild("MasterTeachMeInfo/Baizen").gameObject;
            m_Zendean = Self.FindChild("MasterTeachMeInfo/Zendean").gameObject;
            m_Label_SurplusTime = m_Baizen.FindChild("Label_SurplusTime").GetComponent<UILabel>();
            m_Label_Title = Self.FindChild("MasterTeachMeInfo/Label_Title").
                            GetComponent<UILabel>();
            m_Label_BaizenReward = m_Baizen.FindChild("Rewards/Label_Reward").
                                   GetComponent<UILabel>();
            m_Label_ZendeanReward = m_Zendean.FindChild("Label_Reward").
                                    GetComponent<UILabel>();
            m_Label_Btn_MasterTeachMe = Self.FindChild("MasterTeachMeInfo/Btn_MasterTeachMe/Animation/Label").
                                        GetComponent<UILabel>();
            m_BtnArray_MasterTeamchMe = Self.FindChild(
                                            "MasterTeachMeInfo/Btn_MasterTeachMe").
                                        GetComponents<UIButton>();
            m_Zendean.FindChild("Label_Cost").GetComponent<UILabel>().text =
                string.Format(Text.Get(513023), Singleton<Data>.Inst.uiSellData[EUISell.BuyMasterTeachMe].price);

            float LocalScale = 1.2f;
            // A pooled hero frame is placed under Baizen at (360, 65), scaled to 1.2.
            m_MasterTeamchMeFrame = UIs.GetUI<UIFrame>().GetHeroFrameObj().
                                    GetComponent<UIHeroFrame>();
            m_MasterTeamchMeFrame.transform.parent = m_Baizen.transform;
            m_MasterTeamchMeFrame.LocalScale(new Vector3(LocalScale,
                                             LocalScale, LocalScale));
            m_MasterTeamchMeFrame.LocalPostion(new Vector3(360, 65, 0));
            m_MasterTeamchMeFrame.SetActive(true);
            //生出兩個獎勵
            ShowLucky(639, m_Label_ZendeanReward);
            // Lucky bag 639 fills the Zendean reward list and 640 fills the Baizen list.
            ShowLucky(640, m_Label_BaizenReward);
        }

        /// <summary>
        /// 顯示迴圈幸運獎勵
        /// </summary>
        /// <param name="iluckyid">幸運物品的ID</param>
        /// <param name="iLabel">幸運標籤</param>
        private void ShowLucky(ushort iluckyid, UILabel iLabel)
        {
            // Row 0 of the guild reward table supplies the numbers used in the header text.
            GuildActivityRewardData guildactabout = Singleton<Data>.Inst.
                                                    guildActivityRewardData[0];
            string iStringFormat = "{0}×{1}";
            int index = 0;
            RewardData reward = new RewardData();
            GameObject gbj = null;
            Vector3 localpostion = iLabel.transform.localPosition;
            int addvalue = 0;
            // Rewards are read in order until the first entry whose item ID is 0.
            for (int i = 0; i < Singleton<Data>.Inst.luckyBagData[iluckyid].
                 rewards.Length; i++)
            {
                if (0 == Singleton<Data>.Inst.luckyBagData[iluckyid].
                    rewards[i].itemId)
                {
                    break;
                }
                reward = Singleton<Data>.Inst.luckyBagData[iluckyid].
                         rewards[i];
                // On the first real reward the header label is set. Bag 639 uses text 513017 with
                // the amounts of rewardData[0] and [1], and bag 640 uses 513016 with the amount of
                // rewardData[2].
                if (0 == index)
                {
                    uint i_ArrayIndex = (uint)(iluckyid == 639 ? 513017 : 513016);
                    string text = Text.Get(i_ArrayIndex);
                    if (i_ArrayIndex == 513016)
                    {
                        iLabel.text = string.Format(Text.Get(i_ArrayIndex),guildactabout.rewardData[2].parameters[1]);
                    }
                    else if (i_ArrayIndex == 513017)
                    {
                        iLabel.text = string.Format(Text.Get(i_ArrayIndex), guildactabout.rewardData[0].parameters[1], guildactabout.rewardData[1].parameters[1]);
                    }
                }
                index++;
                // Each reward becomes a copy of the header label, added under the same parent,
                // showing item name × amount.
                gbj = (GameObject)Instantiate(iLabel.gameObject);
                gbj.GetComponent<UILabel>().text = string.Format(iStringFormat,
                                                   Text.Get(Singleton<Data>.Inst.itemData[reward.itemId].name),
                                                   reward.parameters[1]);
                iLabel.transform.parent.AddChild(gbj);
                gbj.LocalScale(Vector3.one);
                // The first copy sits 38 units below the header and each later one 30 below the
                // previous. A header at y = 0 gives -38, -68, -98.
                if (index == 1)
                {
                    addvalue = 38;
                }
                else
                {
                    addvalue = 30;
                }
                gbj.LocalPostion(new Vector3(localpostion.x,
                                             localpostion.y - addvalue, 0));
                localpostion = gbj.transform.localPosition;
            }
            // For bag 639, ICON4 goes 15 below the last line and Label_Cost twice the last step
            // below it. Lines ending at -98 give ICON4 -113 and cost -158. With no rewards, the
            // step stays 0.
            if (iluckyid == 639)
            {
                Vector3 vectorpos = m_Zendean.FindChild("ICON4").localPosition;
                m_Zendean.FindChild("ICON4").localPosition = new Vector3(
                    vectorpos.x, localpostion.y - 15, 0);
                vectorpos = m_Zendean.FindChild("Label_Cost").localPosition;
                m_Zendean.FindChild("Label_Cost").localPosition = new Vector3(
                    vectorpos.x, localpostion.y - addvalue * 2, 0);
            }
        }

        /// <summary>
        /// 接收封包更新UI
        /// </summary>
        public void UpdateUI()
        {
            // Does nothing while the panel is inactive.
            if (false == Self.activeSelf) return;
            GuildActivityRewardData guildactabout = Singleton<Data>.Inst.
                                                    guildActivityRewardData[0];
            TimeSpan timepsan = Singleton<Society>.Inst.
                                m_MasterTeachMe.m_EndDataTime -
                                Singleton<Role>.Inst.serverDateTime;
            // While time remains, the Baizen page is shown. An m_Baijin of 0 shows the reward and
            // enables the button; 1 shows the "already done" label and disables it.
            if (timepsan.TotalSeconds > 0)
            {
                m_Baizen.gameObject.SetActive(true);
                if (Singleton<Society>.Inst.m_MasterTeachMe.m_Baijin == 0)
                {
                    m_Baizen.FindChild("Label_AlreadyBaizen").gameObject.SetActive(false);
                    m_Label_BaizenReward.transform.parent.SetActive(true);
                    for (int i = 0; i < m_BtnArray_MasterTeamchMe.Length; ++i)
                    {
                        m_BtnArray_MasterTeamchMe[i].isEnabled = true;
                        m_BtnArray_MasterTeamchMe[i].SetState(
                            UIButtonColor.State.Normal, true);
                    }
                }
                else if (Singleton<Society>.Inst.m_MasterTeachMe.m_Baijin == 1)
                {
                    m_Label_BaizenReward.transform.parent.SetActive(false);
                    m_Baizen.FindChild("Label_AlreadyBaizen").gameObject.SetActive(true);
                    for (int i = 0; i < m_BtnArray_MasterTeamchMe.Length; ++i)
                    {
                        m_BtnArray_MasterTeamchMe[i].isEnabled = false;
                        m_BtnArray_MasterTeamchMe[i].SetState(
                            UIButtonColor.State.Disabled, true);
                    }
                }
                // Fills the master's frame, name and remaining time. The time uses the same hours,
                // minutes, seconds split as the donation countdown.
                m_MasterTeamchMeFrame.SetGuiladActivityMasterTeachMe();
                m_Baizen.FindChild("Label_Master").GetComponent<UILabel>().text =
                    string.Format(Text.Get(513004), Singleton<Society>.Inst.m_MasterTeachMe.m_ZedeanName);

                m_Label_SurplusTime.text =
                    string.Format(Text.Get(513011), Mathf.FloorToInt((float)timepsan.TotalHours),
                                  Mathf.FloorToInt((float)(timepsan.TotalMinutes % 60)), timepsan.Seconds);
                m_Zendean.gameObject.SetActive(false);

                // The button text shows m_Baijin against a limit of 1.
                m_Label_Btn_MasterTeachMe.text =
                    string.Format(Text.Get(513012), Singleton<Society>.Inst.m_MasterTeachMe.m_Baijin,
                                  1);
                m_Label_Title.text = Text.Get(513015);
            }
            else
            {
                // Once time has run out, the Zendean purchase page is shown. An m_Zendean of 1
                // disables the button and 0 enables it; any other value leaves the button as it
                // was.
                m_Baizen.gameObject.SetActive(false);
                if (Singleton<Society>.Inst.m_MasterTeachMe.m_Zendean == 1)
                {
                    for (int i = 0; i < m_BtnArray_MasterTeamchMe.Length; ++i)
                    {
                        m_BtnArray_MasterTeamchMe[i].isEnabled = false;
                        m_BtnArray_MasterTeamchMe[i].SetState(
                            UIButtonColor.State.Disabled, true);
                    }
                }
                else if (Singleton<Society>.Inst.m_MasterTeachMe.m_Zendean == 0)
                {
                    for (int i = 0; i < m_BtnArray_MasterTeamchMe.Length; ++i)
                    {
                        m_BtnArray_MasterTeamchMe[i].isEnabled = true;
                        m_BtnArray_MasterTeamchMe[i].SetState(
                            UIButtonColor.State.Normal, true);
                    }
                }
                m_Zendean.gameObject.SetActive(true);
                m_Label_Btn_MasterTeachMe.text =
                    string.Format(Text.Get(513013), Singleton<Society>.Inst.m_MasterTeachMe.m_Zendean,
                                  1);
                m_Label_Title.text = Text.Get(513014);
            }
        }

        /// <summary>
        /// 計時器指到時會來喊單獨更新
        /// </summary>
        public void SurplusTime()
        {
            // Called by the countdown. It redraws only the time label while time remains and the
            // page kind is 2.
            TimeSpan timepsan =
                Singleton<Society>.Inst.m_MasterTeachMe.m_EndDataTime -
                Singleton<Role>.Inst.serverDateTime;
            if (timepsan.TotalSeconds > 0 &&
                Singleton<Society>.Inst.m_MasterTeachMe.m_PageKind == 2)
            {
                m_Label_SurplusTime.text =
                    string.Format(Text.Get(513011), Mathf.FloorToInt((float)timepsan.TotalHours),
                                  Mathf.FloorToInt((float)(timepsan.TotalMinutes % 60)), timepsan.Seconds);
            }
            else
            {
                // Otherwise the shared page kind goes back to 1 and the whole panel is redrawn.
                // With no time left, that shows the Zendean page.
                Singleton<Society>.Inst.m_MasterTeachMe.m_PageKind = 1;
                UpdateUI();
            }
        }
    }

    /// <summary>
    /// 薪資的UI顯示結構物件
    /// </summary>
    public class GuildActivitySalary
    {
        /// <summary>
        /// The root of the salary panel.
        /// </summary>
        public GameObject Self;
        /// <summary>飘字為有VIP加成顯示色</summary>
        private static Color32[] m_Color = new Color32[]
        {
            new Color32(101, 76, 51, 217),
            new Color32(255, 85, 85, 255),
            new Color32(251, 239, 104, 255)
        };
        /// <summary>
        /// Each row's VIP badge sprite, its bonus label, and the VIP level label inside the sprite.
        /// </summary>
        public struct SalaryVip
        {
            public UISprite m_Vippic;
            public UILabel m_Vipaddition;
            public UILabel m_VipLv;

            /// <summary>
            /// Shows or hides the badge and the bonus label together. The level label sits under
            /// the badge sprite, so it follows the badge.
            /// </summary>
            public void Show(bool iIsShow)
            {
                m_Vippic.SetActive(iIsShow);
                m_Vipaddition.SetActive(iIsShow);
                if (iIsShow)
                {
                    string iStringAddtion = "X{0}%";
                    string iStringVip = "VIP";
                    // The bonus is shown as a total percentage: a VIP bonus of 20 displays
                    // "X120%".
                    m_Vipaddition.text = string.Format(iStringAddtion,
                                                       (Singleton<Data>.Inst.vipData[(ushort)
                                                               Singleton<Role>.Inst.roleData.vip].
                                                        GuildActivitySalaryAddtion + 100));
                    // VIP 0 gets colour 0 and plain "VIP". VIP 3 gets colour 2 and "VIP3".
                    m_Vippic.color = (Singleton<Role>.Inst.roleData.vip > 0 ?
                                      m_Color[2] : m_Color[0]);
                    m_VipLv.text = (Singleton<Role>.Inst.roleData.vip > 0 ?
                                    (iStringVip + Singleton<Role>.Inst.roleData.vip.
                                     ToString()) : iStringVip);
                }
            }
        }
        /// <summary>
        /// One entry per child of Info_Title, and each child must have the Sprite_Vip and
        /// Label_VipAddition paths.
        /// </summary>
        private SalaryVip[] m_SalaryVip;
        /// <summary>因顯示不同而產生的潔件</summary>
        private UILabel m_Label_BtnTitle;
        /// <summary>vip的坐標用</summary>
        private Vector3 m_VipPos;
        private UILabel m_LabTodayReputation;

        public GuildActivitySalary(GameObject iGbj)
        {
            Self = iGbj;
            Transform cachetransform = Self.FindChild("Info_Title");
            m_Label_BtnTitle = Self.FindChild("Btn_Get/Animation/Label").
                               GetComponent<UILabel>();
            // Sized from the child count after CreateUI has added the cloned rows.
            m_SalaryVip = new SalaryVip[cachetransform.childCount];
            m_LabTodayReputation = Self.FindChild("Label_reputation").GetComponent<UILabel>();
            for (int i = 0; i < cachetransform.childCount; ++i)
            {
                m_SalaryVip[i].m_VipLv = cachetransform.GetChild(i).FindChild(
                                             "Sprite_Vip/Label_Viplv").GetComponent<UILabel>();
                m_SalaryVip[i].m_Vippic = cachetransform.GetChild(i).FindChild("Sprite_Vip").
                                          GetComponent<UISprite>();
                m_SalaryVip[i].m_Vipaddition = cachetransform.GetChild(i).FindChild(
                                                   "Label_VipAddition").GetComponent<UILabel>();
                // Every badge starts hidden. SetVipSprite later shows the one for the player's
                // tier.
                m_SalaryVip[i].m_Vippic.SetActive(false);
                m_SalaryVip[i].m_Vipaddition.SetActive(false);
            }
        }

        /// <summary>
        /// 設定物品發放量
        /// </summary>
        private void SetVipAddition()
        {
            // Every bonus label gets colour 1 when the player has any VIP level and colour 0
            // otherwise.
            for (int i = 0; i < m_SalaryVip.Length; ++i)
            {
                if (Singleton<Role>.Inst.roleData.vip > 0)
                {
                    m_SalaryVip[i].m_Vipaddition.color = m_Color[1];
                }
                else
                {
                    m_SalaryVip[i].m_Vipaddition.color = m_Color[0];
                }
            }
        }

        /// <summary>
        /// 設定vip的顯示分類sprite
        /// </summary>
        private void SetVipSprite()
        {
            // Hides the first badge found showing before picking the new one, so one badge is
            // shown at a time.
            for (int i = 0; i < m_SalaryVip.Length; ++i)
            {
                if (m_SalaryVip[i].m_Vippic.gameObject.activeSelf)
                {
                    m_SalaryVip[i].Show(false);
                    break;
                }
            }
            int index = 0;
            // Same tier scan as GetSalary. The matching row minus 21 is the index of the on-screen
            // row.
            for (int i = 21; i < 30; ++i)
            {
                GuildActivityRewardData guildactabout = Singleton<Data>.
                                                        Inst.guildActivityRewardData[i];
                if (guildactabout.conditionKind == EGuildRewardConditionKind.
                    Level && Singleton<Role>.Inst.roleData.level >=
                    guildactabout.condition[0] &&
                    Singleton<Role>.Inst.roleData.level <=
                    guildactabout.condition[1])
                {
                    index = i - 21;
                    break;
                }
            }
            // A player below the lowest tier's minimum level gets no badge.
            if (0 == index && Singleton<Role>.Inst.roleData.level <
                Singleton<Data>.Inst.guildActivityRewardData[21].condition[0])
            {
                return;
            }
            m_SalaryVip[index].Show(true);
        }

        /// <summary>
        /// 更新UI
        /// </summary>
        public void UpDateUI()
        {
            // Does nothing while the panel is inactive. Otherwise it refreshes the colours, the
            // badge, the claimed or unclaimed button text (flag 2403) and the reputation.
            if (false == Self.gameObject.activeSelf) return;
            SetVipAddition();
            SetVipSprite();
            m_Label_BtnTitle.text = Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.
                                    m_FlagsByteArray, 2403) ? Text.Get(511032) : Text.Get(511034);
            m_LabTodayReputation.text = string.Format(Text.Get(511035),Singleton<Role>.Inst.roleData.m_GuildReputation);
        }
    }

    /// <summary>
    /// 聚眾喊話的UI顯示
    /// </summary>
    public class GuildActivityGatherGroundOfPeople
    {
        /// <summary>
        /// The root of the gathering panel.
        /// </summary>
        public GameObject Self;
        /// <summary>聚眾喊話的人數</summary>
        private UILabel m_Label_ReachMenCount;
        /// <summary>幸運袋名稱次數</summary>
        private UILabel m_Label_LuckyBagCount;
        /// <summary>經驗值名稱加成%數</summary>
        private UILabel m_Label_Expaddition;
        /// <summary>金錢加乘%數</summary>
        private UILabel m_Label_Moneyaddition;
        /// <summary>簽到按鈕顯示名稱</summary>
        private UILabel m_Label_BtnSign;
        /// <summary>取幸運袋按鈕名稱</summary>
        private UILabel m_Label_BtnReward;
        /// <summary>簽到按鈕</summary>
        private UIButton[] m_BtnArraySign;
        /// <summary>取幸運袋按鈕</summary>
        private UIButton[] m_BtnArrayReward;
        private bool m_IsFake = true;
        /// <summary>
        /// 聚眾喊話的本土UI
        /// </summary>
        /// <param name="iGbj"></param>
        public GuildActivityGatherGroundOfPeople(GameObject iGbj)
        {
            Self = iGbj;
            // Each button's UIButton components are collected so they can be enabled together. The
            // label comes from the first component's object.
            m_BtnArraySign = Self.FindChild("Btn_Sign").GetComponents<UIButton>();
            m_BtnArrayReward = Self.FindChild("Btn_Reward").GetComponents<
                               UIButton>();
            m_Label_BtnSign = m_BtnArraySign[0].FindChild("Animation/Label").
                              GetComponent<UILabel>();
            m_Label_BtnReward = m_BtnArrayReward[0].FindChild(
                                    "Animation/Label").GetComponent<UILabel>();

            m_Label_ReachMenCount = Self.FindChild("Info_Bottom/Label_ReachMenCount").
                                    GetComponent<UILabel>();
            m_Label_LuckyBagCount = Self.FindChild(
                                        "Info_Bottom/Label_LuckyBagCount").
                                    GetComponent<UILabel>();
            m_Label_Expaddition = Self.FindChild("Info_Bottom/Label_Expaddition").
                                  GetComponent<UILabel>();
            m_Label_Moneyaddition = Self.FindChild(
                                        "Info_Bottom/Label_Moneyaddition").GetComponent<UILabel>();
        }
        /// <summary>
        /// 更新這個結構物件的所有滴代碼
        /// </summary>
        public void UpdateUI()
        {
            // Does nothing while the panel is inactive.
            if (false == Self.activeSelf) return;
            // Button texts switch on flags 2801 (signed in) and 2802 (reward claimed).
            m_Label_BtnSign.text = Function.GetFlag(Singleton<Role>.Inst.
                                                    m_RDBFlagS.m_FlagsByteArray, 2801) ? Text.Get(514031) :
                                   Text.Get(514030);
            m_Label_BtnReward.text = Function.GetFlag(Singleton<Role>.Inst.
                                     m_RDBFlagS.m_FlagsByteArray, 2802) ? Text.Get(514033) :
                                     Text.Get(514032);
            // Uses server time. Friday from 05:00 (Hour > 4) is sign-in time, and Saturday or
            // Sunday from 05:00 is claim time. Any other time, including Friday 04:30, disables
            // both.
            if (Singleton<Role>.Inst.serverDateTime.DayOfWeek ==
                DayOfWeek.Friday &&
                Singleton<Role>.Inst.serverDateTime.Hour > 4)
            {
                BtnAction(true);
            }
            else if (GUtil.In(Singleton<Role>.Inst.serverDateTime.DayOfWeek,
                        DayOfWeek.Saturday, DayOfWeek.Sunday) &&
                     Singleton<Role>.Inst.serverDateTime.Hour > 4)
            {
                BtnAction(false);
            }
            else
            {
                // One index walks both arrays, so both buttons must carry the same number of
                // UIButton components.
                for (int i = 0; i < m_BtnArraySign.Length; ++i)
                {
                    m_BtnArraySign[i].isEnabled = false;
                    m_BtnArrayReward[i].isEnabled = false;
                    BtnSetState(m_BtnArraySign[i], false);
                    BtnSetState(m_BtnArrayReward[i], false);
                }
            }
            m_Label_ReachMenCount.text = string.Format(Text.Get(514026), Singleton<Society>.Inst.
                                                       m_GatherGroundOfPeople.m_SingMenCount);
            m_Label_LuckyBagCount.text = string.Format(Text.Get(514027), Singleton<Society>.
                                                       Inst.m_GatherGroundOfPeople.GetLuckyBagCount());
            // The experience and money labels both show the value from GetExpMoneyAddition.
            m_Label_Expaddition.text = string.Format(Text.Get(514028), Singleton<Society>.Inst.
                                                     m_GatherGroundOfPeople.GetExpMoneyAddition());
            m_Label_Moneyaddition.text = string.Format(Text.Get(514029), Singleton<Society>.
                                                       Inst.m_GatherGroundOfPeople.GetExpMoneyAddition());
        }

        /// <summary>
        /// 按鈕顯示動作的結構
        /// </summary>
        /// <param name="iIsSign">是否是簽到動作，false為領取聚眾喊話</param>
        private void BtnAction(bool iIsSign)
        {
            // Enables one button and disables the other, then the flags override: a done sign-in
            // or a claimed reward disables its button even on its own day.
            for (int i = 0; i < m_BtnArraySign.Length; ++i)
            {
                m_BtnArraySign[i].isEnabled = iIsSign;
                m_BtnArrayReward[i].isEnabled = !iIsSign;
                BtnSetState(m_BtnArraySign[i], iIsSign);
                BtnSetState(m_BtnArrayReward[i], !iIsSign);
            }
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.
                                 m_FlagsByteArray, 2801))
            {
                for (int i = 0; i < m_BtnArraySign.Length; ++i)
                {
                    m_BtnArraySign[i].isEnabled = false;
                    BtnSetState(m_BtnArraySign[i], false);
                }
            }
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.
                                 m_FlagsByteArray, 2802))
            {
                for (int i = 0; i < m_BtnArraySign.Length; ++i)
                {
                    m_BtnArrayReward[i].isEnabled = false;
                    BtnSetState(m_BtnArrayReward[i], false);
                }
            }
        }
        /// <summary>
        /// 按鈕顯示狀態
        /// </summary>
        /// <param name="iBtn">按鈕物件</param>
        /// <param name="iIsEnable">True為可用，False為不可用</param>
        private void BtnSetState(UIButton iBtn, bool iIsEnable)
        {
            // True maps to the Normal look and false to the Disabled look.
            UIButtonColor.State color = iIsEnable ?
                                        UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
            iBtn.SetState(color, true);
        }
    }

    /// <summary>
    /// 軍團活動任務的結構
    /// </summary>
    public class GuildActivityMession
    {
        /// <summary>
        /// Five mission rows, each a MessionUint.
        /// </summary>
        private MessionUint[] m_MessionUint;
        private GameObject m_BtnRefreshMession;
        private GameObject Self;
        public UILabel m_LabelComplishCount;
        public GuildActivityMession()
        {
            m_MessionUint = new MessionUint[5];
            GameObject gbj = null;
            for (int i = 0; i < m_MessionUint.Length; ++i)
            {
                m_MessionUint[i] = new MessionUint(gbj);
            }
        }

        public void UpdateUI()
        {
            if (false == Self.activeSelf) return;
            // Fills one row per mission in the shared Society data, then shows the completed
            // count.
            for (int i = 0; i < Singleton<Society>.Inst.m_Mession.m_MessionCount; ++i)
            {
                m_MessionUint[i].SetData(
                    Singleton<Society>.Inst.m_Mession.m_ArrayMessionData[i]);
            }
            m_LabelComplishCount.text = Singleton<Society>.Inst.m_Mession.
                                        m_ComplishedCount.ToString();
        }

        /// <summary>
        /// 任務訊息列
        /// </summary>
        public class MessionUint
        {
            /// <summary>星星數量，1~5</summary>
            private enum EStar : byte
            {
                /// <summary>
                /// Star levels 1 to 5, matching the count in the mission data.
                /// </summary>
                White = 1, Green, Blue, Purple, Golden
            }
            private GameObject Self;
            private EStar m_Star;
            public UIItemFrame m_ItemFram;
            private GameObject m_BtnAccept;
            private UILabel m_LabelGiveItem;
            public MessionUint(GameObject iGbj)
            {
                Self = iGbj;
                m_ItemFram = UIs.GetUI<UIItemFrame>().GetComponent<UIItemFrame>();
                m_ItemFram.transform.parent = Self.transform;
                m_ItemFram.LocalPostion(Vector3.one);
                m_BtnAccept.AddComponent<UIEventListener>().
                onClick = OnClick_AcceptMession;
            }

            /// <summary>
            /// 顯示結構相對應的資料
            /// </summary>
            /// <param name="iData">任務訊息</param>
            public void SetData(GuildActivityMessionData.MessionData iData)
            {
                // The mission's star count is cast straight to EStar.
                m_Star = (EStar)iData.m_StarCount;
                switch (m_Star)
                {
                    case EStar.White:
                        break;
                    case EStar.Green:
                        break;
                    case EStar.Blue:
                        break;
                    case EStar.Purple:
                        break;
                    case EStar.Golden:
                        break;
                }
            }

            /// <summary>
            /// 接受任務
            /// </summary>
            private void OnClick_AcceptMession(GameObject iGbj)
            {
                Packet temp = Packet.GetTemp();
                ClientSocket.Send(0, 0, false);
            }
        }
    }
}
