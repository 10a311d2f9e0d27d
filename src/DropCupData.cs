/// <summary>
/// 撞击游戏数据
/// </summary>
public struct DropCupData
{
    /// <summary>
    /// Both score fields are ushort, so each holds 0 to 65535.
    /// </summary>
    public ushort nowScore;
    public byte gameType;
    public ushort maxScore;
    public byte addProbability;
    public byte useGoldNum;
    public byte useSilverNum;
    public uint getPrize;
};
