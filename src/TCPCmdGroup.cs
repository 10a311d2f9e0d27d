/// <summary>
/// Main kinds of the checks that no reply answers (sent with wait off). Found by name: the file
/// hash goes with the role's kind 2, the fight check with the stage's kind 10.
/// </summary>
public enum TCPCmdGroup : byte
{
	CmdGroupPlayerEx = 2,
	CmdGroupPlay = 10
}
