/*
 * Generic extension helpers: membership in a params list, bit-flag containment on values
 * convertible to uint, and index bounds checks for arrays and lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public static class GUtil
{

    public static bool In<T>(this T element, params T[] set)
    {
        for (int i = 0; i < set.Length; i++)
        {
            if (set[i].Equals(element))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when every bit of element is also set in set; e.g. set 6 (110) and element 2 (010) give
    /// true, and element 0 always gives true.
    /// </summary>
    public static bool Have<T>(this T set, T element)
    {
        uint e = (uint)Convert.ChangeType(element, typeof(uint));
        uint s = (uint)Convert.ChangeType(set, typeof(uint));
        return (e & s) == e;
    }

    public static bool CheckIndex<T>(this T[] arr, int Index)
    {
        return Index >= 0 && Index < arr.Length;
    }
    public static bool CheckIndex<T>(this List<T> list, int Index)
    {
        return Index >= 0 && Index < list.Count;
    }
}
