using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ResourceManagement
{
	/// <summary>
	/// Cache of loaded assets keyed by K. A subclass tells how an asset is loaded and what it costs;
	/// AllocAsset loads an asset once and hands the same one to later callers. When the total cost
	/// passes maxAssetCost, Update gives up the least recently used assets that are not Fixed. A
	/// Disposable asset is given up as soon as its last holder releases it. Giving up an asset calls
	/// every OnAssetResign handed in for it, so that holders drop it.
	/// </summary>
	public abstract class AssetManager<K, V> : MonoBehaviour where V : UnityEngine.Object
	{
		public delegate void OnAssetResign(AssetResource res);

		public class AssetResource
		{
			public K key;
			public V asset;
			public ResAllocKind kind;
			public ResAllocType alloctype;
			public int cost;
			public int refCount;
			public float lastUseTime;
			internal bool resigned;
			internal OnAssetResign onResign;

			public bool isValid
			{
				get { return !resigned && asset != null; }
			}
		}

		public class AssetLoadResult
		{
			public V asset;
			public bool isOK;
			public ResAllocType alloctype;
		}

		public class AllocAssetResult
		{
			public AssetResource result = new AssetResource();
		}

		protected int maxAssetCost = int.MaxValue;
		protected int totalAssetCost;
		protected Dictionary<K, AssetResource> allocAssets = new Dictionary<K, AssetResource>();
		private HashSet<K> loadingAssets = new HashSet<K>();

		protected abstract IEnumerator GetAssetLoader(K key, AssetLoadResult ldres, object parameter);

		protected abstract int EstimateAssetCost(K key, V asset);

		public IEnumerator AllocAsset(K key, ResAllocKind kind, AllocAssetResult res, OnAssetResign onResign, object parameter = null)
		{
			while (loadingAssets.Contains(key))
				yield return null;

			AssetResource asset;
			if (!allocAssets.TryGetValue(key, out asset))
			{
				loadingAssets.Add(key);
				AssetLoadResult ldres = new AssetLoadResult();
				yield return GetAssetLoader(key, ldres, parameter);
				loadingAssets.Remove(key);

				if (!ldres.isOK || ldres.asset == null)
				{
					res.result = new AssetResource();
					res.result.key = key;
					yield break;
				}

				asset = new AssetResource();
				asset.key = key;
				asset.asset = ldres.asset;
				asset.alloctype = ldres.alloctype;
				asset.cost = EstimateAssetCost(key, ldres.asset);
				allocAssets.Add(key, asset);
				totalAssetCost += asset.cost;
			}

			asset.kind |= kind;
			asset.refCount++;
			if (onResign != null)
				asset.onResign += onResign;
			asset.lastUseTime = Time.realtimeSinceStartup;
			res.result = asset;
		}

		public void ReleaseAsset(K key, OnAssetResign onResign)
		{
			AssetResource asset;
			if (!allocAssets.TryGetValue(key, out asset))
				return;

			if (onResign != null)
				asset.onResign -= onResign;
			if (asset.refCount > 0)
				asset.refCount--;
			if (asset.refCount == 0 && (asset.kind & ResAllocKind.Disposable) != 0 && (asset.kind & ResAllocKind.Fixed) == 0)
				Resign(asset);
		}

		public void UseAssetNow(K key)
		{
			AssetResource asset;
			if (allocAssets.TryGetValue(key, out asset))
				asset.lastUseTime = Time.realtimeSinceStartup;
		}

		private void Resign(AssetResource asset)
		{
			allocAssets.Remove(asset.key);
			totalAssetCost -= asset.cost;
			asset.resigned = true;
			if (asset.onResign != null)
				asset.onResign(asset);
			asset.onResign = null;
		}

		protected void Update()
		{
			if (totalAssetCost <= maxAssetCost)
				return;

			List<AssetResource> candidates = new List<AssetResource>();
			foreach (AssetResource asset in allocAssets.Values)
			{
				if ((asset.kind & ResAllocKind.Fixed) == 0)
					candidates.Add(asset);
			}
			candidates.Sort((x, y) => x.lastUseTime.CompareTo(y.lastUseTime));
			for (int i = 0; i < candidates.Count && totalAssetCost > maxAssetCost; i++)
				Resign(candidates[i]);
		}
	}
}
