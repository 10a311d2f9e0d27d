/*
 * Part of the main-screen controller that runs the top resource bar. OnLoadComplete caches the six
 * value labels, and UpdateTopFeatures writes the current roleData values into them. OnOpenUI
 * repeats that refresh only after the labels exist. The resource buttons open the buy or deposit
 * window with a sell kind. The hint buttons move one shared hint box next to the pressed item and
 * hand the kind to MInterfaceHint.ShowTimeHint. TopStatus swaps which resource groups are visible.
 */
using UnityEngine;

//+----------+
//|Enter to 進入遊戲主程式   |
//+----------+
public partial class UIMain_interface : UIController
{
    /// <summary>
    /// Holds the cached labels of the top bar, filled once in OnLoadComplete.
    /// </summary>
    class cTopData
    {
        public int m_Energy;                      // 用來判斷擁有精力多少
        public UILabel m_EnergyMAX;               // 用來判斷擁有精力多少
        public int m_Physical;                    // 用來判斷擁有武令旗多少
        public UILabel m_PhysicalMAX;             // 用來判斷擁有武令旗多少
        public UILabel m_Silver;                  // 用來判斷擁有銀兩多少
        public UILabel m_Aurea;                   // 用來判斷擁有金葉多少
        public UILabel m_Kosen;                   // 用來判斷擁有Kosen多少
        public UILabel m_ArenaCoin;               // 用來判斷擁有ArenaCoin多少
    }
    private cTopData m_TopData = new cTopData();  // 主畫面 - 最上面操作物件

    public Transform m_Top;                      // 主畫面 - 最上面
    public Transform m_ObjEnergy;                // 主畫面 - 精力物件
    public Transform m_ObjPhysical;              // 主畫面 - 武令旗物件
    public Transform m_ObjSilver;                // 主畫面 - 銀兩物件
    public Transform m_ObjAurea;                 // 主畫面 - 金葉物件
    public Transform m_ObjKosen;                 // 主畫面 - Kosen物件
    public Transform m_ObjArenaCoin;             // 主畫面 - ArenaCoin物件

    /// <summary>
    /// Used as an X offset for the hint box. Subtracting this negative value moves the box 70 units
    /// right of the pressed item.
    /// </summary>
    private const float m_TopUIBaseXDistance = -70;
    private bool _IsPhysicalTime;       //判斷購買武令旗燈箱在不在顯示
    private bool _IsEnergyTime;         //判斷購買精力燈箱在不在顯示

    public GameObject m_TimeHintObj;                      //體力回復時間提示物件
    public Transform m_TimeHintBox;        
    private ushort m_PhysicalTime;            //武令旗回復時間
    private ushort m_EnergyTime;              //精力回復時間
    private float m_DeltaTime;

    //-----------------------------------
    // 遊戲進入主畫面初始化(Enter to main game)
    //-----------------------------------
    protected override void OnLoadComplete()
    {
        // Some labels sit one child level deeper, under a group named after the resource. Those
        // are the same groups that TopStatus switches on and off.
        m_TopData.m_EnergyMAX   = m_ObjEnergy.GetComponent<UILabel>("Energy/Label_MeLing");
        m_TopData.m_PhysicalMAX = m_ObjPhysical.GetComponent<UILabel>("Label_MeLing");
        m_TopData.m_Silver      = m_ObjSilver.GetComponent<UILabel>("Label_MeLing");
        m_TopData.m_Aurea       = m_ObjAurea.GetComponent<UILabel>("Label_MeLing");
        m_TopData.m_Kosen       = m_ObjKosen.GetComponent<UILabel>("Kosen/Label_MeLing");
        // The arena coin label is looked up under m_ObjArenaCoin, so it needs a
        // "ArenaCoin/Label_MeLing" child under the arena coin object.
        m_TopData.m_ArenaCoin   = m_ObjArenaCoin.GetComponent<UILabel>("ArenaCoin/Label_MeLing");
        UpdateTopFeatures();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // m_Aurea is non-null only after OnLoadComplete has run, so this check stops the refresh
        // from using labels that are not cached yet.
        if (null != m_TopData.m_Aurea)
        {
            UpdateTopFeatures();
        }
        base.OnOpenUI(callByPrevius, paramList);
    }

    //-----------------------------------
    // 人物精力確定按鈕
    //-----------------------------------
    public void OnClickEnergy()
    {
        // Energy is the only resource button with a level gate. Below the required level the
        // player gets a centre message instead of the buy window.
        if (Singleton<Role>.Inst.roleData.level < Consts.USE_ENERGY_REQUIRE_LEVEL)
        {
            UIs.AddCenterMessage(string.Format(Text.Get(640096), Consts.USE_ENERGY_REQUIRE_LEVEL), false);
            return;
        }
        D.Log("---------購買精力----------");
        // A buy window that is already visible is closed before it is opened again with the energy
        // kind.
        if (UIs.Visible<UIBuy_interface>())
        {
            UIs.CloseUI<UIBuy_interface>();
        }
        UIs.OpenUI<UIBuy_interface>(EUISell.BuyEnergy);
    }

