public enum ECatActivityRedDot : byte
{
	Operate
}
