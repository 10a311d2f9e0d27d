/*
 * Names the four corner points: right-up, right-down, left-up and left-down.
 */
using UnityEngine;

public enum eFourPoint
{
	RightUp,
	RightDown,
	LeftUp,
	LeftDown,
}
