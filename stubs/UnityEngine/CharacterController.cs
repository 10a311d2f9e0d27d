// Stand-in for UnityEngine.CharacterController: moves its object as told; there is no ground or wall to meet (a capsule for
// the trigger messages, as a body of its own).
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center;

		public bool isGrounded { get { return false; } }

		internal override void WorldBox(out Vector3 min, out Vector3 max) { WorldBox(center, new Vector3(radius, Mathf.Max(radius, height * 0.5f), radius), out min, out max); }

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			return CollisionFlags.None;
		}
	}

	[System.Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}
}
