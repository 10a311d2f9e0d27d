/*
 * Drives a character refinement panel. OnUIAlchemyInfo clears the session state and shows the
 * small button set; ButtonShow then refreshes the stat rows through UpdateRoleData, which calls
 * IsAlchemyBtn to price and enable the buttons. The four purchase handlers store the currency in
 * m_Consume and call SendAlchemy, which checks the remaining count and price before sending
 * protocol 8/21 with a start status and a frequency. OnDetermine and OnCancel send an end status
 * instead. m_Consume and m_Number are shared between the handlers and the button logic, so they
 * are set before SendAlchemy or ButtonShow runs.
 */
using UnityEngine;

public class MAlchemyInfo : MonoBehaviour
{
    public UIRoleMoreInfo m_UIRoleMoreInfo;
    public Transform m_Numerical;
    public Transform m_AddNumerical;
    public Transform[] m_LabelAy;
    public Transform m_Button1;
    public Transform[] m_ButtonAy1;
    public Transform m_Button2;
    public Transform[] m_ButtonAy2;
    public Transform m_PromptText;
    //為1時代表是用錢去重洗，為2是金元寶, 0為初始
    public byte m_Consume;
    public UILabel m_AlchemyName;
    public UILabel m_AlchemyNumber;
    //送出8_21時記錄的提煉次數
    public int m_Number;
    public UILabel m_Label_AreFull;

    /// <summary>
    /// Entry point for the panel: it sets the top label, closes the other sub-panels, hides the
    /// side switching buttons and clears the session state before the first refresh.
    /// </summary>
    public void OnUIAlchemyInfo()
    {
        D.Log(@"---------角色提煉----------");
        m_UIRoleMoreInfo.SetTopLabelData(ERoleMoreInfo.UIAlchemyInfo, Text.Get(449), m_UIRoleMoreInfo.m_RoleID, false);
        m_UIRoleMoreInfo.CloseUI();

        //把右側選項隱藏起來
        for (var i = 0;  i < m_UIRoleMoreInfo.m_SwitchingBtn.Length; i++)
        {
            m_UIRoleMoreInfo.m_SwitchingBtn[i].gameObject.SetActive(false);
        }

        // Both are cleared before ButtonShow because IsAlchemyBtn subtracts m_Number from the
        // remaining count and reads m_Consume to place the price labels.
        m_Consume = 0;
        m_Number = 0;
        ButtonShow(true);
        gameObject.SetActive(true);
        m_UIRoleMoreInfo.m_State = ERoleMoreInfo.UIAlchemyInfo;
    }

    public void OffUIAlchemyInfo()
    {
        // A visible large button set means a refinement session is open, so it is cancelled, which
        // sends an end status, before returning to the info panel.
        if(m_Button2.gameObject.activeSelf)
        {
            OnCancel();
        }
        //呼叫角色資訊UI (update角色資料)
        m_UIRoleMoreInfo.m_UIMoreInfo.OnUIMoreInfo();
    }

