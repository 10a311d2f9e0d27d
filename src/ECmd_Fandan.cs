/// <summary>
/// Tensha pill requests (main kind 22): the list is 24, answered by Protocol_022_024 (as
/// UITenshaDan sends it). Found by name, as nothing answers it (sent with wait off): the buffer
/// id is 27, a free sub after the pills' 23 to 26.
/// </summary>
public enum ECmd_Fandan : byte
{
	FanDanInfo = 24,
	GetBufferId = 27
}
