/// <summary>
/// Byte enum in declaration order, from None at 0 through Complete at 8.
/// </summary>
public enum EGameState : byte
{
	None = 0,
	PlayLogo,
	LoadFirstUI,
	LoadText,
	LoadData,
	LoadAssets,
	LoadUI,
    LoadCoimbineInfo,
	Complete
}
