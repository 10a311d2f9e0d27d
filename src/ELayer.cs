public enum ELayer
{
	Role,
	Guild,
	Default
}