    //更新右側角色資訊添加數值
    //iUint  : 血氣到輕功數值
    //iText  : 0 - 變化的字不顯示；1 - 顯示是不成功; 2 - 顯示是成功
    public void UpdateRoleData(uint[] iUint = null, byte[] iText = null)
    {
        Extension.SetActive(m_Label_AreFull,false);    //文字消失
        // The warrior is found by turning m_RoleID into an index, and IsAlchemyBtn repeats the
        // same lookup.
        var role = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID));
        D.Log("角色ID: " + role.npcId + " ; 角色索引位置: " + Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID) + " ; 角色等級: "
            + role.level + " 角色數值 : " + "(血氣)" + role.trainningValue[0] + " (外功) " + role.trainningValue[1]
            + " (內功) " +  role.trainningValue[2]);
        int[] iPoint = new int[14];
        // Fills all 14 advanced attributes; only the eight picked by attackIndex are displayed
        // below.
        FightFormula.GetAdvAttribute(role, ref iPoint);
        //重洗次數
        var consume = 0;
        // Star rank lowers the refinement cap. For example, star 3 gives consume 20, so with
        // trainningTimes 12 the remaining count is 50-20-12=18. A star outside 1..5 leaves consume
        // at 0, the same as star 5.
        switch (role.star)
        {
            case 1: consume = 40; break;
            case 2: consume = 30; break;
            case 3: consume = 20; break;
            case 4: consume = 10; break;
            case 5: consume = 0; break;
        }
        if (50 - consume - role.trainningTimes == 0)
        {
            // This exact red text is what SendAlchemy compares against to refuse start requests
            // when none remain.
            m_AlchemyName.text = "[ff5555]" + Text.Get(456);
            m_AlchemyNumber.text = string.Empty;
        }
        else
        {
            m_AlchemyName.text = "[fbef66]" + Text.Get(20442);
            m_AlchemyNumber.text = (50 - consume - role.trainningTimes).ToString();
        }
        //添加數值
        var attackIndex = new int[] { 0, 1, 2, 4, 5, 3, 6, 7 };
        string str;
        string addStr;
        //計算成功的項目數
        var count = 0;
        for (var i = 0; i < 8; i++)
        {
            var index = (EAdvAttribute)(byte)attackIndex[i];
            if (Extension.IsShowRate(index))
            {
                // Rate attributes are stored scaled by 100 and are multiplied by 0.01 for display.
                str = (iPoint[attackIndex[i]] * 0.01).ToString();
            }
            else
            {
                str = iPoint[attackIndex[i]].ToString();
            }
            addStr = string.Empty;
            UILabel tempLbl = m_PromptText.GetComponent<UILabel>("Label_" + (i + 1));
            tempLbl.text = string.Empty;
            // Increment text and result labels appear only when results are passed in; iText is
            // indexed alongside iUint, so it must also hold eight entries.
            if (iUint != null)
            {
                var temp = iUint[i].ToString();
                if (Extension.IsShowRate(index))
                {
                    // A rate increment is shown as "0." followed by its digits and a percent sign:
                    // 5 gives "0.5%" and 25 gives "0.25%".
                    temp = "0." + temp + "%";
                }
                
                // A zero increment is shown in red and any non-zero one in green.
                if (iUint[i] != 0)
                {
                    addStr = "    [6cff00](+" + temp + ")";
                }
                else
                {
                    addStr = "    [ff5555](+" + temp + ")";
                }
                switch(iText[i])
                {
                    case 0:tempLbl.text = string.Empty; break;
                    // The result-1 text is suppressed when the session uses gold (m_Consume 2).
                    case 1: if (m_Consume == 2) tempLbl.text = string.Empty;
                            else tempLbl.text = "[6cff00]" + Text.Get(452); break;
                    case 2: tempLbl.text = "[6cff00]" + Text.Get(451); ++count; break;
                }
            }
            m_AddNumerical.GetComponent<UILabel>("Label_" + (i + 1)).text = addStr;
            m_Numerical.GetComponent<UILabel>("Label_" + (i + 1)).text = "[fbef66]" + str;
        }
        // When all eight rows report result 2, a notice dialog opens and m_Label_AreFull is shown.
        if(count == 8)
        {
            UIs.OpenUI<UICheckBox>(Text.Get(449),
                                   Text.Get(2417),
                                   Text.Get(111),
                                   string.Empty,
                                   string.Empty,
                                   new UICheckBox.CheckCallback(AreFullCallback));

            Extension.SetActive(m_Label_AreFull,true);  //是滿檔文字出現
        }
        //判斷按鈕是否要停止(銀兩or銀兩十次)(金元寶or金元寶十次)
        IsAlchemyBtn();
    }

    //判斷按鈕是否要停止 用來開始提煉的按鈕
    private void IsAlchemyBtn()
    {
        var role = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID));
        var consume = 0;
        switch (role.star)
        {
            case 1: consume = 40; break;
            case 2: consume = 30; break;
            case 3: consume = 20; break;
            case 4: consume = 10; break;
            case 5: consume = 0; break;
        }
        // m_Number, the frequency recorded by the last start request, is also subtracted. For
        // example, 50-20-12-10=8 after a ten-time request.
        var haveCount = 50 - consume - role.trainningTimes - m_Number;
        //計算銅板價錢
        var price = 0;
        var trainnTime = 1;
        // Price labels are used by index: 0 is silver once, 1 is silver ten times, 2 is gold once
        // and 3 is gold ten times, so m_LabelAy needs at least four entries.
        var priceLbl = new UILabel[m_LabelAy.Length];
        for (var i = 0; i < m_LabelAy.Length; i++)
        {
            priceLbl[i] = m_LabelAy[i].GetComponent<UILabel>("Label_2");
        }
        // Formula 237 prices silver and 238 prices gold, each evaluated at the next training
        // count. A ten-time price sums the formula for counts trainningTimes+1 through
        // trainningTimes+10.
        var ls = new int[1] { role.trainningTimes + trainnTime };
        priceLbl[0].text = Function.GetFormulaResult(237, ls).ToString();
        //十次銅板價錢
        for (var i = 0; i < 10; i++)
        {
            ls = new int[1] { role.trainningTimes + trainnTime + i};
            price += Function.GetFormulaResult(237, ls);
        }
        priceLbl[1].text = price.ToString();
        //計算金元寶的價錢
        price = 0;
        ls = new int[1] { role.trainningTimes + trainnTime };
        priceLbl[2].text = Function.GetFormulaResult(238, ls).ToString();
        //十次金元寶價錢
        for (var i = 0; i < 10; i++)
        {
            ls = new int[1] { role.trainningTimes + trainnTime + i };
            price += Function.GetFormulaResult(238, ls);
        }
        priceLbl[3].text = price.ToString();
        //判斷可否
        if (Singleton<Role>.Inst.roleData.money < int.Parse(priceLbl[0].text) || haveCount == 0)
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy1[1].gameObject, false, 5);
        }
        else
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy1[1].gameObject, true, 5);
        }
        if (Singleton<Role>.Inst.roleData.money < int.Parse(priceLbl[1].text) || haveCount < 10)
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy1[0].gameObject, false, 4);
        }
        else
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy1[0].gameObject, true, 4);
        }
        if (Singleton<Role>.Inst.roleData.cash < int.Parse(priceLbl[2].text) || haveCount == 0)
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy1[2].gameObject, false, 5);
        }
        else
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy1[2].gameObject, true, 5);
        }
        if (Singleton<Role>.Inst.roleData.cash < int.Parse(priceLbl[3].text) || haveCount < 10)
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy1[3].gameObject, false, 4);
        }
        else
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy1[3].gameObject, true, 4);
        }

        //判斷按鈕是否要停止 出現結束的按鈕
        uint money = 0;
        // money holds the balance of the session's currency. With m_Consume 0 it stays 0, but the
        // checks below only use it for currencies 1 and 2.
        if (m_Consume == 1)
        {
            money = Singleton<Role>.Inst.roleData.money;
        }
        else if (m_Consume == 2)
        {
            money = Singleton<Role>.Inst.roleData.cash;
        }

        // Layout depends on the currency: a silver session shows only the silver label, moved to x
        // 356; gold shows only the gold label; the neutral state shows both, with silver at x 175.
        if (m_Consume == 1)
        {
            //位置 : 1
            m_LabelAy[0].SetActive(true);
            m_LabelAy[0].localPosition = new Vector3(356, -226, 0);
            m_LabelAy[2].SetActive(false);
        }
        else if (m_Consume == 2)
        {
            //位置 : 2
            m_LabelAy[2].SetActive(true);
            m_LabelAy[0].localPosition = new Vector3(175, -226, 0);
            m_LabelAy[0].SetActive(false);
        }
        else
        {
            //位置 : 0
            m_LabelAy[0].SetActive(true);
            m_LabelAy[2].SetActive(true);
            m_LabelAy[0].localPosition = new Vector3(175, -226, 0);
        }

        // End-phase buttons are updated only while m_Button2 is visible; with m_Consume 0 neither
        // condition can hold, so both stay enabled.
        if (m_Button2.gameObject.activeSelf == false) return;
        if ((m_Consume == 1 && money < int.Parse(priceLbl[0].text)) ||
            (m_Consume == 2 && money < int.Parse(priceLbl[2].text)))
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy2[0].gameObject, false, 5);
        }
        else
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy2[0].gameObject, true, 5);
        }
        if ((m_Consume == 1 && money < int.Parse(priceLbl[1].text)) ||
            (m_Consume == 2 && money < int.Parse(priceLbl[3].text)))
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy2[1].gameObject, false, 4);
        }
        else
        {
            m_UIRoleMoreInfo.BtnReset(m_ButtonAy2[1].gameObject, true, 4);
        }
    }

    //送8_21洗骨 status : 提煉狀態； 1 開始 2 結束
    //消耗項目根據傳來的數值做判斷 : 0 - 初始或是尚未判斷; 1 - 銅板; 2- 現金
    //提煉頻率根據傳來的數值做判斷 : 1 - 一次; 10 -十次
    private void SendAlchemy(byte iResult, byte iType, byte iFrequency)
    {
        // Start requests are refused while the label shows the "none left" text set in UpdateRoleData.
        if (iResult == 1 && m_AlchemyName.text == "[ff5555]" + Text.Get(456))
        {
            //沒有提煉次數
            return;
        }
        // Reads the single-run price of the chosen currency (label 0 for silver, 2 for gold), even
        // for ten-time requests; a false result from CheckPrice aborts the send.
        if (iResult == 1)
        {
            //判斷是否有錢可洗
            if (!Singleton<Role>.Inst.CheckPrice(iType == 1 ? ECurrency.Money : ECurrency.Cash,
                uint.Parse(m_LabelAy[iType == 1 ? 0 : 2].
                GetComponent<UILabel>("Label_2").text))) return;
        }
        D.Log(@"------------送8_21協定--------------");
        var packet = new Packet();
        // Start packets carry the status, the currency, the role ID as a ushort and the frequency;
        // end packets carry only the status and the currency. Any other status sends an empty
        // packet.
        switch (iResult)
        {
            case 1:
                packet.Add(iResult);
                packet.Add(iType);
                packet.Add((ushort)m_UIRoleMoreInfo.m_RoleID);
                packet.Add(iFrequency);
                break;
            case 2:
                packet.Add(iResult);
                packet.Add(iType);
                break;
        }
        // Recorded before sending so the next IsAlchemyBtn subtracts it; end requests pass 0 here.
        m_Number = iFrequency;
        ClientSocket.Send((byte)8, (byte)21, packet);
    }

    //iBool == true : 小按鈕 ; false : 大按鈕; iUint血氣~輕功數值
    public void ButtonShow(bool iBool, uint[] iUint = null, byte[] iText = null)
    {
        // The toggle comes before UpdateRoleData because IsAlchemyBtn checks m_Button2.activeSelf
        // to decide whether to update the end-phase buttons.
        m_Button1.gameObject.SetActive(iBool);
        m_Button2.gameObject.SetActive(!iBool);
        UpdateRoleData(iUint, iText);
    }

    //使用銅板重洗------------------------------------------------------------------
    public void OnSilver()
    {
        // The currency is stored before sending so that the label layout and the result-1
        // suppression know which one the session uses.
        m_Consume = 1;
        SendAlchemy(1, 1, 1);
    }

    //十次使用銅板重洗
    public void OnSilverTen()
    {
        m_Consume = 1;
        SendAlchemy(1, 1, 10);
    }

    //使用金元寶重洗
    public void OnAurea()
    {
        m_Consume = 2;
        SendAlchemy(1, 2, 1);
    }

    //十次使用金元寶重洗
    public void OnAureaTen()
    {
        m_Consume = 2;
        SendAlchemy(1, 2, 10);
    }

    //確定
    public void OnDetermine()
    {
        // Clears the session state and sends an end status with currency 1, leaving the button
        // sets unchanged.
        m_Number = 0;
        m_Consume = 0;
        SendAlchemy(2, 1, 0);
    }

    //取消
    public void OnCancel()
    {
        // Returns to the small button set before sending an end status with currency 2; because
        // m_Consume is already 0, the refresh shows both price labels.
        m_Number = 0;
        m_Consume = 0;
        ButtonShow(true);
        //送8_21協定，結束提煉
        SendAlchemy(2, 2, 0);
    }

    //重洗
    public void OnReshuffle()
    {
        // Asks for confirmation; the answer goes to BuyInterfaceCheckCallback.
        UIs.OpenUI<UICheckBox>(Text.Get(453),
                               Text.Get(224),
                               Text.Get(111),
                               Text.Get(112),
                               string.Empty,
                               new UICheckBox.CheckCallback(BuyInterfaceCheckCallback));
    }

    //開始鈕(比較，是否有錢)
    public void OnOne()
    {
        // Repeats a single refinement in the currency stored by the last purchase handler; it
        // sends currency 0 if none was chosen.
        SendAlchemy(1, m_Consume, 1);
    }

    //開始鈕(十次)
    public void OnTen()
    {
        SendAlchemy(1, m_Consume, 10);
    }

    //購買金額確定(查詢金額)
    private void BuyInterfaceCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                UIs.CloseUI<UIBuy_interface>();
                // Requires 100 cash before sending a BuyAlchemy purchase for the role held by the
                // open UIRoleMoreInfo.
                if (!Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, 100u))
                {
                    return;
                }
                D.Log("-------送購買協定拉--------");
                var consume = new[] { new UIConsumerParams((uint)UIs.GetUI<UIRoleMoreInfo>().m_RoleID, 0u) };
                Singleton<Mall>.Inst.Send_UIConsume(EUISell.BuyAlchemy, 1, 100u, consume);
                break;
            case UICheckBox.ECheckResult.False:
                break;
        }
    }

    //===========================================
    // 狀態改變:__End__
    //===========================================

    //檢查數值回傳ok
    public static void AreFullCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        // Only closes the dialog; both answers are handled the same way.
        UIs.CloseUI<UICheckBox>();
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                break;
            case UICheckBox.ECheckResult.False:
                break;
        }
    }
}
