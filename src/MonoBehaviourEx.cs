using UnityEngine;

/// <summary>
/// The game's behaviour base: its transform's place and turn read and set directly on it.
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Vector3 localPosition
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	public Quaternion rotation
	{
		get { return transform.rotation; }
		set { transform.rotation = value; }
	}

	/// <summary> The turn as Euler angles in degrees. </summary>
	public Vector3 angle
	{
		get { return transform.eulerAngles; }
		set { transform.eulerAngles = value; }
	}
}
