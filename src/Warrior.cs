/*
 * Keeps the player's warrior roster in memory and answers lookups, rankings, gem checks and
 * purchase flows over it. The roster holds records keyed by warrior index, an npcId-to-index map,
 * gem bags, collection coins, extra attributes and the saved team layout. Most lookups go npcId →
 * GetWarriorIndex → warriors, where an index of 0 means "not owned" and the getters hand back a
 * fresh placeholder record instead of null. AddWarrior and RemoveWarrior keep warriors and
 * warriorsIndex in step, and Reset empties the roster before it is reloaded. DirectPurchaseUpdate
 * fills the m_DirectPurchase fields that QueryBuyWarriorCheckCallback later sends to the mall, so
 * it has to run before that callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Warrior : Singleton<Warrior>
{
    /// <summary>
    /// Cached npcIds of every owned warrior, sorted by UpdateMyHeroIDAy; null until the first
    /// build.
    /// </summary>
    public ushort[] _MyHeroIDAy = null;

    /// <summary>
    /// Builds the sorted list lazily on first read. Later roster changes are not reflected until
    /// UpdateMyHeroIDAy is called again.
    /// </summary>
    public ushort[] m_MyHeroIDAy
    {
        get
        {
            if (_MyHeroIDAy == null)
            {
                UpdateMyHeroIDAy();
            }
            return _MyHeroIDAy;
        }
    }

    /// <summary>
    /// The three direct-purchase fields form one offer: an adjusted item id, its 1-based key in
    /// m_GashaponItemData (0 = no offer) and its price.
    /// </summary>
    public ushort m_DirectPurchaseID;
    public byte m_DirectPurchaseIndex;
    public ushort m_DirectPurchaseMoney;

    public DeploySaveData m_DeploySaveData = new DeploySaveData();

    /// <summary>
    /// iTeamIdx is 1-based, so team 1 writes teamInfo[0]; passing 0 gives index -1 and throws.
    /// </summary>
    public void ResetTeam(byte iTeamIdx, uint[] iMember)
    {
        m_DeploySaveData.teamInfo[iTeamIdx - 1].HeroIDAy = iMember;
    }

    
    /// <summary>
    /// Finds the gashapon entry whose sale window holds the server time and stores it as the
    /// current offer. If no entry matches, all three fields end up 0.
    /// </summary>
    public void DirectPurchaseUpdate()
    {
        // Windows are half-open [OnSaleDate, ShelvesDate), both stored as OLE Automation date
        // numbers and converted by DateTime.FromOADate.
        DateTime start, end;
		int taxRate = 43000;
        // Fast path: if the current offer is still inside its window, only the id is refreshed and
        // the index and money are kept as they are.
        if (m_DirectPurchaseIndex != 0)
	    {
            start = DateTime.FromOADate(Data.Inst.m_GashaponItemData[m_DirectPurchaseIndex].HeroOnSale.OnSaleDate);
            end = DateTime.FromOADate(Data.Inst.m_GashaponItemData[m_DirectPurchaseIndex].HeroOnSale.ShelvesDate);
            if (Role.Inst.serverDateTime >= start && Role.Inst.serverDateTime < end)
            {
                 // The stored id is ItemID minus taxRate (43000), narrowed to ushort.
                 this.m_DirectPurchaseID = (ushort)(Data.Inst.m_GashaponItemData[m_DirectPurchaseIndex].ItemID - taxRate);
                 return;
            }
	    }
        // The offer is cleared before the scan, so a failed scan leaves no stale offer behind.
        this.m_DirectPurchaseID = 0;
        this.m_DirectPurchaseIndex = 0;
        this.m_DirectPurchaseMoney = 0;
        // Keys are taken as 1..Count cast to byte, so the table has to use contiguous 1-based
        // keys. The first matching entry wins; for example, with Count 3 and only key 2 on sale,
        // index 2 and its Price are stored.
        for (int i = 0; i < Data.Inst.m_GashaponItemData.Count; i++)
        {
            start = DateTime.FromOADate(Data.Inst.m_GashaponItemData[(byte)(i + 1)].HeroOnSale.OnSaleDate);
            end = DateTime.FromOADate(Data.Inst.m_GashaponItemData[(byte)(i + 1)].HeroOnSale.ShelvesDate);

            D.Log("------起始時間:" + start.ToString() + ",結尾時間:" + end.ToString() + ",物品ID:" + Data.Inst.m_GashaponItemData[(byte)(i + 1)].ItemID + "---------");
            
            if (Role.Inst.serverDateTime >= start && Role.Inst.serverDateTime < end)
            {
                this.m_DirectPurchaseID = (ushort)(Data.Inst.m_GashaponItemData[(byte)(i + 1)].ItemID - taxRate);
                this.m_DirectPurchaseIndex = (byte)(i + 1);
                this.m_DirectPurchaseMoney = Data.Inst.m_GashaponItemData[m_DirectPurchaseIndex].HeroOnSale.Price;
                return;
            }
        }
    }

    /// <summary>
    /// 查詢玩家自己武功的戰鬥力
    /// </summary>
    public uint Query_PlayerPowerValue(ETeamIndex iQueryTeamIndex = ETeamIndex.Stage)
    {
        // The enum value is used directly as the teamInfo position; the default Stage team is
        // summed unless another team is given.
        uint[] iHeroArr = this.m_DeploySaveData.teamInfo[(int)iQueryTeamIndex].HeroIDAy;
        return Query_PlayerPowerValue(iHeroArr);
    }

    /// <summary>
    /// 查詢玩家自己武功的戰鬥力
    /// </summary>
    public uint Query_PlayerPowerValue(uint[] iHeroArr)
    {
        // Adds up Fighting over the team's members. Each uint entry is narrowed to ushort and
        // resolved through GetWarriorByID, so an unknown npcId adds the Fighting of a default
        // record.
        ushort iHeroID;
        uint TotalFigtingValue = 0;

        for (int i = 0; i < iHeroArr.Length; i++)
        {
            iHeroID = (ushort)iHeroArr[i];  //這個類別下 iHeroArr 裡面裝的都是 npcId , 出現在 GetWarriorByID() 裡面時會進行轉換.
            if (iHeroID == 0) continue;    //0 表示沒有裝備, 那就不用進行查詢 HeroID 動作囉.
            WarriorSaveData wsd = Warrior.Inst.GetWarriorByID(iHeroID);
            TotalFigtingValue += wsd.Fighting;
        }

        return TotalFigtingValue;
    }

    /// <summary>
    /// 查詢玩家自己武功的戰鬥力
    /// </summary>
    public uint Query_PlayerPowerValue(ushort[] iHeroArr)
    {
        // Same summation as the uint[] overload, for callers that hold ushort ids such as
        // m_MyHeroIDAy.
        ushort iHeroID;
        uint TotalFigtingValue = 0;

        for (int i = 0; i < iHeroArr.Length; i++)
        {
            iHeroID = (ushort)iHeroArr[i];  //這個類別下 iHeroArr 裡面裝的都是 npcId , 出現在 GetWarriorByID() 裡面時會進行轉換.
            if (iHeroID == 0) continue;    //0 表示沒有裝備, 那就不用進行查詢 HeroID 動作囉.
            WarriorSaveData wsd = Warrior.Inst.GetWarriorByID(iHeroID);
            TotalFigtingValue += wsd.Fighting;
        }

        return TotalFigtingValue;
    }

    /// <summary>
    /// Empties roster state before a reload. Bags, the permanent-item cache, the cached sorted id
    /// list, m_DeploySaveData and the direct-purchase fields are left as they are.
    /// </summary>
    public void Reset()
    {
        warriors.Clear();

        warriorsIndex.Clear();
        warriorsCoin.Clear();
        warriorFightPoint.Clear();
        warriorExtraAttribute.Clear();

        // deployIndex goes back to 1, its initial value, rather than 0.
        deployIndex = 1;
        deploys.Clear();

        HintForLvUp = false;
        HintForMainUI = false;
    }

    private bool hintForLvUp = false;
    public bool HintForLvUp
    {
        get { return hintForLvUp; }
        set { hintForLvUp = value; }
    }

    private bool hintForMainUI = false;
    public bool HintForMainUI
    {
        get { return hintForMainUI; }
        set { hintForMainUI = value; }
    }

    /// <summary>
    /// Warrior records keyed by warrior index; callers pass ushort indexes that widen to this int
    /// key.
    /// </summary>
    public Dictionary<int, WarriorSaveData> warriors = new Dictionary<int, WarriorSaveData>();
    public Dictionary<int, WarriorSaveBagData> m_WarriorsBag = new Dictionary<int, WarriorSaveBagData>();

    //Warrior npcId - warrior index
    public Dictionary<ushort, ushort> warriorsIndex = new Dictionary<ushort, ushort>();
    //Warrior npcId - have coin
    public Dictionary<ushort, ushort> warriorsCoin = new Dictionary<ushort, ushort>();
    public Dictionary<int, int> warriorFightPoint = new Dictionary<int, int>();
    //Warrior npcId - attribute key - extra attribute value
    public Dictionary<ushort, Dictionary<EAttributeEffect, WarriorExtraAttributeValue>> warriorExtraAttribute = new Dictionary<ushort, Dictionary<EAttributeEffect, WarriorExtraAttributeValue>>();
    //permanent kind - item
    public Dictionary<ushort, ItemData> warriorPermanent = new Dictionary<ushort, ItemData>();

    /// <summary>
    /// Starts at 1 and is restored to 1 by Reset.
    /// </summary>
    public byte deployIndex = 1;
    public Dictionary<byte, DeploySaveData> deploys = new Dictionary<byte, DeploySaveData>();
    /// <summary>
    /// otherPlayerData supplies the level for placeholder records built with index 0 in
    /// GetCheckOtherWarrior, and otherPlayerData_Npc supplies it for the other indexes.
    /// </summary>
    public CheckOtherPlayer otherPlayerData = new CheckOtherPlayer();
    public CheckOtherPlayer otherPlayerData_Npc = new CheckOtherPlayer();

    /// <summary>
    /// Returns 0 both when the npcId was never registered and when RemoveWarrior has set its entry
    /// to 0; callers treat 0 as "not owned".
    /// </summary>
    public ushort GetWarriorIndex(ushort npcId)
    {
        return warriorsIndex.ContainsKey(npcId) ? warriorsIndex[npcId] : (ushort)0;
    }

    /// <summary>
    /// Registration is skipped when m_HeroData has no entry for the npcId's low byte, because the
    /// key is cast to byte for that lookup. In that case the npcId stays unresolvable even though
    /// AddWarrior has stored the record.
    /// </summary>
    public void SetWarriorIndex(ushort npcId, ushort warriorIndex)
    {
        if (!Data.Inst.m_HeroData.ContainsKey((byte)npcId))
        {
            return;
        }

        // Upsert: a repeated npcId overwrites its index instead of throwing.
        if (!warriorsIndex.ContainsKey(npcId))
        {
            warriorsIndex.Add(npcId, warriorIndex);
        }
        else
        {
            warriorsIndex[npcId] = warriorIndex;
        }
    }

    /// <summary>
    /// 查詢自己武功資料
    /// </summary>
    public WarriorSaveData GetCheckOtherWarrior(ushort warriorIndex)
    {
        // Index 0 yields a record with npcId 0 carrying the inspected player's level. Any other
        // index becomes the npcId of a star-0 record at the NPC side's level. Neither branch reads
        // the local roster.
        if (warriorIndex == 0)
        {
            return new WarriorSaveData
            {
                npcId = 0,
                //重要！ 因為自己套裝要亮起來, 所以只有等級需要關聯
                level = otherPlayerData.playerLv,
                star = 0,
            };
        }
        else
        {
            return new WarriorSaveData
            {
                npcId = warriorIndex,
                level = otherPlayerData_Npc.playerLv,
                star = 0,
            };
        }
    }

    /// <summary>
    /// 查詢自己武功資料
    /// </summary>
    public WarriorSaveData GetWarrior(ushort warriorIndex)
    {
        // Index 0 yields a level-1 record with sized arrays: 8 training values, 7 skill levels and
        // 15 pill counts. A known index returns the stored record, and an unknown one a
        // default-constructed record.
        if (warriorIndex == 0)
        {
            return new WarriorSaveData
            {
                npcId = 0,
                level = 1,
                exp = 0,
                star = 0,
                trainningValue = new uint[8],
                trainningTimes = 0,
                skillLv = new ushort[7],
                Fighting = 0,
                PillsUsed = new byte[15],
            };
        }
        else if (warriors.ContainsKey(warriorIndex))
        {
            return warriors[warriorIndex];
        }
        else
        {
            return new WarriorSaveData();
        }
    }
    
    /// <summary>
    /// 查詢武功所造成的特殊效果項目武器
    /// </summary>
    /// <param name="kind">武功 index</param>
    public ItemData[] GetWarriorPermanent(ushort kind = 0)
    {
        // Three cases. A cached kind returns a one-element array. Kind 0 with no entry under key 0
        // fills the cache if it is empty and returns every cached item. Any other missing kind
        // returns a one-element array whose slot is null.
        ItemData[] permanent;
        if (warriorPermanent.ContainsKey(kind))
        {
            permanent = new ItemData[1];
            permanent[0] = warriorPermanent[kind];
            return permanent;
        }
        if (kind == 0)
        {
            // The cache is filled once from Consts.Item_RedID, keyed by each item's
            // effects[2].kind. Two items sharing that kind would make Add throw, and an item whose
            // kind is 0 would make later kind-0 calls return only that item.
            if (warriorPermanent.Count == 0)
            {
                for (int i = 0; i < Consts.Item_RedID.Length; i++)
                {
                    warriorPermanent.Add(Data.Inst.itemData[Consts.Item_RedID[i]].effects[2].kind, Data.Inst.itemData[Consts.Item_RedID[i]]);
                }
            }

            permanent = new ItemData[warriorPermanent.Count];
            warriorPermanent.Values.CopyTo(permanent, 0);

            return permanent;
        }

        return new ItemData[1];
    }

    /// <summary>
    /// Returns the position of iID in the sorted list. It reads the field directly, so the list
    /// must already have been built through m_MyHeroIDAy or UpdateMyHeroIDAy. Both a match at
    /// position 0 and no match return 0.
    /// </summary>
    public int GetWarriorIndexAy( ushort iID = 0)
    {
        for (int i = 0; i < _MyHeroIDAy.Length; i++)
        {
            if( iID == _MyHeroIDAy[i])
            {
                return i;
            }
        }
        return 0 ;
    }

    /// <summary>
    /// Rebuilds the npcId list from the roster and sorts it so the warrior Calculate ranks highest
    /// comes first. The starting order is whatever order the dictionary enumerates its values in.
    /// </summary>
    public void UpdateMyHeroIDAy(EMyRolesState iEMyRolesState = EMyRolesState.MyRoles)
    {
        D.Log("目前已有的武將數: " + Warrior.Inst.warriors.Count);
        WarriorSaveData[] dataWarriors = new WarriorSaveData[Warrior.Inst.warriors.Count];
        Warrior.Inst.warriors.Values.CopyTo(dataWarriors, 0);
        this._MyHeroIDAy = new ushort[this.warriors.Count];
        for (int i = 0; i < this.warriors.Count; i++)
        {
            this._MyHeroIDAy[i] = dataWarriors[i].npcId;
        }

        // Double-ended selection sort. Pass i finds the best and the worst warrior in the window
        // [i, Length-1-i], moves the best to the front and the worst to the back of the window,
        // then shrinks the window from both ends. With 5 ids, iCenter is 2: passes 0 and 1 fix
        // both ends, and the middle element is what remains.
        int iCenter = this._MyHeroIDAy.Length / 2;
        ushort iDrag;
        for (int i = 0; i < iCenter; i++)
        {
            // iCount[0] tracks the position of the highest-ranked id in the window and iCount[1]
            // the lowest. Both start at the window's first slot.
            int[] iCount = new int[2] { i, i };
            for (int j = i + 1; j < this._MyHeroIDAy.Length - i; j++)
            {
                if( i == iCenter)
                {
                    if (Calculate(iEMyRolesState, this._MyHeroIDAy[j], this._MyHeroIDAy[i]))
                    {
                        iDrag = this._MyHeroIDAy[j];
                        this._MyHeroIDAy[i] = this._MyHeroIDAy[j];
                        this._MyHeroIDAy[j] = iDrag;               //當為奇數時 將其剩餘的歸位
                    }
                    continue;
                }
                // Calculate(j, best) being true means the id at j outranks the current best.
                if (Calculate(iEMyRolesState, this._MyHeroIDAy[j], this._MyHeroIDAy[iCount[0]]))
                {
                    iCount[0] = j;
                }
                // Calculate(worst, j) being true means the current worst outranks j, so j becomes
                // the new worst.
                if (Calculate(iEMyRolesState, this._MyHeroIDAy[iCount[1]], this._MyHeroIDAy[j]))
                {
                    iCount[1] = j;
                }
            }
            if( i == iCenter)
            {
                if ((this._MyHeroIDAy.Length / 2) != 0 && Calculate(iEMyRolesState, this._MyHeroIDAy[i + 1], this._MyHeroIDAy[i + 2]))
                {
                    iDrag = this._MyHeroIDAy[i + 2];
                    this._MyHeroIDAy[i] = this._MyHeroIDAy[i + 2];
                    this._MyHeroIDAy[i + 2] = iDrag;               //當為奇數時 將其剩餘的歸位
                }
                continue;
            }
            iDrag = this._MyHeroIDAy[i];
            // If the worst sat at slot i, the swap below moves it to iCount[0], so its recorded
            // position is moved there first; otherwise the wrong element would go to the back.
            if (iDrag == this._MyHeroIDAy[iCount[1]])
            {
                iCount[1] = iCount[0];
            }
            this._MyHeroIDAy[i] = this._MyHeroIDAy[iCount[0]];
            this._MyHeroIDAy[iCount[0]] = iDrag;
            iDrag = this._MyHeroIDAy[this._MyHeroIDAy.Length - 1 - i];
            this._MyHeroIDAy[this._MyHeroIDAy.Length - 1 - i] = this._MyHeroIDAy[iCount[1]];
            this._MyHeroIDAy[iCount[1]] = iDrag;

        }
    }

    /// <summary>
    /// Returns true when iID1 ranks above iID2. The first measure is level × star, except that,
    /// when team 0's first slot is filled, the members of team 0's first three slots override it
    /// with 30000, 20000 and 10000.
    /// </summary>
    public bool Calculate(EMyRolesState iEMyRolesState, ushort iID1,  ushort iID2 )
    {
        bool[] bResult = new bool[2] { false, false };
        int[] iValue = new int[3] {0,0,0};
        ushort[] iHeros = new ushort[2] { iID1, iID2 };
        WarriorSaveData[] wdDatas = new WarriorSaveData[2];
        for (int i = 0; i < 2;i++)
        {
            // Both ids are resolved npcId → index → record; an id that is not owned gets the
            // index-0 record with level 1 and star 0, whose score is 0.
            wdDatas[i] = Warrior.Inst.GetWarrior(Warrior.Inst.GetWarriorIndex(iHeros[i]));
            iValue[i] = wdDatas[i].level * wdDatas[i].star;
            if (Warrior.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0] != 0)
            {
                if (iHeros[i] == Warrior.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0])
                {
                    iValue[i] = 30000;
                }
                else if (iHeros[i] == Warrior.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[1])
                {
                    iValue[i] = 20000;
                }
                else if (iHeros[i] == Warrior.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[2])
                {
                    iValue[i] = 10000;
                }
            }
        }
        // Ties fall through to further measures: star, then level, then the raw npcId. Example:
        // level 10 star 2 against level 20 star 1 ties at 20, so star decides and iID1 ranks
        // higher. When all four measures tie, which happens when both ids are equal, the method
        // logs and returns false.
        while (bResult[0] == false)
        {
            if (iValue[0] < iValue[1])
            {

                bResult[0] = true;
                bResult[1] = false;
            }
            else if (iValue[1] < iValue[0])
            {

                bResult[0] = true;
                bResult[1] = true;
            }
            else
            {
                iValue[2]++;
                if (iValue[2] == 1)
                {
                    iValue[0] = wdDatas[0].star;
                    iValue[1] = wdDatas[1].star;
                }
                else if (iValue[2] == 2)
                {
                    iValue[0] = wdDatas[0].level;
                    iValue[1] = wdDatas[1].level;
                }
                else if (iValue[2] == 3)
                {
                    iValue[0] = iHeros[0];
                    iValue[1] = iHeros[1];
                }
                else
                {
                    D.Log("------錯誤-------" );
                    return bResult[1];
                }
            }
        }
        return bResult[1];
    }

    /// <summary>
    /// 查詢自己武功資料
    /// </summary>
    public WarriorSaveData GetWarriorByID(ushort iID)
    {
        // Takes an npcId rather than an index. When it is not owned, the result is a record with
        // npcId 0 that carries the player role's own level and exp.
        ushort iHeroID = GetWarriorIndex(iID);
        if (iHeroID == 0)
        {
            return new WarriorSaveData
            {
                npcId = 0,
                level = Role.Inst.roleData.level,
                exp = Role.Inst.roleData.exp,
                star = 0,
            };
        }
        else if (warriors.ContainsKey(iHeroID))
        {
            return warriors[iHeroID];
        }
        else
        {
            return new WarriorSaveData();
        }
    }

    /// <summary>
    /// Index 0 and unknown indexes both give a fresh empty bag, so callers never receive null.
    /// </summary>
    public WarriorSaveBagData GetWarriorBag(ushort warriorIndex)
    {
        if (warriorIndex == 0)
        {
            WarriorSaveBagData w = new WarriorSaveBagData();
            return w;
        }
        else if (m_WarriorsBag.ContainsKey(warriorIndex))
        {
            return m_WarriorsBag[warriorIndex];
        }
        else
        {
            return new WarriorSaveBagData();
        }
    }
   
    /// <param name="iWarriorIndex">讀取英雄分頁</param>
    /// <param name="iBagIndex">讀取翻頁的裝備，共有0~5個頁面</param>
    public WarriorBagData GetWarriorBag(ushort iWarriorIndex, int iBagIndex)
    {
        // iBagIndex selects one equipment page of the warrior's bag; GetWarriorGemTypeList walks
        // pages 0 to 5.
        if (iWarriorIndex == 0)
        {
            return new WarriorBagData { Id = 0 };
        }
        else if (m_WarriorsBag.ContainsKey(iWarriorIndex))
        {
            return m_WarriorsBag[iWarriorIndex].WarriorBagData[iBagIndex];
        }
        else
        {
            return new WarriorBagData();
        }
    }

    public ushort GetWarriorGemID(ushort iWarriorIndex, int iBagIndex,int iSlotIndex)
    {
        WarriorBagData wb = Warrior.Inst.GetWarriorBag(iWarriorIndex, iBagIndex);
        // A slot number past the page's GemID array reads as 0, the same value as an empty slot.
        if (iSlotIndex >= wb.GemID.Length)
        {
            return 0;
        }
        return wb.GemID[iSlotIndex];
    }

    public void SetWarriorGem(ushort iWarriorIndex, int iEquipIndex, int iSlotIndex, ushort iGemId)
    {
        // Only warriors that already have a bag are updated. The gem id is written into the GemID
        // array of the page that GetWarriorBag returns.
        if (m_WarriorsBag.ContainsKey(iWarriorIndex))
        {
            WarriorBagData wb = Warrior.Inst.GetWarriorBag(iWarriorIndex, iEquipIndex);
            wb.GemID[iSlotIndex] = iGemId;
        }
    }

    /// <summary>
    /// Collects one EGemType per socketed gem across all six pages of the warrior with this npcId.
    /// Duplicates are kept, because callers count them.
    /// </summary>
    public List<EGemType> GetWarriorGemTypeList(ushort iHeroId)
    {
        List<EGemType> ll = new List<EGemType>();
        ushort iHeroIndex = GetWarriorIndex(iHeroId);

        // The type comes from each gem item's effects[0].kind; gem id 0 marks an empty slot and is
        // skipped.
        for (int i = 0; i < 6; i++)
        {
            WarriorBagData wb = Warrior.Inst.GetWarriorBag(iHeroIndex, i);
            for (int j = 0; j < wb.GemID.Length; j++)
            {
                if (wb.GemID[j] != 0)
                {
                    ItemData data;
                    Data.Inst.itemData.TryGetValue(wb.GemID[j], out data);
                    ll.Add((EGemType)data.effects[0].kind);
                }
            }
        }
        return ll;
    }

    /// <summary>
    /// 不包含目前的裝備欄位
    /// </summary>
    public List<EGemType> GetWarriorGemTypeList(ushort iHeroId, int iCurEquipIndex, int iCurSlotIndex)
    {
        // Same walk as the other overload, except that the single slot at (iCurEquipIndex,
        // iCurSlotIndex) is skipped, so a gem about to be replaced is not counted against itself.
        List<EGemType> ll = new List<EGemType>();
        ushort iHeroIndex = GetWarriorIndex(iHeroId);
        for (int i = 0; i < 6; i++)
        {
            WarriorBagData wb = Warrior.Inst.GetWarriorBag(iHeroIndex, i);
            for (int j = 0; j < wb.GemID.Length; j++)
            {
                if (wb.GemID[j] != 0)
                {
                    if (i == iCurEquipIndex && j == iCurSlotIndex)
                    {
                        continue;
                    }
                    ItemData data;
                    Data.Inst.itemData.TryGetValue(wb.GemID[j], out data);
                    ll.Add((EGemType)data.effects[0].kind);
                }
            }
        }
        return ll;
    }

    /// <summary>
    /// Returns true when the warrior has no other gems, when none of the other gems shares the new
    /// gem's type, or when the type is Dex or Dodge and exactly one other gem shares it. Example:
    /// inserting Dex with one Dex elsewhere counts 1 and returns true; with two it returns false. A
    /// same-typed gem of any other type, or an unknown gem id, returns false.
    /// </summary>
    public bool IsHaveSameGemInOtherEquip(ushort iHeroId, ushort iInserGemId, int iCurEquipIndex, int iCurSlotIndex)
    {
        List<EGemType> iHaveGem = Warrior.Inst.GetWarriorGemTypeList(iHeroId, iCurEquipIndex, iCurSlotIndex);
        int iHaveSameWithIInserGem = 0;
        if (iHaveGem.Count == 0)
        {
            return true;
        }
        else
        {
            ItemData data;
            if (Data.Inst.itemData.TryGetValue(iInserGemId, out data))
            {
                EGemType iInserGem = (EGemType)data.effects[0].kind;
                foreach (EGemType g in iHaveGem)
                {
                    if (g == iInserGem)
                    {
                        iHaveSameWithIInserGem++;
                    }
                }
                if (iHaveSameWithIInserGem != 0)
                {
                    switch (iInserGem)
                    {
                        case EGemType.Dex:
                        case EGemType.Dodge:
                            if (iHaveSameWithIInserGem < 2)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                UnityEngine.Debug.LogWarning("傳入參數( iInserGemId ) 根本沒這東西阿 到底?");
                return false;
            }
        }
    }

    /// <summary>
    /// Compares the effects[0].refinedID of the two gems and returns true when the new gem's value
    /// is greater than or equal to the equipped one's. Either id missing from itemData returns
    /// false after a warning.
    /// </summary>
    public bool IsGemBiggrInEquipGem(ushort iInserGem, ushort iOnEquipGem)
    {
        ItemData data;
        ItemData data2;
        if (Data.Inst.itemData.TryGetValue(iInserGem, out data) == false)
        {
            UnityEngine.Debug.LogWarning("傳入參數( iInserGem ) 根本沒這東西阿 到底?");
            return false;
        }
        if (Data.Inst.itemData.TryGetValue(iOnEquipGem, out data2) == false)
        {
            UnityEngine.Debug.LogWarning("傳入參數( iOnEquipGem ) 根本沒這東西阿 到底?");
            return false;
        }
        if (data.effects[0].refinedID == data2.effects[0].refinedID)
        {
            return true;
        }
        return data.effects[0].refinedID > data2.effects[0].refinedID;
    }

    /// <summary>
    /// Two gems count as the same type when their effects[0].kind values match; an unknown id
    /// returns false after a warning.
    /// </summary>
    public bool IsGemSameType(ushort iInserGemId, ushort iOnEquipGemId)
    {
        ItemData data;
        ItemData data2;
        if (Data.Inst.itemData.TryGetValue(iInserGemId, out data) == false)
        {
            UnityEngine.Debug.LogWarning("傳入參數( iInserGem ) 根本沒這東西阿 到底?");
            return false;
        }
        if (Data.Inst.itemData.TryGetValue(iOnEquipGemId, out data2) == false)
        {
            UnityEngine.Debug.LogWarning("傳入參數( iOnEquipGem ) 根本沒這東西阿 到底?");
            return false;
        }
        return data.effects[0].kind == data2.effects[0].kind;
    }

    /// <summary>
    /// Three icons are expected, but other counts only log a warning and the method carries on. It
    /// iterates by icon count, so iGemIDs needs at least as many entries as iGemIcons; an id of 0
    /// hides its icon.
    /// </summary>
    public void SetGemIcon(ushort[] iGemIDs, UISprite[] iGemIcons)
    {
        if (iGemIcons.Length != 3)
        {
            UnityEngine.Debug.LogWarning("傳入的寶石UISprite數量炫砲 = " + iGemIcons.Length);
        }

        for (int i = 0; i < iGemIcons.Length; i++)
        {
            if (iGemIDs[i] != 0)
            {
                iGemIcons[i].SetActive(true);
                iGemIcons[i].color = this.GetGemColor(iGemIDs[i]);
            }
            else
            {
                iGemIcons[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Maps a gem's effects[0].kind to a tint. Types not listed fall back to black.
    /// </summary>
    Color GetGemColor(ushort iItemId)
    {
        Color GameColor = Color.black;
        ItemData data;
        Data.Inst.itemData.TryGetValue(iItemId, out data);
        EGemType iInserGem = (EGemType)data.effects[0].kind;
        switch (iInserGem)
        {
            case EGemType.Power:
                GameColor = new Color(255 / 255f, 190 / 255f, 0 / 255f, 255 / 255f); break;  //金
            case EGemType.Agi:
                GameColor = new Color(19 / 255f, 0 / 255f, 250 / 255f, 255 / 255f); break;   //藍色
            case EGemType.Str:
                GameColor = new Color(249 / 255f, 192 / 255f, 137 / 255f, 255 / 255f); break; //橘色(暗)
            case EGemType.Qimai:
                GameColor = new Color(253 / 255f, 255 / 255f, 255 / 255f, 255 / 255f); break; //白色
            case EGemType.Potential:
                GameColor = new Color(209 / 255f, 30 / 255f, 238 / 255f, 255 / 255f); break; //粉藍色
            case EGemType.Dex:
                GameColor = new Color(238 / 255f, 30 / 255f, 69 / 255f, 255 / 255f); break;  //粉紅色
            case EGemType.Dodge:
                GameColor = new Color(30 / 255f, 238 / 255f, 195 / 255f, 255 / 255f); break; //綠色
            case EGemType.Cri:
                GameColor = new Color(255 / 255f, 73 / 255f, 238 / 255f, 255 / 255f); break;  //淡紫紅色
            case EGemType.DefCri:
                GameColor = new Color(182 / 255f, 182 / 255f, 182 / 255f, 255 / 255f); break; //灰色
            case EGemType.Speed:
                GameColor = new Color(9 / 255f, 112 / 255f, 238 / 255f, 255 / 255f); break;  //湛藍色
        }
        return GameColor;
    }

    /// <summary>
    /// Replaces one page of an existing bag; warriors without a bag are ignored.
    /// </summary>
    public void SetWarriorBag(ushort iWarriorIndex, int iBagIndex, WarriorBagData iWarriorBagData)
    {
        if (m_WarriorsBag.ContainsKey(iWarriorIndex))
        {
            m_WarriorsBag[iWarriorIndex].WarriorBagData[iBagIndex] = iWarriorBagData;
        }
    }

    /// <summary>
    /// Reads the warrior's three battle skills from the last account in Setting.Inst.accounts,
    /// which must not be empty. On a miss it builds a default set and adds it to that account's
    /// m_WarriorsFightingSkill.
    /// </summary>
    public ushort[] GetFightingSkillData(ushort iWarriorIndex)
    {
        int iLastIndex = Setting.Inst.accounts.Count - 1;
        if (Setting.Inst.accounts[iLastIndex].m_WarriorsFightingSkill.ContainsKey(iWarriorIndex))
        {
            return Setting.Inst.accounts[iLastIndex].m_WarriorsFightingSkill[iWarriorIndex].m_FightingSkill;
        }
        else
        {
            c_FightingSkillData m_FightingSkillData = new c_FightingSkillData();
            WarriorSaveData m_WarriorSaveData = GetWarrior(iWarriorIndex);
            int index = 0;
            // The defaults are entries 0, 1 and 3 of the hero's SkillIDs, so entry 2 is skipped.
            // For example, SkillIDs {11,12,13,14} gives {11,12,14}.
            for (int i = 0; i < 3; i++)
            {
                index = i;
                if (i == 2)
                {
                    index = 3;
                }
                m_FightingSkillData.m_FightingSkill[i] = Data.Inst.m_HeroData[(byte)m_WarriorSaveData.npcId].SkillIDs[index];
            }

            // The new entry is added under the record's npcId.
            Setting.Inst.accounts[iLastIndex].m_WarriorsFightingSkill.Add(m_WarriorSaveData.npcId, m_FightingSkillData);
            return m_FightingSkillData.m_FightingSkill;
        }
    }

    /// <summary>
    /// Replaces only an existing record and logs the first three training values before and after.
    /// Unlike AddWarrior, it leaves warriorsIndex as it is.
    /// </summary>
    public void SetWarriorData(ushort iIndex, WarriorSaveData iData)
    {
        if (this.warriors.ContainsKey(iIndex))
        {
            D.Log("------------替換角色資料-------------");
            D.Log("(更換前)角色ID: " + this.warriors[iIndex].npcId + 
                " ; 角色索引位置: " + iIndex + 
                " ; 角色等級: " + this.warriors[iIndex].level +
                " 角色數值 : (血氣)" + this.warriors[iIndex].trainningValue[0] + " (外功) " + this.warriors[iIndex].trainningValue[1] + " (內功) " + this.warriors[iIndex].trainningValue[2]);

            this.warriors[iIndex] = iData;

            D.Log("(更換後)角色ID: " + this.warriors[iIndex].npcId + 
                " ; 角色索引位置: " + iIndex + 
                " ; 角色等級: " + this.warriors[iIndex].level +
                " 角色數值 : (血氣)" + this.warriors[iIndex].trainningValue[0] + " (外功) " + this.warriors[iIndex].trainningValue[1] + " (內功) " + this.warriors[iIndex].trainningValue[2]);
            
            D.Log("-------------------------");
        }
    }

    /// <summary>
    /// param is unboxed straight to ushort, so it must be a boxed ushort or the cast throws. The
    /// checkbox is closed before any branch runs.
    /// </summary>
    public void QueryBuyWarriorCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        ushort iID = (ushort)param;
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                UIs.CloseUI<UIBuy_interface>();
                // The purchase chain stops at the first failed gate: VIP level of at least 1,
                // enough Cash for m_DirectPurchaseMoney, then at least one free bag slot. A failed
                // price check breaks out without a message here.
                if (Role.Inst.roleData.vip < 1)
	            {
                    UIs.AddCenterMessage(Text.Get(620037), false);
                    return;
	            }
                if (!Role.Inst.CheckPrice(ECurrency.Cash, m_DirectPurchaseMoney))
                {
                    break;
                }
                if( Bag.Inst.IsBagFull()){
                    UIs.AddCenterMessage("背包必須留一個空間", false);
                    return;
                }

                {
                    //檢查是否有購買次數
                    byte iGetVipCount = Data.Inst.vipData[(ushort)Role.Inst.roleData.vip].eventExtraCount[5];
                    Mall.UIConsumerData mt = Mall.Inst.uiConsumer[EUISell.BuyWarrior];
                    if ((iGetVipCount - mt.count) <= 0)
                    {
                        UIs.AddCenterMessage(Text.Get(21053), false);	//已達購買上限
                        return;
                    }                    
                }
                D.Log("-------送購買協定拉--------");
                // Sends the offer that DirectPurchaseUpdate stored, as its gashapon index and
                // price.
                UIConsumerParams[] packetData = new UIConsumerParams[] { new UIConsumerParams(m_DirectPurchaseIndex, 0) };
                Mall.Inst.Send_UIConsume(EUISell.BuyWarrior, 1, m_DirectPurchaseMoney, packetData);
                D.Log("----------俠客ID: " + m_DirectPurchaseID + " , DataIndex: " + m_DirectPurchaseIndex + " , 金額: " + m_DirectPurchaseMoney + "-----------");
                break;
            case UICheckBox.ECheckResult.False:
                // Declining opens the role info panel for the id passed in.
                UIs.OpenUI<UIRoleMoreInfo>(new object[] { true, ERoleMoreInfo.UIMoreInfo, (int)iID });
                break;
        }
    }

    public void InviteWarriorCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                UIs.CloseUI<UIBuy_interface>();
                ushort iID = (ushort)param;
                // An npcId that already maps to a warrior index is treated as owned, so no invite
                // is sent.
                if (Warrior.Inst.GetWarriorIndex(iID) != 0)
                {
                    D.Log("---------增加俠客: " + iID + " 已有-------------");
                    return;
                }
                // The packet carries only the npcId and is sent on the client-to-game channel as
                // Hero_Invite_Begin.
                Packet packet = new Packet();
                packet.Add(iID);
                ClientSocket.Send((byte)NetType.Send_And_Receive_Client2Game, (byte)Protocol_Game.Hero_Invite_Begin, packet);
                break;
            case UICheckBox.ECheckResult.False:
                break;
        }
    }

    #region Add

    /// <summary>
    /// Upserts the record and then maps its npcId to this index, so the record's npcId has to be
    /// set before this call.
    /// </summary>
    public void AddWarrior(ushort warriorIndex, WarriorSaveData warriorSaveData)
    {
        if (!warriors.ContainsKey(warriorIndex))
        {
            warriors.Add(warriorIndex, warriorSaveData);
        }
        else
        {
            warriors[warriorIndex] = warriorSaveData;
        }

        SetWarriorIndex(warriors[warriorIndex].npcId, warriorIndex);
    }

    public void AddWarriorBag(ushort warriorIndex, WarriorSaveBagData iWarriorSaveBagData)
    {
        if (!m_WarriorsBag.ContainsKey(warriorIndex))
        {
            m_WarriorsBag.Add(warriorIndex, iWarriorSaveBagData);
        }
        else
        {
            m_WarriorsBag[warriorIndex] = iWarriorSaveBagData;
        }
    }

    /// <summary>
    /// Creates the npcId's inner map on first use; a repeated attribute overwrites both value and
    /// num.
    /// </summary>
    public void AddExtraAttribute(ushort npcId, EAttributeEffect attribute, int value, byte num)
    {
        WarriorExtraAttributeValue extraAttribute = new WarriorExtraAttributeValue { value = value, num = num };
        if (!warriorExtraAttribute.ContainsKey(npcId))
        {
            Dictionary<EAttributeEffect, WarriorExtraAttributeValue> attributeValue = new Dictionary<EAttributeEffect, WarriorExtraAttributeValue>();
            attributeValue.Add(attribute, extraAttribute);
            warriorExtraAttribute.Add(npcId, attributeValue);
        }
        else
        {
            if (warriorExtraAttribute[npcId].ContainsKey(attribute))
            {
                warriorExtraAttribute[npcId][attribute] = extraAttribute;
            }
            else
            {
                warriorExtraAttribute[npcId].Add(attribute, extraAttribute);
            }
        }
    }

    //Return attribute extra num.
    public byte GetExtraAttribute(ushort npcId, EAttributeEffect attribute)
    {
        byte num = 0;

        if (!warriorExtraAttribute.ContainsKey(npcId))
        {
            return num;
        }
        if (!warriorExtraAttribute[npcId].ContainsKey(attribute))
        {
            return num;
        }
        num = warriorExtraAttribute[npcId][attribute].num;

        return num;
    }

    #endregion

    #region Remove

    /// <summary>
    /// The npcId mapping is zeroed before the record is removed, because the npcId is read from the
    /// record. An unknown index does nothing.
    /// </summary>
    public void RemoveWarrior(ushort warriorIndex)
    {
        if (!warriors.ContainsKey(warriorIndex))
        {
            return;
        }

        SetWarriorIndex(warriors[warriorIndex].npcId, 0);

        warriors.Remove(warriorIndex);
    }

    #endregion

    #region Set

    public enum EWarriorAttribute : byte
    {
        LvExp,
        SkillLv,
        Star,
        GemLv,
        FlyLv,
    }
    /// <summary>
    /// paramList must hold boxed values of the exact types that are unboxed. LvExp takes a ushort
    /// level and a uint exp, Star takes a byte, and SkillLv takes a byte index that must pass
    /// CheckWarriorSkillIndex. Any other boxed type throws.
    /// </summary>
    public void SetWarriorAttribute(EWarriorAttribute kind, ushort warriorIndex, params object[] paramList)
    {
        if (!warriors.ContainsKey(warriorIndex))
        {
            return;
        }

        WarriorSaveData warrior = warriors[warriorIndex];

        switch (kind)
        {
            case EWarriorAttribute.LvExp:
                ushort oldLv = warrior.level;
                warrior.level = (ushort)paramList[0];
                warrior.exp = (uint)paramList[1];
                break;
            case EWarriorAttribute.SkillLv:
                if (!CheckWarriorSkillIndex((byte)paramList[0]))
                {
                    return;
                }
                break;
            case EWarriorAttribute.Star:
                warrior.star = (byte)paramList[0];
                break;
            case EWarriorAttribute.GemLv:
                break;
            case EWarriorAttribute.FlyLv:
                break;
        }

        // The modified copy is stored back under the same index.
        warriors[warriorIndex] = warrior;
    }

    /// <summary>
    /// 武功 方塊位置 角色 index
    /// </summary>
    public void SetWarriorHotKey(ushort warriorIndex, Packet packet)
    {
        if (!warriors.ContainsKey(warriorIndex))
        {
            return;
        }

        WarriorSaveData warrior = warriors[warriorIndex];
        warriors[warriorIndex] = warrior;
    }

    #endregion

    #region Other

    public bool HaveWarrior()
    {
        if (warriors.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only checks that the key exists, so an npcId whose entry RemoveWarrior zeroed still counts.
    /// </summary>
    public bool HaveWarrior(ushort npcId)
    {
        if (warriorsIndex.ContainsKey(npcId))
        {
            return true;
        }
        return false;
    }

    public bool EnhanceHaveRedDot()
    {
        if (!HintForMainUI)
        {
            return false;
        }

        foreach (int key in warriors.Keys)
        {
            if (warriors[key].level >= 11) continue;
        }

        return false;
    }

    /// <summary>
    /// True as soon as one warrior has collected enough coins for its next step, with a threshold
    /// above 0. At star 4, five of item 31042 must also be in the bag. Example: star 2 gives a
    /// threshold of 50, so 60 coins return true.
    /// </summary>
    public bool WarriorHaveRedDot()
    {
        foreach (ushort index in warriorsCoin.Keys)
        {
            ushort own = GetWarriorCoin(index);
            ushort next = GetWarriorNextCoin(index);
            bool needItem = WarriorNextNeedItem(index);

            if (next > 0 && own >= next)
            {
                if (!needItem || Bag.Inst.GetItemCount(31042) >= 5)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Comparer over warrior indexes for List.Sort. Higher level sorts first, then higher exp, then
    /// higher npcId. An index that is not in the roster compares equal to anything.
    /// </summary>
    public int SortWarriorList(ushort a, ushort b)
    {
        if (!Warrior.Inst.warriors.ContainsKey(a))
        {
            return 0;
        }
        if (!Warrior.Inst.warriors.ContainsKey(b))
        {
            return 0;
        }

        if (a == b)
        {
            return 0;
        }
        if (Warrior.Inst.warriors[a].level < Warrior.Inst.warriors[b].level)
        {
            return 1;
        }
        if (Warrior.Inst.warriors[a].level > Warrior.Inst.warriors[b].level)
        {
            return -1;
        }
        if (Warrior.Inst.warriors[a].level == Warrior.Inst.warriors[b].level)
        {
            if (Warrior.Inst.warriors[a].exp > Warrior.Inst.warriors[b].exp)
            {
                return -1;
            }
            if (Warrior.Inst.warriors[a].exp < Warrior.Inst.warriors[b].exp)
            {
                return 1;
            }
            if (Warrior.Inst.warriors[a].npcId > Warrior.Inst.warriors[b].npcId)
            {
                return -1;
            }
            if (Warrior.Inst.warriors[a].npcId < Warrior.Inst.warriors[b].npcId)
            {
                return 1;
            }

            return 0;
        }

        return 0;
    }

    /// <summary>
    /// Seeds a zero entry for every npcData key up to 500; keys above 500 get none.
    /// </summary>
    public void ResetWarriorCoin()
    {
        warriorsCoin.Clear();
        foreach (ushort npcId in Data.Inst.npcData.Keys)
        {
            if (npcId > 500)
            {
                continue;
            }
            warriorsCoin.Add(npcId, 0);
        }
    }

    /// <summary>
    /// 武將注示的進度
    /// </summary>
    public ushort GetWarriorCoin(ushort npcId)
    {
        return warriorsCoin.ContainsKey(npcId) ? warriorsCoin[npcId] : (ushort)0;
    }


    /// <summary>
    /// 武將目前進度
    /// </summary>
    public ushort GetWarriorNextCoin(ushort npcId)
    {
        // Coin threshold for the next step by current star: 1→20, 2→50, 3→100, 4→150, anything
        // else 0. A warrior that is not owned resolves to the star-0 placeholder and therefore
        // gives 0.
        WarriorSaveData warrior = GetWarrior(GetWarriorIndex(npcId));
        if (Data.Inst.npcData.ContainsKey(warrior.npcId))
        {
            switch (warrior.star)
            {
                case 1:
                    return 20;
                case 2:
                    return 50;
                case 3:
                    return 100;
                case 4:
                    return 150;
                default:
                    return 0;
            }
        }
        else if(Data.Inst.npcData.ContainsKey(npcId))
        {
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// 該進化了嗎? yes:true 
    /// </summary>
    public bool WarriorNextNeedItem(ushort npcId)
    {
        // True only for an owned warrior at exactly star 4, the step that WarriorHaveRedDot also
        // gates on item 31042.
        WarriorSaveData warrior = GetWarrior(GetWarriorIndex(npcId));
        if (Data.Inst.npcData.ContainsKey(warrior.npcId))
        {
            if (warrior.star == 4)
            {
                return true;
            }                
        }
        return false;
    }

    /// <summary>
    /// Stores the new total and ignores npcIds missing from npcData. The chat message reports the
    /// increase coin − own, and a first entry counts from 0, so a new warrior with 30 coins reports
    /// 30.
    /// </summary>
    public void SetWarriorCoin(ushort warriorNpcId, ushort coin, bool showMessage = true, bool updateRedDot = true)
    {
        if (!Data.Inst.npcData.ContainsKey(warriorNpcId))
        {
            return;
        }

        ushort own = 0;

        if (!warriorsCoin.ContainsKey(warriorNpcId))
        {
            warriorsCoin.Add(warriorNpcId, coin);
        }
        else
        {
            own = warriorsCoin[warriorNpcId];
            warriorsCoin[warriorNpcId] = coin;
        }

        if (showMessage && coin > own)
        {
            ChatData data = new ChatData();
            data.channel = EChannel.System;
            data.RoleMessage = string.Format(Text.Get(843) /*收集進度增加：*/,  Function.GetNpcName(warriorNpcId,false) + Text.Get(1016) /*進度*/, (coin - own));

            Chat.Inst.AddMessage(data);
        }
    }

    #endregion

    /// <summary>
    /// An unknown index returns a fresh empty layout that is not stored.
    /// </summary>
    public DeploySaveData GetDeploy(byte deployIndex)
    {
        if (deploys.ContainsKey(deployIndex))
        {
            return deploys[deployIndex];
        }
        return new DeploySaveData();
    }

    public void SetWLDeploy(DeploySaveData deploySaveData)
    {
        // Replaces the layout that Query_PlayerPowerValue, Calculate and GETLeaderADD read their
        // teams from.
        this.m_DeploySaveData = deploySaveData;
    }

    public void SetDeploy(byte deployIndex, DeploySaveData deploySaveData)
    {
    }

    public bool IsDeployWarrior(byte deployIndex, ushort warriorIndex)
    {
        return false;
    }

    public bool IsDeployGuardsWarrior(byte deployIndex, ushort warriorIndex)
    {
        return true;
    }

    public bool IsDeployBackupsWarrior(byte deployIndex, ushort warriorIndex)
    {
        return false;
    }

    /// <summary>
    /// 將武功加入布陣欄位
    /// </summary>

    public bool AddDeployWarrior(byte deployIndex, ushort warriorIndex)
    {
        return false;
    }

    /// <summary>
    /// 將武功讀布陣欄位拿走
    /// </summary>
    public bool RemoveDeployWarrior(byte deployIndex, ushort warriorIndex)
    {
        return false;
    }

    /// <summary>
    /// 查詢此武功Index 是否為持有的武功index, 若不是就會回傳 -1 , 若有就會回傳接近2的數字
    /// </summary>
    public int GetGuardIndex(ushort npcId)
    {
        return -1;
    }

    /// <summary>
    /// 查詢此武功Index 是否為候補前鋒編號, 若不是就會回傳 -1 , 若有就會回傳接近val的數字
    /// </summary>
    public int GetBackupIndex(ushort npcId)
    {
        return -1;
    }

    /// <summary>
    /// 查詢布陣成員戰鬥力總和
    /// </summary>
    public uint GetDeployScore(byte deployIndex)
    {
        uint value = 0;

        return value;
    }

    public string GETLeaderADD(ETeamIndex iTeamIndex)
    {
        // The team's first slot is treated as its leader.
        ushort iHeroID = (ushort) m_DeploySaveData.teamInfo[((int) iTeamIndex)].HeroIDAy[0];
        return GETLeaderADD(iHeroID);
    }

    /// <summary>
    /// Builds the leader-bonus text from the hero's captain effects at its star. The first effect
    /// is always shown, and the second is appended after " ; " from star 4 on. A hero missing from
    /// m_HeroData under its low byte gives an empty string.
    /// </summary>
    public string GETLeaderADD(ushort iHeroID)
    {
        string ShowAttributeText = string.Empty;
        WarriorSaveData _WarriorSaveData = this.GetWarriorByID(iHeroID);
        HeroData data = null;

        if (Data.Inst.m_HeroData.ContainsKey((byte)iHeroID))
        {
            data = Data.Inst.m_HeroData[(byte)iHeroID];

            AttributeEffect[] iReturnAttributeEffect = new AttributeEffect[2];
            data.GetCaptainEffect(ref iReturnAttributeEffect, _WarriorSaveData.star);
            ShowAttributeText = iReturnAttributeEffect[0].GetAttributeText("[FCFAD2]");
            if (_WarriorSaveData.star >= 4)
            {
                ShowAttributeText += " ; " + iReturnAttributeEffect[1].GetAttributeText("[FCFAD2]");
            }
        }

        return ShowAttributeText;
    }

    /// <summary>
    /// Maps six equipment kinds to their title text ids; any other kind looks up text id 0.
    /// </summary>
    public string GetEqupiTitle(EItem iKind)
    {
        uint iTextId = 0 ;
       switch(iKind)
       {
           case EItem.SpecialWeapon:
               {
                   iTextId = 700072;
                   break;
               }
           case EItem.HeavyWeapon:
               {
                   iTextId = 700074;
                   break;
               }
           case EItem.Necklace:
               {
                   iTextId = 700077;
                   break;
               }
           case EItem.Accessory:
               {
                   iTextId = 700073;
                   break;
               }
           case EItem.Clothes:
               {
                   iTextId = 700076;
                   break;
               }
           case EItem.Ring:
               {
                   iTextId = 700075;
                   break;
               }
       }
       return Text.Get(iTextId);
    }

    /// <summary>
    /// Valid skill indexes run from 1 to 7, one per entry of the seven-element skillLv array.
    /// </summary>
    public bool CheckWarriorSkillIndex(byte skillIndex)
    {
        return skillIndex > 0 && skillIndex <= 7;
    }
}
