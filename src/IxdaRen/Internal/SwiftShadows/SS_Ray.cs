/*
 * Ray value type holding an origin and direction, which SS_Plane.Raycast tests against a plane.
 */
using UnityEngine;

namespace IxdaRen.Internal.SwiftShadows
{
    public struct SS_Ray
    {
        public SS_Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin;
        public Vector3 direction;
    }
}
