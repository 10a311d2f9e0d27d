public enum EGender : byte
{
	/// <summary>
	/// Max equals the two genders and can serve as an array size.
	/// </summary>
	Girl = 0,
	Boy = 1,
	Max = 2
}
