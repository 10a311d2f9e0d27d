/*
 * Names a component and says whether the guide shows or hides it.
 */
using UnityEngine;

public struct RGControlInfo
{
	public string Component;
	public bool IsVisible;
}
