/*
 * Static helpers for a Unity game. They build asset and display names from numeric ids, read game
 * tables from Singleton<Data> and player state from Singleton<Warrior>, Singleton<Bag> and
 * Singleton<Setting>, evaluate table-driven formulas, edit bit flags, and handle assorted UI
 * layout and string formatting. Most lookups use ContainsKey or TryGetValue and fall back to an
 * empty string or zero when an id is absent. GetFormulaResult is the shared calculator behind the
 * equipment and upgrade-cost checks here. Several helpers reuse static buffers (m_TempString,
 * TmpFlagArray, TmpParas), so their calls must not overlap, for example across threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The class is static and not nested, so it can host the extension methods below: GetFlag,
/// SetFlag, SetLayer, Fade, Blend, ToTimeString, Reverse and SetPropsHintPos.
/// </summary>
public static class Function
{
    /// <summary>
    /// Reference UI size in units. SetPropsHintPos treats the screen as centered on the origin, so
    /// half of each value (512 across, 288 up and down) marks an edge.
    /// </summary>
    private const int UI_WIDTH_SIZE = 1024;
    private const int UI_HEIGHT_SIZE = 576;

    /// <summary>
    /// One builder shared by the asset-name methods. Each call clears it before use, so the
    /// returned string is the only lasting copy and overlapping calls would corrupt each other.
    /// </summary>
    private static StringBuilder m_TempString = new StringBuilder();

    public static string GetParticleAssetName(ushort iParticleID)
    {
        // Setting Length to 0 empties the builder but keeps its allocated buffer for the next
        // call.
        m_TempString.Length = 0;
        m_TempString.Append("PARTICLE_");
        // Pads the id to five digits, so 42 gives "PARTICLE_00042". The largest ushort, 65535,
        // also fits in five digits, so the width never grows.
        m_TempString.Append(iParticleID.ToString("00000"));
        return m_TempString.ToString();
    }


    public static string GetAudioAssetName(ushort iAudioID)
    {
        // Builds "AUDIO_" plus the five-digit id, using the same shared builder as
        // GetParticleAssetName.
        m_TempString.Length = 0;
        m_TempString.Append("AUDIO_");
        m_TempString.Append(iAudioID.ToString("00000"));
        
        // The "_tw" suffix is added only when the sound language is Minnan and TalkAudio accepts
        // the id. Under Minnan, id 215 gives "AUDIO_00215_tw" while id 150 gives "AUDIO_00150";
        // any other language never gets the suffix.
        if (Singleton<Setting>.Inst.SoundLanguage == ELanguage.Minnan && TalkAudio(iAudioID))
        {
            m_TempString.Append("_tw");
        }
        
        return m_TempString.ToString();
    }

    private static bool TalkAudio(ushort iAudioID)
    {
        bool bTalk = false;

        // True for ids in four inclusive ranges: 11–106, 201–392, 8001–8810, and 50001 up to
        // 65535. Any other id, including 0, gives false.
        if ((iAudioID >= 11 && iAudioID <= 106) ||
            (iAudioID >= 201 && iAudioID <= 392) ||
            (iAudioID >= 8001 && iAudioID <= 8810) ||
            (iAudioID >= 50001 && iAudioID <= UInt16.MaxValue))
        {
            bTalk = true;
        }
        else
        {
            bTalk = false;
        }

        return bTalk;
    }

    public static bool CheckMainHand(int weaponId)
    {
        // False for ids strictly inside 15000–16000 or 18000–19000, with both bounds excluded;
        // true otherwise. For example, 15500 gives false, while 15000 and 16000 give true.
        return !((15000 < weaponId && weaponId < 16000) ||
                 (18000 < weaponId && weaponId < 19000));
    }

    public static int GetMainHandID(int weaponId)
    {
        // Ids that CheckMainHand rejects are shifted down by 1000, so 15500 becomes 14500 and
        // 18200 becomes 17200. All other ids come back unchanged.
        return CheckMainHand(weaponId) ? weaponId : weaponId - 1000;
    }

    public static string GetSeqName(ushort seqId)
    {
        // Uses plain concatenation instead of m_TempString, so it leaves the shared builder alone.
        // For example, 7 gives "SEQ_00007".
        return "SEQ_" + seqId.ToString("00000");
    }

    public static string GetItemName(ushort itemId, bool withColor = false)
    {
        string itemName = string.Empty;
        // Returns an empty string for an id missing from itemData. With withColor, the localized
        // name goes through Text.ColorText using the color GetItemColor picks for the item's tier.
        if (Singleton<Data>.Inst.itemData.ContainsKey(itemId))
        {
            if (withColor == true)
            {
                itemName = Text.ColorText(Text.Get(Singleton<Data>.Inst.itemData[itemId].name),
                                GetItemColor(Singleton<Data>.Inst.itemData[itemId].color));
            }
            else
            {
                itemName = Text.Get(Singleton<Data>.Inst.itemData[itemId].name);
            }

        }

        return itemName;
    }

    public static byte GetItemKiind(ushort itemId)
    {
        byte ItemKind = 0;
        // An absent id returns 0, so a 0 result can mean either an unknown item or a kind whose
        // value is 0. A present kind is cast to byte.
        if (Singleton<Data>.Inst.itemData.ContainsKey(itemId))
        {
            ItemKind = (byte)Singleton<Data>.Inst.itemData[itemId].kind;
        }

        return ItemKind;
    }

    public static string GetNpcName(ushort npcId, bool withColor = false)
    {
        string npcName = string.Empty;
        // Returns the localized npc name, or an empty string when npcId is not in npcData.
        if (Singleton<Data>.Inst.npcData.ContainsKey(npcId))
        {
            npcName = Text.Get(Singleton<Data>.Inst.npcData[npcId].name);
        }

        return npcName;
    }

    public static string GetHeroName(ushort iNpcId, bool iColor = false, bool iWithColor = true)
    {
        string tName = string.Empty;
        // Hero data is keyed by byte, so the ushort id is cast with (byte). Ids above 255
        // therefore wrap to a lower key; for example, 257 looks up 1.
        if (Singleton<Data>.Inst.m_HeroData.ContainsKey((byte)iNpcId))
        {
            string tColor = string.Empty;
            // Without iColor, no color code is prepended. With iColor, the color depends on
            // ownership: an owned hero with iWithColor set uses its current star, and every other
            // case uses the hero's LowestRank.
            if (iColor)
            {
                // A warrior index of 0 is treated throughout this class as "the player does not
                // own this hero".
                if (Singleton<Warrior>.Inst.GetWarriorIndex(iNpcId) != (ushort)0 && iWithColor)
                {
                    tColor = Consts.Hero_Tier_ColorCode[(int)Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(iNpcId)).star];
                }
                else
                {
                    tColor = Consts.Hero_Tier_ColorCode[(int)Singleton<Data>.Inst.m_HeroData[(byte)iNpcId].LowestRank];
                }
            }
            tName = tColor + Text.Get(Singleton<Data>.Inst.m_HeroData[(byte)iNpcId].NameStrIndex);
        }
        return tName;
    }
    /// <summary>
    /// 俠客門派
    /// </summary>
    public static void TypString(byte iID, ref uint[] iUint)
    {
        // Fills slots 0 to 3 of the caller's array, which needs at least four elements: slots 0
        // and 3 from the sect, slot 1 from the damage type, slot 2 from the weapon. A value no
        // switch matches leaves its slot unchanged, so callers should preset the array. The id
        // must already be in m_HeroData, because there is no presence check here.
        ESect tMenPai = (ESect)Singleton<Data>.Inst.m_HeroData[iID].Sect;
        switch (tMenPai)
        {
            case ESect.ShingTianMen:
                iUint[0] = 20049;
                iUint[3] = 56;
                break;
            case ESect.FengYunGu:
                iUint[0] = 20050;
                iUint[3] = 57;
                break;
            case ESect.WuJiYiGung:
                iUint[0] = 20051;
                iUint[3] = 58;
                break;
            case ESect.DuLungJiau:
                iUint[0] = 20052;
                iUint[3] = 66;
                break;
            case ESect.ShiuanJianMen:
                iUint[0] = 20053;
                iUint[3] = 65;

                break;
            case ESect.Other:
                iUint[0] = 20054;
                iUint[3] = 64;
                break;
        }
        // Slot 1 is set per damage type. A type not listed leaves the slot as it was.
        EDamageType tDamageType = (EDamageType)Singleton<Data>.Inst.m_HeroData[iID].DamageType;
        switch (tDamageType)
        {
            case EDamageType.Normal:
                iUint[1] = 20506;
                break;
            case EDamageType.External:
                iUint[1] = 20507;
                break;
            case EDamageType.Internal:
                iUint[1] = 20508;
                break;
            case EDamageType.Status:
                iUint[1] = 20509;
                break;
        }
        // Slot 2 is set per weapon. EWeapon.None, or any weapon not listed, leaves slot 2
        // unchanged.
        EWeapon tWeapon = Singleton<Data>.Inst.m_HeroData[iID].Weapon;
        switch (tWeapon)
        {
            case EWeapon.Sword:
                iUint[2] = 20058;
                break;
            case EWeapon.PoleWeapon:
                iUint[2] = 20057;
                break;
            case EWeapon.HeavyWeapon:
                iUint[2] = 20055;
                break;
            case EWeapon.Fist:
                iUint[2] = 20056;
                break;
        }
    }
    public static int FirstEquipment(ushort iRoleID, int iIndex = 0, bool iBool = true, bool iBag = false)
    {
        // iIndex = 1 ~ 6
        // 洗練道具 33015
        // return 有藍武以上的裝備格子
        WarriorBagData tWarriorBagData;
        ItemData tItemData;
        // Returns the 1-based number of the first of the hero's six equipment places whose item
        // color is Blue or higher, or 0 when none qualifies. With iBag set, a match must also pass
        // a material check: the bag count of item 33015 must reach GetFormulaResult(271, color).
        int tCount = 6;
        bool tHaveBlue = false;
        if (iIndex != 0)
        {
            tCount = iIndex;
        }
        // With iIndex 0, places 0–5 are all scanned. With iIndex n, only place n-1 is checked:
        // iIndex 3 runs i from 2 to 2 and returns 3 on success.
        int tIndex = iIndex != 0 ? iIndex - 1 : iIndex;
        for (int i = tIndex; i < tCount; i++)
        {
            tWarriorBagData = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(iRoleID), i);
            Singleton<Data>.Inst.itemData.TryGetValue((ushort)tWarriorBagData.Id, out tItemData);
            // Logs the hero id, the place, the item's color against Blue, and the owned and
            // required counts of item 33015 on every pass.
            D.Log("俠客:" + iRoleID + " ; 裝備:" + i + " ; 階級:" + (byte)tItemData.color + "/" + (byte)EItemColor.Blue +
                " ; 洗練石:" + Singleton<Bag>.Inst.GetItemCount(33015) + "/" + Function.GetFormulaResult(271, (byte)tItemData.color));
            if ((byte)tItemData.color >= (byte)EItemColor.Blue)
            {
                //檢查材料
                if (iBag)
                {
                    if (Singleton<Bag>.Inst.GetItemCount(33015) >= Function.GetFormulaResult(271, (byte)tItemData.color))
                    {
                        tHaveBlue = true;
                        return i + 1;
                    }
                }
                else
                {
                    return i + 1;
                }
            }
        }
        // Messages appear only when iBool is set. A single-place request shows text 700098. A full
        // scan shows text 700097, except that with iBag it picks between text 700097 and a
        // hard-coded string based on tHaveBlue.
        if (iBool)
        {
            if (iIndex == 0)
            {
                if (iBag)
                {
                    if (tHaveBlue)
                    {
                        UIs.AddCenterMessage(Text.Get(700097), false);
                    }
                    else
                    {
                        UIs.AddCenterMessage("洗練石不足", false);
                    }
                }
                else
                {
                    UIs.AddCenterMessage(Text.Get(700097), false);
                }
            }
            else
            {
                UIs.AddCenterMessage(Text.Get(700098), false);
            }
        }
        return 0;
    }
    /// <summary>
    /// 是否背包的武器中有大於藍色的裝備
    /// </summary>
    public static bool IsHaveAboveBuleEquip(ushort iRoleId)
    {
        WarriorBagData tWarriorBagData;
        ItemData tItemData;
        int tCount = 6;
        bool tHaveRed = false;
        // Checks places 0–5 in order and stops at the first match, so the result only says whether
        // any such item exists.
        for (int i = 0; i < tCount; i++)
        {
            tWarriorBagData = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(iRoleId), i);
            Singleton<Data>.Inst.itemData.TryGetValue((ushort)tWarriorBagData.Id, out tItemData);
            // This uses strictly above Blue, unlike FirstEquipment, which accepts Blue itself; an empty place (id 0) has no item.
            if (tItemData != null && (byte)tItemData.color > (byte)EItemColor.Blue)
            {
                tHaveRed = true;
                break;
            }
        }
        return tHaveRed;
    }
    /// <summary>
    /// 是否有俠客的武器裝備有藍色以上
    /// </summary>
    public static bool IsHeroCanEquipGem()
    {
        bool tActiveIcon = false;
        // Returns true as soon as any hero id in m_MyHeroIDAy passes IsHaveAboveBuleEquip. An
        // empty array gives false.
        for (int i = 0; i < Singleton<Warrior>.Inst.m_MyHeroIDAy.Length; i++)
        {
            if (Function.IsHaveAboveBuleEquip(Singleton<Warrior>.Inst.m_MyHeroIDAy[i]))
            {
                tActiveIcon = true;
                break;
            }
        }
        return tActiveIcon;
    }
    /// <summary>
    /// 獲得背包的武器中第一個大於藍色的裝備index
    /// </summary>
    public static int GetAboveBuleEquipIndex(ushort iRoleId)
    {
        // Returns the 0-based place of the first item ranking above Blue, or -1 when none of
        // places 0–5 qualifies. This differs from FirstEquipment, which returns 1-based numbers
        // and uses 0 for "none".
        int iIndex = -1;
        {
            WarriorBagData tWarriorBagData;
            ItemData tItemData;
            int tCount = 6;
            for (int i = 0; i < tCount; i++)
            {
                tWarriorBagData = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(iRoleId), i);
                Singleton<Data>.Inst.itemData.TryGetValue((ushort)tWarriorBagData.Id, out tItemData);
                if ((byte)tItemData.color > (byte)EItemColor.Blue)
                {
                    iIndex = i;
                    break;
                }
            }
        }
        return iIndex;
    }
    /// <summary>
    /// 檢查永久道具(右側的秘方,丹藥)是否有可選的數量
    /// </summary>
    public static int InquirePermanentRed(ushort iIndex = 0)
    {
        List<MyBagItem> tItemList = new List<MyBagItem>();
        tItemList = Singleton<Bag>.Inst.GetPermanent();
        // With iIndex 0, counts how many items from Bag.GetPermanent have a bag count above zero.
        // With a nonzero iIndex, the loop runs once and checks only that id, so the result is 0 or
        // 1.
        int tCount = tItemList.Count;
        if (iIndex != 0)
        {
            tCount = 1;
        }
        int tNum = 0;
        for (int i = 0; i < tCount; i++)
        {
            // Element 0 of the permanent list is read even when iIndex replaces the id, so the
            // list must hold at least one entry.
            ushort tItemID = tItemList[i].item.itemId;
            if (iIndex != 0)
            {
                tItemID = iIndex;
            }
            int tItemCount = Singleton<Bag>.Inst.GetItemCount(tItemID);
            if (tItemCount > 0)
            {
                tNum += 1;
            }
            else
            {
                continue;
            }
        }
        return tNum;
    }

    public static uint CheckItemArray(ushort[] iItemID)
    {
        uint i = 0;
        // Sums the bag counts of all given ids into a uint. An id listed twice is counted twice,
        // and an empty array gives 0.
        foreach (var item in iItemID)
        {
            i += (uint)Singleton<Bag>.Inst.GetItemCount(item);
        }
        return i;
    }
    /// <summary>
    /// 俠客升階
    /// </summary>
    /// <param name="iHeroID">目標俠客ID</param>
    public static int Query_ShardNum(ushort iHeroID)
    {
        // Shard items are numbered 42000 plus the hero id, so hero 12 uses item 42012. The sum is
        // cast to ushort, so ids above 23535 wrap past 65535.
        ushort tShardItemID = (ushort)(42000 + iHeroID);
        return Singleton<Bag>.Inst.GetItemCount(tShardItemID);
    }
    /// <summary>
    /// 俠客星階升階
    /// </summary>
    /// <param name="iHeroID">目標俠客ID</param>
    public static int Query_NeedShardNum(ushort iHeroID)
    {
        // For a hero the player does not own, the requirement is the table entry at LowestRank -
        // 1. For an owned hero, it is the entry for the next star: star 2 targets star 3 and reads
        // index 2.
        if (Singleton<Warrior>.Inst.GetWarriorIndex(iHeroID) == 0)
            return Consts.Hero_Upgrade_Require_Shards[(byte)Singleton<Data>.Inst.m_HeroData[(byte)iHeroID].LowestRank - 1];
        WarriorSaveData tWarrior = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(iHeroID));
        int tTargetStar = tWarrior.star + 1;
        // From star 5 upward there is no next star, so a message is logged and the last table
        // entry is returned.
        if (tTargetStar > 5)
        {
            D.Log("已經滿階了喔");
            return Consts.Hero_Upgrade_Require_Shards[Consts.Hero_Upgrade_Require_Shards.Length - 1];
        }
        return Consts.Hero_Upgrade_Require_Shards[tTargetStar - 1];

    }

    public static int Query_UpgradeNeedMoney(EHeroUpgradeType iUpgradeType, ushort iHeroID)
    {
        // A hero id of 0 is rejected with an error log and the sentinel 999999999.
        if (iHeroID == (ushort)0)
        {
            D.LogError("俠客ID不可為0");
            return 999999999;
        }
        ushort tIndex = Singleton<Warrior>.Inst.GetWarriorIndex(iHeroID);
        bool tIsWarrior = tIndex != (ushort)0; //suppose 0 is not warrior
        int tHeorRank = -1;
        // An owned hero at star 5 or above costs 0. Otherwise the rank argument is the hero's
        // current star, or LowestRank when the hero is not owned.
        if (tIsWarrior)
        {
            WarriorSaveData tWarrior = Singleton<Warrior>.Inst.GetWarrior(tIndex);
            int tTargetStar = tWarrior.star + 1;
            if (tTargetStar > 5)
            {
                D.Log("已經滿階了喔");
                return 0;
            }
            tHeorRank = tWarrior.star;
        }
        if (!tIsWarrior)
        {
            tHeorRank = (byte)Singleton<Data>.Inst.m_HeroData[(byte)iHeroID].LowestRank;
        }
        // The numeric value of the upgrade type doubles as the formula id. For example, an owned
        // hero at star 3 evaluates GetFormulaResult((ushort)iUpgradeType, 3).
        int tMoney = Function.GetFormulaResult((ushort)iUpgradeType, tHeorRank);
        return tMoney;
    }

    public static string GetWanMoneyString(int iMoneyAmount)
    {
        // Amounts with a magnitude of 10000 or more are divided by 10000, truncating toward zero,
        // and passed into text 388. Smaller amounts are printed whole, followed by text 1027. So
        // 25999 gives 2, -15000 gives -1, and 9999 stays 9999.
        bool tIsMore1w = Mathf.Abs(iMoneyAmount) / 10000 > 0;
        string tS = "N/A";
        if (tIsMore1w)
        {
            iMoneyAmount /= 10000;
            tS = string.Format(Text.Get((uint)388), iMoneyAmount);
        }
        if (!tIsMore1w)
        {
            tS = string.Format("{0}{1}", iMoneyAmount, Text.Get((uint)1027));
        }
        return tS;
    }

    public static void PlayNpcHireAudio(ushort npcId)
    {
    }

    public static string GetHeroRankText(EHeroRank iHeroRank, bool iNeedColor = true)
    {
        // Rank text ids start at 1020, so a rank with enum value 3 reads text 1023. With color on,
        // the text is wrapped in the rank's color code and NGUI's closing tag "[-]".
        uint tStringIndex = (uint)1020 + (byte)iHeroRank;

        string tString = Text.Get(tStringIndex);
        if (iNeedColor)
        {
            string tColorCode = Consts.Hero_Tier_ColorCode[(byte)iHeroRank];
            tString = tColorCode + tString + "[-]";
        }
        return tString;
    }

    //俠客屬性表示
    public static string GetAttributeText(EAttributeEffect iAttribute, params int[] iParamsList)
    {
        // Every public overload feeds the private version. This one keeps coloring on. The next
        // one supplies the default colors: label [FCFAD2], increase [CC0000], decrease [227700].
        return GetAttributeText(iAttribute, true, iParamsList);
    }
    public static string GetAttributeText(EAttributeEffect iAttribute, bool iNeedColor = true, params int[] iParamsList)
    {
        return GetAttributeText(iAttribute, iNeedColor, "[FCFAD2]", "[CC0000]", "[227700]", iParamsList);
    }
    public static string GetAttributeText(EAttributeEffect iAttribute, string iTextColor, string iColorAdd, string iColorDec, params int[] iParamsList)
    {
        return GetAttributeText(iAttribute, true, iTextColor, iColorAdd, iColorDec, iParamsList);
    }

    private static string GetAttributeText(EAttributeEffect iAttribute, bool iNeedColor = true, string iTextColor = "[FCFAD2]", string iColorAdd = "[CC0000]", string iColorDec = "[227700]", params int[] iParamsList)
    {
        // Attribute text ids start at 5000. With no parameters, only the label is returned. With
        // one or more parameters, only the first is used.
        uint tStringIndex = (uint)5000 + (byte)iAttribute;

        if (iParamsList.Length >= 1)
        {
            int tParam = iParamsList[0];
            // Attributes the extension marks as rates have their value multiplied by 0.01 and
            // shown with a percent sign, so 250 shows as 2.5%.
            bool tIsRate = Extension.IsShowRate(iAttribute);
            string tString = string.Empty;
            if (iNeedColor)
            {
                // The format becomes label color + label + "[-]" + "{0}{1}%[-]". Here {0} is a
                // color tag (iColorDec for enum values above 100, iColorAdd otherwise) and {1} is
                // the number, so the label and the value get separate colors.
                tString = string.Format(iTextColor + Text.Get(tStringIndex) + "[-]" + (tIsRate ? "{0}{1}%[-]" : "{0}{1}[-]"), (byte)iAttribute > 100 ? iColorDec : iColorAdd, tIsRate ? tParam * 0.01 : tParam);
            }
            else
            {
                tString = string.Format(Text.Get(tStringIndex) + (tIsRate ? "{0}%" : "{0}"), tIsRate ? tParam * 0.01 : tParam);
            }
            return tString;
        }
        return Text.Get(tStringIndex);
    }

    //根據設定的主角俠客的羈絆條件，計算已達成條件的羈絆個數
    public static int GetHeroRelationActiveNum(byte iHeroID)
    {
        int tActiveNum = 0;
        HeroData tHeroData;
        // An unknown hero id gives 0.
        if (!Singleton<Data>.Inst.m_HeroData.TryGetValue(iHeroID, out tHeroData))
        {
            return tActiveNum;
        }
        for (int i = 0; i < tHeroData.Relations.Length; i++)
        {
            bool tActive = true;
            HeroRelation tRelation = tHeroData.Relations[i];
            // A relation counts as active only when every nonzero hero id in it is owned. Zero ids
            // are skipped, so a relation listing only zeros counts as active.
            for (int j = 0; j < tRelation.HeroIDs.Length; j++)
            {
                byte tHeroID = tRelation.HeroIDs[j];
                if (tHeroID == 0)
                {
                    continue;
                }

                //若其中一個沒有滿足羈絆的條件，馬上跳出。
                if (Singleton<Warrior>.Inst.GetWarriorIndex(tHeroID) == (ushort)0)
                {
                    tActive = false;
                    break;
                }
            }
            //若有達到羈絆條件則活化數++
            if (tActive)
            {
                tActiveNum++;
            }
        }
        return tActiveNum;
    }
    public static string GetItemPicture(ushort itemId)
    {
        string iconName;
        // Icon names are the item's icon number padded to five digits, so icon 305 gives "00305".
        // Unknown items give an empty string.
        if (Singleton<Data>.Inst.itemData.ContainsKey(itemId))
        {
            ItemData itemData = Singleton<Data>.Inst.itemData[itemId];
            iconName = itemData.icon.ToString("00000");
        }
        else
        {
            iconName = string.Empty;
        }
        return iconName;
    }

    //實際上只會有0或1
    public static ushort GetAttackSkill(EWeapon weaponKind, bool transform = false)
    {
        // Sword yields 1 and every other weapon yields 0.
        switch (weaponKind)
        {
            case EWeapon.Sword:
                return 1;
            default:
                return 0;
        }
    }
    public static string GetSkillName(ushort skillId)
    {
        // Returns the localized skill name, or an empty string when the skill id is absent.
        return Singleton<Data>.Inst.m_SkillData.ContainsKey(skillId) ? Text.Get(Singleton<Data>.Inst.m_SkillData[skillId].name) : string.Empty;
    }

    public static string GetSkillPicture(ushort skillId)
    {
        // Returns the skill's icon number padded to five digits, or an empty string for an unknown
        // skill.
        return Singleton<Data>.Inst.m_SkillData.ContainsKey(skillId) ? Singleton<Data>.Inst.m_SkillData[skillId].icon.ToString("00000") : string.Empty;
    }

    public static Color GetSkillColor(ushort skillId)
    {
        if (!Singleton<Data>.Inst.m_SkillData.ContainsKey(skillId))
            return Consts.Unity_Color_White;
        return Consts.Unity_Color_White;
    }
    //是否為普攻
    public static bool IsNormalAttack(ushort iSkillID)
    {
        // Skill ids 0 through 24 count as normal attacks; 25 and above do not.
        if (iSkillID <= 24)
            return true;
        return false;
    }

    /// <summary> Get flag only support [left->right] </summary>
    private static readonly byte[] FlagTrueValue = new byte[] { 1, 2, 4, 8, 16, 32, 64, 128 };
    /// <summary>
    /// Each entry is the bitwise complement of the matching FlagTrueValue entry (254 clears value
    /// 1, 127 clears value 128). SetFlag ANDs with these to clear one bit.
    /// </summary>
    private static readonly byte[] FlagFalseValue = new byte[] { 254, 253, 251, 247, 239, 223, 191, 127 };

    public static bool GetFlag(this byte flag, int index)
    {
        // The index is 1-based and counts up from the least significant bit: index 1 tests value 1
        // and index 8 tests 128. Indices outside 1–8 give false.
        if (index < 1 || index > 8)
        {
            return false;
        }
        return (flag & FlagTrueValue[index - 1]) == FlagTrueValue[index - 1];
    }

    public static bool GetFlag(this uint flag, int index)
    {
        // BitConverter orders the bytes by the machine's endianness. On little-endian platforms,
        // index 1 is the lowest bit and index 32 the highest, so a flag of 256 has index 9 set.
        byte[] bytes = System.BitConverter.GetBytes(flag);
        return GetFlag(bytes, index);
    }

    //將武蘊字典值重製
    public static void SetFlag(this Dictionary<ushort, uint> iDic, ushort iSing, uint iSignValue)
    {
        // Inserts the key or overwrites its value, so repeated calls keep the last value.
        if (!iDic.ContainsKey(iSing))
        {
            iDic.Add(iSing, iSignValue);
        }
        else
        {
            iDic[iSing] = iSignValue;
        }
    }
    public static uint GetFlag(this Dictionary<ushort, uint> iDic, ushort iSing)
    {
        // A missing key reads as 0, the same as a stored 0.
        if (iDic.ContainsKey(iSing))
        {
            return iDic[iSing];
        }
        return 0;
    }

    /// <summary>
    /// One-byte scratch buffer reused by SetFlag(byte). Because it is shared, overlapping calls of
    /// that overload would interfere.
    /// </summary>
    private static byte[] TmpFlagArray = new byte[1];
    public static bool GetFlag(this byte[] flagArray, int index)
    {
        if (flagArray == null)
        {
            return false;
        }
        // Null arrays and indices outside 1 to Length*8 give false.
        if (index <= 0 || index > flagArray.Length * 8)
        {
            return false;
        }
        // Bits are numbered across the array: indices 1–8 are in element 0, 9–16 in element 1, and
        // so on. Index 10 gives arrayIndex 1 and bitIndex 1, which tests value 2 of the second
        // byte.
        int arrayIndex = Mathf.FloorToInt((index - 1) / 8);
        int bitIndex = (index - 1) % 8;
        return (flagArray[arrayIndex] & FlagTrueValue[bitIndex]) == FlagTrueValue[bitIndex];
    }

    public static byte SetFlag(this byte flag, int index, bool value)
    {
        // Copies the byte into the shared buffer, edits it through the array overload and reads it
        // back. For example, SetFlag(0, 3, true) returns 4.
        TmpFlagArray[0] = flag;
        TmpFlagArray = SetFlag(TmpFlagArray, index, value);
        return TmpFlagArray[0];
    }
    public static byte[] SetFlag(this byte[] flagArray, int index, bool value)
    {
        // The array is edited in place and the same array is returned. An out-of-range index
        // returns it unchanged, and flagArray must not be null.
        if (index <= 0 || index > flagArray.Length * 8)
        {
            return flagArray;
        }
        int arrayIndex = Mathf.FloorToInt((index - 1) / 8);
        int bitIndex = (index - 1) % 8;
        // Setting ORs the bit in; clearing ANDs with the complement mask. Clearing index 3 on a
        // value of 7 leaves 3.
        if (value)
        {
            flagArray[arrayIndex] = (byte)(flagArray[arrayIndex] | FlagTrueValue[bitIndex]);
        }
        else
        {
            flagArray[arrayIndex] = (byte)(flagArray[arrayIndex] & FlagFalseValue[bitIndex]);
        }
        return flagArray;
    }

    //遞歸地設定整個物件拓樸的Layer
    public static void SetLayer(this Transform transform, int layer)
    {
        // Sets the layer on this object, then recurses into every child, so the whole hierarchy
        // below ends up on the same layer.
        transform.gameObject.layer = layer;
        foreach (Transform item in transform)
        {
            SetLayer(item, layer);
        }
    }

    public static IEnumerator Fade(this Vector3 vector3, float duration, Vector3 to)
    {
        Vector3 from = vector3;
        float t = 0f;
        while (t < duration)
        {
            vector3 = Vector3.Lerp(from, to, t / duration);
            yield return null;
            t += Time.deltaTime;
        }
    }

    public static void Fade(this Renderer renderer, float duration, Color to, float weight = 0)
    {
        // Reuses the renderer's RenderColorController, or adds one if missing, then starts the
        // controller's fade.
        RenderColorController controller = renderer.GetComponent<RenderColorController>();
        if (!controller)
        {
            controller = renderer.gameObject.AddComponent<RenderColorController>();
        }
        controller.Fade(to, duration, weight);
        // After the fade starts, the material's _Weight is set to 0. Reading renderer.material
        // gives this renderer its own material instance in Unity.
        renderer.material.SetFloat("_Weight", 0f);
    }

    //blend 加深淺
    public static void Blend(this Renderer renderer, float duration, Color color, float weight)
    {
        // Finds or adds the controller the same way as Fade. Unlike Fade, it passes weight to the
        // controller's Blend and leaves _Weight alone.
        RenderColorController controller = renderer.GetComponent<RenderColorController>();
        if (!controller)
        {
            controller = renderer.gameObject.AddComponent<RenderColorController>();
        }
        controller.Blend(color, duration, weight);
    }



    public static string ToTimeString(this TimeSpan timeSpan)
    {
        // Hours use TotalHours, so spans longer than a day keep counting: 1 day, 2 h, 3 min, 4 s
        // prints 26：03：04. Negative spans clamp each part to 0. The separators are full-width
        // colons.
        int hours = Mathf.Max((int)timeSpan.TotalHours, 0);
        int minutes = Mathf.Max((int)timeSpan.Minutes, 0);
        int seconds = Mathf.Max((int)timeSpan.Seconds, 0);

        return string.Format("{0:D2}：{1:D2}：{2:D2}", hours, minutes, seconds);
    }

    public static string ToTimeString(this int seconds)
    {
        // For example, 3661 seconds formats as 01：01：01.
        return TimeSpan.FromSeconds(seconds).ToTimeString();
    }

    public static string Reverse(this string iText)
    {
        // Reverses the characters of the string. ToChineseNumber uses this to walk digits from the
        // least significant.
        char[] tChar = iText.ToCharArray();
        Array.Reverse(tChar);
        return new string(tChar);
    }


    //針對formula0X_XX中vlaue表儲存的formula id, 配置該def中需要的參數算出value,
    //pramsList中A的填法是: 公式中變動性的參數如formula1_14的星級,formula3_24中的等級、formula5_4中的次數
    public static int GetFormulaResult(ushort formulaId, params int[] pramsList)
    {
        // A is the first call parameter and B the second, each defaulting to 0. FomularData.A to E
        // are constants from the table. An unknown formula id or formulaNo gives 0, and cases 8,
        // 10 and 11 call UnityEngine.Random, so repeated calls can differ.
        int A = pramsList.Length >= 1 ? pramsList[0] : 0;
        int B = pramsList.Length >= 2 ? pramsList[1] : 0;

        FormulaData FomularData;
        if (!Singleton<Data>.Inst.formulaData.TryGetValue(formulaId, out FomularData))
        {
            return 0;
        }

        switch (FomularData.formulaNo)
        {
            case 1:
                // Returns the table constant A; the call parameters are not used.
                return FomularData.A;
            case 2:
                // Linear. Table A 100, B 20 and parameter 3 give 160.
                return FomularData.A + FomularData.B * A;
            case 3:
                // Linear, then scaled by 0.01 and floored. (50 + 30*4) = 170 gives 1.
                return Mathf.FloorToInt((FomularData.A + FomularData.B * A) * 0.01f);
            //先設計為處理攻防資料用, 故傳遞回來的值位與 百分之X 兩位, 也就是981 代表 98.1
            //use on 升級/暴擊/幸運
            //A = 等級, B = 公式參數
            case 4:
                // A / FomularData.B is integer division, done before the subtraction. Table A
                // 1000, B 3 and parameter 10 give 1000 - 3 = 997.
                return Mathf.FloorToInt(FomularData.A - A / FomularData.B);
            case 5:
                // A non-positive parameter gives 0. Otherwise the result is A + floor(B *
                // (p-1)^(C/100)), so A 10, B 5, C 200 and parameter 4 give 10 + 45 = 55.
                if (A <= 0) return 0;
                return FomularData.A + Convert.ToInt32(Math.Floor(FomularData.B * Math.Pow(A - 1, FomularData.C * 0.01)));
            case 6:
                // Adds B once for each level the parameter exceeds each of the thresholds C, D and
                // E. With A 0, B 2, C 10, D 20, E 30 and parameter 25, the result is 2*(15+5+0) =
                // 40.
                return FomularData.A + FomularData.B * (Mathf.Max(A - FomularData.C, 0) + Mathf.Max(A - FomularData.D, 0) + Mathf.Max(A - FomularData.E, 0));
            case 7:
                // Geometric. Table A times (B/100) raised to p-1, floored, so A 1000, B 90 and
                // parameter 3 give 810.
                return Convert.ToInt32(Math.Floor(FomularData.A * Math.Pow(FomularData.B * 0.01, A - 1)));
            case 8:
                // Draws r from 1 to 100, then computes floor((A*r/100)^(B/C) * D/100) in float.
                // The call parameters are ignored.
                return Mathf.FloorToInt(Mathf.Pow(FomularData.A * 0.01f * UnityEngine.Random.Range(1, 101), (float)FomularData.B / FomularData.C) * (FomularData.D * 0.01f));
            case 9:
                // Parameters 0 to 2 all give the table's A, and each step beyond 2 adds B. With B
                // 5, parameter 4 gives A + 10.
                return FomularData.A + FomularData.B * Mathf.Max(A - 2, 0);
            case 10:
                {
                    // A weighted index from the five table values picks the result: 1, the
                    // parameter times 0.5, 0.7 or 0.9 floored, or the full parameter. Parameter 20
                    // with index 1 gives 10.
                    int result = GetRandomResultIndex(FomularData);
                    switch (result)
                    {
                        case 0:
                            return 1;
                        case 1:
                            return Mathf.FloorToInt(A * 0.5f);
                        case 2:
                            return Mathf.FloorToInt(A * 0.7f);
                        case 3:
                            return Mathf.FloorToInt(A * 0.9f);
                        default:
                            return A;
                    }
                }
            case 11:
                {
                    // The weighted index plus 1, so the result is between 1 and 5.
                    return (int)GetRandomResultIndex(FomularData) + 1;
                }
            case 12:
                {
                    // Threshold: a parameter above the table's A returns B, otherwise C. A
                    // parameter equal to A counts as not above.
                    return A > FomularData.A ? FomularData.B : FomularData.C;
                }
            case 13:
                {
                    // Reads the table value at index p/2 (integer division), clamped to 0–4.
                    // Parameter 5 reads C, and any parameter of 8 or more reads E.
                    return GetParameterByIndex(FomularData, A / 2);
                }
            case 14:
                {
                    // Returns the second call parameter times B once the first exceeds the table's
                    // A; otherwise 0.
                    return A <= FomularData.A ? 0 : B * FomularData.B;
                }
            case 15:
                {
                    // The table value at index p-1, clamped, times 10000. Parameters 0 and 1 both
                    // give A*10000. Even 65535 times 10000 fits in an int.
                    return GetParameterByIndex(FomularData, A - 1) * 10000;
                }
            case 16:
                {
                    // Computed in float and floored. A 10, B 3 and parameter 5 give floor(17.5) =
                    // 17.
                    return Mathf.FloorToInt(FomularData.A + A * FomularData.B * 0.5f);
                }
            case 17:
                {
                    // Decreases linearly: each unit of the parameter subtracts B from the table's
                    // A.
                    return FomularData.A - A * FomularData.B;
                }
            case 18:
                {
                    // Integer division by 2000 is applied last. A 100, B 50, C 1000 with
                    // parameters 10 and 4 give (1000+200)*1000/2000 = 600.
                    return (FomularData.A * A + FomularData.B * B) * FomularData.C / 2000;
                }
            default:
                return 0;
        }
    }

    /// <summary>
    /// Five-slot scratch buffer shared by GetRandomResultIndex and GetParameterByIndex. Each call
    /// overwrites all five slots before reading them.
    /// </summary>
    private static ushort[] TmpParas = new ushort[5];
    private static int GetRandomResultIndex(FormulaData iFormula)
    {
        TmpParas[0] = iFormula.A;
        TmpParas[1] = iFormula.B;
        TmpParas[2] = iFormula.C;
        TmpParas[3] = iFormula.D;
        TmpParas[4] = iFormula.E;
        // Weighted pick. A roll in [0, sum) walks the weights, subtracting each until one exceeds
        // what remains. With weights 10, 20, 0, 0, 70 and a roll of 25: 25-10 leaves 15, then
        // 15-20 is negative, so index 1 is returned. A zero weight is skipped.
        int tSeed = UnityEngine.Random.Range(0, TmpParas[0] + TmpParas[1] + TmpParas[2] + TmpParas[3] + TmpParas[4]);
        for (int i = 0; i < TmpParas.Length; i++)
        {
            if (tSeed - TmpParas[i] < 0)
            {
                return i;
            }
            else
            {
                tSeed -= TmpParas[i];
            }
        }
        // Reached when every weight is 0: the roll is then 0, no subtraction goes negative, and
        // index 4 is returned.
        return (TmpParas.Length - 1);
    }

    private static int GetParameterByIndex(FormulaData iFormula, int iIndex)
    {
        TmpParas[0] = iFormula.A;
        TmpParas[1] = iFormula.B;
        TmpParas[2] = iFormula.C;
        TmpParas[3] = iFormula.D;
        TmpParas[4] = iFormula.E;
        // Out-of-range indices are clamped, so a negative index reads A and anything above 4 reads
        // E.
        iIndex = Mathf.Clamp(iIndex, 0, TmpParas.Length - 1);
        return TmpParas[iIndex];
    }

    public static string GetWeekOfDayText(int day)
    {
        string WeekOfDayText;
        // Takes the integer value of DayOfWeek (Sunday 0 to Saturday 6). Monday to Saturday map to
        // consecutive text ids 38386–38391 and Sunday to 38392. Any other number gives an empty
        // string.
        switch (day)
        {
            case (int)DayOfWeek.Sunday:
                WeekOfDayText = Text.Get(38392);
                break;
            case (int)DayOfWeek.Monday:
                WeekOfDayText = Text.Get(38386);
                break;
            case (int)DayOfWeek.Tuesday:
                WeekOfDayText = Text.Get(38387);
                break;
            case (int)DayOfWeek.Wednesday:
                WeekOfDayText = Text.Get(38388);
                break;
            case (int)DayOfWeek.Thursday:
                WeekOfDayText = Text.Get(38389);
                break;
            case (int)DayOfWeek.Friday:
                WeekOfDayText = Text.Get(38390);
                break;
            case (int)DayOfWeek.Saturday:
                WeekOfDayText = Text.Get(38391);
                break;
            default:
                WeekOfDayText = string.Empty;
                break;
        }
        return WeekOfDayText;
    }

    public static string Get_RandEffectText(RandomEffectData data)
    {
        // With no random spread (maxAdd 0), the fixed value is formatted by Get_EffectText
        // instead.
        if (data.maxAdd == 0)
            return Get_EffectText(data.effect, data.min);

        string effectName = Get_EffectName(data.effect);

        switch (data.effect)
        {
            case 1:  //增減氣血
            case 3:  //增減內力
            case 5:  //內力轉化
            case 7:  //氣血轉化
            case 9:  //增減怒氣
            case 10:  //傷害加法
            case 11:  //降低耐力
            case 12:  //創心加法
            case 13:  //增減真氣
            case 14:  //耗費內力
            case 15:  //復活
            case 16:  //耗費金幣
                // Flat kinds show the range as whole numbers: name, min, then min plus maxAdd.
                return string.Format("{0} {1} ~ {2}", effectName, data.min, data.min + data.maxAdd);
            case 2:  //氣血倍率
            case 4:
            case 6:
            case 8:
            case 17:  //精準系數
            case 18:  //迴避系數
            case 19:  //創心系數
            case 20:  //減怒率
            case 21:  //克制加成
            case 22:  //真氣加成
            case 23:  //耗氣減少
            case 24:  //陣亡率
            case 25:  //爆擊系數
                // Rate kinds are stored in tenths of a percent and printed with two decimals, so
                // min 125 and maxAdd 50 print 12.50% ~ 17.50%. Kind 26 and unknown kinds give an
                // empty string here.
                return string.Format("{0} {1:F2}% ~ {2:F2}%", effectName, 0.1f * data.min, 0.1f * (data.min + data.maxAdd));
            default:
                return string.Empty;
        }
    }

    public static string Get_EffectText(int kind, int value)
    {
        string effectName = Get_EffectName(kind);

        // Flat kinds print the raw integer. Kinds 2, 4, 6, 8 and 17–19 print tenths of a percent
        // with one decimal (125 shows 12.5%). Kinds 20–26 print two decimals (12.50%). Unknown
        // kinds give an empty string.
        switch (kind)
        {
            case 1:  //增減氣血
            case 3:  //增減內力
            case 5:  //內力轉化
            case 7:  //氣血轉化
            case 9:  //增減怒氣
            case 10:  //傷害加法
            case 11:  //降低耐力
            case 12:  //創心加法
            case 13:  //增減真氣
            case 14:  //耗費內力
            case 15:  //復活
            case 16:  //耗費金幣
                return string.Format("{0} {1}", effectName, value);

            case 2:  //氣血倍率
            case 4:
            case 6:
            case 8:
            case 17:  //精準系數
            case 18:  //迴避系數
            case 19:  //創心系數
                return string.Format("{0} {1:F1}%", effectName, 0.1f * value);

            case 20:  //減怒率
            case 21:  //克制加成
            case 22:  //真氣加成
            case 23:  //耗氣減少
            case 24:  //陣亡率
            case 25:  //爆擊系數
            case 26:  //學習加成
                return string.Format("{0} {1:F2}%", effectName, 0.1f * value);
            default:
                return string.Empty;
        }
    }

    public static string Get_EffectName(int kind)
    {
        // Paired kinds share a label, for example 1 and 2 both read text 112. Text ids do not
        // follow kind order: kind 13 reads 123 while 14 reads 120. Kind 26 and unknown kinds
        // return an empty string.
        switch (kind)
        {
            case 1:  //增減氣血
            case 2:  //氣血倍率
                return Text.Get(112);
            case 3:  //增減內力
            case 4:  //內力倍率
                return Text.Get(113);
            case 5:  //內力轉化
            case 6:  //內力轉化率
                return Text.Get(114);
            case 7:  //氣血轉化
            case 8:  //氣血轉化率
                return Text.Get(115);
            case 9:  //增減怒氣
                return Text.Get(116);
            case 10:  //傷害加法
                return Text.Get(117);
            case 11:  //降低耐力
                return Text.Get(118);
            case 12:  //創心加法
                return Text.Get(119);
            case 13:  //增減真氣
                return Text.Get(123);
            case 14:  //耗費內力
                return Text.Get(120);
            case 15:  //復活
                return Text.Get(121);
            case 16:  //耗費金幣
                return Text.Get(122);
            case 17:  //精準系數
                return Text.Get(555);
            case 18:  //迴避系數
                return Text.Get(556);
            case 19:  //創心系數
                return Text.Get(557);
            case 20:  //減怒率
                return Text.Get(558);
            case 21:  //克制加成
                return Text.Get(559);
            case 22:  //真氣加成
                return Text.Get(560);
            case 23:  //耗氣減少
                return Text.Get(561);
            case 24:  //陣亡率
                return Text.Get(562);
            case 25:  //爆擊系數
                return Text.Get(563);
            default:
                return string.Empty;
        }
    }

    public static string GetMailSenderText(EMailSender senderKind)
    {
        // System maps to text 597 and Player to text 598; any other sender gives an empty string.
        switch (senderKind)
        {
            case EMailSender.System:
                return Text.Get(597);
            case EMailSender.Player:
                return Text.Get(598);
        }
        return string.Empty;
    }
    public static string GetLevelDescript(ushort level)
    {
        bool tFind = false;
        LVUpData member = new LVUpData();
        // The scan does not stop at the first match, so if a level appears twice the last entry
        // wins. An unmatched level gives an empty string.
        for (int i = 0; i < Singleton<Data>.Inst.lvUpData.Length; i++)
        {
            if (level == Singleton<Data>.Inst.lvUpData[i].level)
            {
                tFind = true;
                member = Singleton<Data>.Inst.lvUpData[i];
            }
        }
        if (tFind == false)
        {
            return string.Empty;
        }
        return Text.Get(member.levelStarStr);
    }

    public static Color GetItemColor(EItemColor color)
    {
        // Gold maps to Text.yellow, and any color not listed falls back to white.
        switch (color)
        {
            case EItemColor.White:
                return Text.white;
            case EItemColor.Green:
                return Text.green;
            case EItemColor.Blue:
                return Text.blue;
            case EItemColor.Purple:
                return Text.purple;
            case EItemColor.Gold:
                return Text.yellow;
        }

        return Text.white;
    }

    public static Color GetNpcColor(ENpcColor color)
    {
        // Gold maps to Text.yellow and red to Text.red; any other value falls back to white.
        switch (color)
        {
            case ENpcColor.white:
                return Text.white;
            case ENpcColor.purple:
                return Text.purple;
            case ENpcColor.gold:
                return Text.yellow;
            case ENpcColor.red:
                return Text.red;
        }

        return Text.white;
    }

    public static void SendEmail(string mail, string subject, string body = "")
    {
        // Opens a mailto link with the system handler. The subject and body are escaped; the
        // address is used as given.
        Application.OpenURL("mailto:" + mail + "?subject=" + MyEscapeURL(subject) + "&body=" + MyEscapeURL(body));
    }

    private static string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
    //本地端計算信件內容，指定參數個數，若只有一個，則參數只要給1個，以此類推。
    public static string ParseMailContent(string text, uint[] parameters)
    {
        // Arrays of 1 to 5 values fill {0}–{4} in text. An empty array, or one with more than five
        // values, returns the text unformatted, so its placeholders stay literal.
        switch (parameters.Length)
        {
            case 0:
                return text;
            case 1:
                return string.Format(text, parameters[0]);
            case 2:
                return string.Format(text, parameters[0], parameters[1]);
            case 3:
                return string.Format(text, parameters[0], parameters[1], parameters[2]);
            case 4:
                return string.Format(text, parameters[0], parameters[1], parameters[2], parameters[3]);
            case 5:
                return string.Format(text, parameters[0], parameters[1], parameters[2], parameters[3], parameters[4]);
        }

        return text;
    }

    public static int GetLayerMask(bool exclude, params int[] layers)
    {
        int mask = 0;
        // Builds a bitmask from layer numbers, skipping any outside 0–31. Layers 0 and 5 give 33,
        // and with exclude the result is ~33, which selects every other layer.
        for (int i = 0; i < layers.Length; i++)
        {
            if (layers[i] >= 0 && layers[i] < 32)
            {
                mask |= 1 << layers[i];
            }
        }
        return exclude ? ~mask : mask;
    }

    public static bool CheckAyIdx<T>(T[] checkAy, int idx)
    {
        // True only for a non-null array and an index from 0 to Length - 1.
        return (checkAy != null && (idx >= 0 && idx < checkAy.Length));
    }

    public static bool CheckActivity(ushort activityId, bool checkItem, out List<TryItemData> tryItemData, bool showMessage = true)
    {
        tryItemData = new List<TryItemData>();

        return true;
    }

    //取得活動ID
    public static ushort GetActivityId(EActivity aActivityKind)
    {
        ushort aActivityId = 0;
        return aActivityId;
    }

    //手機震動
    public static void MobileVibrate()
    {
        // Handheld.Vibrate triggers the device's vibration on mobile platforms.
        Handheld.Vibrate();
    }
    //取得隊友資訊
    public static PlayerTeamInfo RecivePlayerTeamInfo(ref Packet packet)
    {
        // Reads fields in a fixed order that must match the packet's layout: role id (uint), name,
        // level (ushort), score (uint), then an item id. The typed zero passed to each Get selects
        // the overload to read.
        PlayerTeamInfo playerTeamInfo = new PlayerTeamInfo();
        playerTeamInfo.roleId = packet.Get((uint)0);
        playerTeamInfo.name = packet.Get(string.Empty);
        playerTeamInfo.level = packet.Get((ushort)0);
        playerTeamInfo.score = packet.Get((uint)0);
        ushort tItemInfoId = packet.Get((ushort)0);
        // The weapon type is derived from the item table on this side. An item id missing from
        // itemData yields EWeapon.None.
        playerTeamInfo.weapon = Singleton<Data>.Inst.itemData.ContainsKey(tItemInfoId) ? ItemUtil.GetItemWeapon(Singleton<Data>.Inst.itemData[tItemInfoId]) : EWeapon.None;
        // Reads five pairs of warrior id and level. The warrior and warriorLv arrays must already
        // hold at least five entries, since they are filled by index.
        for (int i = 0; i < 5; i++)
        {
            playerTeamInfo.warrior[i] = packet.Get((ushort)0);
            playerTeamInfo.warriorLv[i] = packet.Get((ushort)0);
        }
        return playerTeamInfo;
    }
    public static void GenerateObjsToScrollViewParent<T>(int iObjNum, GameObject iParentObj, GameObject iSampleObj, EMovementDirection iDirection, string iName = "Unnamed", List<T> iDataList = null) where T : MonoBehaviour
    {
        // The sample is briefly parented under the list to read its local position there. It is
        // then moved to the list's own parent so it is never counted as one of the list's
        // children.
        iSampleObj.transform.parent = iParentObj.transform;
        Vector3 tOriPos = iSampleObj.transform.localPosition;
        iSampleObj.transform.parent = iParentObj.transform.parent;
        Vector3 tSize = iSampleObj.GetComponent<BoxCollider>().size;

        int tHaveObjNum = iParentObj.transform.childCount;

        // When the parent already has enough children, the method returns early and the sample is
        // not hidden.
        if (tHaveObjNum >= iObjNum)
        {
            return;
        }

        int tStartIndex = tHaveObjNum;

        // Adds clones until the parent has iObjNum children. Each clone is offset from the sample
        // by its BoxCollider size times its index: rightward when horizontal, downward when
        // vertical. With 2 existing children and a width of 100, the next clone sits 200 to the
        // right.
        while (iParentObj.transform.childCount < iObjNum)
        {
            GameObject tGameObject = UnityEngine.Object.Instantiate(iSampleObj, Vector3.zero, Quaternion.identity) as GameObject;
            tGameObject.transform.parent = iParentObj.transform;
            tGameObject.transform.localScale = Vector3.one;

            if (iDirection == EMovementDirection.Horizontal)
            {
                Vector3 tPlus = new Vector3(tSize.x * tStartIndex, 0, 0);
                tGameObject.transform.localPosition = tOriPos + tPlus;
            }
            else if (iDirection == EMovementDirection.Vertical)
            {
                Vector3 tPlus = new Vector3(0, -(tSize.y * tStartIndex), 0);
                tGameObject.transform.localPosition = tOriPos + tPlus;
            }
            tGameObject.name = string.Format("{0}{1}", iName, tStartIndex);

            // Only newly created clones are added to iDataList, so children that already existed
            // are not included.
            if (iDataList != null)
            {
                iDataList.Add(tGameObject.GetComponent<T>());
            }

            tStartIndex++;
        }

        iSampleObj.SetActive(false);
    }
    /// <summary>
    /// 取得數字不重複的亂數陣列
    /// </summary>
    /// <param name="iMax">最大的數字(不包含此數字)</param>
    /// <param name="iMin">最小數字</param>
    /// <returns>召出的亂數陣列</returns>
    public static int[] GetNonRepeatRandomIntArray(int iMax, int iMin = 0)
    {
        int tMinusNum = -1;

        // Returns every integer from iMin to iMax - 1 exactly once, in random order, or null when
        // the range is empty. (5, 2) gives a shuffle of 2, 3 and 4. When iMin is 0, the count is
        // simply iMax, which is the same as iMax - iMin.
        if (iMin == 0)
        {
            tMinusNum = iMax;
        }
        else
        {
            tMinusNum = iMax - iMin;
        }

        if (tMinusNum <= 0)
        {
            return null;
        }

        //整理池子
        int[] tOrganizationAy = new int[tMinusNum];

        for (int i = 0; i < tOrganizationAy.Length; i++)
        {
            tOrganizationAy[i] = iMin + i;
        }

        int[] tResultAy = new int[tMinusNum];
        {
            // Partial Fisher–Yates shuffle. Each pick comes from the unused front of the pool, and
            // the last unused value moves into the picked slot, so the pool shrinks by one each
            // step. The -1 written at the end is never read again.
            for (int j = 0; j < tResultAy.Length; j++)
            {
                // [Note] - 亂數區域
                int tRandValue = UnityEngine.Random.Range(0, tOrganizationAy.Length - j);
                int tOriginalValue = tOrganizationAy[tRandValue];

                int tLastOrganizationIndex = tOrganizationAy.Length - 1 - j;
                int tLastOrganizationValue = tOrganizationAy[tLastOrganizationIndex];

                tOrganizationAy[tRandValue] = tLastOrganizationValue;
                tOrganizationAy[tLastOrganizationIndex] = -1;

                tResultAy[j] = tOriginalValue;
            }
        }

        return tResultAy;
    }

    public static string GetRandomName(EGender iSelectGender = EGender.Max)
    {
        // With EGender.Max, Random.Range(0, 2) returns 0 or 1, choosing girl or boy with equal
        // odds.
        if (iSelectGender == EGender.Max)
        {
            int tRandGenderIndex = UnityEngine.Random.Range(0, 2);
            D.LogWarning("_RandGenderIndex : " + tRandGenderIndex);
            if (tRandGenderIndex == 0)
            {
                iSelectGender = EGender.Girl;
            }
            else
            {
                iSelectGender = EGender.Boy;
            }
        }
        //選擇姓名規則
        int tRandRule = UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList.Count);
        int tRandTokenIndex = UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count);
        string tToken1 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][tRandTokenIndex]].lastName;
        string tToken2 = string.Empty;
        // The int form of Random.Range excludes its upper bound, so the roll is 1 to 99. The
        // thresholds 30 and 40 therefore split the 99 outcomes as 30, 10 and 59, and the threshold
        // 50 splits them as 50 and 49.
        int tRandGenderRate = UnityEngine.Random.Range(1, 100);
        if (Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][tRandTokenIndex]].combineName == true)
        {
            //聯合姓名的概率中，單姓的概率為30%，疊字的概率為10%，組合姓名的概率為60%
            if (tRandGenderRate <= 30)
            {
                //隨機到單姓
                if (iSelectGender == EGender.Boy)
                {
                    tToken2 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameBoySingle;
                }
                else
                {
                    tToken2 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameGirlSingle;
                }
            }
            else if (tRandGenderRate <= 40)
            {
                //隨機到疊字的機率10%
                if (iSelectGender == EGender.Boy)
                {
                    // The repeated branch joins two single given names, each drawn from a separate
                    // random entry of the same rule.
                    tToken2 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameBoySingle +
                              Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameBoySingle;
                }
                else
                {
                    tToken2 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameGirlSingle +
                              Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameGirlSingle;
                }
            }
            else
            {
                //隨機到組合姓名的機率60%
                if (iSelectGender == EGender.Boy)
                {
                    tToken2 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameBoyDouble;
                }
                else
                {
                    tToken2 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameGirlDouble;
                }
            }
        }
        else
        {//隨機到單姓的機率50%
            if (tRandGenderRate <= 50)
            {
                if (iSelectGender == EGender.Boy)
                {
                    tToken2 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameBoySingle;
                }
                else
                {
                    tToken2 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameGirlSingle;
                }
            }
            else
            {
                //隨機到聯合姓名的機率50%
                if (iSelectGender == EGender.Boy)
                {
                    tToken2 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameBoyDouble;
                }
                else
                {
                    tToken2 = Singleton<Data>.Inst.randomNameData[Singleton<Data>.Inst.randomNameList[tRandRule][UnityEngine.Random.Range(0, Singleton<Data>.Inst.randomNameList[tRandRule].Count)]].firstNameGirlDouble;
                }
            }
        }
        string tName = tToken1 + tToken2;
        return tName;
    }
    public static string GetArenaName(ushort iRank)
    {
        // The name is deterministic, so the same rank always gives the same name. The family name
        // comes from entry rank mod the table length.
        string tToken1 = Singleton<Data>.Inst.randomNameData[iRank % Singleton<Data>.Inst.randomNameData.Length].lastName;
        string tToken2;
        // The given name comes from entry (rank + rank mod 100) mod the length: girl double names
        // for even ranks, boy ones for odd ranks. With 50 entries, rank 123 uses entry 23 for the
        // family name and (123+23) mod 50 = 46 with the boy name.
        int disregardedPart = iRank % 100;
        if (iRank % 2 == 0)
        {
            tToken2 = Singleton<Data>.Inst.randomNameData[(iRank + disregardedPart) % Singleton<Data>.Inst.randomNameData.Length].firstNameGirlDouble;
        }
        else
        {
            tToken2 = Singleton<Data>.Inst.randomNameData[(iRank + disregardedPart) % Singleton<Data>.Inst.randomNameData.Length].firstNameBoyDouble;
        }
        string tName = tToken1 + tToken2;
        return tName;
    }

    public static void DelayShowUI(GameObject iUIObj, float iDelayTime = 0.15f)
    {
        // Coroutines have to be started by a component, so the coroutine is passed to CoroutineMgr
        // rather than started from this static class.
        CoroutineMgr.StartCoroutineEx(Excute_DelayShowUI(iUIObj, iDelayTime));
    }
    private static IEnumerator Excute_DelayShowUI(GameObject iUIObj, float iDelayTime)
    {
        // Hides the object at once and re-enables it after the delay. WaitForSeconds runs on
        // scaled time, so a timeScale of 0 holds the object hidden.
        iUIObj.SetActive(false);
        yield return new WaitForSeconds(iDelayTime);
        iUIObj.SetActive(true);
    }
    //將RewardData分配整理放入至2個數AY中(iDataAy)中
    public static void SiftRewardData(ref uint[] iValueAy, ref RewardData[] iDataAy, ref List<RewardData> iList, MLabelStepUp[] iStepUpAy = null)
    {
        // Exp, WarriorExp and Money amounts are added into their slots of iValueAy, indexed by
        // RewardStepUpLabel. When iStepUpAy is given, the matching label gets Init with that
        // single reward's amount rather than the running total. Item rewards are appended to
        // iList, and other kinds are ignored.
        for (int i = 0; i < iDataAy.Length; i++)
        {
            switch (iDataAy[i].kind)
            {
                case EReward.Exp:
                    iValueAy[(int)RewardStepUpLabel.RoleExper] += iDataAy[i].parameters[(int)ERewardParameter.Amount];
                    if (iStepUpAy != null)
                    {
                        iStepUpAy[(int)RewardStepUpLabel.RoleExper].Init(iDataAy[i].parameters[(int)ERewardParameter.Amount], true);
                    }
                    break;
                case EReward.WarriorExp:
                    iValueAy[(int)RewardStepUpLabel.WarrExper] += iDataAy[i].parameters[(int)ERewardParameter.Amount];
                    if (iStepUpAy != null)
                    {
                        iStepUpAy[(int)RewardStepUpLabel.WarrExper].Init(iDataAy[i].parameters[(int)ERewardParameter.Amount], true);
                    }
                    break;
                case EReward.Money:
                    iValueAy[(int)RewardStepUpLabel.Money] += iDataAy[i].parameters[(int)ERewardParameter.Amount];
                    if (iStepUpAy != null)
                    {
                        iStepUpAy[(int)RewardStepUpLabel.Money].Init(iDataAy[i].parameters[(int)ERewardParameter.Amount], true);
                    }
                    break;
                case EReward.Item:
                    iList.Add(iDataAy[i]);
                    break;
            }
        }
    }
    public static RewardData[] GetRewardDataArray(ref Packet iPacket)
    {
        // The count is a single byte, so at most 255 rewards are read. Each RewardData constructor
        // then reads its own fields from the same packet in turn.
        byte tLen = iPacket.Get((byte)0);
        RewardData[] tDataAy = new RewardData[tLen];
        for (int i = 0; i < tLen; i++)
        {
            tDataAy[i] = new RewardData(ref iPacket);
        }
        return tDataAy;
    }
    //此是套件關於於遊戲UI長寬寬螢幕置中位置為原點

    public static void SetPropsHintPos(this GameObject iObj, GameObject iTargetObj, bool iIsSetPos, Vector3 iPos)
    {
        // With iIsSetPos, the hint moves to iPos and its "Animation" child widget is centered on
        // it. Otherwise the hint is placed beside iTargetObj, using the target's BoxCollider size
        // times its local scale, the HintObj/Sprite_BG sprite size, and the target's position in
        // the hint's local space.
        if (iIsSetPos)
        {//非對齊元件來設置位置
            iObj.transform.localPosition = iPos;
            UIWidget tUIWidget = iObj.FindChild("Animation").GetComponent<UIWidget>();
            tUIWidget.pivot = UIWidget.Pivot.Center;
            tUIWidget.transform.localPosition = Vector3.zero;
        }
        else
        {//對齊元件來設置位置
            float tTipX = 0;
            float tTipY = 0;
            float tTargetWidth = iTargetObj.GetComponent<BoxCollider>().size.x * iTargetObj.transform.localScale.x;
            float tTargetHeight = iTargetObj.GetComponent<BoxCollider>().size.y * iTargetObj.transform.localScale.y;
            float tTipWidth = 0;
            float tTipHeight = 0;
            UIWidget tUIWidget = iObj.FindChild("Animation").GetComponent<UIWidget>();

            tTipWidth = tUIWidget.FindChild("HintObj/Sprite_BG").GetComponent<UISprite>().width;
            tTipHeight = tUIWidget.FindChild("HintObj/Sprite_BG").GetComponent<UISprite>().height;

            Vector3 tPos = iObj.transform.InverseTransformPoint(iTargetObj.transform.position);
            //設定Hint文本的X位置
            float tValue = tPos.x + Function.UI_WIDTH_SIZE / 2 + iTargetObj.GetComponent<BoxCollider>().center.x;

            if (tValue + tTargetWidth / 2 + tTipWidth > Function.UI_WIDTH_SIZE)
            {
                tTipX = tPos.x - tTargetWidth / 2 + iTargetObj.GetComponent<BoxCollider>().center.x;
                tUIWidget.pivot = UIWidget.Pivot.Right;
            }
            else
            {
                tTipX = tPos.x + tTargetWidth / 2 + iTargetObj.GetComponent<BoxCollider>().center.x;
                tUIWidget.pivot = UIWidget.Pivot.TopLeft;
            }
            //設置Y文本的Y位置
            float tValue2 = tPos.y + iTargetObj.GetComponent<BoxCollider>().center.y + Function.UI_HEIGHT_SIZE / 2 + iTargetObj.GetComponent<BoxCollider>().center.y;
            if (tValue2 + tTargetHeight / 2 > tTipHeight)
            {
                tTipY = tPos.y + tTargetHeight / 2 + iTargetObj.GetComponent<BoxCollider>().center.y;

            }
            else
            {
                tTipY = -Function.UI_HEIGHT_SIZE / 2 + tTipHeight;
            }

            // Z comes from the hint object's own local position, and the pivot is reset to Center
            // after placement.
            tUIWidget.transform.localPosition = new Vector3(tTipX, tTipY, iObj.transform.localPosition.z);
            tUIWidget.pivot = UIWidget.Pivot.Center;
        }
    }
    /// <summary>
    /// 把阿拉伯數字轉換成中文數字
    /// </summary>
    /// <param name="iNum">要換算的阿拉伯數字</param>
    /// <returns>換算完的中文字</returns>
    public static string ToChineseNumber(int iNum)
    {
        // Walks digits from the least significant, prepending each digit's numeral and the
        // Consts.ChineseUnit entry for its position. The unit table must cover as many positions
        // as the number has digits.
        char[] tChar = iNum.ToString().Reverse().ToCharArray();
        string[] tNumArray = Consts.ChineseNumber;
        string[] tUnitAy = Consts.ChineseUnit;
        string tEnd = string.Empty;
        for (int i = 0; i < tChar.Length; i++)
        {
            int tAddIndex = StringUtil.ToInt(tChar[i].ToString());
            // A zero adds the zero numeral only when the next higher digit is nonzero and some
            // lower digit is nonzero, so runs of zeros collapse to one and trailing zeros add
            // nothing. For 105: 5 and its unit, then the zero numeral, then 1 with the position-2
            // unit. A lone 0 gives the zero numeral.
            if (tAddIndex == 0)
            {
                if (tChar.Length > 1)
                {
                    if (StringUtil.ToInt(tChar[i + 1].ToString()) != 0)
                    {
                        for (int j = 0; j < i; j++)
                        {
                            if (StringUtil.ToInt(tChar[j].ToString()) != 0)
                            {
                                tEnd = tNumArray[tAddIndex] + tEnd;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    tEnd = tNumArray[tAddIndex] + tEnd;
                }
            }
            else
            {
                //"一十"變成"十"
                if (tAddIndex == 1 && i == 1 && tChar.Length < 3)
                {
                    tEnd = tUnitAy[i] + tEnd;
                }
                else
                {
                    tEnd = tNumArray[tAddIndex] + tUnitAy[i] + tEnd;
                }
            }
        }
        return tEnd;
    }
    /// <summary>
    /// The order matters: "\r\n" is tested before "\n" and "\r", which it contains.
    /// </summary>
    static string[] NewLineStr = new string[] { "\r\n", "\n", "\r" };
    public static string GetNewLineSymbol(string iReferString)
    {
        // Returns the first line-ending style found in the string, or "\r\n" when it has none.
        for (int i = 0; i < NewLineStr.Length; i++)
        {
            if (iReferString.Contains(NewLineStr[i]))
            {
                return NewLineStr[i];
            }
        }
        return NewLineStr[0];
    }
    public static string NumKComma(uint iNum)
    {
        string tNumString = iNum.ToString();
        string tCommaString = string.Empty;

        byte tCommaInterval = 3;
        // Builds the string from the last digit backwards, putting a comma before every third
        // digit unless that digit is the first one. 1234567 gives 1,234,567, and 123 stays 123.
        for (int i = (tNumString.Length - 1), j = 1; i >= 0; i--, j++)
        {
            tCommaString = tNumString[i] + tCommaString;

            if ((j % tCommaInterval == 0) && ((i - 1) >= 0))
            {
                tCommaString = ',' + tCommaString;
            }
        }
        return tCommaString;
    }
    public static void RefreshSaveStage()
    {
        // The body runs only while RMSGlobal.m_IsCheckSaveStage is false and sets that flag, so a
        // later call does nothing until something resets it. A saved stage of 0 is raised to 1.
        if (RMSGlobal.m_IsCheckSaveStage == false)
        {
            if (Singleton<Setting>.Inst.SaveStageID == 0)
            {
                Singleton<Setting>.Inst.SaveStageID = 1;
            }
            RMSGlobal.m_IsCheckSaveStage = true;
            // GetPuzzleStarCount and GetHighestStage are called before m_HighestStageID[0] is
            // read. Bundle packages 0 through the highest stage are then gathered.
            Singleton<Role>.Inst.GetPuzzleStarCount();
            Singleton<Role>.Inst.GetHighestStage();
            List<EBundlePackage> tList = new List<EBundlePackage>();
            for (int i = 0; i <= Singleton<Role>.Inst.m_HighestStageID[0]; i++)
            {
                tList.Add((EBundlePackage)i);
            }
            // If the highest stage leads the saved one by more than 1, for example 7 against 4,
            // the save jumps to 7, but only when RMSGlobal.IsDLPackage accepts those packages. A
            // save ahead of the highest, for example 9 against 7, is pulled back to 7. A lead of 0
            // or 1 leaves the save unchanged.
            int tValue = Singleton<Role>.Inst.m_HighestStageID[0] - Singleton<Setting>.Inst.SaveStageID;
            if (tValue > 1)
            {
                if (RMSGlobal.IsDLPackage(tList.ToArray()))
                {
                    Singleton<Setting>.Inst.SaveStageID = Singleton<Role>.Inst.m_HighestStageID[0];
                }
            }
            else if (tValue < 0)
            {//玩家回退快取，關卡在玩家推進調整
                Singleton<Setting>.Inst.SaveStageID = Singleton<Role>.Inst.m_HighestStageID[0];
            }
        }
    }

}
