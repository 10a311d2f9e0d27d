/*
 * Obsolete-marked enum of five codes, None 0 through Button_Skip 4; using System supplies
 * ObsoleteAttribute.
 */
using System;

[Obsolete]
public enum EMovieKind
{
	None = 0,
	Sprite_Texture = 1,
	Label_Normal = 2,
	Label_Calligraphy = 3,
	Button_Skip = 4
}
