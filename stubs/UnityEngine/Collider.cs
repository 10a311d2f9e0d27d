// Stand-in for UnityEngine.Collider and its box and capsule forms: keeps its shape; nothing collides, but the frame loop
// sends the trigger messages of overlapping colliders (FrameLoop.RunTriggers).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		// Every collider on an object, for the frame loop's triggers and the rays.
		internal static readonly List<Collider> s_All = new List<Collider>();

		// The world box that holds the shape, from its local centre and half sizes (Unity's bounds).
		internal virtual void WorldBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }

		internal void WorldBox(Vector3 center, Vector3 half, out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void WorldBox(out Vector3 min, out Vector3 max) { WorldBox(center, size * 0.5f, out min, out max); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override void WorldBox(out Vector3 min, out Vector3 max) { WorldBox(center, new Vector3(radius, Mathf.Max(radius, height * 0.5f), radius), out min, out max); }
	}
}
