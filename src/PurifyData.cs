/*
 * Holds one purify entry: value limits, weight bytes and a table of weighted wash values.
 */
using UnityEngine;

public struct PurifyData
{
	public ushort Id;
	public byte Value;
	public ushort BasisValue;
	public ushort MaxValue;
	[myatt(5)]
	public byte[] Weights;
	[myatt(148)]
	public WashPractice[] WashPracticeValue;
}
