/*
 * Pairs a numeric text index with the text string it stands for.
 */
using UnityEngine;

public struct UseTextData
{
	public uint idx;
	public string text;
}
