/*
 * A singleton holding the player's mission state as set from outside: score, refresh and
 * completion counts, the special mission, ten daily mission slots and announcement entries.
 * CheckMunberDoShowMessage compares an updated daily mission against its stored slot. It uses
 * GetConditionNumber to turn a mission table row's condition type and parameters into the target
 * count. GetConditionNumber also sets m_SpecialCont for some activity missions, so that value
 * reflects only the last such call. The InsertColorcode overloads wrap a name in a color prefix
 * and a closing [-] tag, and Show logs everything for debugging.
 */
using UnityEngine;
using System;

public class Mission : Singleton<Mission>
{
    private enum EAtlas : byte { Common = 0, Item = 10 }

    public class DailyMissionData
    {
        public ushort index;
        public DailyMission DailyMission;
        public EMissionResult Reward;
    }

    public class AnnounceData
    {
        public uint RewardID;
        public byte Fraction;
    }

    public enum EMissionResult : byte
    {
        /// <summary>
        /// 任務未完成
        /// </summary>
        Undone = 0,
        /// <summary>
        /// 任務已完成/可領獎
        /// </summary>
        Conform,
        /// <summary>
        /// 任務已領獎
        /// </summary>
        Complete,
    }
    #region 變數
    /// <summary>
    /// 累積分數
    /// </summary>
    private ushort m_Score;
    /// <summary>
    /// Properties come in pairs over the same field: a write-only Set and a read-only Get.
    /// </summary>
    public ushort SetScore { set { this.m_Score = value; } }
    public ushort GetScore { get { return m_Score; } }
    /// <summary>
    /// 免費刷新次數
    /// </summary>
    private byte m_RefreshCount;
    public byte SetRefreshCount { set { this.m_RefreshCount = value; } }
    public byte GetRefreshCount { get { return this.m_RefreshCount; } }
    /// <summary>
    /// 完成次數
    /// </summary>
    private byte m_CompleteCount;
    public byte SetCompleteCount { set { this.m_CompleteCount = value; } }
    public byte GetCompleteCount { get { return this.m_CompleteCount; } }
    /// <summary>
    /// 特殊任務ID
    /// </summary>
    private SpecialMission m_SpecialMission;
    public SpecialMission SetSpecialMission { set { this.m_SpecialMission = value; } }
    public SpecialMission GetSpecialMission { get { return this.m_SpecialMission; } }
    /// <summary>
    /// Ten slots, each null until the array is replaced or filled. CheckMunberDoShowMessage and
    /// Show read every slot.
    /// </summary>
    private DailyMissionData[] m_DailyMissionData = new DailyMissionData[10]; //每日任務3-5-2
    public DailyMissionData[] SetDailyMissionData { set { m_DailyMissionData = value; } }
    public DailyMissionData[] GetDailyMissionData { get { return m_DailyMissionData; } }
    private byte[] m_DailyFlag = new byte[376];
    public byte[] GetDailyFlag { get { return m_DailyFlag; } }

    // 完成任務之特殊任務獎勵索取
    private EMissionResult m_SpecialReward;
    public EMissionResult SetSpecialReward { set { this.m_SpecialReward = value; } }
    public EMissionResult GetSpecialReward { get { return this.m_SpecialReward; } }
    /// <summary>
    /// Written only by GetConditionNumber, for activity-appoint missions other than Steel.
    /// </summary>
    private ushort m_SpecialCont;
    public ushort GetSpecialCont { get { return this.m_SpecialCont; } }

    /// <summary>
    /// 公佈欄
    /// </summary>
    private AnnounceData[] m_AnnounceData = new AnnounceData[3];
    public AnnounceData[] SetAnnounceData { set { this.m_AnnounceData = value; } }
    public AnnounceData[] GetAnnounceData { get { return this.m_AnnounceData; } }
    /// <summary>
    /// UI TYPE
    /// </summary>
    public ELinkUIName m_UIName;
    public EWhereToGuild M_INUIName;

