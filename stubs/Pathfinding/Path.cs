// Stand-in for A* Pathfinding Project's Path: one path request and its result.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		public bool error;
		public List<Vector3> vectorPath;
		public List<GraphNode> path;

		internal readonly Vector3 startPoint;
		internal readonly Vector3 endPoint;
		readonly OnPathDelegate callback;

		internal Path(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			startPoint = start;
			endPoint = end;
			this.callback = callback;
		}

		internal void Complete()
		{
			if (callback != null)
				callback(this);
		}
	}
}
