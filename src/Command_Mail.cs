public enum Command_Mail : byte
{
	PackageItemRecieve,
	ServerMailRead
}
