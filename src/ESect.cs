/// <summary>
/// Sects of a hero (HeroData.Sect), 1 to 6; the second set of names stands for the same six.
/// </summary>
public enum ESect : byte
{
	ShingTianMen = 1,
	FengYunGu,
	WuJiYiGung,
	DuLungJiau,
	ShiuanJianMen,
	Other,
	Shaolin = ShingTianMen,
	Wudang = FengYunGu,
	Emei = WuJiYiGung,
	Kongtong = DuLungJiau,
	Kunlun = ShiuanJianMen,
	Gaibang = Other
}
