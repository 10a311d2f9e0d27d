// Stand-in for UnityEngine.Physics: there is no physics world; a ray from the camera hits only the collider under the host's finger
// (FrameLoop.Pointed), if its layer is asked for; a ray from a point (steel's cubes) hits the colliders' boxes.
namespace UnityEngine
{
	public static class Physics
	{
		// A ray from a point hits the nearest collider whose world box it enters (one that it starts in, it leaves unhit).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			foreach (Collider c in FrameLoop.LiveColliders())
			{
				Vector3 min, max;
				c.WorldBox(out min, out max);
				float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				float enter = 0f, exit = float.PositiveInfinity;
				bool inside = true;
				for (int a = 0; a < 3; a++)
				{
					if (o[a] < lo[a] || o[a] > hi[a]) inside = false;
					if (d[a] == 0f) { if (o[a] < lo[a] || o[a] > hi[a]) exit = -1f; continue; }
					float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
					enter = Mathf.Max(enter, Mathf.Min(t1, t2));
					exit = Mathf.Min(exit, Mathf.Max(t1, t2));
				}
				if (inside || enter > exit || enter >= best) continue;
				best = enter;
				hitInfo.collider = c;
				hitInfo.point = origin + direction * enter;
			}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			GameObject go = FrameLoop.Pointed;
			hitInfo = new RaycastHit { collider = go != null && (layerMask & 1 << go.layer) != 0 ? go.GetComponent<Collider>() : null };
			if (hitInfo.collider != null) hitInfo.point = go.transform.position;
			return hitInfo.collider != null;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
	}
}
