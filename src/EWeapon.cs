/// <summary>
/// Byte enum: None 0, kinds 1–4; GetNormalAttackID turns Sword into skill id 1.
/// </summary>
public enum EWeapon : byte
{
	None,
	Sword,
	PoleWeapon,
	HeavyWeapon,
	Fist
}
