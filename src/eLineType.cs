/*
 * Tells whether a line is horizontal, vertical or neither, Non being zero.
 */
using UnityEngine;

public enum eLineType
{
	Non,
	Horizontal,
	vertical,
}