    /// <summary>
    /// 每日任務是否收到"超前一次"訊息
    /// </summary>
    public bool m_TF = true;
    #endregion
    #region 方法
    /// <summary>
    /// 檢查並顯示每日任務過量訊息(不包含 10/10 次)
    /// </summary>
    public void CheckMunberDoShowMessage(DailyMissionData iData)
    {
        // Completions remaining out of ten. Example: GetCompleteCount 7 gives 3, and 10 gives 0,
        // which suppresses the message.
        byte completeCount = (byte)(10 - GetCompleteCount);

        // Finds the stored slot with the same index as iData. The stored Number is the count
        // before the update, and iData's Number is the count after it.
        for (byte i = 0; i < GetDailyMissionData.Length; i++)
        {
            if (GetDailyMissionData[i].index == iData.index) // 目前做的任務是哪一個
            {
                bool onProcess = false;
                bool nowProcess = false;
                MissionData missionData;
                Singleton<Data>.Inst.missionData.TryGetValue(GetDailyMissionData[i].DailyMission.Id, out missionData);
                // Target count for this mission, taken from the mission table row for the slot's
                // DailyMission.Id.
                uint conditionValue = Singleton<Mission>.Inst.GetConditionNumber(missionData.Condition, missionData.Parametric);

                if (GetDailyMissionData[i].DailyMission.Number >= conditionValue) // 上一次做過了沒
                {
                    onProcess = true;
                }

                if (iData.DailyMission.Number >= conditionValue)   // 目前做過了沒
                {
                    nowProcess = true;
                }

                // The message fires only when this update crosses the target (for example target
                // 5, stored 4, new 5) and the player is level 4 or higher with completions left.
                // An entry that was already at or above the target shows nothing.
                if (!onProcess
                    && nowProcess
                    && Singleton<Role>.Inst.roleData.level >= 4
                    && completeCount > 0)
                {
                    // m_TF starts true, and this is the only place in this class that changes it.
                    m_TF = false;
                    UIs.AddCenterMessage(string.Format(Text.Get(550059)), false); // 你已完成該項每日任務，請繼續完成其他任務，可獲得額外獎勵。
                }
            }
        }
    }
    
    /// <summary>
    /// 取得條件數值
    /// [0] = EMissionType
    /// [1],[2] = 條件數值
    /// </summary>
    /// <returns></returns>
    public uint GetConditionNumber(EMissionType iEmissionType, params uint[] iparameter)
    {
        // Short parameter lists are padded with zeros to three entries and the call repeats, so
        // the switch can always index [0] to [2]. Example: (Stage, 5, 20) becomes [5, 20, 0] and
        // returns 20.
        if (iparameter.Length < 3)
        {
            uint[] newparameter = new uint[3];
            for (int i = 0; i < iparameter.Length; i++)
            {
                newparameter[i] = iparameter[i];
            }

            return this.GetConditionNumber(iEmissionType, newparameter);
        }

        // Picks which parameter holds the target for each mission type. None and any unlisted type
        // return 0.
        switch (iEmissionType)
        {
            // 空白型
            case EMissionType.None: return 0;
            // 挑戰關卡
            case EMissionType.Stage: return iparameter[1];
            // 裝備強化
            case EMissionType.ArmorUpgrade: return iparameter[1];
            // 裝備鍛造
            case EMissionType.Armorforging: return iparameter[1];
            // 英雄升級
            case EMissionType.WarriorLevel:
                // WarriorLevel returns whichever of [1] and [2] is nonzero, preferring [2] when
                // both are set. Example: [x, 3, 0] returns 3.
                if (iparameter[1] == 0) { return iparameter[2]; }
                else if (iparameter[2] == 0) { return iparameter[1]; }
                else { return iparameter[2]; }
            // 英雄獲得經驗
            case EMissionType.Experience: return iparameter[0];
            // 活動類型
            case EMissionType.Activity: return iparameter[1];
            // 指定活動
            case EMissionType.ActivityAppoint:
                // The sub-type comes from the low byte of [0].
                switch ((EMissionType_ActivityAppoint)(byte)iparameter[0])
                {
                    // 影子士兵
                    case EMissionType_ActivityAppoint.Steel:
                        if (iparameter[1] == 0) { return iparameter[2]; }
                        else { return iparameter[1]; }
                    // 通天塔
                    default:
                        // Besides returning [2], this maps [1] values of 2, 3 or 4 to a special
                        // count of 3, 6 or 9. Other values leave m_SpecialCont as it was.
                        if (iparameter[1] == 2)
                        {
                            this.m_SpecialCont = 3;
                        }
                        else if (iparameter[1] == 3)
                        {
                            this.m_SpecialCont = 6;
                        }
                        else if (iparameter[1] == 4)
                        {
                            this.m_SpecialCont = 9;
                        }
                        return iparameter[2];
                }
            // 陣營排名
            case EMissionType.Faction: return iparameter[1];
            // 好友交流
            case EMissionType.FriendContact: return iparameter[1];
            // 消費類型
            case EMissionType.Spend:
                // Explore uses [1] and UISpend uses [2]. Any other spend type uses [1] if it is
                // nonzero, else [2].
                switch ((EMissionType_Spend)(byte)iparameter[0])
                {
                    // 探索
                    case EMissionType_Spend.Explore: return iparameter[1];
                    case EMissionType_Spend.UISpend: return iparameter[2];
                    // 魔法石
                    default: return iparameter[1] > 0 ? iparameter[1] : iparameter[2];
                }
            // 消耗物
            case EMissionType.Consume:
                switch ((EMissionType_Consume)(byte)iparameter[0])
                {
                    // 物品類型
                    case EMissionType_Consume.Obj: return iparameter[2];
                    // 藥水
                    default: return iparameter[1] > 0 ? iparameter[1] : iparameter[2];
                }
            // 獲得積分數
            case EMissionType.Fraction: return iparameter[1];
            // 特殊任務(通用)
            case EMissionType.SpecialMission:
                // Returns the first nonzero value, checking [2], then [1], then [0]. Example: [7,
                // 0, 0] returns 7.
                return iparameter[2] != 0 ? iparameter[2] : iparameter[1] != 0 ? iparameter[1] : iparameter[0];
            // 特殊任務(語音)
            case EMissionType.Voice: return iparameter[0];
            // 裝備收集
            case EMissionType.Equipment: return iparameter[1];
            // 技能膜拜
            case EMissionType.Skill: return iparameter[0];
            // 商店-物品購買累計
            case EMissionType.SToreConslumption: return iparameter[1] > 0 ? iparameter[1] : iparameter[2];
            // 例外情況
            default: return 0;
        }
    }

