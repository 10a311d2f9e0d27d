/*
 * Converts to hundredths with FloorToInt, so -0.015 becomes -2, not -1.
 */
using UnityEngine;

public static class Vector3Util
{
    public static HEVector3 ToHEVector3(this Vector3 value)
    {
        return new HEVector3(Mathf.FloorToInt(value.x * 100), Mathf.FloorToInt(value.y * 100), Mathf.FloorToInt(value.z * 100));
    }
}
