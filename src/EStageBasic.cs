/// <summary>
/// Zone requests (main kind 4); entering a zone is 1, as Protocol_004_001.
/// </summary>
public enum EStageBasic : byte
{
	EnterNewStage = 1
}
