/// <summary>
/// Constant values; the treasure hunt lesson needs energy 2.
/// </summary>
public enum EConstValue : byte
{
	Indiana_Open_Energy = 2
}
