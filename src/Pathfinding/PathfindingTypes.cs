/*
 * Declares the pathfinding code's shared vocabulary: collider shapes, node callbacks, heuristic
 * optimization choices, neighbour counts and ray directions. Graph capabilities are split into
 * interfaces for funnel corridors, node iteration, line casts and area updates, so a graph type
 * offers a feature by implementing the matching interface.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pathfinding
{
	public enum ColliderType
	{
		Sphere = 0,
		Capsule = 1,
		Ray = 2,
	}

	public delegate void GraphNodeDelegate(GraphNode node);

	/// <summary>
	/// The bool result lets a node walk be cut short, which is why INavmesh.GetNodes takes this
	/// type.
	/// </summary>
	public delegate bool GraphNodeDelegateCancelable(GraphNode node);

	public enum HeuristicOptimizationMode
	{
		None = 0,
		Random = 1,
		RandomSpreadOut = 2,
		Custom = 3,
	}

	public interface IFunnelGraph
	{
		void BuildFunnelCorridor(List<GraphNode> path, int sIndex, int eIndex, List<Vector3> left, List<Vector3> right);
		void AddPortal(GraphNode n1, GraphNode n2, List<Vector3> left, List<Vector3> right);
	}

	public interface INavmesh
	{
		void GetNodes(GraphNodeDelegateCancelable del);
	}

	public interface IRaycastableGraph
	{
		bool Linecast(Vector3 start, Vector3 end);
		bool Linecast(Vector3 start, Vector3 end, GraphNode hint);
		bool Linecast(Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit);
		/// <summary>
		/// The overloads build up from a bare line cast by adding a node hint, hit details and a
		/// node trace list.
		/// </summary>
		bool Linecast(Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit, List<GraphNode> trace);
	}

	public interface IUpdatableGraph
	{
		void UpdateArea(GraphUpdateObject o);
		void UpdateAreaInit(GraphUpdateObject o);
		/// <summary>
		/// Reports, for one update object, which threading a graph update may use.
		/// </summary>
		GraphUpdateThreading CanUpdateAsync(GraphUpdateObject o);
	}

	public enum NumNeighbours
	{
		Four = 0,
		Eight = 1,
		Six = 2,
	}

	public enum RayDirection
	{
		Up = 0,
		Down = 1,
		Both = 2,
	}
}
