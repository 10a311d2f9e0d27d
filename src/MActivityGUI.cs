/*
 * Drives one entry of an activity list. SetItemPic runs first: it fills up to four reward frames
 * and stores the table index (m_GetActivityIndex) and the cached row (m_DataTemp), which
 * ShowRedDot, ShowTime, OnClickBtn and StartActivity all read. m_GetDataTime is public, is
 * assigned from outside, and gives the open, limit and time state. OnClickBtn branches on that
 * state. When the activity is open and its uses have reached the limit for an activity with a sell
 * id, it opens a confirm box whose callback buys a reset. Otherwise StartActivity checks level and
 * items, then opens a UI or sends a socket request chosen by the activity type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MActivityGUI : MonoBehaviour {
    #region CONST
    const byte m_CheckLabelSpace = 52;
    const byte m_ChangeDataTime = 5;
    #endregion CONST

    #region Variables
    //For Module
    public List<UISprite> m_RewardItem;
    public UILabel m_ActivityName;
    public UITexture m_ActivePicBG;
    public UILabel m_ActivityInfo;
    public UILabel m_Time;
    public UISprite m_NeedItemPic;
    public UILabel m_NeedItemCount;
    public UILabel m_LimitLevel;
    public Transform m_RedDot;
    public GameObject m_Tip;
    
    /// <summary>
    /// Grey tint that IsOpenActivity puts on the background while the activity is closed.
    /// </summary>
    private Color32 m_ActivityCloseState = new Color32(100, 100, 100, 255);

    /// <summary>
    /// Weekday characters, with index 0 for Sunday, as in DayOfWeek numbering. OpenWeekSTR maps
    /// flag position i+1 to entry i.
    /// </summary>
    private string[] WeekWord = new string[] { "日", "一", "二", "三", "四", "五", "六" };

    /// <summary>
    /// OnClickInfo treats this as one-based and subtracts 1 before passing it on.
    /// </summary>
    public int m_GetDataIndex;          //索引值
    /// <summary>
    /// Set by SetItemPic and used as the key into m_DactivityData and cast to EActivityType. Minus
    /// 1, it is the slot in activityTimes and in the red-dot index.
    /// </summary>
    private byte m_GetActivityIndex;    //表格index值
    /// <summary>
    /// ShowTime null-checks this, but the other methods read it directly, so it must be assigned
    /// before they run.
    /// </summary>
    public ActivitySaveTime m_GetDataTime;
    private ActivityData m_DataTemp;
    /// <summary>
    /// Created lazily with four slots and reused across SetItemPic calls, so each frame is built
    /// only once.
    /// </summary>
    private GameObject[] m_ItemFrameObj;
    private GameObject m_ActivityNeedObj;
    private ItemData m_ItemData;

    private int m_DifferenceVaule;
    #endregion Variables

    #region SetPic

    /// <summary>
    /// 放入圖片
    /// </summary>
    /// <param name="iIndex"></param>
    public void SetItemPic(ushort iIndex)
    {
        // Slot i of the frames reads rewards[i], so m_RewardItem must hold at most four entries
        // and the activity must have at least that many rewards.
        if (m_ItemFrameObj == null)
        {
            m_ItemFrameObj = new GameObject[4];
        }

        for (byte i = 0; i < m_RewardItem.Count; i++)
        {
            if (m_ItemFrameObj[i] == null)
            {
                // A frame is created only for an empty slot. Later calls just move it and refresh
                // its item.
                m_ItemFrameObj[i] = UIs.GetUI<UIFrame>().GetItemFrameObj(false, false, false, false, false, false, false, false);
            }

            // The frame takes the placeholder sprite's parent and local position, so it sits where
            // that sprite is. Unity keeps the world transform when a parent is set, so the scale
            // is reset to one afterwards.
            m_ItemFrameObj[i].transform.parent = m_RewardItem[i].transform.parent;
            m_ItemFrameObj[i].transform.localScale = Vector3.one;
            m_ItemFrameObj[i].transform.localPosition = m_RewardItem[i].transform.localPosition;


            m_ItemFrameObj[i].GetComponent<UIItemFrame>().SetCommonInfoItem(Singleton<Data>.Inst.m_DactivityData[(byte)iIndex].rewards[i].itemId, true, 1);
            m_ItemFrameObj[i].SetActive(true);
        }

        // The index and row are stored only after the loop. Every later method depends on them.
        m_GetActivityIndex = (byte)iIndex;
        m_DataTemp = Singleton<Data>.Inst.m_DactivityData[m_GetActivityIndex];

    }
    #endregion SetPic

    public void IsOpenActivity()
    {
        // Resetting to white first lets a reused entry that was closed earlier show normal colour
        // once it is open. Only the closed case needs more work.
        m_ActivePicBG.color = Color.white;

        if (!m_GetDataTime.m_isOnOff)
        {
            m_ActivePicBG.color = m_ActivityCloseState;

            if (!m_GetDataTime.m_isLimit)
            {

            }

            ShowRedDot();

            return;
        }

    }

    /// <summary>
    /// 需求圖示
    /// </summary>
    /// <param name="iIsSet">是否啟用</param>
    public void ActivityNeed(bool iIsSet, ushort iItemID = 0, uint iTimes = 0)
    {
        // Both widgets follow iIsSet first. When set, each is then decided again: the picture
        // shows only for an item id above 0, and the count only for nonzero times.
        m_NeedItemPic.SetActive(iIsSet);
        m_NeedItemCount.SetActive(iIsSet);

        if (iIsSet)
        {

            // If the item id is not in itemData, the sprite keeps its previous name.
            if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out m_ItemData))
            {
                m_NeedItemPic.spriteName = string.Format("{0:00000}", m_ItemData.icon.ToString());
            }


            m_NeedItemPic.gameObject.SetActive(iItemID > 0);
            m_NeedItemCount.text = iTimes.ToString();

            m_NeedItemCount.SetActive(iTimes != 0);
        }
    }

    /// <summary>
    /// 顯示微小紅點
    /// </summary>
    public void ShowRedDot()
    {

        // Index 0 is the byte default before SetItemPic runs, and subtracting 1 below would give
        // -1, so nothing is done.
        if (m_GetActivityIndex == 0)
        {
            return;
        }

        // Converts the table index to EActivityType by its numeric value, so table keys and enum
        // values have to line up.
        EActivityType tActivtyType = (EActivityType)Enum.ToObject(typeof(EActivityType), m_GetActivityIndex);
        Singleton<ActivityRedDot>.Inst.UpActivityRedDot(false, tActivtyType);

        // When open, the red-dot manager decides visibility using the zero-based index. When
        // closed, the dot is simply hidden.
        if (m_GetDataTime.m_isOnOff)
        {
            Singleton<RedDotMessage>.Inst.SetRedDot(m_RedDot, ERedDotInfo.SingelActivity, false, m_GetActivityIndex - 1);
        }
        else
        {
            m_RedDot.SetActive(m_GetDataTime.m_isOnOff);
        }

    }

    #region

    /// <summary>
    /// 時間閃爍
    /// </summary>
    public void ShowTime()
    {

        // Hidden first. The branches below may show it again.
        m_Time.gameObject.SetActive(false);

        if (m_GetDataTime == null)
        {
            return;
        }

        // With no countdown left, or with a close time set, the label shows open-day information.
        // Otherwise it formats the remaining countdown.
        if (m_GetDataTime.m_LastTime <= 0 || m_GetDataTime.m_CloseTime > 0)
        {

            // Under the required level the label stays hidden. Otherwise it shows only while the
            // activity is closed.
            if (m_DataTemp.requireLv > Singleton<Role>.Inst.roleData.level)
            {
                m_Time.gameObject.SetActive(false);
            }
            else
            {
                m_Time.gameObject.SetActive(!m_GetDataTime.m_isOnOff);
            }


            // The offset picks the flag position for today, so the day changes at 05:00 instead of
            // midnight. After 05:00, position = DayOfWeek + 1 (Monday 1 → 2, Saturday 6 → 7).
            // Before 05:00 on Sunday it is 0 + 7 = 7, Saturday's position. Before 05:00 on other
            // days it is plain DayOfWeek (Monday 1 → 1, Sunday's position), which is the previous
            // day in OpenWeekSTR's mapping.
            int iWeekIndex = 0;

            if (Singleton<Role>.Inst.serverDateTime.Hour >= 5 && Singleton<Role>.Inst.serverDateTime.Second >= 0)
                iWeekIndex = 1;
            else if (Singleton<Role>.Inst.serverDateTime.Hour < 5 && Singleton<Role>.Inst.serverDateTime.DayOfWeek == DayOfWeek.Sunday)
                iWeekIndex = 7;

            // If today's flag is set, text 550003 is shown. If not, the open days are listed and
            // the label is forced visible, even under the level gate.
            if (Function.GetFlag(m_DataTemp.weekFlag.flag, (int)Singleton<Role>.Inst.serverDateTime.DayOfWeek + iWeekIndex))
            {
                m_Time.text = Text.Get(550003);
            }
            else
            {
                m_Time.text = OpenWeekSTR(m_DataTemp.weekFlag.flag) + "開放";
                m_Time.gameObject.SetActive(true);
            }

            if (m_GetDataTime.m_isLimit)
            {
            }


        }
        else
        {
            // Splits seconds into hours, minutes and seconds. For example, 3725 gives 3725 / 3600
            // = 1, 125 / 60 = 2, and 3725 - 3720 = 5.
            int iTotal = m_GetDataTime.m_LastTime;
            int iHH = iTotal / 3600;
            int iMM = (iTotal % 3600) / 60;
            int iSS = (iTotal - (iHH * 3600 + iMM * 60));
            m_Time.text = string.Format(Text.Get(148), iHH, iMM, iSS);
            m_Time.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 開放時間
    /// </summary>
    /// <param name="iflag"></param>
    /// <returns></returns>
    private string OpenWeekSTR(byte iflag)
    {
        // Flag positions 1 to 7 give Sunday to Saturday, and the separator goes only between
        // entries. For example, positions 1 and 7 set gives Sunday's and Saturday's characters
        // joined by the separator. A flag with none set gives an empty string.
        string tSTR = string.Empty;

        for (int i = 0; i < 7; i++)
        {
            if (Function.GetFlag(iflag, i + 1))
            {

                if (tSTR != string.Empty)
                {
                    tSTR += "、";
                }

                tSTR += WeekWord[i];
            }
        }

        return tSTR;
    }

    #endregion

    /// <summary>
    /// 限制等級
    /// </summary>
    public void ShowLevelLabel(bool iIsLevelOnOff, ushort iLevel = 0)
    {
        // The text is set even when the label is hidden. iLevel defaults to 0.
        m_LimitLevel.SetActive(iIsLevelOnOff);
        m_LimitLevel.text = string.Format(Text.Get(550039), iLevel);
    }

    #region Unknow


    public void OnClickBtn()
    {
        
        D.Log("確定紐");
        D.Log("------------------" + m_GetActivityIndex + "-----------------");

        ActivityData tActivity = Singleton<Data>.Inst.m_DactivityData[m_GetActivityIndex];

 
        // When open, the reset offer appears only if this activity's used count (at slot index-1)
        // has reached timesLimit and it has a sell id. Otherwise the activity starts directly.
        if (m_GetDataTime.m_isOnOff)
        {
            if (Singleton<Role>.Inst.activityTimes[m_GetActivityIndex - 1] >= tActivity.timesLimit && tActivity.UiSellId > 0)
            {

                UISellData iUISellData = Singleton<Data>.Inst.uiSellData[(EUISell)tActivity.UiSellId];
                int iCount = iUISellData.buyLimit;
                Mall.UIConsumerData tUIData = Singleton<Mall>.Inst.uiConsumer[(EUISell)tActivity.UiSellId];
                uint tPrice = Singleton<Mall>.Inst.GetUISellPrice((EUISell)tActivity.UiSellId, 1);

                string tMessagePrice = string.Format(Text.Get(550008), tPrice) + "\n\n";
                string tMessageTimes = string.Format(Text.Get(550021), iCount - tUIData.count, iCount);

                // Once purchases equal buyLimit, a message is shown and no box opens.
                if(tUIData.count == iUISellData.buyLimit)
                {
                    UIs.AddCenterMessage(Text.Get(550043),false);
                    return;
                }

                // The times line is left-padded to width 52 minus 2 for each digit of buyLimit
                // after the first. For example, buyLimit 5 pads to 52, and buyLimit 10 gives (2 -
                // 1) * 2 = 2, so it pads to 50.
                m_DifferenceVaule = (iUISellData.buyLimit.ToString().Length -1) *2;

                tMessageTimes = tMessageTimes.PadLeft(52-m_DifferenceVaule,' ');

                string tMessage = tMessagePrice + tMessageTimes;

                // The confirm box takes a title, the message, two button texts, an empty string
                // and the callback that performs the purchase.
                UIs.OpenUI<UICheckBox>(new object[] { 
                    Text.Get(550005), 
                    tMessage, 
                    Text.Get(640005),
                    Text.Get(640014),
                    string.Empty,
                    new UICheckBox.CheckCallback(BuyActivityCheckCallback)});
                
                D.Log("有開是有開問你要不要買重置啦");
            }
            else
            {
                StartActivity();
                D.Log("開關卡 要到MactivityGUI.cs 裡面的 StartActivity()控制");
                D.Log("有開有開有開有開有開有開有開有開有開有開有開有開有開");
            }
        }
        else
        {
            
            D.Log("沒開沒開沒開沒開沒開沒開沒開沒開沒開沒開沒開沒開沒開");

            // When closed, the level requirement is reported first. A player who meets it gets the
            // generic 550003 message instead.
            if (tActivity.requireLv > Singleton<Role>.Inst.roleData.level)
            {
                string tMessage = string.Format(Text.Get(2073), tActivity.requireLv);
                UIs.AddCenterMessage(tMessage, false);
                return;
            }

            UIs.AddCenterMessage(Text.Get(550003), false);
        }


    }

    public void OnClickInfo()
    {
        // Converts the one-based data index to zero-based for UIActivity.
        UIs.GetUI<UIActivity>().OpenAvtivity(m_GetDataIndex - 1);
        D.Log("說明" + name);
        D.Log("---------目前資料索引 : " + m_GetDataIndex + " ---------------");
    }
    #endregion


    #region GUI_Controller

    /// <summary>
    /// 依錄取消活動參加 CallBack
    /// </summary>
    /// <param name="result"></param>
    /// <param name="param"></param>
    /// <param name="extraCheck"></param>
    private void BuyActivityCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        // The box closes for every result. Results other than True and False do nothing further.
        UIs.CloseUI<UICheckBox>();

        switch (result)
        {
            case UICheckBox.ECheckResult.True:

                ActivityData tActivity = Singleton<Data>.Inst.m_DactivityData[m_GetActivityIndex];

                // The buy limit is checked again on confirm. If it has been reached, nothing is
                // sent.
                if (Singleton<Mall>.Inst.uiConsumer[(EUISell)tActivity.UiSellId].count < Singleton<Data>.Inst.uiSellData[(EUISell)tActivity.UiSellId].buyLimit)
                {
                    uint tPrice = Singleton<Mall>.Inst.GetUISellPrice((EUISell)tActivity.UiSellId, 1);

                    // If the cash check fails, the method returns without sending a purchase.
                    if (Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, tPrice, true, null))
                    {
                        Singleton<Mall>.Inst.Send_UIConsume((EUISell)Singleton<Data>.Inst.m_DactivityData[m_GetActivityIndex].UiSellId, 1, 0, null);
                    }
                    else
                    {
                        return;
                    }

                    D.Log("確定");
                }

                break;
            case UICheckBox.ECheckResult.False:
                D.Log("取消");

                break;
        }
    }

    /// <summary>
    /// 開始活動
    /// *目前有等級檢查與道具檢查
    /// </summary>
    private void StartActivity()
    {
        // While UIActivity reports m_IsActivityStop as false, starting is refused with message
        // 2256.
        if (!UIs.GetUI<UIActivity>().m_IsActivityStop)
        {
            D.Log("防連點1.5秒不要一直點");
            UIs.AddCenterMessage(Text.Get(2256), false);
            return;
        }

        // A failed level check only clears isCheckAll and does not return. Only the PinJiu, Steel,
        // ClickAddOne and HeroEatHamburger cases test it, so other types open their UI even below
        // the required level.
        bool isCheckAll = true;
        string tResult = string.Empty;

        if (Singleton<Data>.Inst.m_DactivityData.ContainsKey(m_GetActivityIndex))
        {
            ActivityData tActivityTemp = Singleton<Data>.Inst.m_DactivityData[m_GetActivityIndex];

            if (Singleton<Role>.Inst.roleData.level < tActivityTemp.requireLv)
            {
                D.Log(string.Format("活動:{0} 等級不足", m_GetDataIndex));
                isCheckAll = false;
                tResult = Text.Get(2210);
            }
            else if (tActivityTemp.ActivityNeed.kind != (byte)EActivityGetToID.Null &&
                   !Singleton<ActivityRedDot>.Inst.IsCheckItemCount(tActivityTemp.ActivityNeed.kind, tActivityTemp.ActivityNeed.parameters[1], true))
            {
                return;
            }
        }
        else
        {
            // An index missing from the table stops the start completely.
            D.Log(string.Format("活動:{0} 無此資料", m_GetDataIndex));
            return;
        }


        // Casts the table index straight to the enum, using the same numeric mapping as
        // ShowRedDot.
        EActivityType iActivityType = (EActivityType)m_GetActivityIndex;

        switch (iActivityType)
        {
            case EActivityType.AtkCity:
                UIs.OpenUI<UIStageInfo>(EStageInfoType.Activity_AtkCity);
                break;

            case EActivityType.BattleWL:
                UIs.OpenUI<UIStageInfo>(EStageInfoType.Activity_BattleWL);
                break;


            // The bag must not be full before the request is sent. A full bag opens the expand
            // prompt instead.
            case EActivityType.PinJiu:
                if (isCheckAll)
                {
                    if (Singleton<Bag>.Inst.IsBagFull())
                    {
                        Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
                    }
                    else
                    {
                        ClientSocket.Send((byte)22, (byte)17, true, true);
                    }
                }
                else
                {
                    UIs.AddCenterMessage(tResult, false);
                }

                break;

            case EActivityType.Indiana:
                UIs.OpenUI<UIIndiana>();
                break;

            case EActivityType.PVP:
                break;

            case EActivityType.Salary:
            case EActivityType.GiveOtherMoney:
            case EActivityType.MasterTeachMe:
            case EActivityType.GatherGroundOfPeople:
                {
                    UIs.OpenUI<UIGuildActivity>(m_GetActivityIndex);
                    break;
                }
            case EActivityType.GuildChallenge:
                {
                    // Guild challenge needs a guild level of at least 2. Below that, a message is
                    // formatted with 2.
                    if (Singleton<Society>.Inst.GetGuildlvToNum() >= 2)
                    {
                        Singleton<Society>.Inst.m_IsOpenActivity = true;
                        UIs.CloseUI<UISociety>();
                        UIs.OpenUI<UIGuildChallengeMain>();
                    }
                    else
                    {
                        UIs.AddCenterMessage(string.Format(Text.Get(518068), (byte)2), false);
                    }
                    break;
                }
            case EActivityType.Empty_1:
                break;

            case EActivityType.Steel:
                // Also needs at least 5 energy. A failed level check or low energy both show text
                // 2210.
                if (isCheckAll && Singleton<Role>.Inst.roleData.energy >= 5)
                {
                    if (Singleton<Bag>.Inst.IsBagFull())
                    {
                        Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
                    }
                    else
                    {
                        // Two role flag positions set Twenty's today-first and life-first flags
                        // before the deduction request is sent.
                        if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2401))
                        {
                            Singleton<Twenty>.Inst.m_IsTodayFirstOpen = true;
                        }
                        else
                        {
                            Singleton<Twenty>.Inst.m_IsTodayFirstOpen = false;
                        }

                        if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1209))
                        {
                            Singleton<Twenty>.Inst.m_IsLifeFirstOpen = true;
                        }
                        else
                        {
                            Singleton<Twenty>.Inst.m_IsLifeFirstOpen = false;
                        }

                        Singleton<Twenty>.Inst.SendSteelDeduct();
                    }
                }
                else
                {
                    UIs.AddCenterMessage(Text.Get(2210), false);
                }
                break;


            case EActivityType.ClickAddOne:
                // Uses the same level, energy and bag checks as Steel, then sends request 22/43.
                if (isCheckAll && Singleton<Role>.Inst.roleData.energy >= 5)
                {
                    if (Singleton<Bag>.Inst.IsBagFull())
                    {
                        Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
                    }
                    else
                    {
                        ClientSocket.Send((byte)22, (byte)43, true, true);
                    }
                }
                else
                {
                    UIs.AddCenterMessage(Text.Get(2210), false);
                }
                break;

            case EActivityType.HeroEatHamburger:
                // Uses the same checks again, then sends request 20/71.
                if (isCheckAll && Singleton<Role>.Inst.roleData.energy >= 5)
                {
                    if (Singleton<Bag>.Inst.IsBagFull())
                    {
                        Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
                    }
                    else
                    {
                        ClientSocket.Send((byte)20, (byte)71, true, true);
                    }

                }
                else
                {
                    UIs.AddCenterMessage(Text.Get(2210), false);
                }
                break;

        }

    }

    #endregion

}
