/// <summary>
/// Byte enum of five tabs, from Info at 0 through Store at 4 in order.
/// </summary>
public enum EGuildTab : byte
{
    Info = 0,
    Build,
    Party,
    War,
    Store
}
