namespace ResourceManagement
{
	/// <summary>
	/// Pools shared by the whole game.
	/// </summary>
	public static class CommonResources
	{
		private const int EVENT_POOL_CACHED = 16;

		public static ObjectPool<CoroutineMgr.CoroutineEvent> eventPool = new ObjectPool<CoroutineMgr.CoroutineEvent>(0, EVENT_POOL_CACHED);
	}
}
