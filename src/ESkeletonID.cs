/// <summary>
/// Ushort enum with a single skeleton id whose value is 0.
/// </summary>
public enum ESkeletonID : ushort
{
	MaleAttendant
}
