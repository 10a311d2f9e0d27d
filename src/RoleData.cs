/*
 * Holds the player's account values: level and experience, money, cash split into deposit and
 * handsel parts, physical and energy counters with their limits, login and reward state, and guild
 * currencies. maxExp and expRate read the shared level table in Data.
 */
using System;


public class RoleData		//資料載體
{
	public uint exp;
	public ushort level;
	public uint money;
	public uint DepositCash;
	public uint HandselCash;

    public DateTime createDateTime { get { return DateTime.FromOADate(createOADate); } }
    /// <summary>
    /// The sum of DepositCash and HandselCash, computed on each read.
    /// </summary>
    public uint cash
    {
        get
        {
            return this.DepositCash + this.HandselCash;
        }
    }

	public byte vip;

	public ushort physical;
	public ushort physicalLimit;
	public ushort physicalRestoreTime;

	public uint prestige;
    public double createOADate;

    public uint maxExp
    {
        get
        {
            // Returns the required exp of the next level, so level 10 reads lvData[11]. When there
            // is no next level, the result is 0.
            return (Singleton<Data>.Inst.lvData.ContainsKey((ushort)(this.level + 1)) ? Singleton<Data>.Inst.lvData[(ushort)(this.level + 1)].m_RequireExp : 0);
        }
    }

    public float expRate
    {
        get
        {
            // A maxExp of 0 marks the top level, and the rate then shows 1. Otherwise exp 250 of
            // 1000 gives 0.25.
            return (float)(this.maxExp != 0 ? (float)((double)this.exp / (double)this.maxExp) : 1);
        }
    }

	public uint activitySavePoint;
	public uint activitySpendPoint;

	public bool firstSavePoint;

	public byte dailyAwardFlag;
	public ushort dailyLoginDays;
	public byte continueLoginDays;

	public uint totalDepositCash;
	public string giftCode = string.Empty;

	public byte iconID;
	public byte frameID;

	public byte[] savePoiteGetRewardCount = new byte[10];

	public ushort energy;
	public ushort energyLimit;
	public ushort energyRestoreTime;

	public uint m_GuildMoney;
	public uint m_GuildReputation;
	public byte m_MoneyTreeStage;
	public uint m_MoneyTreeAmount;

	public uint m_Arenacoin;

	public uint m_Arrow;
    public uint m_GuildId;
}
