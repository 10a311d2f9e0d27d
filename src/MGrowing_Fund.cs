/*
 * Shows one of two growth-fund variants, picked by OpenUI: the primary fund (Growup, ID 10) or the
 * advanced fund (GrowupEX, ID 11). On the first SetItemFrame call it builds the reward slots by
 * cloning a template button. On every call it fills the slots from the shared Welfare_Surprise
 * data for the current variant, then sets the buy button and the highlight particles. Clicking the
 * button either opens a purchase confirmation or, once the fund is bought, sends a claim packet.
 * UpDateUI and UpDateGrowingFunndUI refresh labels, the button and the claim ticks. Every method
 * branches on m_CurrentType, so OpenUI must run first.
 */
using System.Collections.Generic;
using UnityEngine;


public class MGrowing_Fund : MonoBehaviour
{
    public UILabel m_Lab_FundTitle;
    public UILabel m_Lab_FundTitle2;
    public UILabel m_Lab_FundTitle3;
    public UILabel m_Lab_FundTitle4;
    /// <summary>
    /// Set to 10 or 11 by SetItemFrame. These are the same values BuyFund_OnClick writes into the
    /// claim packet.
    /// </summary>
    private byte m_FundID;
    private ushort m_PrimaryValue;
    private ushort m_AdvancedValue;
    public UIButton m_Btn_FundBuy;
    public UILabel m_Lab_FundBuy;
    /// <summary>
    /// Price compared against the role's DepositCash in BuyFund_OnCheck before the primary purchase
    /// is sent.
    /// </summary>
    private int m_BuyPrimaryMoney = 1150;
    /// <summary>
    /// Price compared against DepositCash before the advanced purchase is sent.
    /// </summary>
    private int m_BuyAdvancedMoney = 3000;
    public GameObject m_ItemFraemObj;
    private UILabel m_Lab_ItemFrame;
    /// <summary>
    /// First holds the template's frame, which is hidden. The setup loop then reassigns it to each
    /// clone's frame in turn.
    /// </summary>
    private UIItemFrame m_ItemFrame;
    /// <summary>
    /// One entry per reward slot, in slot order. SetItemFrame indexes growingData with the same
    /// positions.
    /// </summary>
    private List<UIItemFrame> m_ItemFreamList = new List<UIItemFrame>();
    /// <summary>
    /// Slot roots in slot order. SetFundParticle and Check_GetTag look up children of these by slot
    /// index.
    /// </summary>
    private List<GameObject> m_ItemObjList = new List<GameObject>();
    public UILabel m_Lab_Title;
    public UILabel m_Lab_Title2;
    public UILabel m_Lab_Limit;
    public UITexture m_Texture;
    public UITexture m_Texture2;
    public EMallEventType m_CurrentType;
    /// <summary>
    /// Set inside the slot loop, so it becomes true only once at least one slot has been built.
    /// </summary>
    private bool m_IsInit = false;

    /// <summary>
    /// Passing true selects the primary fund, false the advanced one. The panel is then rebuilt and
    /// refilled for that variant.
    /// </summary>
    public void OpenUI(bool iBool)
    {
        if (iBool)
        {
            m_CurrentType = EMallEventType.Growup;
        }
        else
        {
            m_CurrentType = EMallEventType.GrowupEX;
        }
        SetItemFrame();
    }

