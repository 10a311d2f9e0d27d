/// <summary>
/// Cookie (stamina meal) row (EatCookieData_C): the hours it is open.
/// </summary>
public struct EatCookieData
{
	public byte id;
	public byte isOpen;
	public byte kind;
	public uint stringID;
	public byte startTime;
	public byte endTime;
}
