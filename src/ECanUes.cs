/// <summary>
/// Byte enum of four levels, from None at 0 to All at 3.
/// </summary>
public enum ECanUes : byte
{
    None = 0,
    OnlyRole,
    OnlyWarrior,
    All,
}
