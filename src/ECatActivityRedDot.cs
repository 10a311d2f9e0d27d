/// <summary>
/// Sub kinds of protocol 20; Role.Send_20_060 sends Operate (60).
/// </summary>
public enum ECatActivityRedDot : byte
{
	Operate = 60
}
