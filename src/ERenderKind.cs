public enum ERenderKind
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
