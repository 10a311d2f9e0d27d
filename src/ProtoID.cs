public enum ProtoID : byte
{
	Indiana
}
