/// <summary>
/// Main kinds of protocol; the Tensha pills are 22 (Protocol_022_023 to 026).
/// </summary>
public enum ECmdGroup : byte
{
	Cmd_Fandan = 22
}