    public void SetItemFrame()
    {
        if (!m_IsInit)
        {
            //道具框複製用
            UIFrame ui = UIs.GetUI<UIFrame>();
            // The frame is attached under the Btn_1 template so every clone made below carries a
            // copy of it.
            GameObject instItemFrameObj = ui.GetItemFrameObj(true, false, false, false, false, false, false, false);
            instItemFrameObj.transform.parent = m_ItemFraemObj.FindChild("Btn_1").transform;
            instItemFrameObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            instItemFrameObj.transform.localPosition = new Vector3(17, 7, 0);
            instItemFrameObj.SetActive(true);
            m_ItemFrame = instItemFrameObj.GetComponent<UIItemFrame>();
            // Hides the template's own frame. Each clone inherits this inactive state, which is
            // why the loop re-enables the frame inside every clone.
            m_ItemFrame.SetActive(false);

            //成長基金重複道具框
            GameObject G_ItemFrame;
            for (int i = 0; i < Singleton<Welfare_Surprise>.Inst.m_FundItemCount; i++)
            {
                // Each slot is a copy of Btn_1 parented to the same container. That makes the
                // frame attached above a child of every copy.
                G_ItemFrame = Instantiate(m_ItemFraemObj.FindChild("Btn_1").gameObject) as GameObject;
                G_ItemFrame.transform.parent = m_ItemFraemObj.transform;
                G_ItemFrame.transform.localScale = new Vector3(1f, 1f, 1f);
                // Four slots per row, 116 units apart. For i = 5 the slot goes to the second row
                // at x = 30 + 116 * 1 = 146, y = -87.
                if (i < 4)
                {
                    G_ItemFrame.transform.localPosition = new Vector3(30 + 116 * i, 25, 0);
                }
                else
                {
                    G_ItemFrame.transform.localPosition = new Vector3(30 + 116 * (i - 4), -87, 0);
                    if (i > 6)
                    {
                        // From the eighth slot on, Label1 is moved left. Label2's x is recomputed
                        // just below from Label1's position and width.
                        G_ItemFrame.FindChild("Animation/Label1").transform.localPosition = new Vector3(-31, 57, 0);
                        G_ItemFrame.FindChild("Animation/Label2").transform.localPosition = new Vector3(3, 57, 0);
                    }
                }
                G_ItemFrame.name = "Item" + (i + 1);
                UILabel lab1 = G_ItemFrame.FindChild("Animation/Label1").GetComponent<UILabel>();
                // Slot i takes its caption from consecutive text IDs starting at 611177, so slot 0
                // uses 611177 and slot 3 uses 611180.
                lab1.text = Text.Get((uint)(611177 + i));
                G_ItemFrame.FindChild("Animation/Label2").GetComponent<UILabel>().text = Text.Get(611185);
                // Places Label2 3 units right of Label1's right edge. With Label1 at x = -31 and
                // width 40, Label2 lands at x = 12.
                G_ItemFrame.FindChild("Animation/Label2").transform.localPosition = new Vector3(lab1.transform.localPosition.x + lab1.width + 3, 57, 0);
                G_ItemFrame.SetActive(true);
                m_ItemObjList.Add(G_ItemFrame);
                // Finds the copied frame by its name inside the clone, so the lookup depends on
                // the frame attached above being named this way.
                m_ItemFrame = G_ItemFrame.FindChild("ItemFrameObj(Clone)").GetComponent<UIItemFrame>();
                m_ItemFrame.SetActive(true);
                m_ItemFreamList.Add(m_ItemFrame);
                m_IsInit = true;
            }
            m_Lab_Limit.text = Text.Get(611176);
        }
        IAGoldData iData = new IAGoldData();
        if (m_CurrentType == EMallEventType.Growup)
        {
            m_FundID = 10;
            iData = Singleton<Welfare_Surprise>.Inst.m_PrimaryData;
        }
        else if (m_CurrentType == EMallEventType.GrowupEX)
        {
            m_FundID = 11;
            iData = Singleton<Welfare_Surprise>.Inst.m_AdvancedData;
        }

        //RPC送來的道具
        for (int i = 0; i < m_ItemFreamList.Count; i++)
        {
            // growingData must hold at least as many entries as there are slots. Each slot shows
            // its own lucky-bag ID and count.
            m_ItemFreamList[i].SetWelfare(iData.growingData[i].LuckybagID, iData.growingData[i].Num);
        }

        // The button state is set before the particles. Both read the same Welfare_Surprise state
        // for the chosen variant.
        Check_DepositBuyFlag(iData);
        SetFundParticle();
    }

    //基金購買判定
    private void Check_DepositBuyFlag(IAGoldData iData)
    {
        // Bit buyFlag + 1 of the role's deposit-buy flags marks this fund as bought. The bought
        // path relabels the button and greys it once every reward has been claimed.
        if (Function.GetFlag(Singleton<Role>.Inst.m_DepositBuyFlag, (int)(iData.buyFlag + 1)) == true)
        {
            m_Btn_FundBuy.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(611049);
            if (m_CurrentType == EMallEventType.Growup)
            {
                if (Singleton<Welfare_Surprise>.Inst.FundPrimary_IsOver())
                {
                    Reveice_IsEnd();
                    m_Lab_FundBuy.text = Text.Get(113);
                    Singleton<Welfare_Surprise>.Inst.GetFundValue(Singleton<Welfare_Surprise>.Inst.GetPrimaryFoundationFlag());
                }
                else
                {
                    Reveice_NotEnd();
                    Singleton<Welfare_Surprise>.Inst.GetFundValue(Singleton<Welfare_Surprise>.Inst.GetPrimaryFoundationFlag());
                }
            }
            else if (m_CurrentType == EMallEventType.GrowupEX)
            {
                if (Singleton<Welfare_Surprise>.Inst.FundAdvanced_IsOver())
                {
                    Reveice_IsEnd();
                    m_Lab_FundBuy.text = Text.Get(113);
                }
                else
                {
                    Reveice_NotEnd();
                }
            }
        }
        else
        {
            // Not bought yet: the button shows the purchase text and stays clickable, so
            // BuyFund_OnClick can open the confirmation.
            m_Lab_FundBuy.text = Text.Get(611196);
            Reveice_NotEnd();
        }
    }

