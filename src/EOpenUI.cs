public enum EOpenUI : byte
{
    /// <summary>
    /// UI is zero and is the default.
    /// </summary>
    UI = 0,  //打开UI
    TownUI = 1,  //打开城镇界面
    WaitUI = 2   //打开等待界面
}
