/*
 * Pooled particle-effect manager that loads effect prefabs on demand, hands out reusable
 * instances, places and tunes them, and recycles them when they end. A Play overload starts a
 * coroutine that loads the prefab group through Load if needed. InstantiateParticle then takes an
 * instance from the group's pool, places it, configures every particle system and adds it to
 * playingEffects. Each frame Update may pause off-screen or over-budget effects, then
 * DoEffectsUpdate collects ended or dead effects and returns them to their group pool or the
 * shared EffectData pool.
 */
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 0109

public class Effect: MonoBehaviourEx
{
	/// <summary>
	/// Starting capacity of playingEffects; EFFECT_GROW_ADD is how many slots it grows by when
	/// full.
	/// </summary>
	private const int EFFECT_INIT_NUM = 128;
	private const int EFFECT_POOL_CACHED = 128;
	private const int EFFECT_GROW_ADD = 32;
	/// <summary>
	/// Frame rate used to map elapsed seconds onto the per-frame pixel table in ParticleSysData,
	/// e.g. 0.5 s maps to frame 15.
	/// </summary>
	private const float desire_fps = 30;
	public delegate void EndCallback();

	/// <summary>
	/// Per-instance state for one spawned effect; AryIndex is its slot in playingEffects and is -1
	/// whenever it is not registered there.
	/// </summary>
	public class EffectData : ICanIndex
	{
		public ushort particleId;

		/// <summary>
		/// Packs the six boolean states below into flag positions 1 through 6 via
		/// Function.GetFlag/SetFlag, so zeroing flag clears them all at once.
		/// </summary>
		public byte flag = 0;
		public ParticleSysData psData = null;
		
		public EndCallback endCallback;
		
		public AttachedEffects owner = null;
		public uint ownerId = 0;

		#region packaged

		internal UnityEngine.GameObject gameObject;
		internal UnityEngine.Transform transform;
		internal UnityEngine.ParticleSystem[] particles;
		
		internal ArcReactor_Arc rayArc;
		internal ArcReactor_Controller rayController;

		internal float startTime;
		internal float duration;

		#endregion

		#region IFlags implements

		public int AryIndex {
			get;
			set;
		}

		public bool IsPlaying {
			get {
				return Function.GetFlag (flag, 1);
			}
			set {
				flag = Function.SetFlag (flag, 1, value);
			}
		}

		public bool IsDead {
			get {
				return Function.GetFlag (flag, 2);
			}
			set {
				flag = Function.SetFlag (flag, 2, value);
			}
		}

		public bool IsLoop {
			get {
				return Function.GetFlag (flag, 3);
			}
			set {
				flag = Function.SetFlag (flag, 3, value);
			}
		}

		public bool IsAttached {
			get {
				return Function.GetFlag (flag, 4);
			}
			set {
				flag = Function.SetFlag (flag, 4, value);
			}
		}

		public bool IsInScene {
			get {
				return Function.GetFlag (flag, 5);
			}
			set {
				flag = Function.SetFlag (flag, 5, value);
			}
		}

		public bool IsPaused {
			get {
				return Function.GetFlag (flag, 6);
			}
			set {
				flag = Function.SetFlag (flag, 6, value);
			}
		}

		#endregion

		/// <summary>
		/// Binds this record to a freshly instantiated prefab copy and caches its particle systems,
		/// including inactive children. psData stays null if the id is absent from psDict, for
		/// example before LoadPSData has finished. A null psData makes the visibility and pixel
		/// checks skip this effect.
		/// </summary>
		internal void Init(ushort id, UnityEngine.GameObject gob) 
		{
			particleId = id;
			Effect.psDict.TryGetValue (id, out psData);
			gameObject = gob;
			transform = gob.transform;
			particles = gob.GetComponentsInChildren<UnityEngine.ParticleSystem>(true);

			for(int i = 0; i < particles.Length; i++) 
			{
				particles[i].Stop();
				particles[i].Clear(true);
			}

			// An arc component on the root gets a controller added once here; InstantiateParticle
			// later drives it only when both endpoints are given.
			rayArc = gob.GetComponent<ArcReactor_Arc>();
			if(rayArc) 
			{
				rayController = gob.AddComponent<ArcReactor_Controller>();
			} 
			else 
			{
				rayController = null;
			}
		}

		/// <summary>
		/// Lighter than Clear: keeps the GameObject, transform and particle references so a pooled
		/// instance can be replayed without instantiating again.
		/// </summary>
		internal void Reset() 
		{
			ownerId = 0;
			flag = 0;
			owner = null;
			AryIndex = -1;
			endCallback = null;
		}

		/// <summary>
		/// Parking an instance: particles are stopped and cleared, the object is hidden and
		/// re-parented under the manager so it no longer follows the former owner.
		/// </summary>
		internal void Deactivate() 
		{
			if(particles != null) 
			{
				for(int i = 0; i < particles.Length; i++) 
				{
					if(particles[i] != null) 
					{
						particles[i].Stop();
						particles[i].Clear();
					}
				}
			}

			if(gameObject)
				gameObject.SetActive(false);
			
			if(transform)
				transform.parent = Effect.effManager.transform;
		}

		/// <summary>
		/// Drops every reference, including the GameObject, so the record can go back to the shared
		/// effectPool and later be bound to a different prefab.
		/// </summary>
		internal void Clear() 
		{
			ownerId = 0;	
			particleId = 0;
			psData = null;
			flag = 0;
			owner = null;
			AryIndex = -1;
			
			gameObject = null;
			transform = null;
			particles = null;
			rayArc = null;
			rayController = null;
			endCallback = null;
		}

		internal void Play() 
		{
			if(particles != null) 
			{
				for(int i = 0; i < particles.Length; i++) 
				{
					if(particles[i] != null) 
						particles[i].Play();
				}
			}
		}

		/// <summary>
		/// Stops and clears the particles but leaves IsPlaying set, so the effect stays in
		/// playingEffects and still ends normally when its duration runs out.
		/// </summary>
		internal void Pause() 
		{
			if(IsPaused) 
				return;

			if(particles != null) 
			{
				for(int i = 0; i < particles.Length; i++) 
				{
					if(particles[i] != null) 
					{
						particles[i].Stop();
						particles[i].Clear();
					}
				}
			}
			IsPaused = true;
		}

