/// <summary>
/// Byte enum: None is 0 and Role is 1.
/// </summary>
public enum ETargetKind : byte
{
	None,
	Role
}
