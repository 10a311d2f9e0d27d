/// <summary>
/// 通用奖励
/// </summary>
public enum ECommonReward : byte
{
	/// <summary>
	/// Values are sparse byte codes, not positions; for example, 3 to 8 name no member.
	/// </summary>
	Exp = 1,
	Coin = 2,
	StoreCoin = 9,
	Item = 10,
    Achievement = 14,
	Prestige = 18,
	LuckyBag = 20,
	GuildRep = 22,
    VipInt = 27,
    ItemOfClint = 36,
	OldMoney = 37,
    HeroExp = 38,
    designation = 39,
}
