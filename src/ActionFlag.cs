/// <summary>
/// A ushort enum whose only member, CanClickBuildUI, is zero.
/// </summary>
public enum ActionFlag : ushort
{
	CanClickBuildUI
}
