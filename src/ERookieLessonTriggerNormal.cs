/// <summary>
/// Ushort enum with a single lesson trigger at 0.
/// </summary>
public enum ERookieLessonTriggerNormal : ushort
{
	NavigateSkyworld
}
