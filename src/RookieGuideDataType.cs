/*
 * Defines one guide lesson: its flag, trigger conditions, sound, kind, motion, mask alpha, dialog
 * steps and next lesson id.
 */
using UnityEngine;

public struct RookieGuideDataType
{
	public ushort LessonID;
	public ushort LessonFlagID;
	[myatt(3)]
	public RGConditionInfo[] Condition;
	public ushort SoundID;
	public ERGuideKind GuideKind;
	public byte MotionID;
	public byte MaskAlpha;
	[myatt(3)]
	public RGDialogInfo[] DialogIfo;
	public ushort NextLessonID;
}
