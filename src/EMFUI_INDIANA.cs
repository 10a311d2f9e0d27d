/// <summary>
/// Treasure map requests (main kind 6), as their answers: the page data 52 (Protocol_006_052),
/// combining 55 (Protocol_006_055).
/// </summary>
public enum EMFUI_INDIANA : byte
{
	UI_INDIANA_SHOW_INDIANA = 52,
	UI_INDIANA_MERGE_ITEM = 55
}
