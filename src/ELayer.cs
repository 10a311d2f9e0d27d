/// <summary>
/// Unity layers that taps are cast against.
/// </summary>
public enum ELayer : byte
{
	Default = Consts.Unity_Layer_Default,
	Role = Consts.Unity_Layer_Role,
	Guild = 16
}