    //查詢升級有無光特效
    public void SetFundParticle()
    {
        int iCount = 0;
        if (m_CurrentType == EMallEventType.Growup)
        {
            // When this flag is false, BuyFund_OnClick offers a purchase, and every glow is
            // switched off here.
            if (Singleton<Welfare_Surprise>.Inst.IsPrimaryDataFlag())
            {
                // iCount is the number of rewards already claimed, so slots below it never glow.
                iCount = Singleton<Welfare_Surprise>.Inst.GetFundValue(Singleton<Welfare_Surprise>.Inst.GetPrimaryFoundationFlag());
            }
            else
            {
                for (int j = 0; j < Singleton<Welfare_Surprise>.Inst.m_FundItemCount; j++)
                {
                    GameObject iObj = m_ItemObjList[j].FindChild("PARTICLE_05038").gameObject;
                    iObj.SetActive(false);
                }
                return;
            }
        }
        else if (m_CurrentType == EMallEventType.GrowupEX)
        {
            if (Singleton<Welfare_Surprise>.Inst.IsAdvancedDataFlag())
            {
                iCount = Singleton<Welfare_Surprise>.Inst.GetFundValue(Singleton<Welfare_Surprise>.Inst.GetAdvancedFoundationFlag());
            }
            else
            {
                for (int j = 0; j < Singleton<Welfare_Surprise>.Inst.m_FundItemCount; j++)
                {
                    GameObject iObj = m_ItemObjList[j].FindChild("PARTICLE_05038").gameObject;
                    iObj.SetActive(false);
                }
                return;
            }
        }
        // A slot glows only if the role has reached its level limit and it is not yet claimed.
        // With iCount = 2 and the level meeting limits 0 to 3, only slots 2 and 3 glow.
        for (int i = 0; i < Singleton<Welfare_Surprise>.Inst.m_FundItemCount; i++)
        {
            GameObject FundFrameParticle = m_ItemObjList[i].FindChild("PARTICLE_05038").gameObject;
            if (Singleton<Role>.Inst.roleData.level >= Singleton<Welfare_Surprise>.Inst.m_LevelLimit[i])
            {
                if (i >= iCount)
                    FundFrameParticle.SetActive(true);
                else
                    FundFrameParticle.SetActive(false);
            }
            else
            {
                FundFrameParticle.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Makes the buy button clickable again, because the box collider receives the clicks, and
    /// gives it the normal sprite in every state.
    /// </summary>
    private void Reveice_NotEnd()
    {
        m_Btn_FundBuy.gameObject.GetComponent<BoxCollider>().enabled = true;
        m_Btn_FundBuy.FindChild("Animation/Background").GetComponent<UISprite>().spriteName = "button_004_N";
        m_Btn_FundBuy.GetComponent<UIButton>().normalSprite = "button_004_N";
        m_Btn_FundBuy.GetComponent<UIButton>().hoverSprite = "button_004_N";
        m_Btn_FundBuy.GetComponent<UIButton>().pressedSprite = "button_004_N";
        m_Btn_FundBuy.GetComponent<UIButton>().disabledSprite = "button_004_N";
    }

    /// <summary>
    /// Disables clicks by turning off the collider and swaps in the grey sprite.
    /// </summary>
    private void Reveice_IsEnd()
    {
        m_Btn_FundBuy.gameObject.GetComponent<BoxCollider>().enabled = false;
        m_Btn_FundBuy.FindChild("Animation/Background").GetComponent<UISprite>().spriteName = "button_4or5_D";
        m_Btn_FundBuy.GetComponent<UIButton>().hoverSprite = "button_4or5_D";
        m_Btn_FundBuy.GetComponent<UIButton>().disabledSprite = "button_4or5_D";
    }

    //連線更新UI
    public void UpDateUI()
    {
        if (m_CurrentType == EMallEventType.Growup)
        {
            m_Lab_FundTitle.text = Text.Get(611198);
            m_Lab_FundTitle2.text = Text.Get(611200);
            m_Lab_FundTitle3.text = Text.Get(611016);
            m_Lab_FundTitle4.text = Text.Get(611017);
            m_Lab_Title.text = string.Format(Text.Get(611170), Text.Get(611171));
            m_Lab_Title2.text = string.Format(Text.Get(612033), Text.Get(611173));
            m_Lab_Limit.SetActive(false);
        }
        else
        {
            m_Lab_FundTitle.text = Text.Get(611199);
            m_Lab_FundTitle2.text = Text.Get(611200);
            m_Lab_FundTitle3.text = Text.Get(611018);
            m_Lab_FundTitle4.text = Text.Get(611019);
            m_Lab_Title.text = string.Format(Text.Get(612031), Text.Get(611172));
            m_Lab_Title2.text = string.Format(Text.Get(612032), Text.Get(611174));
            m_Lab_Limit.SetActive(true);
        }
        Check_GetTag();
    }

    /// <summary>
    /// Re-checks whether the current fund is fully claimed. If so, the button is greyed and
    /// disabled. The ticks are refreshed in both cases.
    /// </summary>
    public void UpDateGrowingFunndUI()
    {
        if (m_CurrentType == EMallEventType.Growup)
        {
            if (Singleton<Welfare_Surprise>.Inst.FundPrimary_IsOver())
            {
                //領到7格隱藏表示已領完
                m_Btn_FundBuy.FindChild("Animation/Background").GetComponent<UISprite>().spriteName = "button_4or5_D";
                Reveice_IsEnd();
                Check_GetTag();
            }
            else
            {
                Check_GetTag();
            }
        }
        if (m_CurrentType == EMallEventType.GrowupEX)
        {
            if (Singleton<Welfare_Surprise>.Inst.FundAdvanced_IsOver())
            {
                //領到7格隱藏表示已領完
                m_Btn_FundBuy.FindChild("Animation/Background").GetComponent<UISprite>().spriteName = "button_4or5_D";
                Reveice_IsEnd();
                Check_GetTag();
            }
            else
            {
                Check_GetTag();
            }
        }
        // Logs the first three entries of the role's foundation flags, matching the log
        // BuyFund_OnClick writes before sending.
        for (int i = 0; i < 3; i++)
        {
            D.Log("送後" + Singleton<Role>.Inst.m_FoundationFlag[i]);
        }
    }

    //基金判斷打勾
    private void Check_GetTag()
    {
        int value = 0;
        if (m_CurrentType == EMallEventType.Growup)
        {
            // value is the number of rewards claimed for the current variant.
            value = Singleton<Welfare_Surprise>.Inst.GetFundValue(Singleton<Welfare_Surprise>.Inst.GetPrimaryFoundationFlag());
            D.Log(value);
        }
        else if (m_CurrentType == EMallEventType.GrowupEX)
        {
            value = Singleton<Welfare_Surprise>.Inst.GetFundValue(Singleton<Welfare_Surprise>.Inst.GetAdvancedFoundationFlag());
            D.Log(value);
        }

        // The first value slots get a tick. With value = 3, slots 0, 1 and 2 show their Tag and
        // the rest hide it.
        for (int i = 0; i < m_ItemObjList.Count; i++)
        {
            GameObject TagObj = m_ItemObjList[i].FindChild("Animation/Tag").gameObject;
            if (i + 1 <= value)
                TagObj.SetActive(true);
            else
                TagObj.SetActive(false);
        }
    }

    //紅點檢查
    public void RedDot_SetActive()
    {
        UIWelfare_Surprise ui = UIs.GetUI<UIWelfare_Surprise>();
        // Branches on the welfare window's own current type, not on this panel's m_CurrentType.
        if (ui.m_CurrentType == EMallEventType.Growup)
        {
            ui.RedDot_FundGrowing();
        }
        else if (ui.m_CurrentType == EMallEventType.GrowupEX)
        {
            ui.RedDot_FundGrowingEX();
        }
    }

    /// <summary>
    /// Loads the variant's background into its own texture and hides the other one, so only one
    /// background is visible.
    /// </summary>
    public void Change_Texture()
    {
        if (m_CurrentType == EMallEventType.Growup)
        {
            m_Texture2.SetActive(false);
            TextureManager.Load("BG_8014", m_Texture);
            m_Texture.SetActive(true);
        }
        else if (m_CurrentType == EMallEventType.GrowupEX)
        {
            m_Texture.SetActive(false);
            TextureManager.Load("BG_8015", m_Texture2);
            m_Texture2.SetActive(true);
        }
    }

    public void BuyFund_OnClick()
    {
        for (int i = 0; i < 3; i++)
        {
            D.Log("送前" + Singleton<Role>.Inst.m_FoundationFlag[i]);
        }

        if (m_CurrentType == EMallEventType.Growup)
        {
            // Not bought: the primary fund opens a confirmation straight away, and its answer goes
            // to BuyFund_OnCheck.
            if (!Singleton<Welfare_Surprise>.Inst.IsPrimaryDataFlag())
            {
                UIs.OpenUI<UICheckBox>(Text.Get(611008), string.Format(Text.Get(611210)), Text.Get(111), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(BuyFund_OnCheck), null, null, false);
            }
            else
            {
                // A fully claimed fund does nothing. This return comes before m_LevelLimit is
                // indexed with the claimed count.
                if (Singleton<Welfare_Surprise>.Inst.FundPrimary_IsOver()) return;//金幣全領取完了
                // The claimed count is the index of the next reward, so that reward's level limit
                // decides whether the claim packet is sent or the level message is shown.
                int i = Singleton<Welfare_Surprise>.Inst.GetFundValue(Singleton<Welfare_Surprise>.Inst.GetPrimaryFoundationFlag());
                if (Singleton<Role>.Inst.roleData.level >= Singleton<Welfare_Surprise>.Inst.m_LevelLimit[i])
                {
                    Packet iPacket = Packet.GetTemp();
                    iPacket.Add((byte)10);
                    ClientSocket.Send(2, 46, iPacket, true, true);
                }
                else
                {
                    UIs.AddCenterMessage(Text.Get(611014), false);
                }
            }
        }
        else if (m_CurrentType == EMallEventType.GrowupEX)
        {
            if (!Singleton<Welfare_Surprise>.Inst.IsAdvancedDataFlag())
            {
                // The advanced fund can be bought only at VIP 5 or above. Below that, only a
                // message is shown.
                if (Singleton<Role>.Inst.roleData.vip >= 5)
                {
                    UIs.OpenUI<UICheckBox>(Text.Get(611010), string.Format(Text.Get(611211)), Text.Get(111), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(BuyFund_OnCheck), null, null, false);
                }
                else
                {
                    UIs.AddCenterMessage(Text.Get(611013), false);
                }
            }
            else
            {
                if (Singleton<Welfare_Surprise>.Inst.FundAdvanced_IsOver()) return;//金幣全領取完了
                int i = Singleton<Welfare_Surprise>.Inst.GetFundValue(Singleton<Welfare_Surprise>.Inst.GetAdvancedFoundationFlag());
                if (Singleton<Role>.Inst.roleData.level >= Singleton<Welfare_Surprise>.Inst.m_LevelLimit[i])
                {
                    Packet iPacket = Packet.GetTemp();
                    iPacket.Add((byte)11);
                    ClientSocket.Send(2, 46, iPacket, true, true);
                }
                else
                {
                    UIs.AddCenterMessage(Text.Get(611014), false);
                }
            }
        }
    }

    /// <summary>
    /// Receives the confirmation result. The box is closed first so it goes away on both answers.
    /// </summary>
    private void BuyFund_OnCheck(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        // HINT: always close check
        UIs.CloseUI<UICheckBox>();
        if (result == UICheckBox.ECheckResult.False)
        {
            return;
        }

        if (m_CurrentType == EMallEventType.Growup)
        {
            // The purchase request is sent only when DepositCash covers the price. Otherwise a
            // center message is shown and nothing is sent.
            if (Singleton<Role>.Inst.roleData.DepositCash >= m_BuyPrimaryMoney)
            {
                D.Log("這邊買基金囉1150 ～～～～～～～～～～～～");
                Singleton<Mall>.Inst.Send_UIConsume(EUISell.GrowingFund, 1, 1150);
            }
            else
            {
                UIs.AddCenterMessage("金葉不足", false);
            }
        }
        else
        {
            if (Singleton<Role>.Inst.roleData.DepositCash >= m_BuyAdvancedMoney)
            {
                D.Log("這邊買基金囉3000 ～～～～～～～～～～～～");
                Singleton<Mall>.Inst.Send_UIConsume(EUISell.GrowingFundEX, 1, 3000);
            }
            else
            {
                UIs.AddCenterMessage("金葉不足", false);
            }
        }
    }
}
