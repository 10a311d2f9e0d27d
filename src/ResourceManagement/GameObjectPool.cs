using System.Collections.Generic;
using UnityEngine;

namespace ResourceManagement
{
	/// <summary>
	/// Keeps copies of one prefab for reuse: New hands out a kept copy or makes one at the given
	/// position and rotation, Store hides a copy and keeps it.
	/// </summary>
	public class GameObjectPool
	{
		private GameObject prefab;
		private Vector3 position;
		private Quaternion rotation;
		private Stack<GameObject> pool = new Stack<GameObject>();

		public GameObjectPool(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			this.prefab = prefab;
			this.position = position;
			this.rotation = rotation;
		}

		public GameObject New()
		{
			while (pool.Count > 0)
			{
				GameObject go = pool.Pop();
				if (go != null)
					return go;
			}
			return (GameObject)Object.Instantiate(prefab, position, rotation);
		}

		public void Store(GameObject go)
		{
			if (go == null)
				return;
			go.SetActive(false);
			pool.Push(go);
		}
	}
}
