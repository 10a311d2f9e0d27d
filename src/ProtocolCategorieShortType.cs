/// <summary>
/// Main kinds of the zone's reports (sent with wait off): the stage and its objects are the zone
/// kind 4 (Protocol_004_*).
/// </summary>
public enum ProtocolCategorieShortType : byte
{
	Stage = 4,
	Object = 4
}
