public enum EStageBasic : byte
{
	EnterNewStage
}
