// Stand-in for UnityEngine.Resources: loads from the asset folder Resources.AssetRoot (or the UNITY_RESOURCES variable); each kind of asset by its file's extension.
using System;
using System.IO;

namespace UnityEngine
{
	public partial class Resources
	{
		static string s_Root;

		// The folder that stands for the project's Resources folders.
		public static string AssetRoot
		{
			get
			{
				if (s_Root == null)
				{
					string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
					s_Root = string.IsNullOrEmpty(env) ? Application.dataPath + "/Resources" : env;
				}
				return s_Root;
			}
			set { s_Root = value; }
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			if (file == null) return null;
			Object asset = Asset(file);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		// The asset a file holds, by its extension, named after the file; only prefabs and text are read.
		static Object Asset(string file)
		{
			Object asset;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".prefab": return Prefab.Load(file);
				// Here an image gives an empty 0-by-0 texture and a sound, controller, font or
				// clip an empty object, where Unity loads the file's content.
				case ".png": asset = new Texture2D(0, 0); break;
				case ".wav": asset = new AudioClip(); break;
				case ".controller": asset = new RuntimeAnimatorController(); break;
				case ".ttf": asset = new Font(); break;
				case ".anim": asset = new AnimationClip(); break;
				default: return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest();
			// The asset is loaded at once, before the request is returned, where Unity loads it in
			// the background.
			r.m_Asset = Load(path, type);
			return r;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static string FindFile(string path)
		{
			string full = Path.Combine(AssetRoot, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(full);
			foreach (string f in Directory.GetFiles(dir, stem + ".*"))
				if (!f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == stem) return f;
			return null;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}
}
