using System.Collections.Generic;

namespace ResourceManagement
{
	/// <summary>
	/// Keeps spare objects for reuse: New hands out a kept one or makes one, Store keeps one for
	/// later, up to maxCached.
	/// </summary>
	public class ObjectPool<T> where T : class, new()
	{
		private Stack<T> pool;
		private int maxCached;

		public ObjectPool(int initNum, int maxCached)
		{
			this.maxCached = maxCached;
			pool = new Stack<T>(initNum);
			for (int i = 0; i < initNum; i++)
				pool.Push(new T());
		}

		public T New()
		{
			return pool.Count > 0 ? pool.Pop() : new T();
		}

		public void Store(T obj)
		{
			if (obj != null && pool.Count < maxCached)
				pool.Push(obj);
		}
	}
}
