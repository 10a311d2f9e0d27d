/*
 * Holds one achievement definition and a snapshot of the player's progress counters that
 * achievement conditions are checked against. AchievementData2.GetColor maps the Leve tier to a
 * color in Consts.Achievement. The AchievementCondition constructor takes some counters from the
 * Role and Society singletons and reads the rest from the packet in a fixed order. It then counts
 * the Warrior singleton's heroes by current and by starting rank. Each packet Get consumes the
 * next value, so the reads must stay in the order shown.
 */
using System.Collections.Generic;

public struct AchievementData2
{
    public ushort Id;
    public byte Seitch;
    public bool Hide;
    public UIFeats.ETab ETab;
    public byte ChildTab;
    public uint ChildTabID;
    public byte Leve;
    public string PicStr;
    public uint PicId;
    public uint Explanation;
    public EAchievementkind Condition;
    [myatt(4)]
    public uint[] ConditionParamete;
    public byte UILinkID;
    public ushort CompleteMark;
    public ushort AwardMark;
    [myatt(3)]
    public RewardData[] Reward;
    /// <summary>
    /// Tiers pair up: 2/12 give Green, 3/13 Blue, 4/14 Purple and 5/15 Gold, so Leve 13 gets the
    /// same color as 3. Every other value, such as 0, 1 or 6, gives White. The enum is cast to byte
    /// and used as the index into Consts.Achievement.
    /// </summary>
    public UnityEngine.Color GetColor()
    {
        EItemColor iItemColor;
        switch (Leve)
        {
            case 2:
            case 12:
                iItemColor = EItemColor.Green;
                break;
            case 3:
            case 13:
                iItemColor = EItemColor.Blue;
                break;
            case 4:
            case 14:
                iItemColor = EItemColor.Purple;
                break;
            case 5:
            case 15:
                iItemColor = EItemColor.Gold;
                break;
            default:
                iItemColor = EItemColor.White;
                break;
        }
        return Consts.Achievement[(byte)iItemColor];
    }
}
public struct AchievementCondition
{
    public ushort Leve;
    public byte VIP;
    public ushort SignIN;
    public ushort SignIN_AllDay;
    public uint Spend_Silver;
    public uint Spend_Gold;
    public uint Store_Gold;
    public uint Fail;
    public uint TeamPower;
    public ushort Heronumber;
    public uint HeroMartialArts;
    public uint Sorts;
    public uint ClothesFraction;
    public byte ClothesSteelCombination;
    public uint ClothesNumber;
    public uint SnatchTreasure;
    public uint AssistanceTreasure;
    public uint WineFraction;
    public uint Steelcombination;
    public uint SteelTime;
    public uint SteelNumber;
    public ushort SocietyLeve;
    public uint SocietySignature;
    public uint Demonstrate;
    public uint Friends;
    public uint CarryFriends;
    public uint WineNumber;
    public uint EyesightNumber;
    public uint EyesightFraction;
    public uint SteelComobo;
    public uint ClothesComobo;
    public Dictionary<ERanking, uint> Rank;
    public Dictionary<EHeroRank, byte> HeroRank_Initial;
    public Dictionary<EHeroRank, byte> HeroRank;

    /// <summary>
    /// Reordering, adding or removing any Get shifts every later field. Level, VIP, daily login
    /// days, total deposit and guild level come from singletons, as they stand when the constructor
    /// runs.
    /// </summary>
    public AchievementCondition(Packet packet)
    {
        #region 封包
        Leve = Singleton<Role>.Inst.roleData.level;
        VIP = Singleton<Role>.Inst.roleData.vip;
        SignIN_AllDay = Singleton<Role>.Inst.roleData.dailyLoginDays;
        Spend_Silver = packet.Get<uint>(0u);
        Spend_Gold = packet.Get<uint>(0u);
        Store_Gold = Singleton<Role>.Inst.roleData.totalDepositCash;
        
        Fail = packet.Get<uint>(0u);
        TeamPower = packet.Get<uint>(0u);
        Heronumber = packet.Get<ushort>((ushort)0);
        HeroMartialArts = packet.Get<uint>(0u);
        AssistanceTreasure = packet.Get<uint>(0u);
        SnatchTreasure = packet.Get<uint>(0u);
        WineFraction = packet.Get<uint>(0u);
        SteelComobo = packet.Get<uint>(0u);
        SteelTime = packet.Get<uint>(0u);
        SteelNumber = packet.Get<uint>(0u);
        SocietyLeve = Singleton<Society>.Inst.m_PlayerGuildData.GuildLv;
        SocietySignature = packet.Get<uint>(0u);
        Demonstrate = packet.Get<uint>(0u);
        this.Friends = packet.Get<uint>(0u);
        CarryFriends = packet.Get<uint>(0u);

        // This count is followed by that many uint values, and the i-th one is keyed as
        // (ERanking)i. Ranks therefore arrive in enum order starting at 0.
        ushort RankNum = packet.Get<ushort>((ushort)0);
        Rank = new Dictionary<ERanking, uint>(RankNum);
        for (byte i = 0; i < RankNum; ++i)
            Rank.Add((ERanking)i, packet.Get<uint>(0u));

        // On the wire this is a single byte, widened into the uint field.
        Steelcombination = packet.Get<byte>((byte)0);
        SignIN = packet.Get<ushort>((ushort)0);
        ClothesFraction = packet.Get<uint>(0u);
        ClothesComobo = packet.Get<uint>(0u);
        ClothesSteelCombination = packet.Get<byte>((byte)0);
        ClothesNumber = packet.Get<uint>(0u);
        WineNumber = packet.Get<uint>(0u);
        EyesightNumber = packet.Get<uint>(0u);
        EyesightFraction = packet.Get<uint>(0u);
        Sorts = packet.Get<uint>(0u);

        // Both dictionaries are created before the call because GatWarriorData clears and fills
        // them. A struct constructor may call an instance method only after every field has been
        // assigned.
        HeroRank_Initial = new Dictionary<EHeroRank, byte>();
        HeroRank = new Dictionary<EHeroRank, byte>();
        GatWarriorData();
        #endregion
    }

    /// <summary>
    /// Counts every warrior twice: once by its current star and once by the LowestRank of its hero
    /// definition. For example, two warriors at star 3 whose definitions start at rank 1 give
    /// HeroRank[3] = 2 and HeroRank_Initial[1] = 2. Clearing first makes a repeated call recount
    /// instead of adding on.
    /// </summary>
    void GatWarriorData()
    {
        HeroRank.Clear();
        HeroRank_Initial.Clear();
        foreach (WarriorSaveData warriorSaveData in Singleton<Warrior>.Inst.warriors.Values)
        {
            HeroData iheroData;
            Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)warriorSaveData.npcId, out iheroData);

            //計算現在
            if (!HeroRank.ContainsKey((EHeroRank)warriorSaveData.star))
                HeroRank.Add((EHeroRank)warriorSaveData.star, 0);

            //計算最初
            if (!HeroRank_Initial.ContainsKey(iheroData.LowestRank))
                HeroRank_Initial.Add(iheroData.LowestRank, 0);

            // The checks above have already added both keys, so these increments cannot miss.
            HeroRank[(EHeroRank)warriorSaveData.star]++;
            HeroRank_Initial[iheroData.LowestRank]++;
        }
    }
}
