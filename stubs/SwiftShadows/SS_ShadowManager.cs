// Stand-in for the SwiftShadows plug-in's shadow manager (the part that src/IxdaRen lacks): one instance, told of each camera before it culls; draws no shadows.
using UnityEngine;

namespace IxdaRen.SwiftShadows
{
	public class SS_ShadowManager
	{
		private static SS_ShadowManager _instance;

		public static bool IsDestroyed { get { return false; } }

		public static SS_ShadowManager Instance
		{
			get
			{
				if (_instance == null)
					_instance = new SS_ShadowManager();
				return _instance;
			}
		}

		public void OnCameraPreCull(Camera camera)
		{
		}
	}
}
