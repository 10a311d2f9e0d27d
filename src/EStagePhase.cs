public enum EStagePhase
{
	Now,
	Next_Success,
	Next_Fail
}
