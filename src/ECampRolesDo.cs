/// <summary>
/// Two outcomes for roles: Die at zero and Disappear at one.
/// </summary>
public enum ECampRolesDo : byte
{
	Die,
	Disappear
}
