// Stand-in for NGUI's UIRoot: the top of a UI hierarchy; every enabled root is in `list`.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int manualWidth = 1280;

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }

	protected virtual void OnDisable() { list.Remove(this); }
}
