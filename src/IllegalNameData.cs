/// <summary>
/// A word that names may not hold (IllegalNameData_C, DirtywordData_C).
/// </summary>
public struct IllegalNameData
{
	public ushort Id;
	public string Text;
}
