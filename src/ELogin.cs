/// <summary>
/// Byte enum running from ServerList at 0 through Reconnect at 3, with None last at 4.
/// </summary>
public enum ELogin : byte
{
    ServerList,
    Rigister,
    Login,
    Reconnect,
    None
}
