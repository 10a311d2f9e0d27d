/// <summary>
/// Sound ids (Audio.PlaySound) of the common interface sounds.
/// </summary>
public static class ePublicSE
{
	public const ushort eUI_UpLevel = 1;
	public const ushort eUI_RateScroll = 2;
	public const ushort eUI_BtnClick = 3;
}
