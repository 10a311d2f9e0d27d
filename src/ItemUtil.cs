/*
 * Extension helpers around item table data: they fill UILabels with item names, rarity words,
 * colours and stat text, classify EItem kinds, and decide whether equipment can be upgraded. The
 * upgrade path runs IsItemCanUpgrade and CheckItemUpgradeMoney on the next-level item, which call
 * IsItemHaveMaterial and ConculateMoney. Both walk the merge recipe, compare bag counts, and
 * recurse into craftable materials for any shortfall. IsItemHaveMaterial appends each counted
 * material to the static m_MaterialInfoList, which nothing here clears, so entries from successive
 * calls accumulate there. Most lookups go through Singleton<Data>.Inst.itemData keyed by ushort
 * item ID.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ItemUtil
{

    #region Temp
    //計算裝備素材時
    //用來保存當前層數素材
    public static List<MaterialInfo> m_MaterialInfoList = new List<MaterialInfo>();

    /// <summary>
    /// One tally entry: m_Id is the material item ID and m_Count the amount counted for it, either
    /// the whole bag stock or the required amount.
    /// </summary>
    public class MaterialInfo
    {
        public ushort m_Id;
        public uint m_Count;
    }

    #endregion

    #region Item Label
    /// <summary>
    /// Looks the item up and delegates to the ItemData overload; an unknown ID only logs a warning
    /// and leaves the label unchanged.
    /// </summary>
    public static void SetItemLabelName(this UILabel iLabel, ushort iItemID)
    {
        if (!Singleton<Data>.Inst.itemData.ContainsKey(iItemID))
        {
            D.LogWarning("ItemData doesn't exist ID " + iItemID + " Item.");
            return;
        }

        SetItemLabelName(iLabel, Singleton<Data>.Inst.itemData[iItemID]);
    }

    public static void SetItemLabelName(this UILabel iLabel, ItemData iData)
    {
        iLabel.text = Text.Get(iData.name);
    }

    public static void SetItemRareLabel(this UILabel iLabel, ushort iItemID)
    {
        if (!Singleton<Data>.Inst.itemData.ContainsKey(iItemID))
        {
            D.LogWarning("ItemData doesn't exist ID " + iItemID + " Item.");
            return;
        }
        SetItemRareLabel(iLabel, Singleton<Data>.Inst.itemData[iItemID]);
    }

    /// <summary>
    /// rareWord 0 and 11 hide the label (11 is the blueprint value checked by IsBluePrint). Other
    /// words show text 1020 + word, with words of 5 and above capped at 5; e.g. rareWord 3 shows
    /// text 1023 and rareWord 8 shows text 1025.
    /// </summary>
    public static void SetItemRareLabel(this UILabel iLabel, ItemData iData)
    {
        if (iData.rareWord != 0 && iData.rareWord != 11)
        {
            byte ID = 1;

            if (iData.rareWord >= 5)
                ID = 5;
            else
                ID = iData.rareWord;


            iLabel.text = Text.Get(1020u + ID);

            iLabel.gameObject.SetActive(true);
        }
        else
            iLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both colour arrays are indexed by the item colour cast to byte. With iFrame false the
    /// outline is switched off rather than left as it was.
    /// </summary>
    public static void SetItemLabelColor(this UILabel iLabel, ItemData iData, bool iFrame = true)
    {
        iLabel.color = Consts.Unity_Rare_ColorAy[(byte)iData.color];
        if (iFrame)
        {
            iLabel.effectStyle = UILabel.Effect.Outline;
            iLabel.effectColor = Consts.Unity_Outline_ColorAy[(byte)iData.color];
        }
        else
            iLabel.effectStyle = UILabel.Effect.None;
    }

    /// <summary>
    /// Unlike the ItemData overload, this one always applies the outline.
    /// </summary>
    public static void SetItemLabelColor(this UILabel iLabel, ushort iItemID)
    {
        if (!Singleton<Data>.Inst.itemData.ContainsKey(iItemID))
        {
            D.LogWarning("ItemData doesn't exist ID " + iItemID + " Item.");
            return;
        }

        ItemData ID = Singleton<Data>.Inst.itemData[iItemID];
        iLabel.color = Consts.Unity_Rare_ColorAy[(byte)ID.color];
        iLabel.effectStyle = UILabel.Effect.Outline;
        iLabel.effectColor = Consts.Unity_Outline_ColorAy[(byte)ID.color];
    }


    public static void SetItemLabelColor(this UILabel iLabel, byte iColor)
    {
        iLabel.color = Consts.Unity_Rare_ColorAy[iColor];
        iLabel.effectStyle = UILabel.Effect.Outline;
        iLabel.effectColor = Consts.Unity_Outline_ColorAy[iColor];
    }

    /// <summary>
    /// Builds one line per stat: the outer strengthen entry, then the inner one, each at its
    /// first-level value eachLvValue[0], then every effect whose kind is not None.
    /// </summary>
    public static void SetEquipLabelText(this UILabel iLabel, ItemData iData)
    {
        string sTemp = string.Empty;
        if (Singleton<Data>.Inst.m_IntensifyData.ContainsKey(iData.outValueStrengthenID))
        {
            sTemp += Function.GetAttributeText(Singleton<Data>.Inst.m_IntensifyData[iData.outValueStrengthenID].valueType, Singleton<Data>.Inst.m_IntensifyData[iData.outValueStrengthenID].eachLvValue[0]);
            sTemp += "\n";
        }
        if (Singleton<Data>.Inst.m_IntensifyData.ContainsKey(iData.inValueStrengthenID))
        {
            sTemp += Function.GetAttributeText(Singleton<Data>.Inst.m_IntensifyData[iData.inValueStrengthenID].valueType, Singleton<Data>.Inst.m_IntensifyData[iData.inValueStrengthenID].eachLvValue[0]);
            sTemp += "\n";
        }

        for (int i = 0; i < iData.effects.Length; i++)
        {
            if (iData.effects[i].kind != (byte)EAttributeEffect.None)
            {
                // The header text 700029 is added only when effect 0 is set, so effects set only
                // from index 1 on appear without it.
                if (i == 0)
                {
                    sTemp += Text.Get(700029);
                    sTemp += "\n";
                }

                sTemp += Function.GetAttributeText((EAttributeEffect)iData.effects[i].kind, iData.effects[i].value);
                sTemp += "\n";
            }
        }

        iLabel.text = sTemp;
    }

    /// <summary>
    /// The incoming string serves only as the value returned for an unknown ID. The result wraps
    /// the localised name in the rarity colour prefix and the NGUI colour-end tag [-].
    /// </summary>
    public static string SetItemNameAndColor(this string iStr, ushort iItemID)
    {
        if (!Singleton<Data>.Inst.itemData.ContainsKey(iItemID))
        {
            D.LogWarning("ItemData doesn't exist ID " + iItemID + " Item.");
            return iStr;
        }

        iStr = Text.Get(Singleton<Data>.Inst.itemData[iItemID].name);
        iStr = Consts.Rare_InsertColorAy[(byte)Singleton<Data>.Inst.itemData[iItemID].color] + iStr + "[-]";
        return iStr;
    }

    /// <summary>
    /// Same result as the string extension, but an unknown ID returns an empty string.
    /// </summary>
    public static string SetItemNameAndColor(ushort iItemID)
    {
        string strName = string.Empty;
        if (!Singleton<Data>.Inst.itemData.ContainsKey(iItemID))
        {
            D.LogWarning("ItemData doesn't exist ID " + iItemID + " Item.");
            return strName;
        }
        strName = Text.Get(Singleton<Data>.Inst.itemData[iItemID].name);
        strName = Consts.Rare_InsertColorAy[(byte)Singleton<Data>.Inst.itemData[iItemID].color] + strName + "[-]";
        return strName;
    }
    #endregion

    #region Item Kind
    /// <summary>
    /// SpecialWeapon counts as a weapon here, while GetItemWeapon and GearKind map it to None.
    /// </summary>
    public static bool IsWeapon(this EItem kind)
    {
        return kind.In(EItem.HeavyWeapon, EItem.Sword, EItem.PoleWeapon, EItem.Fist, EItem.SpecialWeapon);
    }

    public static bool IsEquip(this EItem kind)
    {
        return kind.In(EItem.HeavyWeapon, EItem.Sword, EItem.PoleWeapon, EItem.Fist, EItem.SpecialWeapon,
            EItem.Clothes, EItem.Necklace, EItem.Ring, EItem.Accessory);
    }

    /// <summary>
    /// HeroOrder itself is counted with the scrap kinds.
    /// </summary>
    public static bool IsScrap(this EItem kind)
    {
        return kind.In(EItem.NotCaptureScrap, EItem.HeroOrderScrap, EItem.CaptureScrap, EItem.HeroOrder);
    }

    public static bool IsHeroOrderScrap(this EItem kind)
    {
        return kind.In(EItem.HeroOrderScrap);
    }

    public static bool IsUseItem(this EItem kind)
    {
        return kind.In(EItem.SkillBook, EItem.Normal, EItem.Tonic, EItem.Passive, EItem.PassiveHero, EItem.Expand,
            EItem.LuckyBag, EItem.Key, EItem.WarriorTonic, EItem.AllCanUseTonic, EItem.WarriorStatusConvert);
    }

    public static bool IsLuckyBag(this EItem kind)
    {
        return kind.In(EItem.LuckyBag);
    }

    public static bool IsPassive(this EItem kind)
    {
        return kind.In(EItem.Passive);
    }

    public static bool IsGem(this EItem kind)
    {
        return kind.In(EItem.Gem);
    }

    /// <summary>
    /// rareWord 11 marks a blueprint; SetItemRareLabel hides the rarity label for the same value.
    /// </summary>
    public static bool IsBluePrint(this ItemData iData)
    {
        return iData.rareWord == 11;
    }
    #endregion

    #region Merge
    /// <summary>
    /// Blue gives 10, Purple and Gold give 30, and every other colour gives 0.
    /// </summary>
    public static byte GetDecomposeStoneNum(this EItemColor color)
    {
        byte result = 0;
        if (color == EItemColor.Blue)
        {
            result = 10;
        }
        else if (color == EItemColor.Purple || color == EItemColor.Gold)
        {
            result = 30;
        }
        return result;
    }

    /// <summary>
    /// 判斷道具是否可以到下一層
    /// </summary>
    /// <param name="iItemData"></param>
    /// <returns></returns>
    public static bool IsItemCanUpgrade(this ItemData iItemData)
    {
        var item = default(ItemData);

        bool bCanMerge = true;

        // The materials checked belong to the next-level item's recipe, for one craft. Without a
        // next-level entry in itemData the upgrade is refused.
        if (Singleton<Data>.Inst.itemData.TryGetValue(iItemData.equipNextLevelItem, out item))
        {
            bCanMerge = item.IsItemHaveMaterial(1);
        }
        else
        {
            bCanMerge = false;
        }


        return bCanMerge;
    }

    /// <summary>
    /// 判斷道具是否有下一層的素材
    /// </summary>
    /// <param name="iItemData"></param>
    /// <returns></returns>
    public static bool IsItemHaveMaterial(this ItemData iItemData, int iNum)
    {
        // Walks the recipe from index 1 (index 0 is the item itself), and entry i needs num * iNum
        // of its material. If stock covers the need, the needed amount is recorded. On a shortfall
        // with a craftable material, the current stock is recorded if non-zero, and the method
        // recurses for the missing amount. On a shortfall with a non-craftable or unknown
        // material, the check fails at once.
        var merge = default(MergeData);
        bool bCanMerge = true;
        // Holds one result per material walked; any false among them makes the whole check false.
        List<bool> bList = new List<bool>();


        //如果有對應的MergeData
        if (Singleton<Data>.Inst.mergeData.TryGetValue(iItemData.equipMergeID, out merge))
        {
            for (int i = 0; i < merge.materialData.Length; i++)
            {
                bool HaveMaterial = true;

                //略過自己
                if (i == 0)
                    continue;

                // Material ID 0 marks an empty recipe slot and is skipped.
                if (merge.materialData[i].materialID == 0)
                    continue;

                if (Singleton<Data>.Inst.itemData.ContainsKey(merge.materialData[i].materialID) == true)
                {
                    // Example: num 2 and iNum 3 need 6. With 4 in the bag and a craftable
                    // material, 4 is recorded and the recursion asks whether 2 more can be
                    // crafted.
                    if (Singleton<Bag>.Inst.GetItemCount(merge.materialData[i].materialID) < merge.materialData[i].num * iNum) //數量不足
                    {
                        //判斷素材是否也有合成素材
                        if (Singleton<Data>.Inst.itemData[merge.materialData[i].materialID].equipMergeID != 0)
                        {
                            //先記錄當前已有素材
                            if (Singleton<Bag>.Inst.GetItemCount(merge.materialData[i].materialID) != 0)
                            {
                                MaterialInfo temp = new MaterialInfo();
                                temp.m_Id = merge.materialData[i].materialID;
                                temp.m_Count = (uint)Singleton<Bag>.Inst.GetItemCount(merge.materialData[i].materialID);

                                m_MaterialInfoList.Add(temp);
                            }

                            //計算本體下一層素材是否足夠
                            HaveMaterial &= IsItemHaveMaterial(Singleton<Data>.Inst.itemData[merge.materialData[i].materialID], (merge.materialData[i].num * iNum) - Singleton<Bag>.Inst.GetItemCount(merge.materialData[i].materialID));
                        }
                        else//沒有素材就不行了
                        {
                            HaveMaterial = false;
                            bList.Add(HaveMaterial);
                            // break ends the walk, so later materials are neither checked nor
                            // added to m_MaterialInfoList.
                            break;
                        }
                    }
                    else
                    {
                        MaterialInfo temp = new MaterialInfo();
                        temp.m_Id = merge.materialData[i].materialID;
                        temp.m_Count = (uint)(merge.materialData[i].num * iNum);

                        m_MaterialInfoList.Add(temp);
                    }
                }
                else
                {
                    HaveMaterial = false;
                    bList.Add(HaveMaterial);
                    break;
                }

                bList.Add(HaveMaterial);
            }

            if (bList.Exists(Item => !Item))
            {
                bCanMerge = false;
            }
        }
        else
        {
            // An item without a merge recipe counts as lacking materials.
            bCanMerge = false;
        }

        return bCanMerge;
    }

    /// <summary>
    /// 判斷金錢是否足夠進階
    /// </summary>
    /// <param name="iItemData"></param>
    /// <returns></returns>
    public static bool CheckItemUpgradeMoney(this ItemData iItemData)
    {
        // A total of 0, from a missing next-level item or a zero-cost recipe, counts as
        // unaffordable. Otherwise the role's money must be at least the total.
        var item = default(ItemData);

        bool bCanMerge = true;
        uint UpgradeMoney = 0;

        if (Singleton<Data>.Inst.itemData.TryGetValue(iItemData.equipNextLevelItem, out item))
        {
            UpgradeMoney = item.ConculateMoney(1);
        }

        if (UpgradeMoney == 0)
        {
            bCanMerge = false;
        }
        else if (UpgradeMoney > Singleton<Role>.Inst.roleData.money)
        {
            bCanMerge = false;
        }

        return bCanMerge;
    }

    /// <summary>
    /// 計算下層所須要的總價
    /// </summary>
    /// <param name="iItemData"></param>
    /// <returns></returns>
    public static uint ConculateMoney(this ItemData iItemData, int iNum)
    {
        // The total is this recipe's compositeMoney times iNum. For each material that is short in
        // the bag and craftable, the recursive cost of crafting the missing amount is added; a
        // short non-craftable material adds nothing. Example: compositeMoney 100 and iNum 2, with
        // one material needing 3 per craft and 4 held. Its shortfall is 2, and its own recipe
        // costs 50, adding 50 * 2 = 100, for a total of 300.
        var merge = default(MergeData);

        uint UpgradeMoney = 0;

        //如果有對應的MergeData
        if (Singleton<Data>.Inst.mergeData.TryGetValue(iItemData.equipMergeID, out merge))
        {
            //判斷下一層是否有下下一層素材並遞迴下去
            for (int i = 0; i < merge.materialData.Length; i++)
            {
                //略過自己
                if (i == 0)
                    continue;

                //如果可以在data裡面找到
                if (Singleton<Data>.Inst.itemData.ContainsKey(merge.materialData[i].materialID) == true)
                {
                    if (Singleton<Bag>.Inst.GetItemCount(merge.materialData[i].materialID) < merge.materialData[i].num * iNum)
                    {
                        //判斷下一層素材是否有下下層
                        if (Singleton<Data>.Inst.itemData[merge.materialData[i].materialID].equipMergeID != 0)
                        {
                            //計算不足素材合成所需金錢
                            UpgradeMoney += Singleton<Data>.Inst.itemData[merge.materialData[i].materialID].ConculateMoney((merge.materialData[i].num * iNum) - Singleton<Bag>.Inst.GetItemCount(merge.materialData[i].materialID));
                        }
                    }
                }
            }

            UpgradeMoney += merge.compositeMoney * (uint)iNum;
        }

        return UpgradeMoney;
    }
    #endregion

    /// <summary>
    /// The int is cast to ushort for the lookup; unknown IDs give None.
    /// </summary>
    public static EPropsHintType GetPropsType(this int iItemID)
    {
        if (Singleton<Data>.Inst.itemData.ContainsKey((ushort)iItemID))
        {
            return GetPropsType(Singleton<Data>.Inst.itemData[(ushort)iItemID]);
        }
        return EPropsHintType.None;
    }

    /// <summary>
    /// NotCaptureScrap is grouped with equipment, and all other kinds fall to Item.
    /// </summary>
    public static EPropsHintType GetPropsType(this ItemData iData)
    {
        switch (iData.kind)
        {
            case EItem.LuckyBag:
                return EPropsHintType.LuckyBag;

            case EItem.HeavyWeapon:
            case EItem.Sword:
            case EItem.PoleWeapon:
            case EItem.Fist:
            case EItem.SpecialWeapon:
            case EItem.Clothes:
            case EItem.Necklace:
            case EItem.Ring:
            case EItem.Accessory:
            case EItem.NotCaptureScrap:
                return EPropsHintType.Equip;

            default:
                return EPropsHintType.Item;
        }
    }

    /// <summary>
    /// SpecialWeapon and all non-weapon kinds map to EWeapon.None.
    /// </summary>
    public static EWeapon GetItemWeapon(this ItemData data)
    {
        switch (data.kind)
        {
            case EItem.HeavyWeapon:
                return EWeapon.HeavyWeapon;

            case EItem.Sword:
                return EWeapon.Sword;

            case EItem.Fist:
                return EWeapon.Fist;

            case EItem.PoleWeapon:
                return EWeapon.PoleWeapon;

            default:
                return EWeapon.None;
        }
    }

    #region 换装
    /// <summary>
    /// Always false, so CanUse never returns OnlyRole through its cash-suit check.
    /// </summary>
    public static bool IsCashSuit(this EItem kind)
    {
        return false;
    }

    public static bool IsCashSuit(this ItemData itemData)
    {
        return IsCashSuit(itemData.kind);

    }

    public static bool IsCashSuit(this ItemSaveData data)
    {
        if (false == Singleton<Data>.Inst.itemData.ContainsKey(data.itemId))
        {
            return false;
        }

        return IsCashSuit(Singleton<Data>.Inst.itemData[data.itemId]);

    }

    #endregion

    public static bool IsEquip(this ItemData itemdata)
    {
        return IsEquip(itemdata.kind);
    }
    public static bool IsEquip(this ItemSaveData data)
    {
        if (false == Singleton<Data>.Inst.itemData.ContainsKey(data.itemId))
        {
            return false;
        }
        return IsEquip(Singleton<Data>.Inst.itemData[data.itemId]);
    }


    public static bool IsGem(this ItemSaveData data)
    {
        if (false == Singleton<Data>.Inst.itemData.ContainsKey(data.itemId))
        {
            return false;
        }
        return Singleton<Data>.Inst.itemData[data.itemId].kind == EItem.Gem;
    }

    public static bool IsLuckyBag(this ItemSaveData data)
    {
        if (false == Singleton<Data>.Inst.itemData.ContainsKey(data.itemId))
        {
            return false;
        }
        return Singleton<Data>.Inst.itemData[data.itemId].kind == EItem.LuckyBag;

    }




    /// <summary>
    /// Sort key: listed kinds get ranks 1, 2 and 4 to 8, and rank 3 is unused. Any other kind gets
    /// 9 plus its enum value, so it sorts after all listed kinds; e.g. a kind with value 3 gets 12.
    /// </summary>
    public static int Order(this ItemData data)
    {
        switch (data.kind)
        {
            //装备。
            case EItem.HeavyWeapon:
            case EItem.Sword:
            case EItem.PoleWeapon:
            case EItem.Fist:
                return 1;
            case EItem.Clothes:
            case EItem.Necklace:
            case EItem.Ring:
            case EItem.Accessory:
                return 2;
            case EItem.LuckyBag:
            case EItem.Key:
                return 4;
            case EItem.PassiveHero:
                return 5;
            case EItem.Expand:
                return 6;
            case EItem.SkillBook:
                return 7;
            case EItem.Tonic:
            case EItem.Passive:
            case EItem.WarriorTonic:
                return 8;
            default:
                return 9 + (byte)data.kind;
        }
    }

    /// <summary>
    /// Returns 0 whether or not the item ID exists.
    /// </summary>
    public static byte DressKind(this ItemSaveData data)
    {
        byte display = 0;
        if (!Singleton<Data>.Inst.itemData.ContainsKey(data.itemId))
        {
            return display;
        }

        return display;
    }

    /// <summary>
    /// The gem kind is the first effect's kind plus 11, e.g. effect kind 2 gives EGem value 13.
    /// Non-gems give None.
    /// </summary>
    public static EGem GemKind(this ItemData data)
    {
        EItem kind = data.kind;
        if (kind != EItem.Gem)
        {

            return EGem.None;
        }
        return (EGem)(byte)(data.effects[0].kind + 11);
    }


    /// <summary>
    /// Levels 0 to 3 map to white, green, blue and purple; any other level gives white.
    /// </summary>
    public static Color Get_GemLvColor(int lv)
    {
        switch (lv)
        {
            case 0:
                return Text.white;
            case 1:
                return Text.green;
            case 2:
                return Text.blue;
            case 3:
                return Text.purple;
        }

        return Text.white;
    }

    public static EGear GearKind(this ItemData data)
    {
        switch (data.kind)
        {
            case EItem.HeavyWeapon:
            case EItem.Sword:
            case EItem.PoleWeapon:
            case EItem.Fist:
                return EGear.Weapon;
            case EItem.Clothes:
                return EGear.Clothes;
            case EItem.Ring:
                return EGear.Ring;
            case EItem.Necklace:
                return EGear.Necklace;
            case EItem.Accessory:
                return EGear.Accessory;
        }

        return EGear.None;
    }

    /// <summary>
    /// Maps by the item's Id cast to EGearCostDown rather than by kind. Amulet maps to Accessory
    /// and unmatched IDs to None.
    /// </summary>
    public static EGear GearCostDownKind(this ItemData data)
    {
        switch ((EGearCostDown)data.Id)
        {
            case EGearCostDown.Weapon:
                return EGear.Weapon;
            case EGearCostDown.Clothes:
                return EGear.Clothes;
            case EGearCostDown.Ring:
                return EGear.Ring;
            case EGearCostDown.Amulet:
                return EGear.Accessory;
            case EGearCostDown.Necklace:
                return EGear.Necklace;
        }
        return EGear.None;
    }

    /// <summary>
    /// Returns false for every item and index.
    /// </summary>
    public static bool WarriorRequireLv(this ItemSaveData data, ushort warriorIndex)
    {
        return false;
    }

    /// <summary>
    /// OnlyRole needs index 0 whose warrior has npcId 0. OnlyWarrior needs a non-zero index whose
    /// warrior has a non-zero npcId. All other CanUse results, None included, allow any index.
    /// </summary>
    public static bool WarriorCanUse(this ItemSaveData data, ushort warriorIndex)
    {
        ECanUes canUse = (Singleton<Data>.Inst.itemData[data.itemId].CanUse());
        switch (canUse)
        {
            case ECanUes.OnlyRole:
                return warriorIndex == 0 && Singleton<Warrior>.Inst.GetWarrior(warriorIndex).npcId == 0;
            case ECanUes.OnlyWarrior:
                return warriorIndex != 0 && Singleton<Warrior>.Inst.GetWarrior(warriorIndex).npcId != 0;
        }
        return true;
    }

    public static RewardData ToRewardData(this MallData data)
    {
        return new RewardData((EReward)data.kind, data.itemId, data.itemNum);
    }

    /// <summary>
    /// Each of the five elements maps to a text ID from 50908 to 50912; any other value gives an
    /// empty string.
    /// </summary>
    public static string ToCaption(this EFiveElement element)
    {
        switch (element)
        {
            case EFiveElement.Metal:
                return Text.Get(50908);
            case EFiveElement.Wood:
                return Text.Get(50909);
            case EFiveElement.Water:
                return Text.Get(50910);
            case EFiveElement.Fire:
                return Text.Get(50911);
            case EFiveElement.Earth:
                return Text.Get(50912);

        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the element the given one generates in the cycle Wood, Fire, Earth, Metal, Water,
    /// back to Wood; any other value gives None.
    /// </summary>
    public static EFiveElement ToNeedElement(this EFiveElement element)
    {
        switch (element)
        {
            case EFiveElement.Wood:
                return EFiveElement.Fire;
            case EFiveElement.Fire:
                return EFiveElement.Earth;
            case EFiveElement.Earth:
                return EFiveElement.Metal;
            case EFiveElement.Metal:
                return EFiveElement.Water;
            case EFiveElement.Water:
                return EFiveElement.Wood;
        }

        return EFiveElement.None;
    }

    /// <summary>
    /// Checks run in order: equipment is usable by all, then cash suits by the role only (never
    /// reached, as IsCashSuit is always false). Next, the first effect's kind decides for tonics:
    /// Tonic kind 2 is role-only, and WarriorTonic kinds 1 and 2 are warrior-only.
    /// WarriorStatusConvert is always warrior-only, and everything else gives None.
    /// </summary>
    public static ECanUes CanUse(this ItemData itemData)
    {
        if (IsEquip(itemData))
        {
            return ECanUes.All;
        }

        if (IsCashSuit(itemData))
        {
            return ECanUes.OnlyRole;
        }

        switch(itemData.kind)
        {
            case EItem.Tonic:
                if(itemData.effects[0].kind == 2)
                {
                    return ECanUes.OnlyRole;
                }
                break;
            case EItem.WarriorTonic:
                if(itemData.effects[0].kind == 1)
                {
                    return ECanUes.OnlyWarrior;
                }
                if(itemData.effects[0].kind == 2)
                {
                    return ECanUes.OnlyWarrior;

                }
                break;
            case EItem.WarriorStatusConvert:
                return ECanUes.OnlyWarrior;
        }
        return ECanUes.None;
    }
}
