// Another name of ESpecHitFlag, the bits of DamageParas.SpecFlag.
global using ESkillStatusSpec = ESpecHitFlag;
