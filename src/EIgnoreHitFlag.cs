// Another name of EIgnoreFlag, the bits of DamageParas.IgnoreFlag.
global using EIgnoreHitFlag = EIgnoreFlag;
