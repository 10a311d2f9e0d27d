// Stand-in for ArcReactor's ArcReactor_Arc and ArcReactor_Controller: an arc effect stretched between two objects; it keeps its ends and draws nothing.
using UnityEngine;

public class ArcReactor_Arc : MonoBehaviour
{
	public Transform startObject;
	public Transform endObject;
	public bool playing;
}

public class ArcReactor_Controller : MonoBehaviour
{
	/// <summary>Stretches the object's arc from start to end and starts it.</summary>
	public void Play(GameObject start, GameObject end)
	{
		ArcReactor_Arc arc = GetComponent<ArcReactor_Arc>();
		if (!arc)
			return;
		arc.startObject = start.transform;
		arc.endObject = end.transform;
		arc.playing = true;
	}
}
