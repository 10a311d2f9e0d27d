using System.Collections;
using UnityEngine;
using ResourceManagement;

/// <summary>
/// Cache of particle prefabs keyed by particle id, loaded through RMS by their asset name; each
/// prefab costs 1.
/// </summary>
public class ParticleSystemManager : AssetManager<ushort, GameObject>
{
	IEnumerator LoadParticle(ushort particleId, AssetLoadResult ldres)
	{
		RMSUnityObject obj = new RMSUnityObject();
		yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<GameObject>(Function.GetParticleAssetName(particleId), obj)).coroutine;

		ldres.alloctype = ResAllocType.Prefab;
		ldres.asset = obj.data as GameObject;
		ldres.isOK = ldres.asset != null;
	}

	protected override IEnumerator GetAssetLoader(ushort particleId, AssetLoadResult ldres, object parameter)
	{
		return LoadParticle(particleId, ldres);
	}

	protected override int EstimateAssetCost(ushort key, GameObject asset)
	{
		return 1;
	}

	void Update()
	{
		base.Update();
	}
}
