/// <summary>
/// A welfare entry the server closes.
/// </summary>
public struct EndWelfareData
{
	public ushort EndWelfareID;
}
