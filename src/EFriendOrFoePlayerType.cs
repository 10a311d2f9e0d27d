public enum EFriendOrFoePlayerType
{
    /// <summary>
    /// Values start at 1; zero matches no named type.
    /// </summary>
    NPC = 1,    //假玩家
    RealPlayer, //真玩家
    DataError,  //数据错误
}
