/// <summary>
/// Byte enum: FlyIn 0, FlyOut 1, BossIn 2, all set explicitly.
/// </summary>
public enum EInterlude : byte
{
    FlyIn = 0,
    FlyOut = 1,
    BossIn = 2
}
