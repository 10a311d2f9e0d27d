/*
 * Spawns and configures the scene object for one plant entry and converts it back into data on
 * export. Create adds the component under the plant and starts Initialization. Initialization
 * copies the entry's fields, waits for scene loading, fills a static prefab cache by model name,
 * and replaces its children with a fresh copy of the model. It then adds colliders or navmesh cuts
 * according to the kind. Two static collections are shared by every instance: a cache of loaded
 * prefabs, and a set of names still loading so that concurrent requests for the same model wait
 * for one another. The trigger flag properties read per-trigger settings from
 * Data.Inst.stageTriggerData, keyed by parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class PlantObjectController : MonoBehaviourEx
{
    /// <summary>
    /// Set by Create to the plant that spawned this object.
    /// </summary>
    [HideInInspector]
    public PlantController plantController;
    [HideInInspector]
    public ushort plantId;
    [HideInInspector]
    public EPlantObject kind;
    [HideInInspector]
    public int phase;
    [HideInInspector]
    public int parameter;
    [HideInInspector]
    public string model;

    /// <summary>
    /// The cloned model placed under this object, or null when its model name is not in the cache.
    /// </summary>
    GameObject childObject;
    NavmeshCut navemeshCut;
    Animator animator;
    BoxCollider boxCollider;

    /// <summary>
    /// Loaded prefabs keyed by model name; instances are always cloned from these and never placed
    /// directly.
    /// </summary>
    static Dictionary<String, GameObject> cacheModels = new Dictionary<String, GameObject>();
    /// <summary>
    /// Names whose load is in progress; LoadRMSModel waits on this so that a name is fetched only
    /// once at a time.
    /// </summary>
    static HashSet<String> loadingModels = new HashSet<String>();

    /// <summary>
    /// Each of these flag properties is false unless kind is Trigger and the trigger table has an
    /// entry for (ushort)parameter; when both hold, it reports a single bit of that entry's
    /// functionFlag.
    /// </summary>
    public bool defaultSwitch { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.defaultEnable); } }
    public bool startSwitch { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.startPlay); } }
    public bool endChange { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.endChange); } }
    public bool endSwitch { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.endPlay); } }
    public bool enterSwitch { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.onRole); } }
    public bool exitChange { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.outRole); } }
    public bool exitSwitch { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.outSwitch); } }
    public bool changePhaseSwitch { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.changePhase); } }
    public bool enterEventSwitch { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.enterEvent); } }
    public bool isObstacle { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.isObstacle); } }
    public bool ignorePhase { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.ignorePhase); } }
    public bool exitEventSwitch { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.exitEvent); } }
    public bool repeatTrigger { get { return kind == EPlantObject.Trigger && Data.Inst.stageTriggerData != null && Data.Inst.stageTriggerData.ContainsKey((ushort)parameter) && Function.GetFlag(Data.Inst.stageTriggerData[(ushort)parameter].functionFlag, (int)EStageTriggerFunctionFlag.repeatTrigger); } }

    public GameObject ChildObject { get { return childObject; } }

    /// <summary>
    /// An empty name exits at once. A name being loaded elsewhere is waited on, and an already
    /// cached name returns immediately. A failed load, one with null data, caches nothing, so a
    /// later call tries again.
    /// </summary>
    public static IEnumerator LoadRMSModel(string modelName)
    {
        if (String.IsNullOrEmpty(modelName))
            yield break;

        while (loadingModels.Contains(modelName))
            yield return null;

        if (cacheModels.ContainsKey(modelName))
            yield break;

        loadingModels.Add(modelName);
        RMSUnityObject tempObject = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<GameObject>(modelName, tempObject)).coroutine;

        if (tempObject.data != null)
            cacheModels.Add(modelName, (GameObject)tempObject.data);
        loadingModels.Remove(modelName);
    }

    public static void LoadResourcesModel(String modelName)
    {
    }

    /// <summary>
    /// Returns null when the name is not cached; otherwise returns an active clone whose name is
    /// reset to the prefab's, since instantiating appends a suffix to the name.
    /// </summary>
    public static GameObject GetModel(String modelName)
    {
        GameObject go = null;

        if (cacheModels.ContainsKey(modelName))
        {
            go = (GameObject)GameObject.Instantiate(cacheModels[modelName]);
            go.name = cacheModels[modelName].name;
            go.gameObject.SetActive(true);
        }

        return go;
    }

    /// <summary>
    /// The returned component is not configured yet; Initialization runs as a coroutine, so its
    /// fields are filled in later.
    /// </summary>
    public static PlantObjectController Create(PlantObjectData data, PlantController parent, ushort plantId = 0)
    {
        GameObject go = new GameObject();
        go.transform.parent = parent.transform;
        PlantObjectController ret = go.AddComponent<PlantObjectController>();
        ret.plantController = parent;
        CoroutineMgr.StartCoroutineEx(ret.Initialization(data,plantId));

		return ret;
    }

    public IEnumerator Initialization(PlantObjectData data, ushort plantId = 0)
    {
        // Names the object from kind, phase and parameter, e.g. a Trigger with phase 2 and
        // parameter 15 becomes "Trigger_2_15".
        gameObject.name = data.kind + "_" + data.phase + "_" + data.parameter;
        gameObject.tag = "StageObject";
        transform.localPosition = data.position.vector3;
        transform.localRotation = data.rotation;
        transform.localScale = data.scale;
        this.plantId = plantId;
        kind = data.kind;
        phase = data.phase;
        parameter = data.parameter;
        model = data.model;

        // Waits until the scene load finishes before any model is fetched or placed.
        while (RMS.loadingScene)
            yield return null;

        if (Application.isPlaying)
        {
            yield return CoroutineMgr.StartCoroutineEx(LoadRMSModel(model)).coroutine;
        }
        else
        {
            LoadResourcesModel(model);
        }
        
        // Removes any earlier model, so running Initialization again replaces the model instead of
        // adding a second one.
        for (int i = transform.childCount - 1; i >= 0; --i)
        {
            if (Application.isPlaying)
                GameObject.Destroy(transform.GetChild(i).gameObject);
            else
                GameObject.DestroyImmediate(transform.GetChild(i).gameObject);
        }

        childObject = GetModel(model);
        if (childObject)
        {
            // The clone is reset to the local origin at unit scale, so it follows this object's
            // transform exactly.
            childObject.transform.parent = transform;
            childObject.transform.localPosition = Vector3.zero;
            childObject.transform.localRotation = Quaternion.identity;
            childObject.transform.localScale = Vector3.one;
            animator = childObject.GetComponent<Animator>();
        }

        switch (data.kind)
        {
            case EPlantObject.StartPoint:
                break;
            case EPlantObject.Trigger:
                // A zero collider size means the trigger gets no collider and no navmesh cut.
                if (data.collider != Vector3.zero)
                {
                    gameObject.layer = Consts.Unity_Layer_PlantObject;
                    boxCollider = NGUITools.AddMissingComponent<BoxCollider>(gameObject);
                    boxCollider.center = Vector3.zero;
                    boxCollider.size = data.collider;
                    // An obstacle gets a solid collider and a navmesh cut matching it, with the x
                    // and z size as the rectangle and the y size as the height; a non-obstacle
                    // gets a trigger collider only.
                    boxCollider.isTrigger = !isObstacle;
                    if (isObstacle)
                    {
                        navemeshCut = NGUITools.AddMissingComponent<NavmeshCut>(gameObject);
                        navemeshCut.type = NavmeshCut.MeshType.Rectangle;
                        navemeshCut.height = data.collider.y;
                        navemeshCut.rectangleSize = new Vector2(data.collider.x, data.collider.z);
                        navemeshCut.useRotation = true;
                        // The cut starts disabled; in play mode SetActive(defaultSwitch) then
                        // enables it and the collider together, or disables both.
                        navemeshCut.enabled = false;
                    }
                }
                if (Application.isPlaying)
                    SetActive(defaultSwitch);
                break;
            case EPlantObject.Npc:
            case EPlantObject.StaticModel:
            case EPlantObject.Teleport:
                // In edit mode the model setter is reused if present, otherwise added, and then
                // rebuilt so the model shows up in the editor.
                if (!Application.isPlaying)
                {
                    SeqPlantModelSetter seqModel = gameObject.GetComponent<SeqPlantModelSetter>();
                    if (!seqModel)
                    {
                        seqModel = gameObject.AddComponent<SeqPlantModelSetter>();
                    }

                    seqModel.ReloadBody();
                }
                break;
            case EPlantObject.Goal:
                break;
            case EPlantObject.NpcLock:
                // The NpcLock collider is always a trigger, and in play mode it is enabled
                // unconditionally.
                if (data.collider != Vector3.zero)
                {
                    gameObject.layer = Consts.Unity_Layer_PlantObject;
                    boxCollider = NGUITools.AddMissingComponent<BoxCollider>(gameObject);
                    boxCollider.center = Vector3.zero;
                    boxCollider.size = data.collider;
                    boxCollider.isTrigger = true;
                }
                if (Application.isPlaying)
                    SetActive(true);
                break;
            case EPlantObject.Guide:
                break;
        }
    }

    /// <summary>
    /// The inverse of Initialization, for saving. The collider size is exported only when the
    /// attached collider is a BoxCollider; any other case exports Vector3.zero.
    /// </summary>
    public PlantObjectData ExportData()
    {
        return new PlantObjectData()
        {
            kind = kind,
            phase = phase,
            parameter = parameter,
            model = model,
            position = transform.localPosition.ToHEVector3(),
            rotation = transform.localRotation,
            scale = this.transform.localScale,
            collider = collider != null && collider is BoxCollider ?
            ((BoxCollider)collider).size : Vector3.zero
        };
    }

    /// <summary>
    /// Only Trigger, NpcLock and Guide react. Triggers toggle their collider and navmesh cut,
    /// NpcLock toggles its collider, and Guide plays an effect on this transform when activated and
    /// does nothing when deactivated.
    /// </summary>
    public void SetActive(bool isActive)
    {
        switch (kind)
        {
            case EPlantObject.StartPoint:
                break;
            case EPlantObject.Trigger:
                if (boxCollider) boxCollider.enabled = isActive;
                if (navemeshCut) navemeshCut.enabled = isActive;
                break;
            case EPlantObject.Npc:
                break;
            case EPlantObject.StaticModel:
                break;
            case EPlantObject.Teleport:
                break;
            case EPlantObject.Goal:
                break;
            case EPlantObject.NpcLock:
                if (boxCollider) boxCollider.enabled = isActive;
                break;
            case EPlantObject.Guide:
                if (isActive) Effect.Play(3, true, transform);
                break;
        }
    }
}
