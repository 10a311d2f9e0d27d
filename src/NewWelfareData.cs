/*
 * Defines one welfare entry by id and target number, with its server item grants.
 */
using UnityEngine;

public struct NewWelfareData
{
	public ushort NewWelfareID;
	public uint TargetNum;
	[myatt(6)]
	public WelfareServerItemData[] welfareServerItemData;
}
