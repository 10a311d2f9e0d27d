// Stand-in for UnityEngine.Profiler: reports the process's own memory.
namespace UnityEngine
{
	public sealed class Profiler
	{
		public static uint GetTotalReservedMemory() { return (uint)System.Math.Min(uint.MaxValue, System.Diagnostics.Process.GetCurrentProcess().WorkingSet64); }
	}
}
