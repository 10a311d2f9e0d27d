public enum ECmdGroup : byte
{
	Cmd_Fandan
}
