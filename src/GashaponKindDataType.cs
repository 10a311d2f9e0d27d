/// <summary>
/// Hero box kind (HeroBox2Data_C).
/// </summary>
public struct GashaponKindDataType
{
	public EGashaponKind Kind;
	public uint Illustrate;
	public uint Ensure;
	public string Material;
}
