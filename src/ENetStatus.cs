/// <summary>
/// 网络状态
/// </summary>
public enum ENetStatus : byte
{
    //未连通
    None = 0,
    //连接中
    Connecting = 1,
    //已连接
    Connected = 2,
    //可登陆状态
    CanLogin = 3,
    //断开连接(正常情况下)
    Disconnecting = 4,
    //断开连接
    Disconnected = 5,
    //网络异常
    Error = 6
}
