/// <summary>
/// A byte enum declared without any named values.
/// </summary>
public enum EChargeAttackMode : byte
{
}
