/// <summary>
/// A byte enum declared with no named values at all.
/// </summary>
public enum EBaseAttribute : byte
{
}
