public enum EStage : byte
{
	None,
	Arena,
	Town,
	GuildChallenge,
	CreateRole,
	Quest,
	Activity_AtkCity,
	NewHand,
	ChipPlunder,
	WorldRandomEvent,
	Activity_BattleWL,
	ELite,
	EWorldRandomEvent
}
