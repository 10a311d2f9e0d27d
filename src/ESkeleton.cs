public enum ESkeleton : byte
{
	Big,
	Man,
	Animator_00004,
	Woman,
	Animator_00005
}
