/*
 * Lists cube states: Non, dragging, up, down, error, moving to centre or left, and centred.
 */
using UnityEngine;

public enum eCubeState
{
	Non,
	OnDrag,
	Up,
	Down,
	Error,
	MoveToCenter,
	MoveToLeft,
	OnCenter,
}
