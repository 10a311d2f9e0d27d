using System.Collections.Generic;
using UnityEngine;

namespace ResourceManagement
{
	/// <summary>
	/// Keeps copies of a prefab that carries a T, under one parent. GetObject hands out a kept or a
	/// new copy, shown; PoolObject hides a copy and keeps it. A T that is IRecycled is reset when it
	/// is handed out and cleared when it is kept.
	/// </summary>
	public class MonoBehaviourPool<T> where T : MonoBehaviour
	{
		private Transform parent;
		private GameObject prefab;
		private Vector3 position;
		private Quaternion rotation;
		private Stack<T> pool = new Stack<T>();

		public MonoBehaviourPool(Transform parent, int initNum, GameObject prefab, Vector3 position, Quaternion rotation)
		{
			this.parent = parent;
			this.prefab = prefab;
			this.position = position;
			this.rotation = rotation;
			for (int i = 0; i < initNum; i++)
			{
				T obj = Create();
				obj.gameObject.SetActive(false);
				pool.Push(obj);
			}
		}

		private T Create()
		{
			GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
			go.transform.parent = parent;
			return go.GetComponent<T>();
		}

		public T GetObject()
		{
			T obj = null;
			while (obj == null && pool.Count > 0)
				obj = pool.Pop();
			if (obj == null)
				obj = Create();

			obj.gameObject.SetActive(true);
			IRecycled recycled = obj as IRecycled;
			if (recycled != null)
				recycled.DoReset();
			return obj;
		}

		public void PoolObject(T obj)
		{
			if (obj == null)
				return;
			IRecycled recycled = obj as IRecycled;
			if (recycled != null)
				recycled.DoClear();
			obj.gameObject.SetActive(false);
			obj.transform.parent = parent;
			obj.transform.localPosition = position;
			obj.transform.localRotation = rotation;
			pool.Push(obj);
		}
	}
}
