// Stand-in for UnityEngine.Rigidbody: keeps its settings; there is no physics world to move it.
namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
	}
}
