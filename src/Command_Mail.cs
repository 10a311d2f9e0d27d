/// <summary>
/// Social's mail requests (main kind 30). Found by name, as no registered handler reads their
/// answers (Protocol_030_002 reads Letter's batch of ids, not a slot and mail id): taking a
/// package's items is 5 and reading a server mail 6, free subs after the mail kind's 1 to 4.
/// </summary>
public enum Command_Mail : byte
{
	PackageItemRecieve = 5,
	ServerMailRead = 6
}
