/*
 * Works out red-dot counts for many game screens and shows or hides the matching UI marker. Init
 * builds per-hero flag tables sized from the hero data table, one row per hero, where row i holds
 * hero ID i+1. The counting methods (upgrade, equipment, skill, blacksmith, invite, permanent
 * items) refresh rows of those tables and tally the set flags into the matching count fields.
 * IsSetRedDot picks a source by ERedDotInfo and sums counts from those methods or other
 * singletons. It then either toggles a transform with a capped number label or returns whether the
 * count is positive. Init must run before any counting method, because they all index the tables
 * it builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//紅點系統用，當有事件發生會被呼叫判斷設置什麼紅點要不要傳送
public class RedDotMessage : Singleton<RedDotMessage>
{
    /// <summary>
    /// Server start date cut down to its day, with the hour set to the daily refresh hour and
    /// minutes and seconds at zero. Role's serverStartTime is read when this instance is
    /// constructed, so Role must already hold it. Example: if the refresh hour were 5, a start at
    /// 15:40 gives 05:00 that same day.
    /// </summary>
    public DateTime m_ServerStartTime = new DateTime(Singleton<Role>.Inst.serverStartTime.Year, Singleton<Role>.Inst.serverStartTime.Month, Singleton<Role>.Inst.serverStartTime.Day, (int)Consts.DAILY_REFRESH_HOUR, 0, 0);
    //武將可升級
    public int m_WarriorUpgradeNub;
    /// <summary>
    /// One flag per hero row, true when that owned hero has enough shards to raise its star. The
    /// count field above is the number of true entries after the last pass that did not return
    /// early.
    /// </summary>
    public List<bool> m_WarriorUpgrade;
    //武將可強化
    public int m_WarriorEquipmentNub;
    /// <summary>
    /// Six slot flags per hero, set when the item in that bag slot can be upgraded.
    /// m_WarriorEquipmentNub totals the flags over every row.
    /// </summary>
    public List<List<bool>> m_WarriorEquipment;
    //武將可招募
    public int m_WarriorInviteNub;
    /// <summary>
    /// One flag per hero, true when the hero is not owned yet but its shards reach the needed
    /// amount.
    /// </summary>
    public List<bool> m_WarriorInvite;
    //武將技能可升級
    public int m_WarriorSkillNub;
    /// <summary>
    /// Seven flags per hero: column 0 is the special skill, and columns 1 to 6 map to SkillIDs[0]
    /// to SkillIDs[5].
    /// </summary>
    public List<List<bool>> m_WarriorSkill;
    //武具可煉化
    public int m_EquipmentBlacksmithNub;
    /// <summary>
    /// Six slot flags per hero, true when some refinable effect on that slot's item has not reached
    /// its ceiling.
    /// </summary>
    public List<List<bool>> m_EquipmentBlacksmith;
    //武將可使用永久Buff道具
    public int m_PermanentRedNub;
    /// <summary>
    /// Fifteen flags per hero. Column j matches position j in the bag's permanent-item list, or
    /// column 0 alone when a single item ID is checked.
    /// </summary>
    public List<List<bool>> m_PermanentRed;

    /// <summary>
    /// Runs a full skill pass so every skill row and m_WarriorSkillNub are current, then has
    /// Society refresh its activity red points.
    /// </summary>
    public void InitRedDot()
    {
        // Passing iWhole true skips the early return, so every hero row is evaluated instead of
        // stopping at the first hit.
        WarriorSkill(true);
        Singleton<Society>.Inst.GetActivityRedPoint();
    }

    /// <summary>
    /// Fills every table with false. Row counts come from m_HeroData.Count, and the column counts
    /// (6 slots, 7 skills, 15 items) set the largest column index each counting method may write.
    /// </summary>
    protected override void Init()
    {
        //武將可招募
        m_WarriorInvite = new List<bool>();
        for (int i = 0; i < Singleton<Data>.Inst.m_HeroData.Count; ++i)
            m_WarriorInvite.Add(false);

        //武將可升級
        m_WarriorUpgrade = new List<bool>();
        for (int i = 0; i < Singleton<Data>.Inst.m_HeroData.Count; ++i)
            m_WarriorUpgrade.Add(false);

        //武將可強化
        m_WarriorEquipment = new List<List<bool>>();
        for (int i = 0; i < Singleton<Data>.Inst.m_HeroData.Count; ++i)
        {
            m_WarriorEquipment.Add(new List<bool>());
            for (int j = 0; j < 6; ++j)
                m_WarriorEquipment[i].Add(false);
        }

        //武將技能可升級
        m_WarriorSkill = new List<List<bool>>();
        for (int i = 0; i < Singleton<Data>.Inst.m_HeroData.Count; ++i)
        {
            m_WarriorSkill.Add(new List<bool>());
            for (int j = 0; j < 7; ++j)
                m_WarriorSkill[i].Add(false);
        }

        //武具可煉化
        m_EquipmentBlacksmith = new List<List<bool>>();
        for (int i = 0; i < Singleton<Data>.Inst.m_HeroData.Count; ++i)
        {
            m_EquipmentBlacksmith.Add(new List<bool>());
            for (int j = 0; j < 6; ++j)
                m_EquipmentBlacksmith[i].Add(false);
        }

        //武將可使用永久Buff道具
        m_PermanentRed = new List<List<bool>>();
        for (int i = 0; i < Singleton<Data>.Inst.m_HeroData.Count; ++i)
        {
            m_PermanentRed.Add(new List<bool>());
            for (int j = 0; j < 15; ++j)
                m_PermanentRed[i].Add(false);
        }
    }

    /// <summary>
    /// Calls IsSetRedDot only for its effect on iObg and drops the result, which is false whenever
    /// a transform is passed.
    /// </summary>
    public void SetRedDot(Transform iObg, ERedDotInfo iERedDotInfo, bool iNub = false, int iGetIndex = 0)
    {
        bool tIsSet = IsSetRedDot(iObg, iERedDotInfo, iNub, iGetIndex);
    }

    /// <summary>
    /// Builds a count tNub for the requested kind. With a transform, the dot is shown when tNub is
    /// positive and the capped count is written into the Label_MeLing child, and the return stays
    /// false. With no transform it returns tNub &gt; 0. A kind not handled by the switch leaves
    /// tNub at 0.
    /// </summary>
    public bool IsSetRedDot(Transform iObg = null, ERedDotInfo iERedDotInfo = ERedDotInfo.Zero, bool iNub = false, int iGetIndex = 0)//iERedDotInfo:要處裡的型態，iNub:是否要看有幾個，iGetIndex:獲得格式為0~7
    {
        bool tRst = false;
        int tNub = 0;
        switch (iERedDotInfo)
        {
            /***********************武將角色***********************/
            case ERedDotInfo.MainUIWarrior:
            {
                // Each counting call here uses iWhole false, so each adds 0 or 1 and stops at the
                // first hero that qualifies. The sum ranges from 0 to 3 and only signals presence.
                tNub = WarriorUpgrade() + WarriorEquipment() + WarriorSkill();
                break;
            }
            case ERedDotInfo.MainWarrior:
            {
                // Same as above plus the invite check, so the sum ranges from 0 to 4.
                tNub = WarriorUpgrade() + WarriorEquipment() + WarriorSkill() + WarriorInvite();
                break;
            }
            /***********************選英雄介面***********************/
            case ERedDotInfo.MyRoles:
            {
                tNub = WarriorUpgrade() + WarriorEquipment() + WarriorSkill();
                break;
            }
            case ERedDotInfo.Equipment:
            {
                tNub = WarriorEquipment();
                break;
            }
            /***********************武將技能介面***********************/
            case ERedDotInfo.WarriorSkill:
            {
                // iGetIndex is a 1-based hero ID here; 0 picks no hero and leaves tNub at 0.
                if (iGetIndex != 0)
                {
                    // A full pass limited to this hero refreshes its row before the loop counts
                    // it. Example: if the special skill and SkillIDs[1] qualify, columns 0 and 2
                    // are set and tNub is 2.
                    WarriorSkill(true, iGetIndex);
                    for (int i = 0; i < m_WarriorSkill[iGetIndex - 1].Count; ++i)
                    {
                        if (m_WarriorSkill[iGetIndex - 1][i])
                            tNub++;
                    }
                }
                break;
            }
            /***********************武將介面***********************/
            case ERedDotInfo.WarriorOverview:
            {
                tNub = WarriorInvite();
                break;
            }
            /***********************HeroMoreInfoUgrade***********************/
            case ERedDotInfo.RoleMoreInfoUpgrade:
            {
                int tHeroCard = iGetIndex;
                // Checks only hero ID iGetIndex and yields 1 if that hero can be upgraded.
                // iGetIndex 0 scans every hero instead.
                tNub = WarriorUpgrade(false, tHeroCard);
                break;
            }
            /***********************WarriorFrame***********************/
            case ERedDotInfo.RoleMoreInfoEquipment:
            {
                if (iGetIndex != 0)
                {
                    // Refreshes this hero's six slots and counts them. With iGetIndex 0 the else
                    // branch reuses m_WarriorEquipmentNub from the latest pass, which is 0 if that
                    // pass returned early.
                    WarriorEquipment(true, iGetIndex);
                    for (int i = 0; i < m_WarriorEquipment[iGetIndex - 1].Count; ++i)
                    {
                        if (m_WarriorEquipment[iGetIndex - 1][i])
                            tNub++;
                    }
                }
                else
                    tNub = m_WarriorEquipmentNub;
                break;
            }
            /***********************活動***********************/
            case ERedDotInfo.Activity:
            {
                // Sums three of ActivityRedDot's per-kind counters: normal, PvP and interface.
                tNub = Singleton<ActivityRedDot>.Inst.m_AllKindDot[(int)EActivityRedDotType.Normal] + Singleton<ActivityRedDot>.Inst.m_AllKindDot[(int)EActivityRedDotType.Pvp] + Singleton<ActivityRedDot>.Inst.m_AllKindDot[(int)EActivityRedDotType.Interface];
                break;
            }
            case ERedDotInfo.ActivityNormal:
            {
                tNub = Singleton<ActivityRedDot>.Inst.m_AllKindDot[(int)EActivityRedDotType.Normal];
                break;
            }
            case ERedDotInfo.ActivityPVP:
            {
                tNub = Singleton<ActivityRedDot>.Inst.m_AllKindDot[(int)EActivityRedDotType.Pvp];
                break;
            }
            case ERedDotInfo.ActivityInterface:
            {
                tNub = Singleton<ActivityRedDot>.Inst.m_AllKindDot[(int)EActivityRedDotType.Interface];
                break;
            }
            case ERedDotInfo.ActivityGuild:
            {
                // Adds the stored red point of each society activity, indexing ActivityRedPoint by
                // the enum value minus one. It stops once the sum turns positive, so tNub is the
                // first non-zero value or 0.
                for (int i = 0; i < Singleton<Society>.Inst.m_ArrayActivity.Length; ++i)
                {
                    tNub += Singleton<Role>.Inst.ActivityRedPoint[(int)Singleton<Society>.Inst.m_ArrayActivity[i] - 1];
                    if (tNub > 0)
                        break;
                }
                break;
            }
            case ERedDotInfo.SingelActivity:
            {
                // Here iGetIndex is the ActivityRedPoint index itself, without the minus-one shift
                // used for the activity types above.
                tNub = Singleton<Role>.Inst.ActivityRedPoint[iGetIndex];
                break;
            }
            /***********************公會***********************/
            case ERedDotInfo.Guild:
            {
                for (int i = 0; i < Singleton<Society>.Inst.m_ArrayActivity.Length; ++i)
                {
                    tNub += Singleton<Role>.Inst.ActivityRedPoint[(int)Singleton<Society>.Inst.m_ArrayActivity[i] - 1];
                    if (tNub > 0)
                        break;
                }
                
                // Adds Society's own pending count to the activity result. The whole count drops
                // to 0 when the player has no guild.
                tNub += Singleton<Society>.Inst.GetShowRedDotCount();
                if (!Singleton<Society>.Inst.m_IsHaveGuild)
                {
                    tNub = 0;
                }
                break;
            }
            /***********************任務***********************/
            case ERedDotInfo.Mission:
            {
                // Number of the ten missions not yet complete. Example: 3 complete gives 7.
                tNub = 10 - Singleton<Mission>.Inst.GetCompleteCount;
                break;
            }
            /***********************成就(功績)***********************/
            case ERedDotInfo.AchievementData:
            {
                tNub = UIFeats.m_RedPoint;
                break;
            }
            case ERedDotInfo.Welfare:
            {
                tNub = Welfare_FUCK_Tip();
                break;
            }
            /***********************驚喜福利***********************/
            case ERedDotInfo.WelfareSurprise:
            {
                tNub = Surprise_WelfareTip();
                break;
            }
            /***********************扭蛋***********************/
            case ERedDotInfo.Gashapon:
            {
                // Counts how many of the free-box flags are set in the role's flag byte array.
                for (int i = 0; i < Consts.FREEBOX_FLAGS.Length; ++i)
                    tNub += Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Consts.FREEBOX_FLAGS[i]) == true ? 1 : 0;
                break;
            }
            /***********************探索***********************/
            case ERedDotInfo.FriendBattle:
            {
                // Always lit.
                tNub = 1;
                break;
            }
            case ERedDotInfo.MysteryScrollPoint:
            {
                // Nothing shows below role level 2; from level 2 on, the second entry of
                // m_MysteryScrollPoint is the count.
                tNub = Singleton<Role>.Inst.roleData.level < 2 ? 0 : Singleton<Role>.Inst.m_MysteryScrollPoint[1];
                break;
            }
            /***********************背包***********************/
            case ERedDotInfo.Bag:
            {
                if (Singleton<Bag>.Inst.IsBagHasGarbage())
                    tNub = 1;
                else
                    tNub = 0;
                break;
            }
            /***********************背包-每日登入獎勵***********************/
            case ERedDotInfo.DailyLoginAward:
            {
                if (Singleton<LoginAward>.Inst.IsOpenRedDot())
                    tNub = 1;
                else
                    tNub = 0;
                break;
            }
            /***********************武具-煉化***********************/
            case ERedDotInfo.Blacksmith:
            {
                tNub = EquipmentBlacksmith();
                break;
            }
            /***********************武將-永久道具***********************/
            case ERedDotInfo.PermanentRed:
            {
                tNub = PermanentRed(false, iGetIndex);
                break;
            }
            /***********************寶石***********************/
            case ERedDotInfo.Gem:
            {
                // Lit only when heroes can equip gems and the bag holds at least one gem item.
                if (Function.IsHeroCanEquipGem() && Singleton<Bag>.Inst.GetKindAllItem(EItem.Gem).Count > 0)
                    tNub = 1;
                else
                    tNub = 0;
                break;
            }
            /***********************好友***********************/
            case ERedDotInfo.Friend:
            {
                if (Singleton<Friends>.Inst.IsHaveApply())
                    tNub = 1;
                else
                    tNub = 0;
                break;
            }
            case ERedDotInfo.TenShaDan:
            {
                tNub = Singleton<MTenshaDanData>.Inst.RedPoint();
                break;
            }
            case ERedDotInfo.Deposit:
            {
                if (Singleton<Item>.Inst.CheckVIPFreeBag())
                    tNub = 1;
                else
                    tNub = 0;
                break;
            }
  
            //競技場
            case ERedDotInfo.PVP:
                {
                    // Sums the per-arena counts for the three arena types.
                    tNub = Singleton<CArenaData>.Inst.ArenaRedDot(EActivityType.Arena3)
                        + Singleton<CArenaData>.Inst.ArenaRedDot(EActivityType.Arena6)
                        + Singleton<CArenaData>.Inst.ArenaRedDot(EActivityType.Arena9);
                    break;
                }
                 case ERedDotInfo.Mall:
            {
                // Depends on one flag in the role's flag byte array.
                if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1527) )
                    tNub = 1;
                else
                    tNub = 0;
                break;
            }
             case ERedDotInfo.Transport:
            {
                if (Singleton<Transport>.Inst.IsHaveReddot() )
                    tNub = 1;
                else
                    tNub = 0;
                break;
            }
        }
        if (iObg != null)
        {
            if (tNub > 0)
                Extension.SetActive(iObg, true);
            else
                Extension.SetActive(iObg, false);
            // The cap comes after the visibility choice, so any larger count stays visible.
            // Example: 12 is shown as "9+", and 3 as "3+".
            if (tNub > 9)
                tNub = 9;
            if (iObg.FindChild("Label_MeLing") != null)
            {
                iObg.GetComponent<UILabel>("Label_MeLing").text = tNub.ToString() + "+";
                // The number label appears only when iNub asks for it; the dot itself was already
                // switched on or off above.
                Extension.SetActive(iObg.FindChild("Label_MeLing"), iNub);
            }
        }
        else
        {
            // The boolean result exists only on the path with no transform.
            if (tNub > 0)
                tRst = true;
            else
                tRst = false;
        }
        return tRst;
    }

    //武將角色可升級紅點
    public int WarriorUpgrade(bool iWhole = false, int iIndex = 0)
    {
        // The count is reset first, so an early return leaves it at 0 until the next full pass.
        m_WarriorUpgradeNub = 0;

        // iIndex 0 scans every row from 0 to Count. Otherwise the range runs from iIndex-1 to
        // iIndex, so only hero ID iIndex is checked. Example: iIndex 4 scans row 3 only.
        int tMax = iIndex, tMin = 0, tNubToReturn = 0;
        if (iIndex == 0)
            tMax = m_WarriorUpgrade.Count;
        else
            tMin = iIndex - 1;

        for (int i = tMin; i < tMax; ++i)
        {
            ushort tHeroId = (ushort)(i + 1);
            // GetWarriorIndex returning 0 means the player does not own the hero, so its flag is
            // cleared.
            if (Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId) != 0)
            {
                WarriorSaveData tWarrior = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId));
                // A hero is upgradable when its shards reach the needed amount and its star is not
                // already 5. Example: 30 of 30 shards at 4 stars sets the flag.
                if (Function.Query_ShardNum(tHeroId) >= Function.Query_NeedShardNum(tHeroId) && tWarrior.star != 5)
                {
                    m_WarriorUpgrade[i] = true;
                    // Without iWhole, the first hit returns 1 at once, so later rows keep their
                    // old flags and the count stays 0.
                    if (!iWhole)
                        return 1;
                }
                else
                    m_WarriorUpgrade[i] = false;
            }
            else
                m_WarriorUpgrade[i] = false;
        }

        // The tally covers every row, not only the scanned range, so a single-hero pass still
        // totals the stored flags of all heroes.
        for (int i = 0; i < m_WarriorUpgrade.Count; ++i)
        {
            if (m_WarriorUpgrade[i])
                m_WarriorUpgradeNub++;
        }

        // Only a full pass reports the total. A pass with iWhole false and no hit returns 0.
        if (iWhole)
            tNubToReturn = m_WarriorUpgradeNub;

        return tNubToReturn;
    }

    //武將角色可強化紅點
    public int WarriorEquipment(bool iWhole = false, int iIndex = 0, int iBagIndex = 0)
    {
        m_WarriorEquipmentNub = 0;

        // Hero range rules match WarriorUpgrade. iBagIndex 0 scans every slot, using row tMin's
        // length, which is six for every row.
        int tMax = iIndex, tBagMax = iBagIndex, tMin = 0, tNubToReturn = 0;
        if (iIndex == 0)
            tMax = m_WarriorEquipment.Count;
        else
            tMin = iIndex - 1;
        if (iBagIndex == 0)
            tBagMax = m_WarriorEquipment[tMin].Count;

        for (int i = tMin; i < tMax; ++i)
        {
            ushort tHeroId = (ushort)(i + 1);
            if (Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId) != 0)
            {
                for (int j = iBagIndex; j < tBagMax; ++j)
                {
                    // The slot's item is read from the owned hero's bag. An item ID missing from
                    // itemData counts as not upgradable.
                    WarriorBagData tWBData = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId), j);
                    if (Singleton<Data>.Inst.itemData.ContainsKey((ushort)tWBData.Id))
                    {
                        ItemData tItemData = Singleton<Data>.Inst.itemData[(ushort)tWBData.Id];
                        if (ItemUtil.IsItemCanUpgrade(tItemData))
                        {
                            m_WarriorEquipment[i][j] = true;
                            if (!iWhole)
                                return 1;
                        }
                        else
                            m_WarriorEquipment[i][j] = false;
                    }
                    else
                        m_WarriorEquipment[i][j] = false;
                }
            }
            else
            {
                // Unowned heroes have their scanned slots cleared, so the tally below does not
                // count them.
                for (int j = iBagIndex; j < tBagMax; ++j)
                    m_WarriorEquipment[i][j] = false;
            }
        }

        for (int i = 0; i < m_WarriorEquipment.Count; ++i)
        {
            for (int j = 0; j < m_WarriorEquipment[i].Count; ++j)
            {
                if (m_WarriorEquipment[i][j])
                    m_WarriorEquipmentNub++;
            }
        }

        if (iWhole)
            tNubToReturn = m_WarriorEquipmentNub;

        return tNubToReturn;
    }

    //武將技能可升級紅點
    public int WarriorSkill(bool iWhole = false, int iIndex = 0, int iSkillIndex = 0)
    {
        m_WarriorSkillNub = 0;

        // Same hero range rules; iSkillIndex 0 scans all seven skill columns of row tMin.
        int tMax = iIndex, tSkillMax = iSkillIndex, tMin = 0, tNubToReturn = 0;
        if (iIndex == 0)
            tMax = m_WarriorSkill.Count;
        else
            tMin = iIndex - 1;
        if (iSkillIndex == 0)
            tSkillMax = m_WarriorSkill[tMin].Count;

        for (int i = tMin; i < tMax; ++i)
        {
            ushort tHeroId = (ushort)(i + 1);
            if (Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId) != 0)
            {
                for (int j = iSkillIndex; j < tSkillMax; ++j)
                {
                    WarriorSaveData tWarrior = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId));
                    Dictionary<ushort, SkillData> tSkillData = Singleton<Data>.Inst.m_SkillData;

                    ushort tSkillsIndex = 0;
                    // Column 0 reads the hero's special skill and column j reads SkillIDs[j-1].
                    // m_HeroData is keyed by the hero ID cast to byte.
                    if (j == 0)
                        tSkillsIndex = Singleton<Data>.Inst.m_HeroData[(byte)tHeroId].SpecialSkillID;
                    else
                        tSkillsIndex = Singleton<Data>.Inst.m_HeroData[(byte)tHeroId].SkillIDs[j - 1];
                    // The skill must be opened by star rank and already learned (level at least 1)
                    // before the cost rules are checked.
                    if (tWarrior.star >= (byte)tSkillData[tSkillsIndex].OpenRank && tWarrior.skillLv[j] >= 1)
                    {
                        SkillSaveData tSkill = new SkillSaveData(tSkillsIndex, tWarrior.skillLv[j]);
                        // The flag starts true and each failing rule below clears it: skill level
                        // at or above the warrior's level, money below UpgradeCostMoney, or too
                        // few cost items in the bag.
                        m_WarriorSkill[i][j] = true;
                        if (tWarrior.skillLv[j] >= tWarrior.level)
                            m_WarriorSkill[i][j] = false;
                        if (tWarrior.skillLv[j] != 0)
                        {
                            if (Singleton<Role>.Inst.roleData.money < tSkill.UpgradeCostMoney)
                                m_WarriorSkill[i][j] = false;
                        }
                        if (i == 6 && tWarrior.skillLv[j] == 0)
                        {
                            if (Singleton<Bag>.Inst.GetItemCount(tSkillData[tSkillsIndex].UpgradeCond.CostItemID) < Function.GetFormulaResult(285, new int[1] { 1 }))
                                m_WarriorSkill[i][j] = false;
                        }
                        else
                        {
                            // Compares the bag count of the skill's cost item with the quantity
                            // the next level needs.
                            if (Singleton<Bag>.Inst.GetItemCount(tSkillData[tSkillsIndex].UpgradeCond.CostItemID) < tSkill.UpgradeCostItemNum)
                                m_WarriorSkill[i][j] = false;
                        }
                        // The early return comes only after every rule has run on this column, so
                        // a cleared flag does not end the scan.
                        if (!iWhole && m_WarriorSkill[i][j])
                            return 1;
                    }
                    else
                        m_WarriorSkill[i][j] = false;
                }
            }
            else
            {
                for (int j = iSkillIndex; j < tSkillMax; ++j)
                    m_WarriorSkill[i][j] = false;
            }
        }

        for (int i = 0; i < m_WarriorSkill.Count; ++i)
        {
            for (int j = 0; j < m_WarriorSkill[i].Count; ++j)
            {
                if (m_WarriorSkill[i][j])
                    m_WarriorSkillNub++;
            }
        }

        if (iWhole)
            tNubToReturn = m_WarriorSkillNub;

        return tNubToReturn;
    }

    //武具可煉化紅點
    public int EquipmentBlacksmith(bool iWhole = false, int iIndex = 0, int iBagIndex = 0)
    {
        m_EquipmentBlacksmithNub = 0;

        // Same hero and slot range rules as WarriorEquipment.
        int tMax = iIndex, tBagMax = iBagIndex, tMin = 0, tNubToReturn = 0;
        if (iIndex == 0)
            tMax = m_EquipmentBlacksmith.Count;
        else
            tMin = iIndex - 1;
        if (iBagIndex == 0)
            tBagMax = m_EquipmentBlacksmith[tMin].Count;

        for (int i = tMin; i < tMax; ++i)
        {
            ushort tHeroId = (ushort)(i + 1);
            if (Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId) != 0)
            {
                for (int j = iBagIndex; j < tBagMax; ++j)
                {
                    WarriorBagData tWBdata = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId), j);
                    ItemData tItemData;
                    bool tIsExist = false;
                    // An item ID not found in itemData leaves the slot unflagged.
                    if (Singleton<Data>.Inst.itemData.TryGetValue((ushort)tWBdata.Id, out tItemData))
                    {
                        for (int k = 0; k < tItemData.effects.Length; ++k)
                        {
                            // An effect counts only if it has a refinedID and the bag holds enough
                            // of item 33015. The amount needed comes from formula 271 applied to
                            // the item's colour.
                            if (tItemData.effects[k].refinedID != 0 && Singleton<Bag>.Inst.GetItemCount(33015) >= Function.GetFormulaResult(271, new int[1] { (byte)tItemData.color }))
                            {
                                PurifyValue tPurifyValueS = Singleton<Data>.Inst.m_PurifyValue[tItemData.effects[k].refinedID];
                                // The current gain is the effect's stored value minus the basis
                                // value. The ceiling is the Group entry at MaxValue-1 minus the
                                // same basis. Example: value 12, basis 10 and a ceiling entry of
                                // 20 give 2 against 10, so the slot can still be refined.
                                float tCurr = tPurifyValueS.Value[tWBdata.EffectIdx[k]] - tPurifyValueS.Value[tPurifyValueS.BasisValue];
                                ushort tMax2 = tPurifyValueS.Group[tPurifyValueS.MaxValue - 1];
                                tMax2 -= tPurifyValueS.Value[tPurifyValueS.BasisValue];
                                // Any single effect below its ceiling is enough to flag the slot.
                                if (tCurr != tMax2)
                                    tIsExist = true;
                            }
                        }
                        if (tIsExist)
                        {
                            m_EquipmentBlacksmith[i][j] = true;
                            if (!iWhole)
                                return 1;
                        }
                        else
                            m_EquipmentBlacksmith[i][j] = false;
                    }
                    else
                        m_EquipmentBlacksmith[i][j] = false;
                }
            }
            else
            {
                for (int j = iBagIndex; j < tBagMax; ++j)
                    m_EquipmentBlacksmith[i][j] = false;
            }
        }

        for (int i = 0; i < m_EquipmentBlacksmith.Count; ++i)
        {
            for (int j = 0; j < m_EquipmentBlacksmith[i].Count; ++j)
            {
                if (m_EquipmentBlacksmith[i][j])
                    m_EquipmentBlacksmithNub++;
            }
        }

        if (iWhole)
            tNubToReturn = m_EquipmentBlacksmithNub;

        return tNubToReturn;
    }

    //武將可招募紅點
    public int WarriorInvite(bool iWhole = false, int iIndex = 0)
    {
        m_WarriorInviteNub = 0;

        // Same hero range rules as WarriorUpgrade.
        int tMax = iIndex, tMin = 0, tNubToReturn = 0;
        if (iIndex == 0)
            tMax = m_WarriorInvite.Count;
        else
            tMin = iIndex - 1;

        for (int i = tMin; i < tMax; ++i)
        {
            ushort tHeroId = (ushort)(i + 1);
            // The reverse of the upgrade check: only heroes the player does not own yet qualify,
            // once their shards reach the needed amount.
            if (Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId) == 0)
            {
                if (Function.Query_ShardNum(tHeroId) >= Function.Query_NeedShardNum(tHeroId))
                {
                    m_WarriorInvite[i] = true;
                    if (!iWhole)
                        return 1;
                }
                else
                    m_WarriorInvite[i] = false;
            }
            else
                m_WarriorInvite[i] = false;
        }

        for (int i = 0; i < m_WarriorInvite.Count; ++i)
        {
            if (m_WarriorInvite[i])
                m_WarriorInviteNub++;
        }

        if (iWhole)
            tNubToReturn = m_WarriorInviteNub;

        return tNubToReturn;
    }

    /// <summary>
    /// Recomputes one activity's red point, stores it in Role.ActivityRedPoint and returns it.
    /// Types outside the four handled cases store 0.
    /// </summary>
    public int SetActivityRedPoint(EActivityType iType, bool iFromClient = true)
    {
        var tValue = (int)iType;
        // Type values outside 0 to 16 return -1 and store nothing.
        if (tValue < 0 || tValue >= 17)
            return -1;

        tValue = 0;
        switch (iType)
        {
            case EActivityType.Salary:
            {
                tValue = Singleton<Society>.Inst.m_Salary.RedPointTip();
                break;
            }
            case EActivityType.GiveOtherMoney:
            {
                tValue = Singleton<Society>.Inst.m_GiveOtherMoney.RedPiointTip();
                break;
            }
            case EActivityType.MasterTeachMe:
            {
                if (iFromClient)
                {
                    // On a client call, an expired master-teach activity returns -99999 and leaves
                    // the stored point unchanged. Calls with iFromClient false skip the time
                    // check.
                    if (Singleton<Society>.Inst.m_MasterTeachMe.CheckTimeIsOver() == false)
                        tValue = Singleton<Society>.Inst.m_MasterTeachMe.RedPointTip();
                    else
                        return -99999;
                }
                else if (!iFromClient)
                {
                    tValue = Singleton<Society>.Inst.m_MasterTeachMe.RedPointTip();
                }
                break;
            }
            case EActivityType.GatherGroundOfPeople:
            {
                tValue = Singleton<Society>.Inst.m_GatherGroundOfPeople.RedPointTip();
                break;
            }
        }
        // The slot is the type value minus one, so type 1 lands in slot 0; the value is stored as
        // a byte.
        Singleton<Role>.Inst.ActivityRedPoint[(byte)iType - 1] = (byte)(tValue);
        return tValue;
    }

    /// <summary>
    /// Returns the first non-zero result among the welfare, mission, fighting, level-up and consume
    /// checks, in that order, calling the matching check a second time for its value. If all are
    /// zero, it returns 1 while m_IsDiscountTip is false, and 0 otherwise.
    /// </summary>
    public int Welfare_FUCK_Tip()
    {
        if (Singleton<Welfare>.Inst.IsWelfare() != 0)
            return Singleton<Welfare>.Inst.IsWelfare();
        else if (Singleton<Welfare>.Inst.IsMission() != 0)
            return Singleton<Welfare>.Inst.IsMission();
        else if (Singleton<Welfare>.Inst.IsFighting() != 0)
            return Singleton<Welfare>.Inst.IsFighting();
        else if (Singleton<Welfare>.Inst.IsLevelUp() != 0)
            return Singleton<Welfare>.Inst.IsLevelUp();
        else if (Singleton<Welfare>.Inst.IsConsume() != 0)
            return Singleton<Welfare>.Inst.IsConsume();
        else if (Singleton<Welfare>.Inst.m_IsDiscountTip == false)
            return 1;
        return 0;
    }

    /// <summary>
    /// Returns 1 as soon as one surprise-welfare check holds, so the checks after it are not
    /// called.
    /// </summary>
    private int Surprise_WelfareTip()
    {
        if (Singleton<Welfare_Surprise>.Inst.IsFirstPayFlag())
            return 1;
        else if (Singleton<Welfare_Surprise>.Inst.WelfareS_RedDot())
            return 1;
        else if (Singleton<Welfare_Surprise>.Inst.GetPhysical_RedDot())
            return 1;
        else if (Singleton<Welfare_Surprise>.Inst.FundGrowing_RedDot())
            return 1;
        else if (Singleton<Welfare_Surprise>.Inst.FundGrowingEX_RedDot())
            return 1;
        else if (Singleton<Welfare_Surprise>.Inst.OnlineWelfare_RedDot())
            return 1;
        else if (Singleton<Welfare_Surprise>.Inst.PeopleWelfare_RedDot())
            return 1;
        else
            return 0;
    }

    //武將可使用永久Buff道具滿足數量
    public int PermanentRed(bool iWhole = false, int iIndex = 0, ushort iRedIndex = 0)
    {
        // Reset first, like the other counters, so an early return leaves it at 0.
        m_PermanentRedNub = 0;

        // tRedItemCount is the number of item columns checked for each hero.
        int tMax = iIndex, tMin = 0, tRedItemCount = 1, tNubToReturn = 0;
        if (iIndex == 0)
            tMax = m_PermanentRed.Count;
        else
            tMin = iIndex - 1;
        List<MyBagItem> mPermanentS = new List<MyBagItem>();//永久藥水
        // The bag's permanent-item list replaces the empty one, and column j matches position j in
        // it.
        mPermanentS = Singleton<Bag>.Inst.GetPermanent();

        // iRedIndex 0 checks every permanent item in the bag, one column each. A non-zero item ID
        // checks only column 0, and only if that item is in the bag. Example: three items give
        // columns 0 to 2, while an absent ID gives 0 and no hero is flagged.
        if (iRedIndex == 0)
            tRedItemCount = mPermanentS.Count;
        else
        {
            tRedItemCount = 0;
            for (int i = 0; i < mPermanentS.Count; ++i)
            {
                if (iRedIndex == mPermanentS[i].item.itemId)
                    tRedItemCount = 1;
            }
        }
        for (int i = tMin; i < tMax; ++i)
        {
            ushort tHeroId = (ushort)(i + 1);
            // Unowned heroes, or a run with no matching item, go to the clearing branch.
            if (Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId) != 0 && tRedItemCount != 0)
            {
                // Rows hold 15 columns, so this loop expects at most 15 permanent items in the bag
                // list.
                for (int j = 0; j < tRedItemCount; ++j)
                {
                    WarriorSaveData tWarrior = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(tHeroId));
                    ItemData tItemDataS;
                    Singleton<Data>.Inst.itemData.TryGetValue(iRedIndex == 0 ? mPermanentS[j].item.itemId : iRedIndex, out tItemDataS);
                    // Effect 3 of the item drives the check: its value minus one picks the hero's
                    // PillsUsed slot, and its kind is the allowed total. Example: kind 5 with 3
                    // used sets the flag.
                    int tRedCount = tWarrior.PillsUsed[(byte)(tItemDataS.effects[3].value - 1)];
                    if (tRedCount < tItemDataS.effects[3].kind)
                        m_PermanentRed[i][j] = true;
                    else
                        m_PermanentRed[i][j] = false;
                    if (!iWhole && m_PermanentRed[i][j])
                        return 1;
                }
            }
            else
            {
                for (int j = iRedIndex; j < tRedItemCount; ++j)
                    m_PermanentRed[i][j] = false;
            }
        }

        // Totals every row's flags, not only the rows scanned in this call.
        for (int i = 0; i < m_PermanentRed.Count; ++i)
        {
            for (int j = 0; j < m_PermanentRed[i].Count; ++j)
            {
                if (m_PermanentRed[i][j])
                    m_PermanentRedNub++;
            }
        }

        if (iWhole)
            tNubToReturn = m_PermanentRedNub;

        return tNubToReturn;
    }
}
