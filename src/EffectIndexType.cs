public enum EffectIndexType
{
	RelationHeroFrame_RelationHero,
	RelationHeroFrame_Call,
	MyRoles_HeroFrame
}
