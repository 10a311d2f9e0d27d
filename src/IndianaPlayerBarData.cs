/// <summary>
/// One player row in the Indiana screen; the hero id and hero level arrays are read pairwise by
/// index.
/// </summary>
public class IndianaPlayerBarData
{
    public IndianaPlayerBarData()
    {
    }

    public byte PlayerIndex; //玩家1~5
    public uint PlayerID; //玩家ID
    public string PlayerName; //玩家名字
    public uint PlayerPowerValue; //玩家戰力
    public EGender PlayerGender; //玩家性別
    public ushort[] PlayerHeroesID; //玩家使用的俠客
    public ushort[] PlayerHeroesLv; //玩家使用的俠客等級
    public EFriendOrFoePlayerType PlayerType; //玩家類型
}