		/// <summary>
		/// Ends playback when the object was deactivated from outside or when the timed duration
		/// has passed; duration 0 means no time limit, as for looping effects.
		/// </summary>
		internal void Update() 
		{
			if(!gameObject.activeInHierarchy) 
			{
				IsPlaying = false;
			}
			if(duration > 0 && UnityEngine.Time.time >= startTime + duration) 
			{
				IsPlaying = false;
			}
		}

		/// <summary>
		/// Only non-looping, unpaused effects on layer 0 are culled; the bounding sphere from
		/// psData is moved into world space and tested against the scene camera.
		/// </summary>
		internal void CheckVisible() 
		{
			if(psData == null)
				return;

			if(IsInScene && !IsPaused && !IsLoop && transform) 
			{
				if(!psChecker.IsVisible(transform.TransformPoint(psData.center), psData.radius)) 
				{
					Pause();
				}
			}
		}
		
		/// <summary>
		/// Interpolates the pixel table by elapsed time. Example: 0.05 s gives frame 1.5, index 1,
		/// rate 0.5, so the result is halfway between pixels[0] and pixels[1]. Before the first
		/// whole frame the lower bound is 0, and past the table the last entry is returned.
		/// </summary>
		internal int EstPixelCount()
		{
			if(psData == null)
				return 0;

			float frame = (UnityEngine.Time.time - startTime) * desire_fps;
			frame = UnityEngine.Mathf.Clamp(frame, 0, psData.frameCount);
			if(frame <= 0)
				return 0;
			if(frame >= psData.frameCount)
				return psData.pixels[psData.frameCount - 1];
			
			int index = UnityEngine.Mathf.FloorToInt(frame);
			float rate = frame - index;
			float prevFrame;
			if(index == 0) 
				prevFrame = 0;
			else 
				prevFrame = psData.pixels[index - 1];
			
			return (int)UnityEngine.Mathf.Lerp(prevFrame, psData.pixels[index], rate);
		}

		/// <summary>
		/// The callback fires at most once, because it is nulled after a successful call. An
		/// exception is logged rather than propagated, so the stop or update path continues; the
		/// field is then left set.
		/// </summary>
		internal void DoEndCallback() 
		{
			try 
			{
				if(endCallback != null) 
				{
					endCallback();
					endCallback = null;
				}
			}
			catch(System.Exception e) 
			{
				UnityEngine.Debug.LogException(e);
			}
		}
	}

	/// <summary>
	/// One loaded prefab and its instances: used holds instances handed out, pool holds parked ones
	/// ready for reuse.
	/// </summary>
	internal class EffectGroup {
		internal ushort effid;
		internal UnityEngine.GameObject prefab;
		internal UnityEngine.Vector3 lcPosition;
		internal UnityEngine.Quaternion lcRotation;
		/// <summary>
		/// Base start sizes and delays captured from the first instance, so each replay applies
		/// scale and extra delay to the prefab values instead of compounding them.
		/// </summary>
		internal float[] psSize;
		internal float[] psDelayTime;
		internal List<EffectData> used = new List<EffectData>();
		internal Queue<EffectData> pool = new Queue<EffectData>();
		
		internal EffectGroup(ushort id, UnityEngine.GameObject aprefab) 
		{
			effid = id;
			prefab = aprefab;
			// Turning off playOnAwake on the prefab keeps new copies from starting on their own
			// when instantiated or activated.
			UnityEngine.ParticleSystem[] ps = prefab.GetComponentsInChildren<UnityEngine.ParticleSystem>(true);
			foreach(UnityEngine.ParticleSystem p in ps) 
			{
				p.playOnAwake = false;
			}
			this.lcPosition = prefab.transform.localPosition;
			this.lcRotation = prefab.transform.localRotation;
		}

		/// <summary>
		/// Called when the asset manager releases this prefab. In-use instances are destroyed and
		/// marked IsDead, so the next DoEffectsUpdate or stop hands their records back to
		/// effectPool. Parked instances are destroyed and their records returned to effectPool
		/// immediately.
		/// </summary>
		internal void OnPrefabResign()
		{
			for(int i = 0; i < used.Count; i++) 
			{
				EffectData ed = used[i];
				if(ed.IsAttached)
					ed.owner.Deattach(ed);
				// Clearing isTrigger on the helper before Destroy affects whatever the helper does
				// when the object goes away.
				EffectReferenceHelper erh = ed.gameObject.GetComponent<EffectReferenceHelper>();
				if(erh) 
					erh.isTrigger = false;
				UnityEngine.Object.Destroy(ed.gameObject);
				ed.IsDead = true;
			}
			while(pool.Count > 0) 
			{
				EffectData ed = pool.Dequeue();
				EffectReferenceHelper erh = ed.gameObject.GetComponent<EffectReferenceHelper>();
				if(erh) 
					erh.isTrigger = false;
				UnityEngine.Object.Destroy(ed.gameObject);
				ed.Clear();
				effectPool.Store(ed);
			}
		}
	}

	/// <summary>
	/// Registry of loaded effect groups keyed by particle id.
	/// </summary>
	internal class ExistsEffects 
	{
		private Dictionary<ushort, EffectGroup> effects = new Dictionary<ushort, EffectGroup>();
		
		internal EffectGroup GetEffect(ushort id)
		{
			EffectGroup eff;
			if(effects.TryGetValue(id, out eff)) 
			{
				return eff;
			}
			return null;
		}
		
		/// <summary>
		/// Returns null for an unknown id. A parked record whose GameObject was destroyed gets a
		/// new copy; otherwise a brand new record comes from effectPool. New copies are marked
		/// DontDestroyOnLoad so pooled instances survive scene changes. Every returned record is
		/// Reset and listed in used.
		/// </summary>
		internal EffectData Alloc(ushort id)
		{
			EffectGroup eff;
			if(effects.TryGetValue(id, out eff)) 
			{
				EffectData ed = null;
				if(eff.pool.Count > 0) 
				{
					ed = eff.pool.Dequeue();
					if(ed.gameObject == null) 
					{
						UnityEngine.GameObject go = UnityEngine.Object.Instantiate(eff.prefab) as UnityEngine.GameObject;
						UnityEngine.Object.DontDestroyOnLoad(go);
						ed.Init(id, go);
						EffectReferenceHelper erh = go.AddComponent<EffectReferenceHelper>();
						erh.data = ed;
					}
				} 
				else 
				{
					UnityEngine.GameObject go = UnityEngine.Object.Instantiate(eff.prefab) as UnityEngine.GameObject;
					UnityEngine.Object.DontDestroyOnLoad(go);
					ed = effectPool.New();
					ed.Init(id, go);
					EffectReferenceHelper erh = go.AddComponent<EffectReferenceHelper>();
					erh.data = ed;
				}
				if(ed != null) 
				{
					ed.Reset();
					eff.used.Add(ed);
				}
				return ed;
			} 
			return null;
		}
		
