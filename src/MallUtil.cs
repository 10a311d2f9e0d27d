/*
 * Extension methods on MallData that answer the shop's per-item questions: which tag sprite to
 * show, whether it is sold out, how many purchases are left, whether it is on sale now, whether it
 * has a discount, whether the player can pay and whether a guild level requirement is met. They
 * read purchase records from the Mall singleton, flags and balances from Role, and the store
 * building level from Society. SetTagSprite builds on IsGoodsSoldOut, so the sold-out tag takes
 * precedence over any item tag.
 */
using System;

public static class MallUtil
{
    /// <summary>
    /// Picks one sprite name: the sold-out one first, otherwise the one mapped from itemTag. If no
    /// name is picked the sprite object is hidden instead of being left with an old name.
    /// </summary>
    public static void SetTagSprite(this UISprite iSprite, MallData iData, int iSecretItemIndex)
    {
        string _iTagSpriteName = string.Empty;

        if (MallUtil.IsGoodsSoldOut(iData, iSecretItemIndex))
        {
            _iTagSpriteName = "ICON_054A";
        }
        else
        {
            switch ((ushort)iData.itemTag)
            {
                // HOT_SALE and NEW_2 map to the same sprite. A tag not listed here leaves the name
                // empty, so the sprite is hidden.
                case (ushort)EMallItemTag.LIMITED_TIME:
                    _iTagSpriteName = "ICON_064A";
                    break;
                case (ushort)EMallItemTag.LIMITED_TURNS:
                    _iTagSpriteName = "ICON_061A";
                    break;
                case (ushort)EMallItemTag.HOT_SALE:
                    _iTagSpriteName = "ICON_059A";
                    break;
                case (ushort)EMallItemTag.DISCOUNT:
                    _iTagSpriteName = "ICON_062A";
                    break;
                case (ushort)EMallItemTag.NEW_1:
                    _iTagSpriteName = "ICON_060A";
                    break;
                case (ushort)EMallItemTag.NEW_2:
                    _iTagSpriteName = "ICON_059A";
                    break;
                case (ushort)EMallItemTag.FREE:
                    _iTagSpriteName = "ICON_056A";
                    break;
                case (ushort)EMallItemTag.DAILY_SALE:
                    _iTagSpriteName = "ICON_053A";
                    break;
                case (ushort)EMallItemTag.E_VIP_LOW_LIMITED:
                    _iTagSpriteName = "ICON_063A";
                    break;
                case (ushort)EMallItemTag.E_VIP_HIGH_LIMITED:
                    _iTagSpriteName = "ICON_058A";
                    break;
                case (ushort)EMallItemTag.PVP:
                    _iTagSpriteName = "ICON_057A";
                    break;
                case (ushort)EMallItemTag.GUILD:
                    _iTagSpriteName = "ICON_065A";
                    break;
            }
        }

        if (_iTagSpriteName == string.Empty)
        {
            iSprite.gameObject.SetActive(false);
        }
        else
        {
            iSprite.spriteName = _iTagSpriteName;
            iSprite.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each limit type reads a different store of purchase history. Limit types not listed in the
    /// switch count as not sold out.
    /// </summary>
    public static bool IsGoodsSoldOut(this MallData iMallData, int iSecretShopIndex = -1)   //路商指數值，-1為非限制購買次數
    {
        bool _iIsSoldOut = false;

        switch (iMallData.limitedType)
        {
            case (int)EMallLimitedType.NONE:
                break;

            case (int)EMallLimitedType.DAY_LIMITED:
                // limitDayBuyFlag is 1-based here, so a flag of 1 reads buyRecords[0]. The item is
                // sold out once that count reaches limitedTimes.
                if (Singleton<Mall>.Inst.buyRecords[iMallData.limitDayBuyFlag - 1] >= iMallData.limitedTimes) //商城(指定ID)購買次數
                    _iIsSoldOut = true;
                break;

            case (int)EMallLimitedType.VALUE_LIMITED:
                // For this type limitDayBuyFlag is used directly as a flag position in the role's
                // flag bytes, with no -1 offset. A set flag means the one allowed purchase is
                // used.
                if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)iMallData.limitDayBuyFlag)) //購買限制
                    _iIsSoldOut = true;
                break;

            case (int)EMallLimitedType.BLACK:
                // The flag position comes from the caller's iSecretShopIndex, not from the item
                // itself. ItemRemainStr works out its own position as the item's index in
                // m_SecretMallIDOrder plus one.
                if (Function.GetFlag(Singleton<Mall>.Inst.blackRecord, iSecretShopIndex))
                    _iIsSoldOut = true;
                break;

            case (int)EMallLimitedType.DAY_VIP_LIMITED:
                int _iMallLimit;
                int _iLVExchange = (int)Singleton<Role>.Inst.roleData.vip;
                // The cap depends on the VIP level: limitedTimes goes into
                // Function.GetFormulaResult with the VIP level as the only argument, and the
                // result is compared with vipBuyRecords at the same 1-based index as DAY_LIMITED.
                _iMallLimit = Function.GetFormulaResult(iMallData.limitedTimes, new int[] { _iLVExchange });

                if (Singleton<Mall>.Inst.vipBuyRecords[iMallData.limitDayBuyFlag - 1] >= _iMallLimit)
                    _iIsSoldOut = true;
                break;

            case (int)EMallLimitedType.PVP:
                // Finds the PVP record whose id matches this item and compares its buyNum with
                // limitedTimes.
                byte _iNum = Singleton<Mall>.Inst.m_PVPItemData.Find((PVPItemData Item) =>
                {
                    return Item.id == iMallData.id;
                }).buyNum;

                if (_iNum >= iMallData.limitedTimes)
                    _iIsSoldOut = true;
                break;
        }
        return _iIsSoldOut;
    }

    /// <summary>
    /// Returns the purchases left as text, read from the same records as IsGoodsSoldOut. For
    /// example, DAY_LIMITED with limitedTimes 3 and a record of 1 gives "2". The one-time types
    /// give "0" or "1", and NONE or an unlisted type gives an empty string.
    /// </summary>
    public static string ItemRemainStr(this MallData iMallData)
    {
        string _iReStr = string.Empty;

        switch (iMallData.limitedType)
        {
            case (int)EMallLimitedType.NONE:
                break;
            case (int)EMallLimitedType.DAY_LIMITED:
                _iReStr += (iMallData.limitedTimes - Singleton<Mall>.Inst.buyRecords[iMallData.limitDayBuyFlag - 1]).ToString();
                break;
            case (int)EMallLimitedType.VALUE_LIMITED:
                if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)iMallData.limitDayBuyFlag))   //購買限制
                    _iReStr += "0";
                else
                    _iReStr += "1";

                break;
            case (int)EMallLimitedType.BLACK:
                // The flag position is the item's place in m_SecretMallIDOrder plus one, so the
                // first id in that list maps to position 1.
                int _iIndex = Singleton<Mall>.Inst.m_SecretMallIDOrder.FindIndex((ushort Item) =>
                {
                    return Item == iMallData.id;
                });

                if (Function.GetFlag(Singleton<Mall>.Inst.blackRecord, _iIndex + 1))
                    _iReStr += "0";
                else
                    _iReStr += "1";
                break;
            case (int)EMallLimitedType.DAY_VIP_LIMITED:
                int _iMallLimit;
                int _iLVExchange = (int)Singleton<Role>.Inst.roleData.vip;
                // Same cap as in IsGoodsSoldOut: the formula result for the player's VIP level
                // minus the VIP purchases recorded at index limitDayBuyFlag - 1.
                _iMallLimit = Function.GetFormulaResult(iMallData.limitedTimes, new int[] { _iLVExchange });
                _iReStr += (_iMallLimit - Singleton<Mall>.Inst.vipBuyRecords[iMallData.limitDayBuyFlag - 1]).ToString();
                break;

            case (int)EMallLimitedType.PVP:
                byte _iNum = Singleton<Mall>.Inst.m_PVPItemData.Find((PVPItemData Item) =>
                {
                    return Item.id == iMallData.id;
                }).buyNum;
                _iReStr += (iMallData.limitedTimes - _iNum).ToString();
                break;
        }
        return _iReStr;
    }

    /// <summary>
    /// Starts as true and can only be set to false, so a closed item stays unsellable whatever its
    /// sale type. The date window is checked against server time, while the weekday check uses the
    /// m_MinusTime argument.
    /// </summary>
    public static bool IsInSell(this MallData iMallData, System.DateTime m_MinusTime)
    {
        bool _iInSell = true;

        if (iMallData.open == (int)EMallOpenType.NONE)
        {
            _iInSell = false;
        }

        //限時
        if (iMallData.saleType == (int)EMallSaleType.PERMANENT)
        {
            if (Singleton<Role>.Inst.serverDateTime < iMallData.startDate ||
                Singleton<Role>.Inst.serverDateTime > iMallData.endDate)
            {
                _iInSell = false;
            }
        }
            //系統時間星期限時
        else if (iMallData.saleType == (int)EMallSaleType.DAY)
        {
            // DayOfWeek counts Sunday as 0, so adding 1 maps Sunday to flag 1 and Saturday to 7. A
            // Wednesday checks flag 4 of SaleCycleDay.
            int _iWeekDay = (int)m_MinusTime.DayOfWeek + 1;

            if (!Function.GetFlag(iMallData.SaleCycleDay, _iWeekDay))
            {
                _iInSell = false;
            }
        }
        return _iInSell;
    }

    /// <summary>
    /// Only checks whether discountPrice is nonzero; no dates or times are compared.
    /// </summary>
    public static bool IsInDiscountTime(this MallData iMallData)
    {
        bool _iInDiscountTime = false;

        if (iMallData.discountPrice != 0)
            _iInDiscountTime = true;
        else
            _iInDiscountTime = false;

        return _iInDiscountTime;
    }

    public static bool IsMoneyEnough(this MallData iMallData, uint iTotalMoney)
    {
        bool _iIsMoneyEnough = true;

        // costType picks which roleData balance is compared with iTotalMoney. An unlisted cost
        // type leaves the answer true.
        switch (iMallData.costType)
        {
            case (int)EMallTotalMoneyType.AUREA:    //判斷是否有錢
                if (Singleton<Role>.Inst.roleData.cash < iTotalMoney)
                    _iIsMoneyEnough = false;
                break;
            case (int)EMallTotalMoneyType.SILVER:
                if (Singleton<Role>.Inst.roleData.money < iTotalMoney)
                    _iIsMoneyEnough = false;
                break;
            case (int)EMallTotalMoneyType.KOSEN:
                if (Singleton<Role>.Inst.roleData.m_GuildMoney < iTotalMoney)
                    _iIsMoneyEnough = false;
                break;
            case (int)EMallTotalMoneyType.ARENACOIN:
                if (Singleton<Role>.Inst.roleData.m_Arenacoin < iTotalMoney)
                    _iIsMoneyEnough = false;
                break;
        }
        return _iIsMoneyEnough;
    }

    /// <summary>
    /// Only items whose buy limit is GUILD_LEVEL compare the store building level from Society with
    /// buyLimitLevel; every other item passes.
    /// </summary>
    public static bool IsGuildLevelReach(this MallData iMallData)
    {
        if (iMallData.buyLimitType == (int)EMallBuyLimitType.GUILD_LEVEL)
        {
            return Singleton<Society>.Inst.GetCurStoreBuildLv() >= iMallData.buyLimitLevel;
        }

        return true;
    }
}
