using UnityEngine;

namespace ResourceManagement
{
	/// <summary>
	/// The one object, kept across scenes, that carries the game's managers as its components.
	/// </summary>
	public static class ManagerObject
	{
		private static GameObject managerObject;

		public static T AddManager<T>() where T : Component
		{
			if (managerObject == null)
			{
				managerObject = new GameObject("ManagerObject");
				Object.DontDestroyOnLoad(managerObject);
			}
			T manager = managerObject.GetComponent<T>();
			if (manager == null)
				manager = managerObject.AddComponent<T>();
			return manager;
		}
	}
}
