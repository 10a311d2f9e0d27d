/// <summary>
/// Byte enum of five guide kinds with consecutive values 0 to 4.
/// </summary>
public enum ERGuideKind : byte
{
	ArrowDialog,
	MGirlDialog,
	LGirlDialog,
	ArrowPingPong,
	ArrowLoop
}
