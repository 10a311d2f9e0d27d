/// <summary>
/// Kind of a reward, read as a byte; Empty (also EReward_Min, None) is no reward.
/// </summary>
public enum EReward : byte
{
	Empty = 0,
	EReward_Min = 0,
	None = 0,
	Exp,
	Money,
	Cash,
	Achieve,
	GuildDevelop,
	Vip,
	GuildMoney,
	WarriorExp,
	Physical,
	Energy,
	ClientItem,
	GangCallPeople,
	Item,
	PVPMoney,
	Gold,
	Experience,
	ActionPoint
}
