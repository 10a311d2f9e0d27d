/*
 * Lets a pooled object run its own cleanup as it is put back into a pool.
 */
namespace Pathfinding.Util
{
	public interface IAstarPooledObject
	{
		void OnEnterPool();
	}
}
