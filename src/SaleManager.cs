/*
 * Holds the state of a time-limited sale. SetSaleData reads a state byte and a six-byte expiry
 * timestamp from a packet. It uses state minus one as the index into parallel Consts tables for
 * the lucky bag, trigger level, purchase ID and worth text, and then resolves the sell row. After
 * that it refreshes UISale if it is visible, along with the main screen's entry button. The
 * remaining time and the entry permission are always computed against the Role server time.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class SaleManager : Singleton<SaleManager>
{
    public byte m_SaleState;                      //0=未開啟,1限定禮物1,2限定禮物2,3限定禮物3
    public DateTime m_SaleOverdueTime;
    public LuckyBagData m_LuckyBagData;
    public UISellData m_SellData;
    public int m_TriggerLv;
    public int m_SellID;
    public string m_TotalWorth;

    protected override void Init()
    {
        m_SaleState = 0;
        m_SaleOverdueTime = default(DateTime);
        m_LuckyBagData = default(LuckyBagData);
        m_SellData = default(UISellData);
        m_TriggerLv = 0;
        m_SellID = 0;
        m_TotalWorth = string.Empty;
    }

    public void SetSaleData( Packet iPacket )
    {
        // The packet order is the state first, then year, month, day, hour, minute and second, one
        // byte each. All seven are read before any early return, so the packet cursor stays
        // consistent.
        m_SaleState = iPacket.Get<byte>(0);
        byte year = iPacket.Get<byte>(0);
        byte month = iPacket.Get<byte>(0);
        byte day = iPacket.Get<byte>(0);
        byte hour = iPacket.Get<byte>(0);
        byte min = iPacket.Get<byte>(0);
        byte sec = iPacket.Get<byte>(0);
        // On state 0 or an all-zero time, nothing else is touched, so the expiry, bag and sell
        // fields keep any earlier values.
        if( m_SaleState == 0 )
        {
            return;
        }
        if (year + month + day + hour + min + sec <= 0 )
        {
            return;
        }
        // The year byte is an offset from 2000. Out-of-range month or day bytes make the DateTime
        // constructor throw.
        m_SaleOverdueTime = new System.DateTime(2000 + year, month, day, hour, min, sec);

        // States 1 to 3 map to table indices 0 to 2. If the bag is missing, the trigger level,
        // sell ID and worth text keep their previous values.
        if (!Singleton<Data>.Inst.luckyBagData.TryGetValue(Consts.Sale_LuckyBagID[m_SaleState-1], out m_LuckyBagData))
        {
            return;
        }

        m_TriggerLv = Consts.Sale_TriggerLv[m_SaleState - 1];
        m_SellID = Consts.Sale_PurchaseID[m_SaleState - 1];
        m_TotalWorth = Text.Get(Consts.Sale_TotalWorthTextID[m_SaleState - 1]);

        // The purchase ID doubles as the EUISell key, for both the sell-data lookup here and the
        // purchase sent by UISale.
        var eID = (EUISell)m_SellID;
        if (!Singleton<Data>.Inst.uiSellData.TryGetValue(eID, out m_SellData))
        {
            return;
        }

        //Update ui sale
        if( UIs.Visible<UISale>() )
        {
            UIs.GetUI<UISale>().SetUIData();
        }

        //Update entrance button
        var uiMain = UIs.GetUI<UIMain>();
        if( uiMain && uiMain.isVisible )
        {
            uiMain.m_BtnLimitedCeremony.SetActive( IsAllowEnter() );
            // The entry button sits at x 13 when the TenShaDan button is active, and at x -73
            // otherwise.
            uiMain.m_BtnLimitedCeremony.transform.localPosition = ( uiMain.m_BtnTenShaDan.gameObject.activeSelf == true) ? new Vector3(13.0f,195.0f,0.0f) : new Vector3(-73.0f,195.0f, 0.0f);
        }
    }

    public string GetRemainTime()
    {
        // Only Hours, Minutes and Seconds are shown, so whole days are dropped. For example, 1 day
        // 2 h 5 m 9 s displays as "02:05:09".
        TimeSpan tDiff = m_SaleOverdueTime - Singleton<Role>.Inst.serverDateTime;
        if (tDiff.TotalSeconds <= 0.0d)
        {
            return "00:00:00";
        }

        return string.Format("{0:00}:{1:00}:{2:00}", tDiff.Hours, tDiff.Minutes, tDiff.Seconds);
    }

    public int GetRemainTotalSecond()
    {
        // This goes negative once the expiry has passed, and any fractional second is truncated
        // toward zero.
        return (int)((m_SaleOverdueTime - Singleton<Role>.Inst.serverDateTime).TotalSeconds);
    }

    public bool IsAllowEnter()
    {
        // The && short-circuits, so the purchase-flag table is indexed with state minus one only
        // after the state is confirmed nonzero.
        return (m_SaleOverdueTime - Singleton<Role>.Inst.serverDateTime).TotalSeconds > 0.0d
            && Singleton<SaleManager>.Inst.m_SaleState != 0 
            && Function.GetFlag( Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Consts.Sale_PurchaseFlag[Singleton<SaleManager>.Inst.m_SaleState - 1] ) == false;
    }
}
