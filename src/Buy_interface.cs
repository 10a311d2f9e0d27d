/*
 * Works out purchase figures for the buy screen from Mall consumer state, the role's VIP level and
 * the Data tables: the next price, purchases already made, the allowance for the VIP level, the
 * total price of several purchases and how much one purchase yields. m_GetDataList holds purchase
 * results that the screen reads after a server reply, and the screen polls m_IsUIReset before it
 * refreshes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buy_interface : Singleton<Buy_interface>
{
    public bool m_IsUIReset;
    public List<Buy_interface_Panel> m_GetDataList = new List<Buy_interface_Panel>();// 消費後取得的資訊放入List

    public uint m_BuyCash(EUISell ie_Kind)
    {
        // The kind must already be a key in uiConsumer; the caller checks this with ContainsKey
        // first.
        return (uint)Singleton<Mall>.Inst.uiConsumer[ie_Kind].nextPrice;
    }

    public byte m_HasBuyTimes(EUISell ie_Kind)
    {
        return Singleton<Mall>.Inst.uiConsumer[ie_Kind].count;
    }

    public byte m_VIPLevel()
    {
        if (Singleton<Role>.Inst.roleData.vip == 0)
        {
            return 0;
        }
        else
        {
            return Singleton<Role>.Inst.roleData.vip;
        }
    }

    /// <summary>
    /// Adds the formula price for each purchase index from count+1 to count+iTimes; for example,
    /// count 3 and iTimes 2 adds the prices for the 4th and 5th purchases.
    /// </summary>
    public uint m_BuyMoreTimesCash(EUISell iekind, int iTimes)
    {
        uint t_uCash = 0;
        for (int i = (int)m_HasBuyTimes(iekind) + 1; i <= m_HasBuyTimes(iekind) + iTimes; i++)
        {
            t_uCash += (uint)Function.GetFormulaResult(Singleton<Data>.Inst.uiSellData[iekind].formulaId, i);
        }

        return t_uCash;
    }

    /// <summary>
    /// Allowance comes from the VIP table row for the current level; kinds other than the three
    /// handled give 0.
    /// </summary>
    public byte m_BuyTimes(EUISell iekind)
    {
        byte t_byte = 0;
        switch(iekind)
        {
            case EUISell.BuyPhysical:
                t_byte = Singleton<Data>.Inst.vipData[this.m_VIPLevel()].buyWLFlagCount;
                break;
            case EUISell.BuyEnergy:
                t_byte = Singleton<Data>.Inst.vipData[this.m_VIPLevel()].buyEnergyCount;
                break;
            case EUISell.BuySilver:
                t_byte = Singleton<Data>.Inst.vipData[this.m_VIPLevel()].buyCoinCount;
                break;
        }
        return t_byte;
    }

    /// <summary>
    /// Physical and energy give fixed amounts; silver gives buyCoinBaseValue times the next price,
    /// so base 100 at price 20 gives 2000. Other kinds give 0.
    /// </summary>
    public int m_BuyItemCount(EUISell iekind)
    {
        int t_int = 0;

        switch (iekind)
        {
            case EUISell.BuyPhysical:
                t_int = 60;
                break;
            case EUISell.BuyEnergy:
                t_int = 30;
                break;
            case EUISell.BuySilver:
                t_int = Singleton<Data>.Inst.vipData[this.m_VIPLevel()].buyCoinBaseValue * (int)m_BuyCash(iekind);
                break;
        }
        return t_int;
    }
}

/// <summary>
/// One purchase result: the amount spent, the amount gained and the crit multiplier.
/// </summary>
public class Buy_interface_Panel
{
    public int m_SpentAurea;       // 消費的金額
    public uint m_GetAmount;        // 獲得數量
    public byte m_CritAmount;       // 暴擊倍率
}