		/// <summary>
		/// Dictionary.Add throws on a duplicate id; Load's loadingEffects map keeps two coroutines
		/// from registering the same id.
		/// </summary>
		internal EffectGroup NewUse(ushort id, UnityEngine.GameObject prefab)
		{
			EffectGroup eff = new EffectGroup(id, prefab);
			effects.Add(id, eff);
			return eff;
		}
		
		/// <summary>
		/// Used for records that will not be reused by this group (dead or restored): they leave
		/// used but do not enter pool.
		/// </summary>
		internal void RemoveUsed(EffectData effect)
		{
			EffectGroup eff = null;
			if(effects.TryGetValue(effect.particleId, out eff)) 
			{
				eff.used.Remove(effect);
			}
		}
		
		/// <summary>
		/// Parks a live instance for reuse; the record keeps its GameObject so the next Alloc skips
		/// instantiation.
		/// </summary>
		internal void Release(EffectData effect)
		{
			EffectGroup eff = null;
			if(effects.TryGetValue(effect.particleId, out eff)) 
			{
				eff.used.Remove(effect);
				eff.pool.Enqueue(effect);
			} 
			else 
			{
				UnityEngine.Debug.LogWarning("release not used effect");
			}
		}
		
		/// <summary>
		/// Destroys every instance object in every group and forgets all groups. Records are
		/// detached from owners but not cleared or returned to effectPool here.
		/// </summary>
		internal void Clear()
		{
			ushort[] keys = new ushort[effects.Keys.Count];
			effects.Keys.CopyTo(keys, 0);
			for(int i = 0; i < keys.Length; i++) 
			{
				EffectGroup eff = effects[keys[i]];
				foreach(EffectData ed in eff.pool) 
				{
					if(ed.owner)
						ed.owner.Deattach(ed);
					if(ed.gameObject) 
					{
						EffectReferenceHelper erh = ed.gameObject.GetComponent<EffectReferenceHelper>();
						if(erh) 
							erh.isTrigger = false;
						UnityEngine.Object.Destroy(ed.gameObject);
					}
				}
				foreach(EffectData ed in eff.used) 
				{
					if(ed.owner)
						ed.owner.Deattach(ed);
					if(ed.gameObject) 
					{
						EffectReferenceHelper erh = ed.gameObject.GetComponent<EffectReferenceHelper>();
						if(erh) 
							erh.isTrigger = false;
						UnityEngine.Object.Destroy(ed.gameObject);
					}
				}
			}
			effects.Clear();
		}
		
		/// <summary>
		/// Ignores the call unless the registered prefab is the same object being released, so a
		/// newer group for the same id is left alone.
		/// </summary>
		internal void Resign(ushort psid, UnityEngine.GameObject prefab)
		{
			EffectGroup eff;
			if(effects.TryGetValue(psid, out eff)) 
			{
				if(eff.prefab == prefab) 
				{
					eff.OnPrefabResign();
					effects.Remove(psid);
				}
			}
		}
	}

	/// <summary>
	/// All effects currently managed by the per-frame update; IndexArray uses each record's
	/// AryIndex for removal.
	/// </summary>
	private IndexArray<EffectData> playingEffects = new IndexArray<EffectData>(EFFECT_INIT_NUM, EFFECT_GROW_ADD);
	/// <summary>
	/// Scratch list filled during iteration and drained afterwards, so playingEffects is never
	/// modified while IterateAll walks it.
	/// </summary>
	private List<EffectData> effs = new List<EffectData>();
	
	/// <summary>
	/// Reused each frame by DoCheckPixels to collect pausable, non-looping effects with their
	/// estimated cost.
	/// </summary>
	private List<EffectCost> effcost = new List<EffectCost>();

	#region singleton

	private static Effect _effMgr;
	private static ParticleSystemManager _psMgr;
	/// <summary>
	/// Holds only the most recent UI effect created by Play_UILoop; earlier ones are not tracked.
	/// </summary>
	private static UnityEngine.GameObject m_ParticleObject;
	
	public static bool ObjExsist
	{
		get 
		{
			return _effMgr != null;
		}
	} // ObjExsist
	
	/// <summary>
	/// Created lazily through ResourceManagement on first access, so static calls such as Stop also
	/// create the manager object.
	/// </summary>
	public static Effect effManager
	{
		get 
		{
			if(_effMgr == null) 
			{
				_effMgr = ResourceManagement.ManagerObject.AddManager<Effect>();
			}
			return _effMgr;
		}
	} // effManager

	public static ParticleSystemManager psManager {
		get {
			if(_psMgr == null) {
				_psMgr = ResourceManagement.ManagerObject.AddManager<ParticleSystemManager>();
			}
			return _psMgr;
		}
	} // psManager

	#endregion

	/// <summary>
	/// Shared pool of EffectData records, separate from each group's pool of ready instances.
	/// </summary>
	private static ResourceManagement.ObjectPool<EffectData> effectPool = new ResourceManagement.ObjectPool<EffectData>(EFFECT_POOL_CACHED, EFFECT_POOL_CACHED);
	internal static VisibleChecker psChecker = new VisibleChecker();
	private IndexArray<EffectData>.IterateDo _updateEffect;
	private IndexArray<EffectData>.IterateDo _checkVisible;
	private IndexArray<EffectData>.IterateSum _checkPixels;
	/// <summary>
	/// Toggles for the pixel-budget and visibility culling passes in Update.
	/// </summary>
	public static bool isPixelsLimited = true;
	public static bool isVisibleLimited = true;
	
	/// <summary>
	/// Pixel budget for all playing effects combined: 2048 * 2048 = 4,194,304.
	/// </summary>
	public static int maxFilledPixels = 2048 * 2048;

