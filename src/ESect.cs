public enum ESect : byte
{
	ShingTianMen,
	FengYunGu,
	WuJiYiGung,
	DuLungJiau,
	ShiuanJianMen,
	Other,
	Shaolin,
	Wudang,
	Emei,
	Kongtong,
	Kunlun,
	Gaibang
}
