/// <summary>
/// Formula row (FormulaData_C): the formula number and its five constants A to E.
/// </summary>
public struct FormulaData
{
	public ushort Id;
	public byte formulaNo;
	public ushort A;
	public ushort B;
	public ushort C;
	public ushort D;
	public ushort E;
}