	private static BinaryDataAssetDict<ushort, ParticleSysData> psDict = new BinaryDataAssetDict<ushort, ParticleSysData>();

	public static void SetCamera(UnityEngine.Camera sceCam) 
	{
		psChecker.Reset(sceCam);
	}

	/// <summary>
	/// Every quality level turns the pixel budget off; Low and Medium keep visibility culling, any
	/// other level disables it. Render settings and light maps are switched as well.
	/// </summary>
	public static void UpdateQuality(EQuality iQuality)
	{
		switch (iQuality)
		{
		case EQuality.Low:
			isPixelsLimited = false;
			isVisibleLimited = true;
			break;

		case EQuality.Medium:
			isPixelsLimited = false;
			isVisibleLimited = true;
			break;

		default:
			isPixelsLimited = false;
			isVisibleLimited = false;
			break;
		}
		
		RenderSettingsController.SetRender(ERenderKind.None, EQuality.None, eWeatherType.None);

		LightMapManager.m_Self.SwitchLightMap(iQuality);
	}

	/// <summary>
	/// Candidate for pausing when over the pixel budget; deadTime is when the effect is due to end.
	/// </summary>
	internal class EffectCost 
	{
		internal float deadTime;
		internal int pixelCost;
		internal EffectData data;
		
		internal EffectCost(float dt, int pxcost, EffectData eff)
		{
			deadTime = dt;
			pixelCost = pxcost;
			data = eff;
		}
		
		/// <summary>
		/// Orders by ascending end time, so effects closest to finishing are paused first.
		/// </summary>
		internal static int Compare(EffectCost a, EffectCost b)
		{
			if(a.deadTime < b.deadTime) 
				return -1;
			if(a.deadTime > b.deadTime) 
				return 1;
			return 0;
		}
	}

	private static ExistsEffects allEff = new ExistsEffects();
	
	/// <summary>
	/// Destroys all group instances first, then stops playing effects; those records then go
	/// through InternalStop with their GameObjects already destroyed.
	/// </summary>
	public static void ClearAllData() 
	{
		allEff.Clear();
		StopAllEffects();
	}
	
	/// <summary>
	/// Out-parameter for the Load coroutine; effgp stays null if loading failed.
	/// </summary>
	internal class LoadEffRes {
		internal ushort psid;
		internal EffectGroup effgp;

		internal LoadEffRes(ushort id) 
		{
			psid = id;
		}
	}
	
	/// <summary>
	/// One wait event per id being loaded, so later requests for the same id wait instead of
	/// starting a second load.
	/// </summary>
	private static Dictionary<ushort, CoroutineMgr.CoroutineEvent> loadingEffects = new Dictionary<ushort, CoroutineMgr.CoroutineEvent>();
	
	/// <summary>
	/// Three cases: the group already exists, so its asset use is refreshed; another coroutine is
	/// loading it, so this one waits on its event and rechecks; or this coroutine does the load
	/// itself. The loader registers OnPrefabResign so the group is torn down when the asset is
	/// released.
	/// </summary>
	private static IEnumerator Load(LoadEffRes res)
	{
		res.effgp = allEff.GetEffect(res.psid);
		if(res.effgp != null) 
		{
			psManager.UseAssetNow(res.psid);
			yield break;
		}

		CoroutineMgr.CoroutineEvent evt = null;
		if(loadingEffects.TryGetValue(res.psid, out evt)) 
		{
			yield return evt;
			res.effgp = allEff.GetEffect(res.psid);
			if(res.effgp != null) 
			{
				psManager.UseAssetNow(res.psid);
			}
			yield break;
		} 
		else 
		{
			evt = ResourceManagement.CommonResources.eventPool.New();
			loadingEffects.Add(res.psid, evt);

			ResourceManagement.AssetManager<ushort, UnityEngine.GameObject>.AllocAssetResult loadres = new ResourceManagement.AssetManager<ushort, UnityEngine.GameObject>.AllocAssetResult();
			yield return psManager.AllocAsset(res.psid, ResourceManagement.ResAllocKind.OnDemand, loadres, OnPrefabResign, null);
			UnityEngine.GameObject prefab = loadres.result.asset;
			if(prefab != null) 
			{
				res.effgp = allEff.NewUse(res.psid, prefab);
			}
			
			// The id is removed before waking waiters, and waiters are woken one frame later; by
			// then they find the group, or nothing if the prefab failed to load.
			loadingEffects.Remove(res.psid);
			yield return null;
			evt.TriggerAll();
			evt.Reset();
			// Waiters are triggered before the event is reset and returned to the shared event
			// pool.
			ResourceManagement.CommonResources.eventPool.Store(evt);
		}
	}

	private static void OnPrefabResign(ResourceManagement.AssetManager<ushort, UnityEngine.GameObject>.AssetResource res)
	{
		ushort key = res.key;
		UnityEngine.GameObject prefab = res.asset;
		allEff.Resign(key, prefab);
	}

	/// <summary>
	/// UI variant: loads through CombineManager by asset name and instantiates a fresh copy under
	/// iTransform. The copy is not pooled, timed or tracked by playingEffects.
	/// </summary>
	public static void Play(ushort iParticleID, UnityEngine.Transform iTransform, UnityEngine.Vector3 iPosition = default(UnityEngine.Vector3), UnityEngine.Vector3 iRotation = default(UnityEngine.Vector3), float iScale = 1.0f, byte sortOrder = 0)
	{
		CoroutineMgr.StartCoroutineEx(Play_UILoop(iParticleID, iTransform, iPosition, iRotation, iScale, sortOrder));
	}
	
