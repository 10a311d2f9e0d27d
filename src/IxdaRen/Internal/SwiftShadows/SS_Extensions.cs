/*
 * Static helpers that forward to GameObject.SetActive and read GameObject.activeInHierarchy for
 * the given object.
 */
using UnityEngine;

namespace IxdaRen.Internal.SwiftShadows
{
    // Global extension methods
    public static class SS_Extensions
    {
        public static void SetActive(GameObject go, bool active)
        {
            go.SetActive(active);
        }

        public static bool IsActiveInHierarchy(GameObject gameObject)
        {
            return gameObject.activeInHierarchy;
        }
    }
}
