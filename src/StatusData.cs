/// <summary>
/// Describes one status effect row. isDebuff covers every harmful status that is not Damage. isDOT
/// covers only harmful Damage statuses with a positive interval, so no status is both. Good
/// statuses are neither.
/// </summary>
public class StatusData
{
	public ushort Id;
	public bool IsGood;
	public ushort GroupID;
	public EStatusReplaceRule ReplaceRule;
	public EStatusKind Kind;
	public ushort DurationFormula;
	public ushort IntervalFormula;
	public EDamageType hurtKind;
	public ushort hurtValueFormula;
	[myatt(3)]
	public AttributeEffect[] attributeAdd;
	public ushort VampireRateFormula;
	[myatt(2)]
	public SkillEffect[] effects;
	public EStatusAnimation roleAnimation;
	public ushort roleScale;
	public byte roleColor;
	public byte roleAlpha;
	public bool CannotRemove;
	public ushort icon;
	public byte priority;

	public bool isDebuff
	{
		get
		{
			return this.Kind != EStatusKind.Damage && !this.IsGood;
		}
	}

	public bool isDOT
	{
		get
		{
			return this.Kind == EStatusKind.Damage && !this.IsGood && this.IntervalFormula > 0;
		}
	}
}
