// Stand-in for A* Pathfinding Project's graph types (AstarData, NavGraph, RecastGraph, GraphNode, Int3, GraphHitInfo, GraphUpdateObject, GraphUpdateThreading, Progress), as the scripts name them.
namespace Pathfinding
{
	/// <summary>The graphs of AstarPath; none is loaded here, so recastGraph stays null.</summary>
	public class AstarData
	{
		public RecastGraph recastGraph;
	}

	public abstract class NavGraph
	{
	}

	public class RecastGraph : NavGraph
	{
	}

	public abstract class GraphNode
	{
	}

	/// <summary>An integer position (graph units).</summary>
	public struct Int3
	{
		public int x;
		public int y;
		public int z;
	}

	public struct GraphHitInfo
	{
	}

	public class GraphUpdateObject
	{
	}

	public enum GraphUpdateThreading
	{
		UnityThread,
	}

	public struct Progress
	{
	}
}
