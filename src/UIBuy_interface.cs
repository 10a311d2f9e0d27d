/*
 * Drives the screen for buying with currency. It opens with an EUISell kind, loads price,
 * purchases made, VIP level and allowance into fields, then fills one of two layouts: a
 * single-purchase layout, or a multi-purchase layout for silver at VIP level above 0. Each button
 * checks the remaining purchases and the stored cash before it sends a consume request to Mall.
 * The ProtocolBack methods show the returned results and reload the fields so the counts stay
 * current. In the VIP silver layout, results animate into a list of at most ten rows that scrolls
 * through a SpringPanel, and button input is blocked while that runs.
 */
#define DEBUG_LEVEL_ERROR

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIBuy_interface : UIController
{
    public GameObject m_BuyDataSprite;

    public GameObject m_BuyDataFighting_light1;
    public List<UILabel> m_BuyDataFighting_light1list;
    public UILabel m_BuyDataBtn_YesLabel;
    public UILabel m_BuyDataBtn_NoLabel;

    public GameObject m_BuyDataFighting_light2;
    public List<GameObject> m_BuyDataFighting_light2list;
    public UILabel m_BuyDataBtn_BuyTenLabel;
    public UILabel m_BuyTenLabel;
    public UILabel m_BuyDataBtn_BuyOneLabel;

    public GameObject m_BuyDataObject1;
    public GameObject m_BuyDataPanel;
    public GameObject m_BuyDataTabBak;

    public List<UISprite> m_Icon;
    public List<UILabel> m_BuyCountLabel;


    /// <summary>
    /// Caps both the number of result rows and the number of purchases sent in one request.
    /// </summary>
    private const byte m_ShowInfoMax = 10;// 購買資訊顯示的上限
    /// <summary>
    /// Rows that fit before the result panel has to scroll.
    /// </summary>
    private const byte m_ShowMaxLayer = 5;
    private EUISell e_SaveBuyKind = EUISell.Default;
    private bool m_IsVIP = false;
    /// <summary>
    /// Cleared while BuyTotalTimes plays results; close, buy-ten and buy-one return early while it
    /// is false.
    /// </summary>
    private bool m_SetBtnOnOff = true;
    private byte m_VIPLevel;
    private byte m_BuyTimes;
    private uint m_AureaTotal;
    private byte m_HasBuyTimes;
    /// <summary>
    /// Purchases left, as allowance minus purchases made, floored at 0.
    /// </summary>
    private int m_LastBuyTimes;
    private uint m_BuyCash;
    /// <summary>
    /// Set only in the VIP silver layout, as the total price of up to ten purchases.
    /// </summary>
    private uint m_BuyTenCash;
    private byte m_BuyInfoCount;
    private int m_BuyItemCount;

    private readonly Color BtnColor = new Color32(251, 249, 209, 255);
    private readonly Color m_SilverColor = new Color32(108, 255, 0, 255);

    private GameObject[] m_TenBuyInfoObj;
    /// <summary>
    /// Slot index of each result row, which sets its vertical position.
    /// </summary>
    private byte[] m_SaveBuyInfoObjLayer;
    private float m_SavePanelY;
    private float m_SaveTabBakCellHeigh;
    private List<Buy_interface_Panel> m_SaveBuyInfoData;

    private int test = 10;
    /// <summary>
    /// Original x positions of the cost icon and label in the row template, used as the base for
    /// the per-row shift in GetDataInObj.
    /// </summary>
    private float m_SaveCashIcon;
    private float m_SaveUseLabel;

    /// <summary>
    /// Indexed by the numeric value of the buy kind in InitUIContents, so that value must stay
    /// below the array length; index 0 is also used for both cost icons.
    /// </summary>
    private string[] m_IconName = new string[4] { "ICON_023", "ICON_033", "ICON_022" ,"3073"};

    protected override void OnLoadComplete()
    {
        // 把金幣的資訊抓下來
        m_SaveCashIcon = m_BuyDataTabBak.FindChild("Object1/icon2").transform.localPosition.x;
        m_SaveUseLabel = m_BuyDataTabBak.FindChild("Object1/Label4").transform.localPosition.x;

        // Positions are captured before InitBuyUI hides the row template.
        base.OnLoadComplete();
        this.InitBuyUI();
    }

    protected override void OnOpenUI(bool callByPrevius, params System.Object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        // The buy kind is required; without it the screen closes at once.
        if (paramList.Length == 0)
        {
            D.Log("沒有拉!!沒有拉!!沒有參數參數");
            this.OnClickClose();
            return;
        }
        this.e_SaveBuyKind = (EUISell)paramList[0];

        // Results from an earlier opening are not carried over.
        this.m_SaveBuyInfoData = new List<Buy_interface_Panel>();

        this.InitUIContents();

        this.ShowBuyInterface(this.e_SaveBuyKind);

        // Hides the stage screen's 3D root while this screen is open; OnClickClose shows it again.
        UIStageInfo tempUI = UIs.GetUI<UIStageInfo>();
        if (tempUI != null && tempUI.isVisible)
        {
            tempUI.m_3DRoot.SetActive(false);
        }
    }

    private void InitBuyUI()
    {
        // Gives the background sprite a collider of its own size so it can take NGUI input.
        if (this.m_BuyDataSprite.GetComponent<BoxCollider>() == null)
        {
            this.m_BuyDataSprite.AddComponent<BoxCollider>();
        }
        this.m_BuyDataSprite.GetComponent<BoxCollider>().size = this.m_BuyDataSprite.GetComponent<UISprite>().localSize;

        this.m_BuyDataObject1.SetActive(false);
        // Entry 1 of this label list is never used by the layouts, so it stays hidden.
        this.m_BuyDataFighting_light1list[1].gameObject.SetActive(false);
        this.m_BuyDataPanel.SetActive(false);
    }

    private void InitUIContents()
    {
        // If Mall has no entry for the kind, the method returns and every field keeps its earlier
        // value.
        if (!Singleton<Mall>.Inst.uiConsumer.ContainsKey(e_SaveBuyKind)) return;

        this.m_AureaTotal = Singleton<Role>.Inst.roleData.cash;
        this.m_BuyCash = Singleton<Buy_interface>.Inst.m_BuyCash(e_SaveBuyKind);
        this.m_HasBuyTimes = Singleton<Mall>.Inst.uiConsumer[e_SaveBuyKind].count;
        this.m_VIPLevel = Singleton<Buy_interface>.Inst.m_VIPLevel();
        this.m_BuyTimes = Singleton<Buy_interface>.Inst.m_BuyTimes(e_SaveBuyKind);
        // The byte values are subtracted as ints, so allowance 5 with 7 used gives -2, which is
        // floored to 0; allowance 10 with 3 used gives 7.
        this.m_LastBuyTimes = this.m_BuyTimes - this.m_HasBuyTimes > 0 ? this.m_BuyTimes - this.m_HasBuyTimes : 0;
        this.m_BuyItemCount = Singleton<Buy_interface>.Inst.m_BuyItemCount(e_SaveBuyKind);
        this.m_IsVIP = this.m_VIPLevel > 0 ? true : false;

        this.m_BuyDataBtn_YesLabel.color = BtnColor;
        this.m_BuyDataBtn_NoLabel.color = Color.white;
        this.m_BuyDataBtn_YesLabel.text = Text.Get(640005);
        this.m_BuyDataBtn_NoLabel.text = Text.Get(640004);

        this.m_BuyDataBtn_BuyTenLabel.color = BtnColor;

        this.m_BuyDataBtn_BuyOneLabel.color = BtnColor;

        m_BuyDataObject1.FindChild("icon1").GetComponent<UISprite>().spriteName = m_IconName[0];
        m_BuyDataObject1.FindChild("icon2").GetComponent<UISprite>().spriteName = m_IconName[0];

        // Every price/yield icon shows the sprite chosen by the buy kind.
        byte layer = (byte)e_SaveBuyKind;
        for (byte i = 0; i < m_Icon.Count; i++)
        {
            m_Icon[i].spriteName = m_IconName[layer];
        }
    }

    #region Button Function
    public void OnClickClose()
    {
        if (!m_SetBtnOnOff) return;

        m_BuyDataPanel.SetActive(false);
        CloseResetValue();

        UIStageInfo tempUI = UIs.GetUI<UIStageInfo>();
        if (tempUI != null && tempUI.isVisible)
        {
            tempUI.m_3DRoot.SetActive(true);
        }
        UIs.CloseUI<UIBuy_interface>();
    }

    public void OnYesClicked()// 購買單次
    {
        D.Log("=========yes=========");
        // With no purchases left, the screen closes and the deposit screen opens instead.
        if(this.m_LastBuyTimes <= 0)
        {
            this.IntoVIP();
            return;
        }

        // Compares against the cash read at the last InitUIContents, not a fresh value.
        if (this.m_AureaTotal < this.m_BuyCash)
        {
            D.Log("需要金葉數 : " + this.m_BuyCash + " 現有金葉數 : " + this.m_AureaTotal);
            this.ShowCheck();
            return;
        }

        SendProtocol_5_90();
    }

    public void OnNoClicked()// 取消購買
    {
        D.Log("=========No=========");
        this.OnClickClose();
    }

    public void OnBuyTenClicked()// 購買十次
    {
        if (!m_SetBtnOnOff) return;
        if(this.m_LastBuyTimes <= 0)
        {
            this.IntoVIP();
            return;
        }

        if (this.m_AureaTotal < this.m_BuyTenCash)
        {
            D.Log("需要金葉數 : " + this.m_BuyCash + " 現有金葉數 : " + this.m_AureaTotal);
            this.ShowCheck();
            return;
        }
        
        // The remaining count goes out as a byte and is clamped to 10 in SendProtocol_5_90; with
        // 14 left, 10 are sent, which matches the ten-price total that SilverSet computed.
        this.SendProtocol_5_90(m_BuyTenCash, (byte)m_LastBuyTimes);
        D.Log("=========BuyTen=========");
    }

    public void OnBuyOneClicked()
    {
        if (!m_SetBtnOnOff) return;
        // When no purchases are left, this button just closes the screen; the other buy buttons
        // open the deposit screen.
        if (this.m_LastBuyTimes <= 0)
        {
            this.OnClickClose();
            return;
        }

        if (this.m_AureaTotal < this.m_BuyCash)
        {
            D.Log("需要金葉數 : " + this.m_BuyCash + " 現有金葉數 : " + this.m_AureaTotal);
            this.ShowCheck();
            return;
        }
        
        this.SendProtocol_5_90();
    }

    // 弹出取消确定框回调
    private void BuyInterfaceCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        D.Log("CheckBox : " + result.ToString());

        // True leads to the deposit screen, False keeps this screen open, and any other result
        // closes it.
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                this.IntoVIP();
                break;
            case UICheckBox.ECheckResult.False:
                break;
            default:
                this.OnClickClose();
                break;
        }
    }
    #endregion

    public void ShowCheck()
    {
        // The confirm box takes its texts in order and then the callback that handles the choice.
        UIs.OpenUI<UICheckBox>(new object[] { Text.Get(640025), Text.Get(640077), Text.Get(640005), Text.Get(640014), string.Empty, new UICheckBox.CheckCallback(this.BuyInterfaceCheckCallback) });
    }

    public void ShowBuyInterface(EUISell iekind)
    {
        D.Log(iekind.ToString());
        // The Yes label is set before the layout is chosen, so all three layouts show it.
        if(this.m_LastBuyTimes <= 0)
        {
            this.m_BuyDataBtn_YesLabel.text = Text.Get(640008);
        }

        switch (iekind)
        {
            case EUISell.BuyPhysical:
                this.PhysicalSet();
                break;
            case EUISell.BuySilver:
                this.SilverSet();
                break;
            case EUISell.BuyEnergy:
                this.EnergySet();
                break;
            // Unknown kinds close the screen.
            default:
                this.OnClickClose();
                break;
        }
    }

    private void PhysicalSet()
    {
        this.m_BuyDataFighting_light1.SetActive(true);
        this.m_BuyDataFighting_light2.SetActive(false);

        // In this label list, 0 holds the title, 2 the price and amount, and 3 the remaining and
        // total purchases.
        this.m_BuyDataFighting_light1list[0].text = Text.Get(640024);

        this.m_BuyDataFighting_light1list[2].text = string.Format(Text.Get(640017), m_BuyCash, m_BuyItemCount);

        this.m_BuyDataFighting_light1list[3].text = string.Format(Text.Get(640003), m_LastBuyTimes, m_BuyTimes);

        // With nothing left, the price line is replaced by the out-of-purchases message.
        if (this.m_LastBuyTimes <= 0)
        {
            this.m_BuyDataFighting_light1list[2].text = Text.Get(640009) + "\n" + Text.Get(640010);
        }
    }

    private void SilverSet()
    {
        // Silver below VIP uses the single-purchase layout; VIP silver uses the multi-purchase
        // layout with the result list.
        this.m_BuyDataFighting_light1.SetActive(!this.m_IsVIP);
        this.m_BuyDataFighting_light2.SetActive(this.m_IsVIP);

        if (!this.m_IsVIP)
        {
            this.m_BuyDataFighting_light1list[0].text = Text.Get(640001);

            this.m_BuyDataFighting_light1list[2].text = string.Format(Text.Get(640027), m_BuyCash, m_BuyItemCount);

            this.m_BuyDataFighting_light1list[3].text = string.Format(Text.Get(640003), m_LastBuyTimes, m_BuyTimes);

            if (this.m_LastBuyTimes <= 0)
            {
                this.m_BuyDataFighting_light1list[2].text = Text.Get(640009) + "\n" + Text.Get(640010);
            }
        }
        else
        {
            this.m_BuyDataFighting_light2list[0].GetComponent<UILabel>().text = Text.Get(640001);

            this.m_BuyDataFighting_light2list[1].GetComponent<UILabel>().text = string.Format(Text.Get(640003), m_LastBuyTimes, m_BuyTimes) + "\n" + Text.Get(640075);

            // The multi-purchase button covers at most ten purchases, or fewer when fewer remain.
            int sum = (this.m_LastBuyTimes > 10) ? 10 : this.m_LastBuyTimes;

            this.m_BuyDataBtn_BuyTenLabel.text = string.Format(Text.Get(640013), sum.ToChineseNumber());

            this.m_BuyTenLabel.text = this.m_BuyDataBtn_BuyTenLabel.text + ":\n";

            this.m_BuyDataBtn_BuyOneLabel.text = Text.Get(640006);

            if (this.m_LastBuyTimes <= 0)
            {
                this.m_BuyDataFighting_light2list[1].GetComponent<UILabel>().text = Text.Get(640009) + "\n" + Text.Get(640010);
                this.m_BuyDataBtn_BuyTenLabel.text = Text.Get(640008);
                this.m_BuyDataBtn_BuyOneLabel.text = Text.Get(640004);
            }

            // Slots 0 and 1 show the single price and yield; slots 2 and 3 show the multi-purchase
            // price and yield.
            m_BuyCountLabel[0].text = "[fcfad1]" + m_BuyCash;
            m_BuyCountLabel[1].text = "[fcfad1]" + m_BuyItemCount;
            m_BuyTenCash = Singleton<Buy_interface>.Inst.m_BuyMoreTimesCash(e_SaveBuyKind, sum);
            m_BuyCountLabel[2].text = "[fcfad1]" + m_BuyTenCash;

            int i = 0;

            // Multi yield is the total price times buyCoinBaseValue, which matches summing the
            // per-purchase silver yields; prices 20+22+24 with base 100 give 6600.
            i += (int)Singleton<Buy_interface>.Inst.m_BuyMoreTimesCash(e_SaveBuyKind, sum) * Singleton<Data>.Inst.vipData[this.m_VIPLevel].buyCoinBaseValue;

            m_BuyCountLabel[3].text = "[fcfad1]" + i;
            
            // Builds the result rows the first time the VIP silver layout is shown.
            this.InstantiateTenObj();
        }
    }

    private void EnergySet()
    {
        this.m_BuyDataFighting_light1.SetActive(true);
        this.m_BuyDataFighting_light2.SetActive(false);

        this.m_BuyDataFighting_light1list[0].text = Text.Get(640012);

        this.m_BuyDataFighting_light1list[2].text = string.Format(Text.Get(640020), m_BuyCash, m_BuyItemCount);

        this.m_BuyDataFighting_light1list[3].text = string.Format(Text.Get(640003), m_LastBuyTimes, m_BuyTimes);
        
        if (this.m_LastBuyTimes <= 0)
        {
            this.m_BuyDataFighting_light1list[2].text = Text.Get(640009) + "\n" + Text.Get(640010);
        }
    }

    // 用TenBuy來呼叫
    private void InstantiateTenObj()
    {
        // Once the grid has ten or more children the rows are treated as built, so later layout
        // refreshes add no more.
        if (this.m_BuyDataTabBak.transform.childCount >= m_ShowInfoMax) return;

        m_TenBuyInfoObj = new GameObject[m_ShowInfoMax];
        m_SaveBuyInfoObjLayer = new byte[m_ShowInfoMax];
        this.m_SavePanelY = this.m_BuyDataPanel.transform.localPosition.y;
        this.m_SaveTabBakCellHeigh = this.m_BuyDataTabBak.GetComponent<UIGrid>().cellHeight;
        for (byte i = 0; i < m_ShowInfoMax; i++)
        {
            // A row is cloned from the Object1 template only when no child is named i+1; row i
            // sits i cells down, so with cell height 40, row 3 is at -120.
            if (this.m_BuyDataTabBak.FindChild((i + 1).ToString()) == null)
            {
                m_SaveBuyInfoObjLayer[i] = (byte)i;
                this.m_TenBuyInfoObj[i] = NGUITools.AddChild(this.m_BuyDataTabBak, this.m_BuyDataTabBak.FindChild("Object1").gameObject);
                this.m_TenBuyInfoObj[i].transform.localPosition = new Vector3(0, i * -m_SaveTabBakCellHeigh, 0);
            }
        }

        this.m_BuyDataTabBak.GetComponent<UIGrid>().Reposition();
    }

    // 購物資訊顯示
    private void ShowBuyInfoObj(int iSpentAurea, uint iGetAmount, byte iCritAmount)
    {
        // Counts results shown since the screen was opened or reset.
        this.m_BuyInfoCount++;

        // From the eleventh result on, the count stays at 10 and each row moves up one cell. The
        // row pushed above 0 wraps to the bottom slot and takes the new data; with cell height 40,
        // the row at 0 goes to 40 and then to -360.
        if (this.m_BuyInfoCount > m_ShowInfoMax)// > 10
        {
            this.m_BuyInfoCount = m_ShowInfoMax;    // 10
            for (byte i = 0; i < m_ShowInfoMax; i++)
            {
                this.m_TenBuyInfoObj[i].transform.localPosition = new Vector3(0, m_TenBuyInfoObj[i].transform.localPosition.y + m_SaveTabBakCellHeigh, 0);
                if (m_TenBuyInfoObj[i].transform.localPosition.y > 0)
                {
                    this.m_TenBuyInfoObj[i].transform.localPosition = new Vector3(0, (m_ShowInfoMax - 1) * -m_SaveTabBakCellHeigh, 0);
                    this.GetDataInObj(this.m_TenBuyInfoObj[i], iSpentAurea, iGetAmount, iCritAmount);
                }
            }
            // A strong spring snaps the panel to four cells up, and the coroutine then eases it to
            // five cells up on the next frame.
            this.m_BuyDataPanel.GetComponent<SpringPanel>().target.y = m_SavePanelY + 4 * m_SaveTabBakCellHeigh;
            this.m_BuyDataPanel.GetComponent<SpringPanel>().strength = 1000;
            this.m_BuyDataPanel.GetComponent<SpringPanel>().enabled = true;

            CoroutineMgr.StartCoroutineEx(this.SetBuyPanelPosition());
            Audio.PlaySound(3039, null, 0f);
        }
        else if (m_BuyInfoCount <= m_ShowInfoMax)
        {
            // The new result goes into the first inactive row among the first m_BuyInfoCount rows.
            for (byte i = 0; i < m_BuyInfoCount; i++)
            {
                if (this.m_TenBuyInfoObj[i].activeSelf) continue;

                this.m_TenBuyInfoObj[i].SetActive(true);
                this.GetDataInObj(this.m_TenBuyInfoObj[i], iSpentAurea, iGetAmount, iCritAmount);

                this.m_TenBuyInfoObj[i].transform.localPosition = new Vector3(0, m_SaveBuyInfoObjLayer[i] * -m_SaveTabBakCellHeigh, 0);

                if (this.m_BuyDataPanel.GetComponent<SpringPanel>() == null)
                {
                    this.m_BuyDataPanel.AddComponent<SpringPanel>();
                }

                Audio.PlaySound(3039, null, 0f);
                // The first five rows keep the panel at its base; after that it scrolls one cell
                // per row, so row 7 scrolls 3 cells.
                if (i < m_ShowMaxLayer)
                {
                    this.m_BuyDataPanel.GetComponent<SpringPanel>().target.y = m_SavePanelY;
                }
                else
                {
                    this.m_BuyDataPanel.GetComponent<SpringPanel>().target.y = m_SavePanelY + (i - (m_ShowMaxLayer - 1)) * m_SaveTabBakCellHeigh;
                }
                this.m_BuyDataPanel.GetComponent<SpringPanel>().strength = 20;
                this.m_BuyDataPanel.GetComponent<SpringPanel>().enabled = true;
            }
        }
    }

    // 購買滿五動畫完畢，修正位置回中
    private IEnumerator SetBuyPanelPosition()
    {
        // Waits one frame so the fast spring set before this coroutine starts first.
        yield return null;
        this.m_BuyDataPanel.GetComponent<SpringPanel>().target.y = m_SavePanelY + m_ShowMaxLayer * m_SaveTabBakCellHeigh;
        this.m_BuyDataPanel.GetComponent<SpringPanel>().strength = 20;
        this.m_BuyDataPanel.GetComponent<SpringPanel>().enabled = true;
    }

    /// <summary>
    /// Plays each stored result 0.1 s apart and blocks the buttons until every result has been
    /// shown.
    /// </summary>
    private IEnumerator BuyTotalTimes()
    {
        this.m_SetBtnOnOff = false;
        this.m_BuyDataPanel.SetActive(true);
        for (int i = 0; i < this.m_SaveBuyInfoData.Count; i++)
        {
            this.ShowBuyInfoObj(this.m_SaveBuyInfoData[i].m_SpentAurea, this.m_SaveBuyInfoData[i].m_GetAmount, this.m_SaveBuyInfoData[i].m_CritAmount);
            yield return new WaitForSeconds(0.1f);
        }
        this.m_SetBtnOnOff = true;
    }

    /// <summary>
    /// After 0.1 s, starts another ResetUI if the reset flag is set or Mall has no entry for the
    /// kind, and in either case refreshes the fields and layout.
    /// </summary>
    private IEnumerator ResetUI()
    {
        yield return new WaitForSeconds(0.1f);
        if(Singleton<Buy_interface>.Inst.m_IsUIReset || !Singleton<Mall>.Inst.uiConsumer.ContainsKey(e_SaveBuyKind))
        {
            base.StartCoroutine(this.ResetUI());
        }

        this.InitUIContents();
        this.ShowBuyInterface(this.e_SaveBuyKind);
    }

    /// <summary>
    /// Hides every row and resets the counter so the next results start again from the top row.
    /// </summary>
    private void CloseResetValue()
    {
        if (this.m_TenBuyInfoObj != null)
        {
            for (byte i = 0; i < this.m_TenBuyInfoObj.Length; i++)
            {
                this.m_TenBuyInfoObj[i].SetActive(false);
            }
        }

        this.m_SetBtnOnOff = true;
        this.m_BuyInfoCount = 0;
        this.m_BuyDataPanel.SetActive(false);
        this.m_BuyDataObject1.SetActive(false);
    }

    private void GetDataInObj(GameObject iBuyInfo, int iSpentAurea, uint iGetAmount, byte iCritAmount = 0)
    {
        if (iBuyInfo == null) return;

        // The crit label and colours apply only to VIP silver results.
        if (this.m_IsVIP && this.e_SaveBuyKind == EUISell.BuySilver)
        {
            iBuyInfo.FindChild("Label5").gameObject.SetActive(iCritAmount > 0);
            if (iCritAmount > 0)
            {
                // Crit text shows 1 + buyCoinMaxValue/100, so 50 is shown as 1.5.
                float i = Singleton<Data>.Inst.vipData[this.m_VIPLevel].buyCoinMaxValue;
                i /= 100;
                i += 1;
                iBuyInfo.GetComponent<UILabel>("Label5").text = string.Format(Text.Get(640095), i);

                iBuyInfo.GetComponent<UILabel>("Label3").color = m_SilverColor;
                iBuyInfo.GetComponent<UILabel>("Label2").color = m_SilverColor;
            }
            else
            {
                iBuyInfo.GetComponent<UILabel>("Label3").color = new Color(1, 1, 1, 1);
                iBuyInfo.GetComponent<UILabel>("Label2").color = new Color(1, 1, 1, 1);
            }
        }

        // 這個if是因為SpentAurea會變色~因為icon太大隻
        if (iBuyInfo.FindChild("Label4") == null)
        {
            iBuyInfo.GetComponent<UILabel>("Label1").text = Text.Get(640006) + "[fafa28]" + iSpentAurea.ToString() + "[-]";
        }
        else
        {
            // When the row has a separate cost label, the number is shifted left by half the font
            // size per digit; font size 20 and "1500" shift by 40. The half is integer division,
            // so 21 also gives 10.
            UILabel t_label1 = iBuyInfo.GetComponent<UILabel>("Label1");
            UILabel t_label4 = iBuyInfo.GetComponent<UILabel>("Label4");

            t_label1.text = iSpentAurea.ToString();
            t_label4.text = Text.Get(640006);

            float t_sum = (float)(t_label1.fontSize / 2) * iSpentAurea.ToString().Length;

            UISprite t_icon2 = iBuyInfo.GetComponent<UISprite>("icon2");

            t_icon2.transform.localPosition = new Vector2(this.m_SaveCashIcon - t_sum, t_icon2.transform.localPosition.y);
            t_label4.transform.localPosition = new Vector2(this.m_SaveUseLabel - t_sum, t_label4.transform.localPosition.y);
        }
        iBuyInfo.GetComponent<UILabel>("Label2").text = Text.Get(640007);
        iBuyInfo.GetComponent<UILabel>("Label3").text = "X" + iGetAmount.ToString();

        iBuyInfo.SetActive(true);
    }

    /// <summary>
    /// Closes this screen before opening the deposit screen.
    /// </summary>
    private void IntoVIP()
    {
        D.Log("次數不足IN VIP");
        this.OnClickClose();
        UIs.OpenUI<UIDeposit>();
    }

    #region buydataobject Function
    // 假的資料封包
    private void GetServerData(int iCount)
    {
        // Entries use the index as both amount spent and amount gained; indices 0, 3, 6 and so on
        // get crit 2, and the rest get 1.
        for (int i = 0; i < iCount; i++)
        {
            Buy_interface_Panel newData = new Buy_interface_Panel();
            newData.m_SpentAurea = i;
            newData.m_GetAmount = (uint)i;
            if (i % 3 == 0)
            {
                newData.m_CritAmount = 2;
            }
            else
            {
                newData.m_CritAmount = 1;
            }
            this.m_SaveBuyInfoData.Add(newData);
        }
    }

    public void SendProtocol_5_90()
    {
        // A single purchase sends the next price with a count of 1.
        SendProtocol_5_90(m_BuyCash, 1);
    }

    public void SendProtocol_5_90(uint iPrice, byte iTimes)
    {
        // The currency type is only logged.
        byte type = (byte)Singleton<Data>.Inst.uiSellData[this.e_SaveBuyKind].currency;
        if (iTimes > m_ShowInfoMax)
        {
            iTimes = m_ShowInfoMax;
        }
        Singleton<Mall>.Inst.Send_UIConsume(this.e_SaveBuyKind, iTimes, iPrice);
        D.Log("C:5_90 <介面消費> +消費種類:" + (byte)this.e_SaveBuyKind + " +消費幣的類別:" + type + " +花費的錢數目:" + iPrice + " +總消費次數:" + iTimes);
    }

    public void ProtocolBack_5_92()
    {
        this.m_SaveBuyInfoData.Clear();
        // After this, the screen reads the same list object that Buy_interface fills, not a copy.
        this.m_SaveBuyInfoData = Singleton<Buy_interface>.Inst.m_GetDataList;

        if (this.m_IsVIP && this.e_SaveBuyKind == EUISell.BuySilver)
        {
            this.StartCoroutine(this.BuyTotalTimes());
        }
        else
        {
            // Outside VIP silver, only the first returned result is shown, in the single result
            // row.
            GetDataInObj(this.m_BuyDataObject1, this.m_SaveBuyInfoData[0].m_SpentAurea, this.m_SaveBuyInfoData[0].m_GetAmount, this.m_SaveBuyInfoData[0].m_CritAmount);
            Audio.PlaySound(3039, null, 0f);
        }
    }

    public void ProtocolBack_5_90()
    {
        // Shows the locally known price and yield with no crit, then continues as in
        // ProtocolBack_5_98.
        this.GetDataInObj(this.m_BuyDataObject1, (int)this.m_BuyCash, (uint)this.m_BuyItemCount);
        ProtocolBack_5_98();
    }

    public void ProtocolBack_5_98()
    {
        // Silver also shows the returned results; then every kind reloads its fields so the
        // remaining count and price update.
        if (this.e_SaveBuyKind == EUISell.BuySilver)
        {
            this.ProtocolBack_5_92();
        }
        this.InitUIContents();
        this.ShowBuyInterface(this.e_SaveBuyKind);
    }
    #endregion
}