	private static System.Collections.IEnumerator Play_UILoop(ushort iParticleID, UnityEngine.Transform iTransform, UnityEngine.Vector3 iPosition, UnityEngine.Vector3 iRotation, float iScale, byte sortOrder)
	{
		RMSUnityObject _TempObject = new RMSUnityObject();
		
		yield return CoroutineMgr.StartCoroutineEx(CombineManager.GetEffect(_TempObject, Function.GetParticleAssetName(iParticleID))).coroutine;
		
		if(_TempObject.data == null)
		{
			UnityEngine.Debug.LogError(" Can't Find Particle Number: " + iParticleID);
		}
		else
		{
			m_ParticleObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(_TempObject.data);
			
			m_ParticleObject.transform.parent = iTransform;
			m_ParticleObject.transform.localPosition = iPosition;
			m_ParticleObject.transform.localEulerAngles = iRotation;
			m_ParticleObject.transform.localScale = UnityEngine.Vector3.one * iScale;
			// The object is kept inactive while configured and activated last, so playOnAwake
			// starts the particles with the final layer and sort order.
			m_ParticleObject.SetActive(false);
			
			UnityEngine.ParticleSystem[] _Particles = m_ParticleObject.GetComponentsInChildren<UnityEngine.ParticleSystem>(true);
			for(int i = 0; i < _Particles.Length; i++)
			{
					// Layer 5 is Unity's built-in UI layer.
					_Particles[i].gameObject.layer = 5;
					_Particles[i].playOnAwake = true;
					_Particles[i].renderer.sortingOrder = sortOrder;
			}
			if(m_ParticleObject.GetComponent<ParticleFix>() != null)
			{
				m_ParticleObject.GetComponent<ParticleFix>().FixSortOrder(sortOrder);
			}
			else
			{
				m_ParticleObject.AddComponent<ParticleFix>().FixSortOrder(sortOrder);
			}
			m_ParticleObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Uses the model's effect-attach layer; the private Play chooses the bones from modelPart, or
	/// the model's own pose when its flag is 0.
	/// </summary>
	public static void Play(ushort particleId, bool loop, ModelController model, ParticlePart modelPart, float scale = 1f, float speed = 1f, float lifeTime = 0f, float startDelay = 0f, EndCallback callback = null, uint ownerId = 0)
	{
		CoroutineMgr.StartCoroutineEx(Play(
			particleId, 
			loop,
			model.effAttach.targetLayer,
			UnityEngine.Vector3.zero,
			UnityEngine.Vector3.zero,
			UnityEngine.Vector3.one,
			scale,
			speed,
			lifeTime,
			startDelay,
			false,
			null,
			null,
			model,
			modelPart,
			callback,
			ownerId
			));
	}
	
	/// <summary>
	/// World-placed effect with no parent; needTransform is false so it is created even without a
	/// transform.
	/// </summary>
	public static void Play(ushort particleId, bool loop, int layer, UnityEngine.Vector3 position, UnityEngine.Vector3 rotation = default(UnityEngine.Vector3), float scale = 1f, float speed = 1f, float lifeTime = 0f, float startDelay = 0f, EndCallback callback = null, uint ownerId = 0)
	{
		CoroutineMgr.StartCoroutineEx(Play(
			particleId,
			loop,
			layer,
			position,
			rotation,
			UnityEngine.Vector3.one,
			scale,
			speed,
			lifeTime,
			startDelay,
			false,
			null,
			null,
			null,
			default(ParticlePart),
			callback,
			ownerId
			));
	}

	/// <summary>
	/// Parented effect on layer 0. If parent is null, needTransform is true, so nothing is spawned
	/// and the callback runs right away.
	/// </summary>
	public static void Play(ushort particleId, bool loop, UnityEngine.Transform parent, UnityEngine.Vector3 position = default(UnityEngine.Vector3), UnityEngine.Vector3 rotation = default(UnityEngine.Vector3), float scale = 1f, float speed = 1f, float lifeTime = 0f, float startDelay = 0f, EndCallback callback = null, uint ownerId = 0)
	{
		CoroutineMgr.StartCoroutineEx(Play(
			particleId,
			loop,
			0,
			position,
			rotation,
			UnityEngine.Vector3.one,
			scale,
			speed,
			lifeTime,
			startDelay,
			true,
			parent,
			null,
			null,
			default(ParticlePart),
			callback,
			ownerId
			));
	}

	/// <summary>
	/// Beam between two transforms: always looping and parented to from; with an arc component, the
	/// controller is driven from from to to.
	/// </summary>
	public static void Play(ushort particleId, UnityEngine.Transform from, UnityEngine.Transform to, float lifeTime = 0f, float startDelay = 0, uint ownerId = 0) 
	{
		if(from == null || to == null) 
			return;
		CoroutineMgr.StartCoroutineEx(Play(
			particleId, 
			true, 
			0, 
			UnityEngine.Vector3.zero,
			UnityEngine.Vector3.zero,
			UnityEngine.Vector3.one,
			1,
			1,
			lifeTime, 
			startDelay,
			true, 
			from,
			to,
			null,
			default(ParticlePart),
			null,
			ownerId
			));
	}

	public static void Play(ushort particleId, bool loop, int layer, UnityEngine.Transform parent, UnityEngine.Vector3 position, UnityEngine.Vector3 rotation, float scale = 1f, float speed = 1f, float lifeTime = 0f, float startDelay = 0f, EndCallback callback = null, uint ownerId = 0, bool playAwake = false, byte sortOrder = 0)
	{
		CoroutineMgr.StartCoroutineEx(Play(
			particleId,
			loop,
			layer,
			position,
			rotation,
			UnityEngine.Vector3.one,
			scale,
			speed,
			lifeTime,
			startDelay,
			true,
			parent,
			null,
			null,
			default(ParticlePart),
			callback,
			ownerId,
			playAwake,
			sortOrder
			));
	}
	
	public static void Play(ushort particleId, bool loop, int layer, UnityEngine.Transform belongTransform, float scale = 1f, float startDelay = 0, uint ownerId = 0)
	{
		CoroutineMgr.StartCoroutineEx(Play(
			particleId,
			loop,
			layer,
			UnityEngine.Vector3.zero,
			UnityEngine.Vector3.zero,
			UnityEngine.Vector3.one,
			scale,
			1,
			0,
			startDelay,
			true,
			belongTransform,
			null,
			null,
			default(ParticlePart),
			null,
			ownerId
			));
	}

	public static void Play(ushort particleId, bool loop, int layer, UnityEngine.Transform belongTransform, UnityEngine.Vector3 offsetPosition, uint ownerId = 0, bool playAwake = false, byte sortOrder = 0)
	{
		CoroutineMgr.StartCoroutineEx(Play(
			particleId,
			loop,
			layer,
			offsetPosition,
			UnityEngine.Vector3.zero,
			UnityEngine.Vector3.one,
			1,
			1,
			0,
			0,
			true,
			belongTransform,
			null,
			null,
			default(ParticlePart),
			null,
			ownerId,
			playAwake,
			sortOrder
			));
	}

	public static void Play(ushort particleId, bool loop, int layer, UnityEngine.Vector3 transScale, UnityEngine.Transform belongTransform, float scale = 1f, float startDelay = 0f, uint ownerId = 0) 
	{
		CoroutineMgr.StartCoroutineEx(Play(
			particleId,
			loop,
			layer,
			UnityEngine.Vector3.zero,
			UnityEngine.Vector3.zero,
			transScale,
			scale,
			1,
			0,
			startDelay,
			true,
			belongTransform,
			null,
			null,
			default(ParticlePart),
			null,
			ownerId
			));
	}

	public static void Play(ushort particleId, bool loop, int layer, UnityEngine.Transform parent, UnityEngine.Vector3 position, float lifeTime, EndCallback callback)
	{
		CoroutineMgr.StartCoroutineEx(Play(
			particleId,
			loop,
			layer,
			position,
			UnityEngine.Vector3.zero,
			UnityEngine.Vector3.one,
			1,
			1,
			lifeTime,
			0,
			true,
			parent,
			null,
			null,
			default(ParticlePart),
			callback,
			0
			));
	}
	
	/// <summary>
	/// Loads and registers the prefab group ahead of use without spawning anything; id 0 is treated
	/// as no effect.
	/// </summary>
	public static IEnumerator PreLoad(ushort particleId) 
	{
		if(particleId == 0) 
			yield break;
		EffectGroup egp = allEff.GetEffect(particleId);
		if(egp != null) 
		{
			psManager.UseAssetNow(particleId);
		} 
		else 
		{
			LoadEffRes lres = new LoadEffRes(particleId);
			yield return Load(lres);
			if(lres.effgp == null) 
				yield break;
			egp = lres.effgp;
		}
	}

	public static UnityEngine.GameObject GetPrefab(ushort particleId) 
	{
		EffectGroup eff = allEff.GetEffect(particleId);
		return eff == null ? null : eff.prefab;
	}
	
	/// <summary>
	/// Common coroutine behind the Play overloads. The callback runs immediately for id 0, for a
	/// failed load, or when no instance was created. For models, one instance is spawned and
	/// attached per selected bone that exists. data then refers to the last one, and each instance
	/// receives the same callback.
	/// </summary>
	private static IEnumerator Play(
		ushort particleId, 
		bool loop,
		int layer,
		UnityEngine.Vector3 position, 
		UnityEngine.Vector3 rotation, 
		UnityEngine.Vector3 transScale,
		float scale, 
		float speed,
		float lifeTime,
		float startDelay,
		bool needTransform,
		UnityEngine.Transform belongTransform,
		UnityEngine.Transform targetTransform,
		ModelController model,
		ParticlePart modelPart,
		EndCallback callback,
		uint ownerId,
		bool playAwake = false,
		byte sortOrder = 0
		) 
	{
		if(particleId == 0) 
		{
			if(callback != null)
				callback();
			yield break;
		}
		EffectGroup egp = allEff.GetEffect(particleId);
		if(egp != null) 
		{
			psManager.UseAssetNow(particleId);
		} 
		else 
		{
			LoadEffRes lres = new LoadEffRes(particleId);
			yield return Load(lres);
			if(lres.effgp == null) 
			{
				if(callback != null)
					callback();
				yield break;
			}
			egp = lres.effgp;
		}

		EffectData data = null;

		if(model != null) 
		{
			if(modelPart.flag == 0) 
			{
				data = InstantiateParticle(egp, particleId, null, null, model.transform.position, loop, layer, model.transform.eulerAngles, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
			} 
			else 
			{
				if(model.bone_Body != null && modelPart.Body) 
				{
					data = InstantiateParticle(egp, particleId, model.bone_Body, null, position, loop, layer, rotation, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
					model.effAttach.Attach(data);
				}
				if(model.bone_Head != null && modelPart.Head) 
				{
					data = InstantiateParticle(egp, particleId, model.bone_Head, null, position, loop, layer, rotation, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
					model.effAttach.Attach(data);
				}
				if(model.bone_MainHandWeapon != null && modelPart.Weapon) 
				{
					data = InstantiateParticle(egp, particleId, model.bone_MainHandWeapon, null, position, loop, layer, rotation, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
					model.effAttach.Attach(data);
				}
				if(model.bone_Floor != null && modelPart.Floor) 
				{
					// Floor effects ignore the rotation argument and use Euler (-90, 0, 0).
					data = InstantiateParticle(egp, particleId, model.bone_Floor, null, position, loop, layer, UnityEngine.Vector3.left * 90, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
					model.effAttach.Attach(data);
				}
				if(model.bone_LeftHand != null && modelPart.LeftHand) 
				{
					data = InstantiateParticle(egp, particleId, model.bone_LeftHand, null, position, loop, layer, rotation, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
					model.effAttach.Attach(data);
				}
				if(model.bone_RightHand != null && modelPart.RightHand) 
				{
					data = InstantiateParticle(egp, particleId, model.bone_RightHand, null, position, loop, layer, rotation, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
					model.effAttach.Attach(data);
				}
				if(model.bone_LeftFoot != null && modelPart.LeftFoot) 
				{
					data = InstantiateParticle(egp, particleId, model.bone_LeftFoot, null, position, loop, layer, rotation, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
					model.effAttach.Attach(data);
				}
				if(model.bone_RightFoot != null && modelPart.RightFoot) 
				{
					data = InstantiateParticle(egp, particleId, model.bone_RightFoot, null, position, loop, layer, rotation, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
					model.effAttach.Attach(data);
				}
			}
		}
		else if(belongTransform != null) 
		{
			data = InstantiateParticle(egp, particleId, belongTransform, targetTransform, position, loop, layer, rotation, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
			// The AttachedEffects component is added to the parent if missing; InternalStop and
			// DoEffectsUpdate later detach through owner.
			AttachedEffects attach = NGUITools.AddMissingComponent<AttachedEffects>(belongTransform.gameObject);
			attach.Attach(data);
		}
		else if(!needTransform)
		{
			data = InstantiateParticle(egp, particleId, null, null, position, loop, layer, rotation, transScale, scale, speed, lifeTime, startDelay, playAwake, sortOrder, callback);
		}

		if(data != null)
		{
			// The owner id only applies when an instance with a live object exists;
			// GetEffectsByOwnerId filters on it.
			if(data.gameObject && ownerId != 0) {
				data.ownerId = ownerId;
			}
		}
		else
		{
			if(callback != null) 
				callback();
		}

		if(data != null) 
		{
			if(data.gameObject == null)
				yield break;
			// Restarts any UI tweens inside the effect from their start; with several bone
			// instances, only the last one is handled.
			UITweener[] tweenAy = data.gameObject.GetComponentsInChildren<UITweener>();
			for(int i = 0; i < tweenAy.Length; i++)
			{
				tweenAy[i].ResetToBeginning();
				tweenAy[i].Play();
			}
		}
	}
	
	/// <summary>
	/// Returns null when the group cannot supply an instance with a live object. startTime is
	/// stamped here and drives both the duration timeout and EstPixelCount.
	/// </summary>
	private static EffectData InstantiateParticle(EffectGroup egp, ushort particleId, UnityEngine.Transform belongTransform, UnityEngine.Transform targetTransform, UnityEngine.Vector3 offsetPosition, bool loop, int layer, UnityEngine.Vector3 rotation, UnityEngine.Vector3 transScale, float scale, float speed, float lifeTime, float startDelay, bool playAwake, byte sortOrder, EndCallback callback) 
	{
		EffectData ed = allEff.Alloc(particleId);
		if(ed == null || ed.gameObject == null) 
			return null;
		
		ed.startTime = UnityEngine.Time.time;
		
		UnityEngine.Transform trans = ed.transform;
		// Placement: a parent gives local offset, identity rotation and transScale; without one, a
		// nonzero offset gives world position and Euler rotation; otherwise the prefab's own local
		// pose is used. The rotation argument is only used in the middle case.
		if(belongTransform) 
		{
			trans.parent = belongTransform;
			trans.localPosition = offsetPosition;
			trans.localRotation = UnityEngine.Quaternion.identity;
			trans.localScale = transScale;
		} 
		else if(offsetPosition != UnityEngine.Vector3.zero) 
		{
			trans.position = offsetPosition;
			trans.rotation = UnityEngine.Quaternion.Euler(rotation);
		}
		else 
		{
			trans.localPosition = egp.lcPosition;
			trans.localRotation = egp.lcRotation;
		}
		ed.gameObject.SetActive(true);
		ArcReactor_Arc arc = ed.rayArc;
		if(arc && belongTransform && targetTransform) 
		{
			ed.rayController.Play(belongTransform.gameObject, targetTransform.gameObject);
		}
		UnityEngine.ParticleSystem[] pss = ed.particles;
		// Base values are read once per group from the first instance, before any scaling is
		// applied.
		if(egp.psSize == null) 
		{
			egp.psSize = new float[pss.Length];
			for(int i = 0; i < pss.Length; i++) 
			{
				egp.psSize[i] = pss[i].startSize;
			}
		}
		if(egp.psDelayTime == null) 
		{
			egp.psDelayTime = new float[pss.Length];
			for(int i = 0; i < pss.Length; i++) 
			{
				egp.psDelayTime[i] = pss[i].startDelay;
			}
		}
		
		for(int i = 0; i < pss.Length; i++) 
		{
			pss[i].Stop();
			pss[i].Clear(true);
			if(playAwake)
				pss[i].playOnAwake = playAwake;
			// Example: prefab size 2 with scale 1.5 gives 3, and base delay 0.2 plus startDelay
			// 0.3 gives 0.5.
			pss[i].startSize = egp.psSize[i] * scale;
			pss[i].playbackSpeed = speed;
			pss[i].startDelay = egp.psDelayTime[i] + startDelay;
			pss[i].gameObject.layer = layer;
			pss[i].renderer.sortingOrder = sortOrder;
		}

		// Only direct children of the root get the layer; deeper objects keep theirs unless they
		// carry a particle system.
		for(int i = 0; i < trans.childCount; i++)
		{
			trans.GetChild(i).gameObject.layer = layer;
		}

		ed.IsLoop = loop;
		// Callbacks are kept only for non-looping effects. A zero lifetime becomes the longest
		// delay + duration + start lifetime across systems, using the already-adjusted delay.
		// Example: 0.5 + 1 + 2 gives 3.5 s.
		if(!loop) 
		{
			if(callback != null)
				ed.endCallback += callback;
			if(lifeTime == 0) 
			{
				lifeTime = 0;
				for(int i = 0; i < pss.Length; i++) 
				{
					lifeTime = UnityEngine.Mathf.Max(lifeTime, pss[i].startDelay + pss[i].duration + pss[i].startLifetime);
				}
			}
		}
		// For looping effects this is the caller's lifeTime, so 0 keeps them running until
		// stopped.
		ed.duration = lifeTime;
		
		for(int i = 0; i < pss.Length; i++) 
		{
			pss[i].loop = loop;
			pss[i].Play();
		}
		
		ed.IsPlaying = true;
		// Only layer 0 effects count as in-scene, which limits visibility culling and pixel-budget
		// pausing to them.
		ed.IsInScene = layer == 0;
		
		effManager.playingEffects.Add(ed);
		return ed;
	}
	
	/// <summary>
	/// Callers must already have taken the record out of playingEffects. Dead records skip the
	/// callback and go back to effectPool; live ones fire the callback, are hidden and parked in
	/// their group.
	/// </summary>
	private void InternalStop(EffectData effect) 
	{
		if(effect.IsAttached)  
		{
			effect.owner.Deattach(effect);
		}
		if(effect.IsDead) 
		{
			allEff.RemoveUsed(effect);
			effect.Clear();
			effectPool.Store(effect);
		} 
		else 
		{
			effect.DoEndCallback();
			effect.Deactivate();
			allEff.Release(effect);
		}
	}
	
	public static void StopAllEffects() 
	{
		// Stops each record during iteration and empties the array afterwards, instead of removing
		// them one by one.
		effManager.playingEffects.IterateAll(effManager.InternalStop);
		effManager.playingEffects.Clear();
	}
	
	/// <summary>
	/// A record not currently registered is ignored, so stopping twice is harmless.
	/// </summary>
	public static void Stop(EffectData effect) 
	{
		if(effManager.playingEffects.InArray(effect)) 
		{
			effManager.playingEffects.Remove(effect);
			effManager.InternalStop(effect);
		}
	}

	/// <summary>
	/// Stops only the first matching instance; with a transform given, the instance's direct parent
	/// must match it.
	/// </summary>
	public static void Stop(ushort particleId, UnityEngine.Transform beloneTransform = null) 
	{
		EffectData effect = null;
		for(int i = 0; i < effManager.playingEffects.Count; i++) 
		{
			if(effManager.playingEffects[i].particleId == particleId) 
			{
				if(beloneTransform == null || effManager.playingEffects[i].transform.parent == beloneTransform)
				{
					effect = effManager.playingEffects[i];
					break;
				}
			}
		}
		if(effect != null) 
		{
			effManager.playingEffects.Remove(effect);
			effManager.InternalStop(effect);
		}
	}
	
	/// <summary>
	/// Returns the object of each particle system in playing effects whose owner id matches any
	/// given id; each effect is added once.
	/// </summary>
	public static UnityEngine.GameObject[] GetEffectsByOwnerId(params uint[] onwerIdAy)
	{
		List<UnityEngine.GameObject> gosList = new List<UnityEngine.GameObject>();
		for(int i = 0; i < effManager.playingEffects.Count; i++) 
		{
			EffectData effect = effManager.playingEffects[i];
			if(!effect.IsPlaying || !effect.gameObject)
				continue;
			for(int j = 0; j < onwerIdAy.Length; j++)
			{
				if(onwerIdAy[j] == effect.ownerId) 
				{
					for(int k = 0; k < effect.particles.Length; k++)
					{
						gosList.Add(effect.particles[k].gameObject);
					}
					break;
				}
			}
		}
		return gosList.ToArray();
	}
	
	private void CheckVisible(EffectData effect)
	{
		effect.CheckVisible();
	}

	// return estimate cost pixels
	private int CheckPixels(EffectData data, int sum) 
	{
		if(!data.IsPaused) 
		{
			int pxCost = data.EstPixelCount();
			sum += pxCost;
			if(data.IsInScene && !data.IsLoop) 
			{
				EffectCost cost = new EffectCost(data.startTime + data.duration, pxCost, data);
				effcost.Add(cost);
			}
		}
		return sum;
	}

	private void DoCheckPixels() 
	{
		effcost.Clear();
		int sum = playingEffects.Sum(_checkPixels);

		// Example: a total of 5,000,000 is 805,696 over budget; candidates are paused in end-time
		// order until their costs cover that excess. Looping and off-layer effects are never
		// paused here.
		if(sum > maxFilledPixels) 
		{
			effcost.Sort(EffectCost.Compare);
			sum -= maxFilledPixels;
			for(int i = 0; i < effcost.Count; i++)
			{
				EffectCost ec = effcost[i];
				ec.data.Pause();
				sum -= ec.pixelCost;
				if(sum <= 0)
					break;
			}
		}
	}

	/// <summary>
	/// Dead records and effects that stop playing this frame are queued in effs; an ended effect
	/// fires its callback and is hidden here, before removal.
	/// </summary>
	private void UpdateEffect(EffectData effect)
	{
		if(effect.IsDead) 
		{
			effs.Add(effect);
		} 
		else if(effect.IsPlaying) 
		{
			effect.Update();
			if(!effect.IsPlaying) 
			{
				effect.DoEndCallback();
				effect.Deactivate();
				effs.Add(effect);
			}
		}
	}

	/// <summary>
	/// Removal happens only after iteration. Dead records leave their group and return to
	/// effectPool, while finished live ones are parked for reuse.
	/// </summary>
	private void DoEffectsUpdate() 
	{
		effs.Clear();
		playingEffects.IterateAll(_updateEffect);
		for (int i = 0; i < effs.Count; i++) 
		{
			EffectData ef = effs[i];
			playingEffects.Remove(ef);
			if(ef.IsAttached) 
			{
				ef.owner.Deattach(ef);
			}
			if(ef.IsDead) 
			{
				allEff.RemoveUsed(ef);
				ef.Clear();
				effectPool.Store(ef);
			} 
			else 
			{
				allEff.Release(ef);
			}
		}
	}
	
	/// <summary>
	/// Culling runs before the pixel pass, so effects paused for visibility no longer count toward
	/// the budget, and both run before the expiry pass.
	/// </summary>
	private void Update() 
	{
		if(isVisibleLimited) 
		{
			playingEffects.IterateAll(_checkVisible);
		}

		if(isPixelsLimited) 
		{
			DoCheckPixels();
		}
		
		DoEffectsUpdate();
	}
	
	/// <summary>
	/// Delegates are created once so the per-frame passes allocate none; they are assigned before
	/// the first yield so Update can use them.
	/// </summary>
	private IEnumerator Start () 
	{
		SetCamera(CameraController.Inst.camera);
		_checkVisible = CheckVisible;
		_updateEffect = UpdateEffect;
		_checkPixels = CheckPixels;

		yield return CoroutineMgr.StartCoroutineEx(LoadPSData()).coroutine;
	}

	/// <summary>
	/// Replaces psDict only if the asset loaded. Records initialised earlier keep a null psData
	/// until re-initialised.
	/// </summary>
	public static IEnumerator LoadPSData() 
	{
		RMSUnityObject obj = new RMSUnityObject();
		yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<UnityEngine.TextAsset>("PSData", obj)).coroutine;
		if(obj.data) 
		{
			psDict = BinaryDataAssetDict<ushort, ParticleSysData>.CreateFromTextAsset(obj.data as UnityEngine.TextAsset);
		}
	}

	/// <summary>
	/// Returns a copy, so callers cannot alter the dictionary's key set.
	/// </summary>
	public static ushort[] GetPSDKeys() 
	{
		ushort[] keys = new ushort[psDict.Keys.Count];
		psDict.Keys.CopyTo(keys, 0);
		return keys;
	}

	/// <summary>
	/// Takes a record out of every structure and returns it to effectPool. Clear drops the
	/// GameObject reference without destroying or hiding the object.
	/// </summary>
	public static void RestoreData(EffectData data) 
	{
		if(data == null)
			return;
		
		if(data.owner)
			data.owner.Deattach(data);
		
		effManager.playingEffects.Remove(data);
		allEff.RemoveUsed(data);
		data.Clear();
		effectPool.Store(data);
	}
}
#pragma warning restore 0109
