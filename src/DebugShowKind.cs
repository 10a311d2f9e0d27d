/*
 * Enum with three values: Log is 0 and the default, Error 1, Warm 2.
 */
using UnityEngine;

public enum DebugShowKind
{
    Log,
    Error,
    Warm,
}
