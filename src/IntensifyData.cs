/// <summary>
/// Strengthening row (intensify_C): the value added at each of levels 0 to 100.
/// </summary>
public struct IntensifyData
{
	public ushort id;
	public EAttributeEffect valueType;
	public ushort[] eachLvValue;
}
