/// <summary>
/// Byte enum: Reward 1, Special 2, Mission 3; 0 names no member.
/// </summary>
public enum EMissionSort : byte
{
    Reward = 1,
    Special,
    Mission
}
