/// <summary>
/// Animator (skeleton) of a model, read as a byte; Animator_0000N is N.
/// </summary>
public enum ESkeleton : byte
{
	Big = 1,
	Man,
	Woman,
	Animator_00004,
	Animator_00005
}
