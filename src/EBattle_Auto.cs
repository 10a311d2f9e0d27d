/// <summary>
/// Auto battle modes; OnClick_AutoBattle steps through them with += 1, past AtkAndSkill back to None.
/// </summary>
public enum EBattle_Auto : byte
{
	None,
	Atk_Only,
	AtkAndSkill
}
