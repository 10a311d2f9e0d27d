/*
 * Lists four directions plus Non, numbered from Non at 0 to Down at 4.
 */
using UnityEngine;

public enum eDirection
{
	Non,
	Right,
	Up,
	Left,
	Down,
}
