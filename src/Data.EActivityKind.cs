public partial class Data
{
	/// <summary>
	/// Activity ids by kind, the keys of m_DactivityData; the same numbers as EActivityType.
	/// </summary>
	public enum EActivityKind : byte
	{
		Pinjiu = EActivityType.PinJiu
	}
}
