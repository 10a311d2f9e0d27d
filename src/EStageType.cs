/// <summary>
/// Values of StageData.m_StageType; Puzzle is the quest stage (EStage.Quest).
/// </summary>
public enum EStageType : byte
{
	Puzzle = (byte)EStage.Quest
}
