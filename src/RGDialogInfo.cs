/*
 * Bundles one guide step's arrow placement with its text context placement.
 */
using UnityEngine;

public struct RGDialogInfo
{
	public RGArrowInfo Arrow;
	public RGContextInfo Context;
}
