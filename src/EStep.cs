public enum EStep
{
	Non,
	TransportInfo,
	EditTeam
}
