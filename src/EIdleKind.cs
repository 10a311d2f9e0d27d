/// <summary>
/// 待机种类
/// </summary>
public enum EIdleKind : byte
{
    /// <summary>
    /// Starts at 1; zero is not a named idle kind.
    /// </summary>
    Normal = 1,
    Battle = 2
}
