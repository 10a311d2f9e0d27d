/*
 * Obsolete-marked byte enum with four codes from 0 to 3; using System supplies ObsoleteAttribute.
 */
using System;

[Obsolete]
public enum EModelUseKind : byte
{
	None = 0,
	User3D = 1,
	User2D = 2,
	UserAnimation = 3
}
