public enum ECameraStatus
{
	CameraWanPath,
	PlayRole,
	NPC,
	Scene,
	WordMap,
	GuildChallenge
}
