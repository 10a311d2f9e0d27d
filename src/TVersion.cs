/*
 * Holds the executable version and the data version as separate strings.
 */
using UnityEngine;

public struct TVersion
{
	public string ExeVer;
	public string DataVer;
}
