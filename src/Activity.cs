/// <summary>
/// Activity requests (main kind 20); the activity info is 60, as Role.Send_20_060 and its answer Protocol_020_060.
/// </summary>
public enum Activity : byte
{
	Sc_ChestComplete = 60
}
