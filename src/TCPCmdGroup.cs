public enum TCPCmdGroup : byte
{
	CmdGroupPlayerEx,
	CmdGroupPlay
}
