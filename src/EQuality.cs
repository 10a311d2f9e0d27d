public enum EQuality
{
	None,
	Low,
	High,
	Medium
}
