/// <summary>
/// Byte enum of thirteen trigger function flags, consecutive values 0 to 12.
/// </summary>
public enum EStageTriggerFunctionFlag : byte
{
	defaultEnable,
	startPlay,
	endChange,
	endPlay,
	onRole,
	outRole,
	outSwitch,
	changePhase,
	enterEvent,
	isObstacle,
	ignorePhase,
	exitEvent,
	repeatTrigger
}
