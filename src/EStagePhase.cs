/// <summary>
/// Byte enum of three stage phases, numbered 0 to 2.
/// </summary>
public enum EStagePhase : byte
{
	Now,
	Next_Success,
	Next_Fail
}
