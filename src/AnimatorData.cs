/// <summary>
/// Animation timing row (AnimatorData_C): approach time and ten attack hit/total times.
/// </summary>
public struct AnimatorData
{
	public struct AttackTimeData
	{
		public ushort hitTime;
		public ushort totalTime;
	}

	public ushort Id;
	public ushort approachTime;
	public AttackTimeData[] attackTime;
}
