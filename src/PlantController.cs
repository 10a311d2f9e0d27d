/*
 * Loads a plant, a stored layout of placed objects, into the scene and writes the edited layout
 * back to disk. A load request goes through LoadPlantAsync, then the LoadPlantData coroutine, then
 * Initialization. Initialization spawns a child object for each entry, or hands Npc, StaticModel
 * and Teleport entries to LoadObject during play. The static loadCount field tracks finished
 * entries: it feeds loadProgress, and Initialization waits on it before it waits on any roles that
 * are still loading. Export goes the other way, from the child PlantObjectControllers through
 * ExportData into two binary files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using System.Xml.Serialization;
using System.IO;

public class PlantController : MonoBehaviourEx
{
    /// <summary>
    /// Identifier of the plant currently built under this object; Initialization sets it and
    /// Finalization resets it to 0.
    /// </summary>
    [HideInInspector]
    public uint Id;
    /// <summary>
    /// Static, so every instance shares it; it is null from the start of a load until that load's
    /// data has arrived.
    /// </summary>
    public static PlantData data = null;
    /// <summary>
    /// Number of plant entries finished so far, counted whether they became child objects or
    /// finished in LoadObject; Initialization waits until it equals data.objects.Count.
    /// </summary>
    public static float loadCount = 0f;
    /// <summary>
    /// Role ids added by LoadObject in town stages; Initialization walks this list after all
    /// entries are counted, to wait for role models still loading.
    /// </summary>
    List<uint> loadingList = new List<uint>();

    private static PlantController self = null;
    /// <summary>
    /// Returns the scene's instance, or creates one on a new persistent GameObject if none exists;
    /// the "Stage" tag is reapplied on every access.
    /// </summary>
    public static PlantController current
    {
        get
        {
            if (self == null)
                self = GameObject.FindObjectOfType<PlantController>();

            if (self == null)
            {
                GameObject go = new GameObject(typeof(PlantController).ToString());
                UnityEngine.Object.DontDestroyOnLoad(go);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                self = go.AddComponent<PlantController>();
            }
            self.tag = "Stage";
            return self;
        }
    }

    /// <summary>
    /// True from LoadPlantAsync until the load of the most recently requested plant finishes.
    /// </summary>
    public static bool loadingPlant { get; private set; }
    public static uint loadingPlantId { get; private set; }

    /// <summary>
    /// Fraction of entries finished, e.g. 3 of 12 gives 0.25; it reads 0 while data is null or has
    /// no objects.
    /// </summary>
    public static float loadProgress
    {
        get
        {
            return data != null && data.objects != null && data.objects.Count > 0 ?
                loadCount / data.objects.Count : 0f;
        }
    }

    /// <summary>
    /// Clearing data first makes loadProgress read 0 until the new plant's data arrives; recording
    /// plantId lets an older, still-running load see that it has been superseded.
    /// </summary>
    public void LoadPlantAsync(uint plantId, object sender)
    {
        data = null;
        loadingPlant = true;
        loadingPlantId = plantId;
        CoroutineMgr.StartCoroutineEx(LoadPlantData(plantId));
    }

    /// <summary>
    /// Checks loadingPlantId before and after the data fetch, so a superseded request exits without
    /// touching the shared data field.
    /// </summary>
    public IEnumerator LoadPlantData(uint plantId)
    {
        if (loadingPlantId != plantId)
            yield break;

        RMSSystemObject tempObject = new RMSSystemObject();
        yield return CoroutineMgr.StartCoroutineEx(Data.Inst.LoadPlantData(plantId, tempObject)).coroutine;

        // A newer load request started while this one waited for its data, so this one is abandoned.
        if (loadingPlantId != plantId)
            yield break;

        // A plant with no stored data becomes an empty PlantData with the requested id, so
        // Initialization still runs and the load completes.
        if (tempObject.data == null)
        {
            tempObject.data = new PlantData(plantId, 0);
        }

        data = (PlantData)tempObject.data;

        // Outside play mode the previous children are removed first, so reloading in the editor
        // does not stack plants on top of each other.
        if (!Application.isPlaying)
            current.Finalization();
        yield return CoroutineMgr.StartCoroutineEx(current.Initialization(data), null, Stage.Inst).coroutine;

        // Only the load that is still current clears the flag, so a finishing older load cannot
        // mark a newer one as done.
        if (loadingPlantId == plantId)
        {
            loadingPlant = false;
        }
    }

    /// <summary>
    /// Resets the counters and destroys every child, iterating from the last index so removals do
    /// not shift the children still to be visited.
    /// </summary>
    public void Finalization()
    {
        loadCount = 0f;
        Id = 0;
        for (int i = transform.childCount - 1; i >= 0; --i)
        {
            if (Application.isPlaying)
                GameObject.Destroy(transform.GetChild(i).gameObject);
            else
                GameObject.DestroyImmediate(transform.GetChild(i).gameObject);
        }
        CombineManager.Release_AllCombinedModel();
    }

    /// <summary>
    /// The data parameter shadows the static field of the same name; a null argument leaves Id
    /// unchanged and ends at once.
    /// </summary>
    public IEnumerator Initialization(PlantData data)
    {
        loadCount = 0;
        loadingList.Clear();

        if (data == null)
            yield break;

        Id = data.Id;

        // In edit mode createInPlant stays true for every kind, so every entry becomes a child
        // object there.
        for (int i = 0; i < data.objects.Count; ++i)
        {
            bool createInPlant = true;
            if (Application.isPlaying)
            {
                switch (data.objects[i].kind)
                {
                    case EPlantObject.StartPoint:
                        // The start point goes to the stage as a position plus a facing direction,
                        // which is the entry's rotation applied to Vector3.forward.
                        Stage.Inst.StartPoint = new HEVector3(data.objects[i].position.x, data.objects[i].position.y, data.objects[i].position.z);
                        Stage.Inst.StartPointRotation = data.objects[i].rotation * Vector3.forward;
                        break;
                    case EPlantObject.Trigger:
                        break;
                    case EPlantObject.Npc:
                    case EPlantObject.StaticModel:
                    case EPlantObject.Teleport:
                        // These kinds get no child object here; their LoadObject coroutine
                        // increments loadCount when it finishes instead.
                        createInPlant = false;
                        CoroutineMgr.StartCoroutineEx(LoadObject(data.objects[i]));
                        break;
                    case EPlantObject.Goal:
                        break;
                    case EPlantObject.NpcLock:
                        break;
                    case EPlantObject.Guide:
                        break;
                }
            }

            if(createInPlant)
            {
                // Child indices are 1-based: the first entry gets plantId 1.
                Stage.Inst.ObjectAppear(PlantObjectController.Create(data.objects[i], this, (ushort)(i + 1)));
                loadCount++;
            }
        }

        // Spins one frame at a time until every LoadObject coroutine has counted its entry.
        while (loadCount < data.objects.Count)
            yield return null;

        // The index advances past a role once it is missing from Stage.Inst.roles or its model has
        // finished loading; otherwise the same role is checked again on the next frame.
        int loadedCount=0;
        while(loadedCount<loadingList.Count)
        {
            RoleController loadingRole;
            if(!Stage.Inst.roles.TryGetValue(loadingList[loadedCount], out loadingRole))
            {
                loadedCount++;
                continue;
            }

            if(!loadingRole.loadingModel)
            {
                loadedCount++;
                continue;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Loads the entry's model through CombineManager, using a static placement for StaticModel and
    /// a combined model otherwise. In town stages it then spawns a role for Npc or Teleport entries
    /// and queues the role id for Initialization to wait on. loadCount is incremented at the end on
    /// every path.
    /// </summary>
    IEnumerator LoadObject(PlantObjectData plantObject)
    {
        if (Application.isPlaying)
        {
            Appearance _Appearance = new Appearance(0, (ushort)plantObject.parameter);
            // The combined name is computed on both branches but only the non-static branch uses
            // it.
            string _CombinedName = CombineManager.GetCombineName(_Appearance);
            if (plantObject.kind == EPlantObject.StaticModel)
            {
                yield return CoroutineMgr.StartCoroutineEx(CombineManager.GetStaticModel(_Appearance, plantObject.position.vector3, plantObject.rotation)).coroutine;
            }
            else
            {
                yield return CoroutineMgr.StartCoroutineEx(CombineManager.GetCombineModel(_CombinedName, _Appearance, null)).coroutine;
            }
           

            if (Stage.Inst.kind == EStage.Town)
            {
                // The role id is the entry's parameter offset by a fixed base, e.g. parameter 15
                // gives 200000015.
                uint _RoleID = (uint)(200000000 + plantObject.parameter);
                if (plantObject.kind == EPlantObject.Teleport)
                {
                    Stage.Inst.RoleAppear(EObject.NPC_SPECIAL,
                        new Appearance(_RoleID,
                            (ushort)plantObject.parameter),
                        plantObject.position.vector3,
                        plantObject.rotation);
                }
                else if (plantObject.kind == EPlantObject.Npc)
                {
                    Stage.Inst.RoleAppear(EObject.NPC,
                        new Appearance(_RoleID, 
                            (ushort)plantObject.parameter),
                        plantObject.position.vector3, 
                        plantObject.rotation);
                }
                // This check also runs for StaticModel entries, which spawn no role, so it only
                // registers a role that already exists under that id.
                if (Stage.Inst.roles.ContainsKey(_RoleID))
                {
                    Stage.Inst.m_UINPCID.Add( _RoleID );
                    Stage.Inst.roles[_RoleID].m_ModelEndCallBack = Stage.Inst.ModelEndCallBack;
                }
                // The id is queued even when no role was found; Initialization skips ids missing
                // from Stage.Inst.roles.
                loadingList.Add(_RoleID);
            }
        }
        else
        {
            // This branch takes a free role id from the stage instead of the derived one, and it
            // neither queues the role nor registers a callback.
            Stage.Inst.RoleAppear(EObject.NPC, new Appearance(Stage.Inst.GetFreeRoleId(), (ushort)plantObject.parameter), plantObject.position.vector3, plantObject.rotation);
        }
        loadCount++;
    }

    /// <summary>
    /// Returns string.Empty for every kind, including the default case, so callers never receive a
    /// message from it.
    /// </summary>
    public string CheckPlantObject(EPlantObject iKind, int phase, PlantObjectController exclude = null)
    {
        switch (iKind)
        {
            //不会重复生成，不需要检查
            case EPlantObject.None:
                return string.Empty;
            //不会重复生成，不需要检查
            case EPlantObject.StartPoint:
                return string.Empty;
            //不会重复生成，不需要检查
            case EPlantObject.Trigger:
                return string.Empty;
            //不会重复生成，不需要检查
            case EPlantObject.Npc:
                return string.Empty;
            //不会重复生成，不需要检查
            case EPlantObject.StaticModel:
                return string.Empty;
            //不会重复生成，不需要检查
            case EPlantObject.Teleport:
                return string.Empty;
            case EPlantObject.Goal:
                return string.Empty;
            //不会重复生成，不需要检查
            case EPlantObject.NpcLock:
                return string.Empty;
            //不会重复生成，不需要检查
            case EPlantObject.Guide:
                return string.Empty;
            //不会重复生成，不需要检查
            case EPlantObject.EnemyPoint:
                return string.Empty;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Builds the plant's data from the PlantObjectControllers found under this object, in the
    /// order that GetComponentsInChildren returns them.
    /// </summary>
    public PlantData ExportData()
    {
        // Id is narrowed to ushort here, so only its low 16 bits are kept.
        PlantData ret = new PlantData((ushort)Id, 0);
        PlantObjectController[] objs = GetComponentsInChildren<PlantObjectController>();

        for (int i = 0; i < objs.Length; ++i)
        {
            ret.objects.Add(objs[i].ExportData());
        }

        return ret;
    }

    /// <summary>
    /// Writes the exported plant twice, overwriting any existing files. Both files start with the
    /// id and the object count as ushort values. The first file, under
    /// ResourcesBuild/PLANT/&lt;name&gt;/, stores each whole object record; the second, under
    /// ServerData/, stores a reduced record per object.
    /// </summary>
    public void WritePlantData()
    {
        PlantData tempPlantData = ExportData();
        string plantName = Plant_Id_To_Name(tempPlantData.Id);
        string filepath = Application.dataPath + "/ResourcesBuild/PLANT/" + plantName + "/";

        Directory.CreateDirectory(filepath);
        using (FileStream fs = new FileStream(
            filepath + plantName + ".bytes", FileMode.Create))
        {
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                Packet packet = new Packet();
                packet.Add((ushort)tempPlantData.Id);
                packet.Add((ushort)tempPlantData.objects.Count);

                for (int i = 0; i < tempPlantData.objects.Count; ++i)
                {
                    packet.Add(tempPlantData.objects[i]);
                }

                bw.Write(packet.GetData());
            }
        }

        // The server copy sits directly in ServerData, not in a per-plant subfolder.
        filepath = Application.dataPath + "/ServerData/";
        Directory.CreateDirectory(filepath);
        using (FileStream fs = new FileStream(
            filepath + plantName + ".bytes", FileMode.Create))
        {
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                Packet packet = new Packet();
                packet.Add((ushort)tempPlantData.Id);
                packet.Add((ushort)tempPlantData.objects.Count);

                for (int i = 0; i < tempPlantData.objects.Count; ++i)
                {
                    // Each server record holds only kind as a byte, phase as a ushort, parameter
                    // and position; model, rotation, scale and collider are left out.
                    packet.Add((byte)tempPlantData.objects[i].kind);
                    packet.Add((ushort)tempPlantData.objects[i].phase);
                    packet.Add(tempPlantData.objects[i].parameter);
                    packet.Add(tempPlantData.objects[i].position);
                }

                bw.Write(packet.GetData());
            }
        }
    }

    /// <summary>
    /// Pads the id to six digits, e.g. 42 gives "PLANT_000042"; larger ids keep all their digits,
    /// e.g. 1234567 gives "PLANT_1234567".
    /// </summary>
    public static string Plant_Id_To_Name(uint id)
    {
        return "PLANT_" + id.ToString("000000");
    }
}
