/// <summary>
/// Stage types (StageData.m_StageType); the AtkCity stages are type 4, the BattleWL stages 14 and the arena 12.
/// </summary>
public enum EStage : byte
{
	None = 0,
	Town = 1,
	Quest,
	CreateRole,
	Activity_AtkCity = 4,
	NewHand,
	ELite,
	ChipPlunder,
	WorldRandomEvent,
	GuildChallenge,
	Arena = 12,
	Activity_BattleWL = 14,
	EWorldRandomEvent = WorldRandomEvent
}
