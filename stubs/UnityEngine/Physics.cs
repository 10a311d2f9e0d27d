// Stand-in for UnityEngine.Physics: there is no physics world; a ray from the camera hits only the collider under the host's finger (FrameLoop.Pointed), if its layer is asked for.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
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
