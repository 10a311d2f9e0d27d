/*
 * Loads game assets through RMS into caches kept per asset type, and builds character models from
 * an Appearance's model, material and animator names. Each Get coroutine fills an RMSUnityObject
 * holder that the caller supplies. It reuses a cached asset keyed by asset name and caches only
 * loads that return data. GetCombineModel builds one hidden template per combined name under this
 * component's persistent object, guards concurrent builds with an in-progress set, and hands out
 * clones. GetStaticModel instead instantiates directly into the plant scene. Awake must run before
 * GetCombineModel, and Release_AllCombinedModel empties the template cache once it grows past 30
 * entries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CombineManager : MonoBehaviourEx
{
	/// <summary>
	/// Parent of every template that GetCombineModel builds. It is set in Awake, so GetCombineModel
	/// needs an instance of this component to have awoken first.
	/// </summary>
	private static GameObject m_CombineCache;

	private void Awake()
	{
		m_CombineCache = this.gameObject;
		// Keeps the cache object alive across scene loads, and with it every template parented
		// under it.
		DontDestroyOnLoad(this.gameObject);
	}

#region Effect
    private static RMSUnityObject m_Object = new RMSUnityObject();
    public static UnityEngine.Object Effect_Shadow = null;
    public static UnityEngine.Object Effect_MoveDust = null;
    public static UnityEngine.Object Effect_Direction = null;

    /// <summary>
    /// Loads three particle prefabs one after another into the public effect fields. Each load gets
    /// a fresh holder, so a failure leaves data null instead of showing the previous effect. A
    /// failed load only logs an error and leaves that field unchanged.
    /// </summary>
    public static IEnumerator StartLoad()
    {
        RMSUnityObject _TempObject = new RMSUnityObject();
        //Move Dust 10000
        _TempObject = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(CombineManager.GetEffect(_TempObject, "PARTICLE_10000")).coroutine;
        if (_TempObject.data == null)
        {
            UnityEngine.Debug.LogError(" Load Particle Number:10000 Error! ");
        }
        else
        {
            Effect_MoveDust = _TempObject.data;
        }

        //Shadow Pattern 00002
        _TempObject = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(CombineManager.GetEffect(_TempObject, "PARTICLE_00002")).coroutine;
        if (_TempObject.data == null)
        {
            UnityEngine.Debug.LogError(" Load Particle Number:00002 Error! ");
        }
        else
        {
            Effect_Direction = _TempObject.data;
        }

        //Shadow 00009
        _TempObject = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(CombineManager.GetEffect(_TempObject, "PARTICLE_00009")).coroutine;
        if (_TempObject.data == null)
        {
            UnityEngine.Debug.LogError(" Load Particle Number:00009 Error! ");
        }
        else
        {
            Effect_Shadow = _TempObject.data;
        }
    }

    #region Load Package Method
    static Dictionary<string, UnityEngine.Object> EffectResources = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Fills iTempObject.data with the GameObject named iAssetName, taken from the cache when
    /// present and otherwise loaded through RMS.LoadEx. Failed loads are not cached, so the next
    /// call tries again. GetPrefab, GetAvatar and GetAnimController follow the same pattern, each
    /// with its own cache and asset type.
    /// </summary>
    public static IEnumerator GetEffect(RMSUnityObject iTempObject, string iAssetName)
    {
        if (EffectResources.ContainsKey(iAssetName))
        {
            iTempObject.data = EffectResources[iAssetName];
        }
        else
        {
            yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<GameObject>(iAssetName, iTempObject)).coroutine;

            // Nothing was loaded, so the holder stays empty and nothing is cached.
            if (!iTempObject.data)
                yield break;

            // Checked again because another coroutine may have cached the same name during the
            // yield above, and Dictionary.Add throws on a duplicate key.
            if (!EffectResources.ContainsKey(iAssetName))
                EffectResources.Add(iAssetName, iTempObject.data);
        }
    }

    static Dictionary<string, UnityEngine.Object> PrefabResources = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Same cache-or-load pattern as GetEffect but with its own cache, so a name used both as an
    /// effect and as a prefab is loaded once per cache.
    /// </summary>
    static IEnumerator GetPrefab(RMSUnityObject iTempObject, string iAssetName)
    {
        if (PrefabResources.ContainsKey(iAssetName))
        {
            iTempObject.data = PrefabResources[iAssetName];
        }
        else
        {
            yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<GameObject>(iAssetName, iTempObject)).coroutine;

            if (!iTempObject.data)
                yield break;

            if (!PrefabResources.ContainsKey(iAssetName))
                PrefabResources.Add(iAssetName, iTempObject.data);
        }
    }

    static Dictionary<string, UnityEngine.Object> AvatarResources = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Loads the name as a Texture; the model builders use it for their material names.
    /// </summary>
    public static IEnumerator GetAvatar(RMSUnityObject iTempObject, string iAssetName)
    {
        if (AvatarResources.ContainsKey(iAssetName))
        {
            iTempObject.data = AvatarResources[iAssetName];
        }
        else
        {
            yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<Texture>(iAssetName, iTempObject)).coroutine;

            if (!iTempObject.data)
                yield break;

            if (!AvatarResources.ContainsKey(iAssetName))
                AvatarResources.Add(iAssetName, iTempObject.data);
        }
    }

    static Dictionary<string, UnityEngine.Object> AnimatorResources = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Loads a RuntimeAnimatorController. GetCombineModel uses it both for new templates and to
    /// swap the controller on a cached one.
    /// </summary>
    static IEnumerator GetAnimController(RMSUnityObject iTempObject, string iAssetName)
    {
        if (AnimatorResources.ContainsKey(iAssetName))
        {
            iTempObject.data = AnimatorResources[iAssetName];
        }
        else
        {
            yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<RuntimeAnimatorController>(iAssetName, iTempObject)).coroutine;

            if (!iTempObject.data)
                yield break;

            if (!AnimatorResources.ContainsKey(iAssetName))
                AnimatorResources.Add(iAssetName, iTempObject.data);
        }
    }

    #endregion

    #region GetCombineModelMethod
    /// <summary>
    /// Instantiates the Appearance's prefab directly under PlantController.current at the given
    /// local position and rotation, scaled uniformly by iAppearance.scale and named by
    /// GetCombineName. The result is neither cached nor returned. The object is active before its
    /// texture arrives, so it renders without _MainTex until the second load finishes. If the
    /// prefab fails to load, nothing is created.
    /// </summary>
    public static IEnumerator GetStaticModel(Appearance iAppearance, Vector3 iPosition, Quaternion iRotation)
    {
        GameObject _TempModel = null;
        RMSUnityObject _Object = null;
        Renderer _Renderer = null;
        CombineModelParas _ModelParas = iAppearance.m_CombineModelParas;

        //Creat Object
        _Object = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(GetPrefab(_Object, _ModelParas.ModelName)).coroutine;
        if (_Object.data != null)
        {
            _TempModel = UnityEngine.Object.Instantiate(_Object.data) as GameObject;
            _TempModel.name = GetCombineName(iAppearance);
            _TempModel.transform.parent = PlantController.current.transform;
            _TempModel.transform.localPosition = iPosition;
            _TempModel.transform.localRotation = iRotation;
            _TempModel.transform.localScale = Vector3.one * iAppearance.scale;
            _Renderer = _TempModel.GetComponentInChildren<Renderer>();
            // Only the first Renderer found in the hierarchy is moved to layer 30 and given the
            // texture.
            _Renderer.gameObject.layer = 30;
            _TempModel.SetActive(true);

            //SET MATERIAL
            _Object = new RMSUnityObject();
            yield return CoroutineMgr.StartCoroutineEx(GetAvatar(_Object, _ModelParas.MaterialName)).coroutine;
            // A failed texture load sets _MainTex to null rather than keeping the prefab's
            // texture.
            _Renderer.material.SetTexture("_MainTex", _Object.data != null ? _Object.data as Texture : null);
            _Renderer.material.SetFloat("_Shininess", 0.03f);
        }
    }

    
    /// <summary>
    /// Templates keyed by combined name. A key may hold null when its prefab failed to load.
    /// </summary>
    static Dictionary<string, GameObject> Dic_CombinedResources = new Dictionary<string, GameObject>();
    /// <summary>
    /// Names whose template is being built right now; other callers for the same name wait until
    /// the name leaves this set.
    /// </summary>
    static HashSet<string> CombiningResources = new HashSet<string>();
    /// <summary>
    /// Builds or reuses a hidden template for iCombinedName. When iCombineModel is given, it also
    /// puts a fresh clone of the template in iCombineModel.data. The holder is cleared first, so a
    /// failed build leaves data null. Callers that only want the template cached may pass null.
    /// </summary>
    public static IEnumerator GetCombineModel(string iCombinedName, Appearance iAppearance, RMSUnityObject iCombineModel = null)
    {
        if (iCombineModel != null)
            iCombineModel.data = null;


        // Polls once per frame while another call builds the same name. This way each name is
        // built once, and the waiting caller then takes the cached branch.
        while (CombiningResources.Contains(iCombinedName))
        { yield return null; }

        if (Dic_CombinedResources.ContainsKey(iCombinedName))
        {
            // A null template here means an earlier build failed, so the call ends with data still
            // null.
            if ((iCombineModel != null) && (Dic_CombinedResources[iCombinedName] != null))
            {
                // 快取模型的動畫控制器不符時重新指定
                Animator _OriAnimator = Dic_CombinedResources[iCombinedName].GetComponent<Animator>();
                if (_OriAnimator != null)
                {
                    string _AnimControllerName = iAppearance.m_CombineModelParas.AnimControllerName;
                    // Changing the controller on the shared template also changes every clone made
                    // from it afterwards. If the new controller fails to load, the template's
                    // controller becomes null.
                    if ((_OriAnimator.runtimeAnimatorController == null)
                        || (_OriAnimator.runtimeAnimatorController.name != _AnimControllerName))
                    {
                        RMSUnityObject _RMS = new RMSUnityObject();
                        yield return CoroutineMgr.StartCoroutineEx(GetAnimController(_RMS, _AnimControllerName)).coroutine;
                        _OriAnimator.runtimeAnimatorController = _RMS.data as RuntimeAnimatorController;
                    }
                }

                iCombineModel.data = UnityEngine.Object.Instantiate(Dic_CombinedResources[iCombinedName]);
            }
            yield break;
        }

        // No yield lies between the cache check above and this line, so no other call can have
        // added this name; it is removed only after the template is stored.
        CombiningResources.Add(iCombinedName);

        
        Animator          _Animator = null;
        GameObject _TempModel = null;
        RMSUnityObject    _RMSObject = null;
        Renderer _Renderer = null;
        CombineModelParas _ModelParas = iAppearance.m_CombineModelParas;

        //Creat Object
        _RMSObject = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(GetPrefab(_RMSObject, _ModelParas.ModelName)).coroutine;
        if (_RMSObject.data != null)
        {
            _TempModel = UnityEngine.Object.Instantiate(_RMSObject.data) as GameObject;
            _TempModel.name = iCombinedName;
            _TempModel.transform.parent = m_CombineCache.transform;
            _TempModel.transform.localPosition = Vector3.zero;
            _TempModel.transform.localRotation = Quaternion.identity;

            // Example: ESkeleton.Big gives scale 1.2, Man or Animator_00004 gives 1.05, and every
            // other skeleton gives 1.0.
            if (_ModelParas.m_Skeleton == ESkeleton.Big)
                _TempModel.transform.localScale = Vector3.one * 1.2f; //1.2f
            else if (_ModelParas.m_Skeleton == ESkeleton.Man || _ModelParas.m_Skeleton == ESkeleton.Animator_00004)
                _TempModel.transform.localScale = Vector3.one * 1.05f;
            else if (_ModelParas.m_Skeleton == ESkeleton.Woman || _ModelParas.m_Skeleton == ESkeleton.Animator_00005)
                _TempModel.transform.localScale = Vector3.one * 1.0f;
            else
                _TempModel.transform.localScale = Vector3.one * 1.0f;
            _Renderer = _TempModel.GetComponentInChildren<Renderer>();
            _Animator = _TempModel.GetComponent<Animator>();
            _Renderer.gameObject.layer = 8;

            // The template stays inactive under the cache object. Instantiate copies that state,
            // so callers receive inactive clones that they must enable.
            _TempModel.gameObject.SetActive(false);

            //SET MATERIAL
            _RMSObject = new RMSUnityObject();
            yield return CoroutineMgr.StartCoroutineEx(GetAvatar(_RMSObject, _ModelParas.MaterialName)).coroutine;
            // The material is set on the template before any cloning, so every clone gets this
            // texture and shininess.
            _Renderer.material.SetTexture("_MainTex", _RMSObject.data != null ? _RMSObject.data as Texture : null);
            _Renderer.material.SetFloat("_Shininess", 0.03f);
        }

        //SET ANIMATOR
        if (_Animator)
        {
            // Runs only when the template's root carries an Animator. A failed prefab load also
            // skips this, since _Animator stays null.
            _RMSObject = new RMSUnityObject();
            yield return CoroutineMgr.StartCoroutineEx(GetAnimController(_RMSObject, _ModelParas.AnimControllerName)).coroutine;

            _Animator.runtimeAnimatorController = _RMSObject.data != null ? _RMSObject.data as RuntimeAnimatorController : null;
        }

        if ((_TempModel != null) && (iCombineModel != null))
        {
            iCombineModel.data = UnityEngine.Object.Instantiate(_TempModel);
        }
        // Stored even when _TempModel is null, so a failed prefab load is remembered and later
        // calls for this name return without loading again.
        Dic_CombinedResources.Add(iCombinedName, _TempModel);
        CombiningResources.Remove(iCombinedName);
        yield return null;
    }
    #endregion

    //Call By UnitManager
    public static void Release_AllCombinedModel()
    {
        // All templates are destroyed and the cache emptied only when more than 30 are cached; at
        // 30 or fewer nothing happens. Clones already handed out are separate objects, and the
        // other asset caches are untouched.
        if (Dic_CombinedResources.Count > 30)
        {
            foreach (KeyValuePair<string, GameObject> pair in Dic_CombinedResources)
            {
                UnityEngine.Object.Destroy(pair.Value);
            }
            Dic_CombinedResources.Clear();
        }
    }
    #region Util


    public static string GetCombineName(Appearance iAppearance)
    {
        // Example: ModelName Orc and MaterialName Skin2 give Orc:Skin2.
        return iAppearance.m_CombineModelParas.ModelName + ':' + iAppearance.m_CombineModelParas.MaterialName;
    }

    #endregion

#endregion
}
