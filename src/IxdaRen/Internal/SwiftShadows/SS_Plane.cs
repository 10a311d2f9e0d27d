using UnityEngine;

namespace IxdaRen.Internal.SwiftShadows {
    // Represents a plane in 3D space. Used for ray intersection.
    public struct SS_Plane
    {
        // Sets a plane using a point that lies within it along with a normal to orient it.
        public void SetNormalAndPosition(Vector3 normal, Vector3 point)
        {
            _normal = normal;
            // Stored as d in n·p + d = 0, so any point on the plane gives zero.
            _distance = -Vector3.Dot(normal, point);
        }

        // Is a ray intersecting this plane?
        public bool Raycast(ref SS_Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, _normal);
            float ndot = -Vector3.Dot(ray.origin, _normal) - _distance;

            // A ray nearly parallel to the plane has no single crossing, so it counts as a miss.
            if (vdot < 0.00001f && vdot > -0.00001f)
            {
                enter = 0.0f;
                return false;
            }

            enter = ndot / vdot;
            // Only hits in front of the origin count. Example: normal (0,1,0) through the origin,
            // ray from (0,5,0) going (0,-1,0), gives enter 5.
            return enter > 0.0f;
        }

        private Vector3 _normal;
        private float _distance;
    }

    public class RecompiledMarker
    {
    }
}
