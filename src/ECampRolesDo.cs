public enum ECampRolesDo
{
	Die,
	Disappear
}
