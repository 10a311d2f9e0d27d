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
