/*
 * Delegate type whose handlers receive the sending Unity GameObject and return nothing.
 */
using UnityEngine;

public delegate void CollisionEventCallback(GameObject sender);
