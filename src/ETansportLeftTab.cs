public enum ETansportLeftTab
{
	Transport,
	Robbery,
	NameList
}