    //-----------------------------------
    // 人物武令旗確定按鈕
    //-----------------------------------
    public void OnClickPhysical()
    {
        D.Log("---------購買體力----------");
        if (UIs.Visible<UIBuy_interface>())
        {
            UIs.CloseUI<UIBuy_interface>();
        }
        UIs.OpenUI<UIBuy_interface>(EUISell.BuyPhysical);
    }
    //-----------------------------------
    // 人物銀兩確定按鈕
    //-----------------------------------
    public void OnClickSilver()
    {
        D.Log("---------購買銀兩----------");
        if (UIs.Visible<UIBuy_interface>())
        {
            UIs.CloseUI<UIBuy_interface>();
        }
        UIs.OpenUI<UIBuy_interface>(EUISell.BuySilver);
    }

    //-----------------------------------
    // 人物透生錢莊按鈕
    //-----------------------------------
    public void OnClickAurea()
    {
        D.Log("---------購買金葉----------");
        if (!UIs.Visible<UIDeposit>())
        {
            UIs.OpenUI<UIDeposit>();
        }
    }

    //-----------------------------------
    // 武令旗時間HintOn
    //-----------------------------------
    public void OnClickPhysicalTimeHint()
    {
        // An item at x = -200 puts the box at -130. The box keeps its Y and is set to Z -500.
        m_TimeHintBox.localPosition = new Vector3(m_ObjPhysical.localPosition.x - m_TopUIBaseXDistance, m_TimeHintBox.localPosition.y, -500);
        m_TimeHintObj.GetComponent<MInterfaceHint>().ShowTimeHint(EUISell.BuyPhysical);
        D.Log("武令旗TimeHint");
    }

    //-----------------------------------
    // 精力時間HintOn
    //-----------------------------------
    public void OnClickEnergylTimeHint()
    {
        m_TimeHintBox.localPosition = new Vector3(m_ObjEnergy.localPosition.x - m_TopUIBaseXDistance, m_TimeHintBox.localPosition.y, -500);
        m_TimeHintObj.GetComponent<MInterfaceHint>().ShowTimeHint(EUISell.BuyEnergy);
        D.Log("精力TimeHint");
    }

    //-----------------------------------
    // 金葉HintOn
    //-----------------------------------
    public void OnClickAureaHint()
    {
        float posX = m_ObjAurea.localPosition.x - m_TopUIBaseXDistance;
        // The box's X is capped at 550. An aurea item at x = 500 would give 570 and is pulled back
        // to 550.
        if (posX >= 550) posX = 550;

        // Assigning a Vector2 sets Z to 0, unlike the other two hints, which set Z to -500.
        m_TimeHintBox.localPosition = new Vector2(posX, m_TimeHintBox.localPosition.y);
        m_TimeHintObj.GetComponent<MInterfaceHint>().ShowTimeHint(EUISell.BuyAlchemy);
        D.Log("金葉Hint");
    }

    public void UpdateTopFeatures()
    {
        // Energy and physical are shown as "current/limit", for example "40/120". The four
        // currencies are formatted by Function.NumKComma.
        m_TopData.m_EnergyMAX.text   = Singleton<Role>.Inst.roleData.energy    + "/" + Singleton<Role>.Inst.roleData.energyLimit;
        m_TopData.m_PhysicalMAX.text = Singleton<Role>.Inst.roleData.physical  + "/" + Singleton<Role>.Inst.roleData.physicalLimit;
        m_TopData.m_Silver.text      = Function.NumKComma(Singleton<Role>.Inst.roleData.money);
        m_TopData.m_Aurea.text       = Function.NumKComma(Singleton<Role>.Inst.roleData.cash);
        m_TopData.m_Kosen.text       = Function.NumKComma(Singleton<Role>.Inst.roleData.m_GuildMoney);
        m_TopData.m_ArenaCoin.text   = Function.NumKComma(Singleton<Role>.Inst.roleData.m_Arenacoin);
    }
    
    /// <summary>
    /// Cases 1 and 2 switch between the Kosen group and the Energy group. Cases 3 and 4 switch
    /// between the ArenaCoin group and Energy plus Physical together. Any other status changes
    /// nothing.
    /// </summary>
    public void TopStatus(byte iStatus)
    {
        switch (iStatus)
        {
            case 1:
                m_ObjKosen.FindChild("Kosen").SetActive(false);
                m_ObjEnergy.FindChild("Energy").SetActive(true);
                break;
            case 2:
                m_ObjKosen.FindChild("Kosen").SetActive(true);
                m_ObjEnergy.FindChild("Energy").SetActive(false);
                break;
            case 3:
                m_ObjArenaCoin.FindChild("ArenaCoin").SetActive(false);
                m_ObjEnergy.FindChild("Energy").SetActive(true);
                m_ObjPhysical.SetActive(true);
                break;
            case 4:
                m_ObjArenaCoin.FindChild("ArenaCoin").SetActive(true);
                m_ObjEnergy.FindChild("Energy").SetActive(false);
                m_ObjPhysical.SetActive(false);
                break;
        }
    }
}
