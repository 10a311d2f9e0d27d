/// <summary>
/// Bits of the resistance flags (BitMultiFlag); Total is their count.
/// </summary>
public static class EResistF
{
	public const int Man = 0;
	public const int Woman = 1;
	public const int Defend = 2;
	public const int Attack = 3;
	public const int Support = 4;
	public const int Sword = 5;
	public const int PoleWeapon = 6;
	public const int HeavyWeapon = 7;
	public const int Fist = 8;
	public const int Shaolin = 9;
	public const int Wudang = 10;
	public const int Emei = 11;
	public const int Kongtong = 12;
	public const int Kunlun = 13;
	public const int Gaibang = 14;
	public const int Total = 15;
}
