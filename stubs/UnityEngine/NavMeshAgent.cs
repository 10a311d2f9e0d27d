// Stand-in for UnityEngine.NavMeshAgent and NavMeshPath: there is no nav mesh, so no path is found.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.m_Corners = new Vector3[0];
			return false;
		}
	}

	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];

		public Vector3[] corners { get { return m_Corners; } }
	}
}
