// Stand-in for UnityEngine.AssetBundle: holds no assets, as no bundle format is read.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		internal AssetBundle(string source) { name = source ?? ""; }

		public Object mainAsset { get { return null; } }
		public bool Contains(string name) { return false; }
		public Object Load(string name) { return null; }
		public Object Load(string name, Type type) { return null; }
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public Object LoadAsset(string name) { return null; }
		public Object LoadAsset(string name, Type type) { return null; }
		public Object[] LoadAll() { return new Object[0]; }
		public Object[] LoadAll(Type type) { return new Object[0]; }
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(); }
		public void Unload(bool unloadAllLoadedObjects) { DestroyNow(); }
		public static AssetBundle CreateFromFile(string path) { return System.IO.File.Exists(path) ? new AssetBundle(path) : null; }
		public static AssetBundle LoadFromFile(string path) { return CreateFromFile(path); }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get { return null; } }
		public Object[] allAssets { get { return new Object[0]; } }
	}
}
