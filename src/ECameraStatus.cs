/// <summary>
/// Six camera states, from CameraWanPath at zero to GuildChallenge at five.
/// </summary>
public enum ECameraStatus : byte
{
	CameraWanPath,
	PlayRole,
	NPC,
	Scene,
	WordMap,
	GuildChallenge
}
