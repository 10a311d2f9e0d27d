//技能状态中， 保证以下几个int是相同的 免疫对应的效果
public enum EHitFlag
{
	/// <summary>
	/// No zero member; values 1 to 5 must keep their current numbers.
	/// </summary>
	Dodge = 1,
	Critical = 2,
	Block = 3,
	Resist = 4,
	Destiny = 5
}
