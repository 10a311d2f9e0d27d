public enum EMallEventType
{
	/// <summary>
	/// FirstPay starts at 1; Max equals twelve, one past GetPhysical.
	/// </summary>
	FirstPay = 1,	//首冲
	TotalPay = 2,	//累计充值
	TotalSpend = 3,	//累计消费
	DailyPay = 4,	//单笔充值
	DailySpend = 5,	//单笔消费
	MoneyTree = 6,	//摇钱树
	Growup = 7,	//成长基金
	GrowupEX = 8,	//成长基金+
	OnLineReward = 9,	//在线好礼
	PeopleWelfare = 10,	//全民福利
	GetPhysical = 11,	//领体力
	Max = 12
}
