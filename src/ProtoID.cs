/// <summary>
/// Main kinds of protocol; the treasure hunt is 6 (Protocol_006_*).
/// </summary>
public enum ProtoID : byte
{
	Indiana = 6
}
