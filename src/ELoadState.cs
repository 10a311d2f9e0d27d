/// <summary>
/// Load progress enum: New 0, Loading 1, Ok 2.
/// </summary>
public enum ELoadState
{
	New = 0,
	Loading = 1,
	Ok = 2
}
