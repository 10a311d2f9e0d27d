/// <summary>
/// When a skill effect plays; None is 0, and the timings from 1 index SkillParticleEffects at value - 1.
/// </summary>
public enum ESkillEffectTiming : byte
{
	None,
	Spell_Main,
	ActionStart_Main,
	Spell_Minor,
	ActionStart_Minor,
	ActionHit,
	Hurt_Main,
	Hurt_Minor
}
