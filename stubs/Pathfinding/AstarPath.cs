// Stand-in for A* Pathfinding Project's AstarPath: the scene's path service; with no graph loaded it answers each request with a straight line, one frame later.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	public AstarData astarData = new AstarData();

	readonly Queue<Path> queue = new Queue<Path>();

	void Awake()
	{
		active = this;
	}

	void OnDestroy()
	{
		if (active == this)
			active = null;
	}

	internal void Enqueue(Path path)
	{
		queue.Enqueue(path);
	}

	void Update()
	{
		int count = queue.Count;
		for (int i = 0; i < count; i++)
		{
			Path p = queue.Dequeue();
			p.vectorPath = new List<Vector3>();
			p.vectorPath.Add(p.startPoint);
			p.vectorPath.Add(p.endPoint);
			p.path = new List<GraphNode>();
			p.error = false;
			p.Complete();
		}
	}
}
