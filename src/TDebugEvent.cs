/*
 * Declares a callback that takes a single value of any type.
 */
using UnityEngine;

public delegate void TDebugEvent(object value);
