// Stand-in for UnityEngine.AssetBundle: holds no assets, as no bundle format is read.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		internal AssetBundle(string source) { name = source ?? ""; }

		/// <summary>
		/// Always null here, unlike Unity, which returns the bundle's named asset.
		/// </summary>
		public Object Load(string name) { return null; }
		public Object Load(string name, Type type) { return null; }

		public Object[] LoadAll() { return new Object[0]; }

		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(); }

		public void Unload(bool unloadAllLoadedObjects) { DestroyNow(); }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get { return null; } }
	}
}
