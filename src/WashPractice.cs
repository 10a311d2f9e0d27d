/*
 * Pairs a value with a byte weight; PurifyData holds an array of these.
 */
using UnityEngine;

public struct WashPractice
{
	public ushort Value;
	public byte Weights;
}
