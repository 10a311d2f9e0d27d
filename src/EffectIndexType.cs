/// <summary>
/// Owner ids (and sort orders) that screens give their frame effects in Effect.Play.
/// </summary>
public static class EffectIndexType
{
	public const byte RelationHeroFrame_RelationHero = 1;
	public const byte RelationHeroFrame_Call = 2;
	public const byte MyRoles_HeroFrame = 3;
}
