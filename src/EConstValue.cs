public enum EConstValue : byte
{
	Indiana_Open_Energy
}
