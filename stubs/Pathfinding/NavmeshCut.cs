// Stand-in for A* Pathfinding Project's NavmeshCut and TileHandlerHelper: they keep their settings; with no recast graph there is nothing to cut.
using UnityEngine;

namespace Pathfinding
{
	public class NavmeshCut : MonoBehaviour
	{
		public enum MeshType
		{
			Rectangle,
		}

		public MeshType type;
		public Vector2 rectangleSize = new Vector2(1, 1);
		public float height = 1;
		public bool useRotation;
	}

	public class TileHandlerHelper : MonoBehaviour
	{
		public float updateInterval;
	}
}
