public enum EWhereToGuild
{
	Non,
	Main,
	Feats,
	Mission
}
