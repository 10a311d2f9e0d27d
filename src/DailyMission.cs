/// <summary>
/// A daily mission as the server sends it: the mission id and the progress made.
/// </summary>
public struct DailyMission
{
	public ushort Id;
	public uint Number;
}
