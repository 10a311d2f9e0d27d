/// <summary>
/// Byte enum: None is 0, then two camera effects, 1 and 2.
/// </summary>
public enum ESkillCameraEffect : byte
{
	None,
	FollowAnimator,
	FollowAnimatorHalf
}
