public enum EWelfareType
{
	Discount,
	Daily,
	Mission,
	FightUp,
	Levelup,
	Consume
}
