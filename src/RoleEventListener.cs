using UnityEngine;

/// <summary>
/// Trigger capsule around the player's role: reports the objects the role walks into (onEnter) and
/// out of (onExit).
/// </summary>
public class RoleEventListener : MonoBehaviour
{
	public CollisionEventCallback onEnter;
	public CollisionEventCallback onExit;
	public CapsuleCollider capsuleCollider;

	public void Initialization(RoleController iRole)
	{
		if (capsuleCollider == null)
			capsuleCollider = gameObject.AddComponent<CapsuleCollider>();
		capsuleCollider.isTrigger = true;
		capsuleCollider.radius = iRole.radius;
		capsuleCollider.height = iRole.height;
		capsuleCollider.center = new Vector3(0f, iRole.height * 0.5f, 0f);

		Rigidbody body = GetComponent<Rigidbody>();
		if (body == null)
			body = gameObject.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (onEnter != null)
			onEnter(other.gameObject);
	}

	private void OnTriggerExit(Collider other)
	{
		if (onExit != null)
			onExit(other.gameObject);
	}
}
