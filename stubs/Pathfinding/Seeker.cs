// Stand-in for A* Pathfinding Project's Seeker and its modifiers (FunnelModifier, RadiusModifier): hands path requests to AstarPath.active.
using UnityEngine;

namespace Pathfinding
{
	public class Seeker : MonoBehaviour
	{
		/// <summary>
		/// Asks for a path from start to end; callback gets it once AstarPath has answered
		/// (with no AstarPath in the scene, at once, marked as failed).
		/// </summary>
		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			Path p = new Path(start, end, callback);
			if (AstarPath.active == null)
			{
				p.error = true;
				p.Complete();
			}
			else
				AstarPath.active.Enqueue(p);
			return p;
		}
	}

	/// <summary>Simplifies a path through a funnel of nodes; a straight line is already simplest.</summary>
	public class FunnelModifier : MonoBehaviour
	{
	}

	/// <summary>Rounds a path's corners at radius; a straight line has none.</summary>
	public class RadiusModifier : MonoBehaviour
	{
		public float radius = 1f;
	}
}
