/// <summary>
/// Two small rows: a physical amount per tag id, and an account's id, name and level.
/// </summary>
public class GetPhysicalData
{
	public ushort TagID;
	public byte Physical;
}

public class ServerAccountData
{
	public ushort Id;
	public string Name = string.Empty;
	public ushort level;
}
