/// <summary>
/// Kinds of AICondition.CondKind, from None at zero to HasFeatureHero at seven.
/// </summary>
public enum EAIConditionKind : byte
{
	None,
	FirstAction,
	ManyEnemy,
	HPRate_Self,
	HPRate_Friend,
	Status_Self,
	Statis_Friend,
	HasFeatureHero
}
