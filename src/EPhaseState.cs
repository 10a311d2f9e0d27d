public enum EPhaseState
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
