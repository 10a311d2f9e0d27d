/// <summary>
/// Byte enum: None 0, Skill 1, StartPoint 2, WalkObstacle 3.
/// </summary>
public enum EObjectTeleport: byte
{
	None = 0,
	Skill = 1,
	StartPoint = 2,
	WalkObstacle = 3
}
