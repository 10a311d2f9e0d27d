public enum EGender : byte
{
	/// <summary>
	/// Max equals the two genders and can serve as an array size.
	/// </summary>
	Girl = 0,
	Boy = 1,
	Max = 2,
	Female = Girl,
	Male = Boy,
	/// <summary>
	/// No gender chosen yet; outside the array range.
	/// </summary>
	None = Max
}
