/// <summary>
/// Byte enum of five trigger events, numbered 0 to 4.
/// </summary>
public enum ETriggerEvent : byte
{
	Flag,
	Skill,
	EarthQuake,
	CenterMessage,
	Sequencer
}
