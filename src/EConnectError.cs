//以下类型仅供Event函数传递使用时的表示类型
public enum EConnectError : byte
{
    /// <summary>
    /// ConnectError is 0, so it is the default of an unset EConnectError field.
    /// </summary>
    ConnectError = 0,
    ConnectingError,
    ReceiveMsgError,
    SendMsgError
}
