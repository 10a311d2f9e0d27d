using UnityEngine;

/// <summary>
/// A skill object that the server shows in the stage (a thrown skill): it stands where it
/// appeared, moves to a position in the given time when told to, and goes away at Finalization.
/// </summary>
public class SkillController : MonoBehaviour
{
	public uint ownerId;
	public ushort skillId;

	private uint targetObjectId;
	private Vector3 moveFrom;
	private Vector3 moveTo;
	private float moveTime;
	private float moveElapsed;
	private bool moving;

	public void Initialization()
	{
		moving = false;
		targetObjectId = 0;
		gameObject.SetActive(true);
	}

	public void Move(float iMoveTime, uint iTargetObjectId, Vector3 iPosition)
	{
		targetObjectId = iTargetObjectId;
		moveFrom = transform.position;
		moveTo = iPosition;
		moveTime = iMoveTime;
		moveElapsed = 0f;
		moving = true;
		if (moveTime <= 0f)
			Arrive();
	}

	public void Finalization()
	{
		moving = false;
		Destroy(gameObject);
	}

	private void Update()
	{
		if (!moving)
			return;
		moveElapsed += Time.deltaTime;
		if (moveElapsed >= moveTime)
		{
			Arrive();
			return;
		}
		Vector3 position = Vector3.Lerp(moveFrom, moveTo, moveElapsed / moveTime);
		Vector3 direction = moveTo - moveFrom;
		direction.y = 0f;
		if (direction.sqrMagnitude > 0f)
			transform.rotation = Quaternion.LookRotation(direction);
		transform.position = position;
	}

	private void Arrive()
	{
		moving = false;
		transform.position = moveTo;
	}
}
