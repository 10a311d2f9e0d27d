// The state of the version and download checks; it stands inside RMSGlobal and is named from outside too.
global using EVersionState = RMSGlobal.EVersionState;

public partial class RMSGlobal
{
	/// <summary>
	/// Normal (also None) lets the game go on; every other state stops it.
	/// </summary>
	public enum EVersionState
	{
		Normal,
		None = Normal,
		NONE = Normal,
		FTPCheckError,
		GameVersionError,
		LoadCheckError,
		SaveDataError,
		NetworkError
	}
}
