/// <summary>
/// Hard levels of a stage (StageData.m_HardLevel), 1 to 3; the level less one indexes Role.m_HighestStageID.
/// </summary>
public enum EStageDifficulty : byte
{
	Normal = 1,
	Nightmare = 2,
	Hell = 3,
	Hard = Nightmare
}
