/// <summary>
/// Byte enum: None is 0, then seven phase states 1 to 7.
/// </summary>
public enum EPhaseState : byte
{
	None,
	WaitForLink,
	Loading,
	DelayEnd,
	PlayAnimation,
	Ready,
	Running,
	NotReady
}
