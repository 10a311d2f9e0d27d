/// <summary>
/// Byte enum of five transport states, numbered 0 to 4.
/// </summary>
public enum ETransportState : byte
{
	SuccessNotGain,
	Fail,
	GainEnd,
	NotGain,
	OtherGain
}
