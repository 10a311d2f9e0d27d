/// <summary>
/// Zone reports (main kind 4). A failed move is 101, answered by the forced move
/// Protocol_004_101 (role id and position, as the report sends). Found by name, as nothing
/// answers them: the trigger's phase change, enter and exit are 14, 15 and 16, free subs after
/// the plant changes 4-12 and 4-13.
/// </summary>
public enum ShortType : byte
{
	Stage_MoveFail = 101,
	Object_PhaseChange = 14,
	Object_TriggerEnter = 15,
	Object_TriggerExit = 16
}