    /// <summary>
    /// 設定該物品Item顏色
    /// </summary>
    /// <param name="iEColorcode">0:XP標題黃2(ffe400);1:背包稀有度顏色tag;3:一般白0(ffffff)</param>
    public string InsertColorcode(RewardData iRewardData, params EColorcode[] iEColorcode)
    {
        // Returns an empty string when the reward's item id is not in the item table.
        ItemData outItem;
        if (Singleton<Data>.Inst.itemData.TryGetValue(iRewardData.itemId, out outItem))
        { return this.InsertColorcode(outItem, iEColorcode); }
        return string.Empty;
    }

    public string InsertColorcode(ItemData iItemData, params EColorcode[] iEColorcode)
    {
        // With no codes given, the item's own rarity color is used through the EItemColor
        // overload; otherwise the first given code is used.
        if (iEColorcode.Length == 0)
        {
            return this.InsertColorcode(Text.Get(iItemData.name), iItemData.color);
        }
        else 
        { 
            return this.InsertColorcode(Text.Get(iItemData.name), iEColorcode);
        }
    }

    public string InsertColorcode(string istring, params EColorcode[] iEColorcode)
    {
        // Only the first code is used and any further codes are ignored. With none, the text comes
        // back unchanged.
        if (iEColorcode.Length < 1)
        {
            return istring;
        }

        // The result is the prefix from Consts.InsertColorAy for the code, then the text, then
        // [-].
        return string.Format("{0}{1}{2}",
            Consts.InsertColorAy[(byte)iEColorcode[0]], istring, "[-]");
    }

    /// <summary>
    /// 依照Color設定顏色
    /// </summary>
    public string InsertColorcode(string istring, EItemColor iEItemColor)
    {
        // The prefix comes from Consts.Rare_InsertColorAy, indexed by the color's byte value.
        return string.Format("{0}{1}{2}",
            Consts.Rare_InsertColorAy[(byte)iEItemColor], istring, "[-]");
    }

    public string InsertHeroColorcode(ItemData iItemData)
    {
        // Same shape, but the prefix comes from the hero tier table indexed by the item's color.
        return string.Format("{0}{1}{2}",
            Consts.Hero_Tier_ColorCode[(byte)iItemData.color], Text.Get(iItemData.name), "[-]");
    }
    
    #endregion

    #region Debug
    /// <summary>
    /// Logs the server-sent state and then every mission table row. It reads the special mission
    /// and every daily slot, so all of them must be set.
    /// </summary>
    public void Show()
    {
        D.Log("累積積分 = " + this.GetScore);
        D.Log("免費刷新次數 = " + this.GetRefreshCount);
        D.Log("完成次數 = " + this.GetCompleteCount);
        D.Log("特殊任務ID = " + this.GetSpecialMission.Id);
        for (int i = 0; i < this.GetSpecialMission._Data.Length; i++)
        {
            D.Log("特殊任務:[" + i + "]任務型態 = " + this.GetSpecialMission._Data[i].Type);
            D.Log("特殊任務:[" + i + "]是否完成 = " + this.GetSpecialMission._Data[i].Result);
        }
        D.Log("-----------------我是分隔線-----------------");
        for (int i = 0; i < this.GetDailyMissionData.Length; i++)
        {
            D.Log("每日任務:[" + i + "]索引 = " + this.GetDailyMissionData[i].index);
            D.Log("每日任務:[" + i + "]任務ID = " + this.GetDailyMissionData[i].DailyMission.Id);
            D.Log("每日任務:[" + i + "]完成次數 = " + this.GetDailyMissionData[i].DailyMission.Number);
        }
        D.Log("-----------------以上為Server傳來資料、以下為串表資料-----------------");
        foreach (var v in Singleton<Data>.Inst.missionData.Values)
        {
            D.Log(string.Format("任務編號:{0} 開關:{1} 任務型態:{2} 任務名稱:{3} 任務說明:{4} 任務分類:{5} 能否重解:{6} 標記編號:{7} 任務條件:{8} 任務參數[1]:{9} 任務參數[2]:{10} 任務參數[3]:{11} 積分:{12} 前往介面:{13} 圖片名:{14}",
                v.Id, v.Seitch, v.Type, v.Name, v.Explanation, v.Sort, v.Reset, v.FlagId, v.Condition, v.Parametric[0], v.Parametric[1], v.Parametric[2], v.Fraction, v.GoUI, v.ICon));
        }
    }
    #endregion
}
