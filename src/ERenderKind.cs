/// <summary>
/// Byte enum: None is 0, then eleven render kinds 1 to 11.
/// </summary>
public enum ERenderKind : byte
{
	None,
	Main,
	City,
	Battle,
	UI3D,
	Login,
	Treasure,
	CreateRole,
	ModelShow,
	WorldMap,
	UI3DNearly,
	LookNPC
}
