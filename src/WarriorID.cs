/// <summary>
/// Ids stored as a ushort; the only member, MaZhen, has the value 0.
/// </summary>
public enum WarriorID : ushort
{
	MaZhen
}
