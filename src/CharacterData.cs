/// <summary>
/// What an appearance reads from its character row, whether a hero (HeroData) or an npc
/// (NpcData).
/// </summary>
public interface CharacterData
{
	uint GetNameStrIndex();
	ushort GetAIID();
	EWeapon GetWeapon();
	ushort[] GetBattleSkills();
	float GetMoveSpeed();
	ushort GetRadius();
	ushort GetHeight();
	string GetModelName(byte iStar = 0);
	string GetMaterialName(byte iStar = 0);
	ESkeleton GetAnimatorIndex();
	float GetAITryDurationSec();
	BitMultiFlag GetBeResistFlag();
	BitMultiFlag GetResistFlag();
	BitMultiFlag GetImmuneFlag();
}
