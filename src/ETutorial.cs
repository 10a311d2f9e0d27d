/// <summary>
/// Byte enum with a single tutorial whose value is 0.
/// </summary>
public enum ETutorial : byte
{
	UI_EQUIPMENT_WASH
}
