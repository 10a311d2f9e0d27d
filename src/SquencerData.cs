/*
 * Binds a WellFired USSequencer cutscene to live scene objects and cleans up after it plays.
 * SetTarget is a coroutine that matches each SquenceUnit to the timeline container named
 * "Timelines for " plus the unit's name. It assigns that container's AffectedObject from the
 * camera, the player, stage roles, plant objects or new placeholders, and starts async loads for
 * temporary NPC models and effects, waiting on them through CObjLoad. It then applies start poses,
 * rebinds event, path and observer timelines, runs the configured camera transitions and sets
 * isInit. When playback finishes, DeleteSeqTempDatas destroys the objects created for this run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WellFired;
using Holoville.HOTween;
using System.Text;
using u32 = System.UInt32;
using u16 = System.UInt16;
/// <summary>
/// 剧情数据
/// </summary>
[System.Serializable]
public class SquencerData : MonoBehaviourEx {

    /// <summary>
    /// Unit list edited in the inspector; each unit's name ties it to a timeline container and is
    /// the key used when rebinding event and path targets.
    /// </summary>
    [SerializeField]
    public SquenceUnit[] datas;
    /// <summary>
    /// Camera transitions played one after another, in array order, before the main camera is
    /// snapped to its start pose.
    /// </summary>
    public TrasitionData[] trasition;

    [HideInInspector]
    public bool isInit;

    /// <summary>
    /// Temporary NPC and Actor models, effect clones and placeholder objects made for one playback,
    /// all destroyed and cleared by DeleteSeqTempDatas.
    /// </summary>
    List<GameObject> deleteTarget = new List<GameObject>(); // 剧情结束 删除Npc 对象
    List<GameObject> deleteEffect = new List<GameObject>();
    List<GameObject> deleteObject = new List<GameObject>();
    /// <summary>
    /// Controllers of stage roles and the player that were bound to the sequence.
    /// </summary>
    List<ModelController> rebindObjects = new List<ModelController>();
    /// <summary>
    /// Ids of stage roles taken over by the sequence; cleared when playback finishes.
    /// </summary>
    public List<u32> usedStageNpcID = new List<u32>();

    /// <summary>
    /// Shared buffer for building container and model names; it is reset to length 0 before every
    /// use.
    /// </summary>
    StringBuilder strBuilder = new StringBuilder();
    /// <summary>
    /// PlaybackFinished handler: destroys placeholders, temporary NPCs and effect clones, then
    /// handles rebindObjects and forgets the borrowed stage role ids.
    /// </summary>
    void DeleteSeqTempDatas(USSequencer seq)
    {
        DeleteObject();
        DeleteSeqNPC();
        DeleteEffect();
        RebindObjects();
        usedStageNpcID.Clear();
    }

    /// <summary>
    /// Destroys every placeholder GameObject made for Audio, BGM and Else units, then empties the
    /// list.
    /// </summary>
    void DeleteObject()
    {
        if(this.deleteObject.Count > 0)
        {
            for (int i = 0; i < this.deleteObject.Count; i++)
            {
                Destroy(this.deleteObject[i]);
            }
            this.deleteObject.Clear();
        }
    }

    /// <summary>
    /// Destroys the temporary NPC and Actor models listed after loading; stage roles are never
    /// added here, so they survive.
    /// </summary>
    void DeleteSeqNPC()
    {
        if (this.deleteTarget.Count > 0)
        {
            for (int i = 0; i < this.deleteTarget.Count; i++)
            {
                Destroy(this.deleteTarget[i]);
            }
            this.deleteTarget.Clear();
        }
    }

    /// <summary>
    /// Destroys the effect instances that were bound to containers.
    /// </summary>
    void DeleteEffect()
    {
        if (this.deleteEffect.Count > 0)
        {
            for (int i = 0; i < this.deleteEffect.Count; i++)
            {
                Destroy(this.deleteEffect[i]);
            }
            this.deleteEffect.Clear();
        }
    }

    void RebindObjects()
    {
        if (this.rebindObjects.Count > 0)
        {
            for(int i = 0; i < this.rebindObjects.Count; i ++)
            {
                ModelController mc = this.rebindObjects[i];
                if (mc.Animator)
                {
                }
            }
        }
    }

    /// <summary>
    /// Entry point; must run as a coroutine on the object that also holds the USSequencer, because
    /// it yields while models and effects load and while transitions play.
    /// </summary>
    public IEnumerator SetTarget()
    {
        this.isInit = false;
        this.deleteTarget.Clear();
        USSequencer seq = gameObject.GetComponent<USSequencer>();
        Dictionary<string, Transform> targetDic = new Dictionary<string, Transform>();
        List<KeyValuePair<Transform, SquenceUnit>> startUpList = new List<KeyValuePair<Transform, SquenceUnit>>();
        Dictionary<SquenceUnit, USTimelineContainer> containerDic = new Dictionary<SquenceUnit, USTimelineContainer>();

        // Without a sequencer there is nothing to bind, and isInit stays false.
        if (!seq)
        {
            yield break;
        }

        Stack<CObjLoad> stwait = new Stack<CObjLoad>();

        for (int j = 0; j < this.datas.Length; j ++)
        {
            USTimelineContainer target = null;
            // Finds the first container named "Timelines for <name>" that is not already claimed,
            // so two units with the same name are given separate containers.
            for (int i = 0; i < seq.TimelineContainers.Length; i++)
            {
                strBuilder.Length = 0;
                strBuilder.Append("Timelines for ");
                strBuilder.Append(this.datas[j].name);
                if (seq.TimelineContainers[i].name.Equals(strBuilder.ToString()))
                {
                    target = seq.TimelineContainers[i];
                    if (containerDic.ContainsValue(target))
                    {
                        continue;
                    }
                    containerDic.Add(this.datas[j], target);
                    break;
                }
            }

            if (target == null)
            {
                D.LogError("Cant find TimeContainer name: Timelines for " + this.datas[j].name);
                continue;
            }

            // A container that already has an object bound keeps its NPC or Actor binding; an
            // already bound effect is just reactivated, and both are handled again in the later
            // passes.
            if (target.AffectedObject)
            {
                if (this.datas[j].type == DataType.NPC || this.datas[j].type == DataType.Actor) continue; // 后面再处理
                else if (this.datas[j].type == DataType.Effect)
                {
                    target.AffectedObject.gameObject.SetActive(true);
                    continue; // 后面处理
                }
            }

            switch (this.datas[j].type)
            {
                case DataType.MainCamera:
                    target.AffectedObject = CameraController.Inst.transform;
                    break;
                case DataType.NPC:
                case DataType.Actor:
                    if (this.datas[j].useStageID)
                    {
                        // The stage id is cast to ushort, so only its low 16 bits are used; the
                        // first returned role present in Stage.Inst.roles is activated and bound,
                        // and the rest are ignored.
                        HashSet<u32> _Ids = Stage.Inst.GetRoleIdByNpcStageId((ushort)this.datas[j].id);
                        if (_Ids == null)
                        {
                            D.LogError("the role with StageID: " + this.datas[j].id + " dosnt exsit");
                            break;
                        }
                        foreach (u32 _ID in _Ids)
                        {
                            if (Stage.Inst.roles.ContainsKey(_ID))
                            {
                                Stage.Inst.roles[_ID].SetActive(true);
                                target.AffectedObject = Stage.Inst.roles[_ID].transform;
                                rebindObjects.Add(Stage.Inst.roles[_ID].m_ModelController);
                                usedStageNpcID.Add(_ID);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // 如果是临时创建出来的NPC 就需要从本地修改模型
                        ushort _NpcDataID = (ushort)this.datas[j].id;
                        // For Actor units the model depends on the player's gender: id 1 picks one
                        // of two fixed NPC data ids and any other id picks the second; NPC units
                        // use their id directly.
                        if (this.datas[j].type == DataType.Actor)
                        {
                            if(Role.Inst.appearanceData.gender == EGender.Boy)
                            {
                                if (this.datas[j].id == 1) _NpcDataID = Consts.m_NpcD_BMPlayerID;
                                else _NpcDataID = Consts.m_NpcD_UMPlayerID;
                            }else
                            {
                                if (this.datas[j].id == 1) _NpcDataID = Consts.m_NpcD_BWPlayerID;
                                else _NpcDataID = Consts.m_NpcD_UWPlayerID;
                            }
                        }
                        // A missing NPC data entry aborts the whole setup, leaving isInit false
                        // and any loads already started still pending.
                        if (!Data.Inst.npcData.ContainsKey(_NpcDataID))
                        {
                            D.LogError("Error By NpcData! Please Check NpcID:" + _NpcDataID);
                            yield break;
                        }
                        // Builds a fresh model under a new free role id; the model is named
                        // "SeqModel" plus the data id, for example "SeqModel1203" for id 1203.
                        u32 _ID = Stage.Inst.GetFreeRoleId();
                        Appearance _Appearance = new Appearance(_ID, EModelKind.Npc, _NpcDataID);
                        strBuilder.Length = 0;
                        strBuilder.Append("SeqModel");
                        strBuilder.Append(_NpcDataID);
                        GameObject _ModelObj = new GameObject(strBuilder.ToString());
                        ModelController _ModelController = _ModelObj.AddComponent<ModelController>();
                        CObjLoad _CObjLoad = new CObjLoad();
                        _CObjLoad.sunit = this.datas[j];
                        _CObjLoad.target = target;
                        _CObjLoad.modelObj = _ModelObj;
                        // Loading runs in its own coroutine; OnLoaded binds the finished model to
                        // the container, and the CObjLoad is pushed onto stwait so the wait loop
                        // below can block on it.
                        _CObjLoad.cex = CoroutineMgr.StartCoroutineEx(_ModelController.UpdateBody(_ModelController.transform
                            , _Appearance, EModelUseKind.UserAnimation, EModelMotionKind.Idle, 1.0f), _CObjLoad.OnLoaded);

                        stwait.Push(_CObjLoad);
                    }
                    break;
                case DataType.Player:
                    // Waits frame by frame until the player's model has an Animator before the
                    // player is bound.
                    while (Stage.Inst.player.m_ModelController.Animator == null)
                    {
                        yield return null;
                    }
                    target.AffectedObject = Stage.Inst.player.transform;
                    rebindObjects.Add(Stage.Inst.player.m_ModelController);
                    // Copies the player's current scale into the unit so the start-up pass
                    // restores the same scale instead of the saved one.
                    this.datas[j].startScale = Stage.Inst.player.transform.localScale;
                    break;
                case DataType.Effect:
                    CObjLoad _CObjLoad1 = new CObjLoad();
                    _CObjLoad1.sunit = this.datas[j];
                    _CObjLoad1.target = target;
                    _CObjLoad1.effectid = (u16)this.datas[j].id;
                    // The effect prefab is preloaded asynchronously; OnLoaded then instantiates it
                    // and binds the clone.
                    _CObjLoad1.cex = CoroutineMgr.StartCoroutineEx(Effect.PreLoad(_CObjLoad1.effectid), _CObjLoad1.OnLoaded);
                    stwait.Push(_CObjLoad1);

                    break;
                case DataType.Sub_Camera1:
                    target.AffectedObject = SquencerMgr.SubCamera1.transform;
                    break;
                case DataType.Sub_Camera2:
                    target.AffectedObject = SquencerMgr.SubCamera2.transform;
                    break;
                case DataType.NonePeoplePlantObject:
                    // The plant controller is fetched with the unit's id, name and start position;
                    // if none is returned the container stays unbound.
                    PlantObjectController plantObj = Stage.Inst.GetPlantController((u16)this.datas[j].id, this.datas[j].name, this.datas[j].startPos);
                    if (plantObj)
                    {
                        target.AffectedObject = plantObj.ChildObject.transform;
                    }
                    break;
                case DataType.Audio:
                    // Audio, BGM and Else units get an empty holder object, owned by this
                    // component and destroyed after playback.
                    GameObject _SeqAudio = new GameObject("Seq_Audio");
                    target.AffectedObject = _SeqAudio.transform;
                    deleteObject.Add(_SeqAudio);
                    break;
                case DataType.BGM:
                    GameObject _SeqBgm = new GameObject("Seq_Bgm");
                    target.AffectedObject = _SeqBgm.transform;
                    deleteObject.Add(_SeqBgm);
                    break;
                case DataType.Else:
                    GameObject _SeqElse = new GameObject("Seq_Else");
                    target.AffectedObject = _SeqElse.transform;
                    deleteObject.Add(_SeqElse);
                    break;
                default:
                    target.AffectedObject = SquencerMgr.SquenceMgrObj.transform;
                    break;
            }
            // Restores the container's name after binding so the "Timelines for <name>" lookups
            // keep working.
            this.strBuilder.Length = 0;
            this.strBuilder.Append("Timelines for ");
            this.strBuilder.Append(this.datas[j].name);
            target.name = this.strBuilder.ToString();
        }

        // 等待所有模型加载完成
        while (stwait.Count > 0)
        {
            // Load order does not matter: each pending load is popped and waited on until all have
            // reported isDone.
            CObjLoad _CObjLoad = stwait.Pop();
            while (!_CObjLoad.isDone)
            {
                yield return null;
            }
        }

        // Registers the objects made for this run for later deletion: models of NPC and Actor
        // units that do not use a stage id, and any bound effect clone.
        foreach (SquenceUnit unit in containerDic.Keys)
        {
            switch (unit.type)
            {
                case DataType.NPC:
                case DataType.Actor: // 只有不是用场景Npc的才删除
                    if (!unit.useStageID)deleteTarget.Add(containerDic[unit].AffectedObject.gameObject); break;
                case DataType.Effect: if (containerDic[unit].AffectedObject) deleteEffect.Add(containerDic[unit].AffectedObject.gameObject); break;
            }
        }

        // 处理场景对象 主摄像机要最后处理
        SquenceUnit cameraData = null;
        // Second pass over units that claimed a container; the main camera unit is held back so it
        // can be placed after the transitions.
        for (int i = 0; i < this.datas.Length; i++)
        {
            USTimelineContainer target = null;
            if (!containerDic.TryGetValue(this.datas[i], out target))continue;
        
            if (target == null)
            {
                D.LogError("Cant find TimeContainer name: Timelines for " + this.datas[i].name);
                continue;
            }

            if (this.datas[i].type == DataType.MainCamera)
            {
                cameraData = this.datas[i];
            }
            else
            {
                // Plant objects are left out of the start-up pose pass, since their position came
                // from GetPlantController.
                if (this.datas[i].type == DataType.NonePeoplePlantObject) continue;
                if (target.AffectedObject)
                {
                    startUpList.Add(new KeyValuePair<Transform, SquenceUnit>(target.AffectedObject, this.datas[i]));
                }
            }

            target.name = "Timelines for " + this.datas[i].name; // 改名字 防止没有经过ResetTarget 直接获取name找不到 初始化目录
            // When names repeat, the first unit's object wins as the target for events and paths.
            if (!targetDic.ContainsKey(this.datas[i].name))
            {
                targetDic.Add(this.datas[i].name, target.AffectedObject);
            }
        }

        // 在第一帧前移动到初始位置 防止闪烁
        if (startUpList.Count > 0)
        {
            // Each bound object gets its unit's start position, rotation and scale before the
            // first frame plays.
            for (int i = 0; i < startUpList.Count; i++)
            {
                KeyValuePair<Transform, SquenceUnit> startUp = startUpList[i];
                startUp.Key.position = startUp.Value.startPos;
                startUp.Key.rotation = startUp.Value.startRotation;
                startUp.Key.localScale = startUp.Value.startScale;
            }
        }

        //绑定对象
        seq.PlaybackFinished += DeleteSeqTempDatas; // 播放完毕的时候
        // Every timeline in every container is rebound by kind: event timelines get their event
        // targets, object paths get look-at targets and observers get cameras.
        for (int i = 0; i < seq.TimelineContainerCount; i++)
        {
            USTimelineContainer container = seq.TimelineContainers[i];
            for (int j = 0; j < container.Timelines.Length; j ++ )
            {
                USTimelineBase utb = container.Timelines[j];
                USTimelineObserver timelineObserver = utb as USTimelineObserver;
                USTimelineEvent timelineEvent = utb as USTimelineEvent;
                USTimelineObjectPath timelineobjectPath = utb as USTimelineObjectPath;

                if (timelineEvent)
                {
                    HandleTimeEvent(targetDic, timelineEvent);
                }
                else if (timelineobjectPath)
                {
                    HandleObjectPath(targetDic, timelineobjectPath);
                }
                else if (timelineObserver)
                {
                    HandleObjectOberver(timelineObserver);
                }
            }
        }

        // Each transition is awaited before the next starts, so a lerp of 1.5 seconds followed by
        // a fade of 0.5 seconds delays the end of setup by about 2 seconds.
        if (trasition != null && trasition.Length > 0)
        {
            for (int j = 0; j < trasition.Length; j++)
            {
                if (trasition[j].type == TrasitionType.CameraLerp)
                {
                    yield return CoroutineMgr.StartCoroutineEx(LerpCamera(trasition[j].time, cameraData)).coroutine;
                }
                else if (trasition[j].type == TrasitionType.CameraFade)
                {
                    yield return CoroutineMgr.StartCoroutineEx(FadeCamera(trasition[j].time)).coroutine;
                }
            }
        }

        // The main camera is set to its start pose only after all transitions have finished.
        if (cameraData != null)
        {
            SetMainCameraTransform(cameraData);
        }

        // Temporary NPC models were deactivated in OnLoaded; they are shown now and their animator
        // state refreshed so they start with the right pose.
        foreach (SquenceUnit unit in containerDic.Keys)
        {
            switch (unit.type)
            {
                case DataType.NPC:
                case DataType.Actor:
                    if (!unit.useStageID)
                    {
                        GameObject npcObj = containerDic[unit].AffectedObject.gameObject;
                        npcObj.SetActive(true);
                        ModelController modelController = npcObj.GetComponent<ModelController>();
                        if (modelController)
                        {
                            modelController.UpdateAnimatorValue(); // 更新动画状态
                        }
                    }
                    break;
            }
        }

        this.isInit = true;
        yield break;
    }

    /// <summary>
    /// Snaps the main camera to the unit's start pose at once.
    /// </summary>
    void SetMainCameraTransform(SquenceUnit data)
    {
        CameraController.Inst.transform.position = data.startPos;
        CameraController.Inst.transform.rotation = data.startRotation; ;
        CameraController.Inst.transform.localScale = data.startScale; ;
    }

    /// <summary>
    /// Tweens the camera's position, rotation and scale to the unit's start values over the given
    /// seconds, then waits the same time so the caller resumes when the tween ends.
    /// </summary>
    IEnumerator LerpCamera(float time, SquenceUnit data)
    {
        HOTween.To(CameraController.Inst.transform, time, new TweenParms().Prop("position", data.startPos).Prop("rotation", data.startRotation).Prop("localScale", data.startScale));
        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// Starts a black fade on the camera effect UI over the given seconds, then waits that long.
    /// </summary>
    IEnumerator FadeCamera(float time)
    {
        UICameraEffect cf = UIs.GetUI<UICameraEffect>();
        cf.StartColor(Color.black, time, EaseType.Linear, EaseType.EaseInExpo);
        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// Each child of the event timeline is expected to carry a USEventBase; its TargetName is
    /// looked up in targetDic, and names with no match keep their old target.
    /// </summary>
    public void HandleTimeEvent(Dictionary<string, Transform> targetDic, USTimelineEvent timeEvent)
    {
        for (int j = 0; j < timeEvent.transform.childCount; j++)
        {
            USEventBase evb = timeEvent.transform.GetChild(j).GetComponent<USEventBase>();
            string _name = evb.TargetName; // 这里用了 不能用 xx.target
            if (_name != null && targetDic.ContainsKey(_name))
            {
                evb.Target = targetDic[_name].gameObject;
            }
        }
    }

    /// <summary>
    /// Only paths in LookAtTransform mode are handled: the look-at target's name is the last '_'
    /// segment of the path's name, so "Path_Hero" looks at the object bound to unit "Hero".
    /// </summary>
    public void HandleObjectPath(Dictionary<string, Transform> targetDic, USTimelineObjectPath path)
    {
        if (path.SplineOrientationMode == SplineOrientationMode.LookAtTransform)
        {
            string[] strs = path.name.Split('_');
            string target = strs[strs.Length - 1];

            if (targetDic.ContainsKey(target))
            {
                path.LookAtTarget = targetDic[target];
            }
            else
            {
                D.LogError("Cant find LookAtTarget Wich is : " + target);
            }
        }
    }

    /// <summary>
    /// The observer's keyframe cameras are matched by the last '/' segment of cameraPath against
    /// the DataType member names, so renaming those enum members changes which keyframes are
    /// rebound.
    /// </summary>
    public void HandleObjectOberver(USTimelineObserver timelineObserver)
    {
        string camera1 = DataType.MainCamera.ToString();
        string camera2 = DataType.Sub_Camera1.ToString();
        string camera3 = DataType.Sub_Camera2.ToString();

        // The observer ignores the UI and TextureMerge layers; if UI is layer 5 and TextureMerge
        // layer 8, the mask is 32 | 256 = 288.
        int mask = (1 << LayerMask.NameToLayer("UI")) | (1 << LayerMask.NameToLayer("TextureMerge"));
        timelineObserver.layersToIgnore = mask;

        for (int j = 0; j < timelineObserver.observerKeyframes.Count; j++)
        {
            string[] strs = timelineObserver.observerKeyframes[j].cameraPath.Split('/');
            string target = strs[strs.Length - 1];
            // Each keyframe is UnFire'd before its camera is rebound; keyframes whose path names
            // none of the three cameras keep their current camera.
            timelineObserver.observerKeyframes[j].UnFire();

                if (target.Equals(camera1))
                {
                    timelineObserver.observerKeyframes[j].KeyframeCamera = CameraController.Inst.camera;
                }
                else if (target.Equals(camera2))
                {
                    timelineObserver.observerKeyframes[j].KeyframeCamera = SquencerMgr.SubCamera1;
                }
                else if (target.Equals(camera3))
                {
                    timelineObserver.observerKeyframes[j].KeyframeCamera = SquencerMgr.SubCamera2;
                }
        }
    }

    /// <summary>
    /// 更新操作单元
    /// </summary>
    /// <param name="unews">为重新生成的剧情单元</param>
    public void UpdateUnits(SquenceUnit[] unews)
    {
        // For each old unit, the first new unit with the same name takes its type, useStageID and
        // id, while pose data comes from the new unit; with no old data the new array is used as
        // is.
        if (datas != null)
        {
            foreach (SquenceUnit old in datas)
            {
                foreach (SquenceUnit unew in unews)
                {
                    if (old.name == unew.name)
                    {
                        unew.CopyReservedData(old);
                        break;
                    }
                }
            }
        }
        datas = unews;
    }

    /// <summary>
    /// 玩家NPC类或者持久类型 动画状况
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Order sets the serialized integer values, so inserting members would change units that
        /// are already saved.
        /// </summary>
        Player = 0,//玩家自己
        NPC,       //场景NPC类型
        MainCamera,//主摄像机
        Effect,    //特效
        Audio,     //音频
        Else,      //其他
        BGM,       //背景音乐
        Sub_Camera1,//替补摄像机1
        Sub_Camera2, //替补摄像机2
        NonePeoplePlantObject,//植物类非人的类型
        Actor, // 临时演员
    }

    public enum TrasitionType
    {
        /// <summary>
        /// CameraLerp tweens the main camera to the main camera unit's start pose, and CameraFade
        /// fades the screen to black.
        /// </summary>
        CameraLerp = 0,
        CameraFade = 1,
    }

    [System.Serializable]
    public class TrasitionData
    {
        /// <summary>
        /// time is in seconds and is used both as the tween or fade length and as the wait before
        /// the next step.
        /// </summary>
        public TrasitionType type;
        public float time;
    }

    [System.Serializable]
    public class SquenceUnit
    {
        /// <summary>
        /// How SetTarget binds the unit and how id is read.
        /// </summary>
        public DataType type = DataType.NPC;// 数据类型
        public Vector3 startPos;            // 位置
        public Vector3 startScale;          // 放大
        public Quaternion startRotation;    // 旋转跟代表朝向
        public string name;                 //名字
        /// <summary>
        /// When true, id is a stage NPC id and an existing scene role is borrowed instead of
        /// building a temporary model, so that role is not deleted after playback.
        /// </summary>
        public bool useStageID;
        /// <summary>
        /// Read as a stage NPC id, NPC data id, effect id or plant id depending on type; each use
        /// casts it to 16 bits.
        /// </summary>
        public int id;					// EffectID  / 模型ID

        //这个函数是为了防止更新地图的时候重设自定义对象数据
        public void CopyReservedData(SquenceUnit a)
        {
            // Only the kind and id survive an update; position, scale, rotation and name come from
            // the new unit.
            this.type = a.type;
            this.useStageID = a.useStageID;
            this.id = a.id;
        }
    }

    /// <summary>
    /// Tracks one asynchronous model or effect load so SetTarget can wait on it; its OnLoaded is
    /// the completion callback passed to CoroutineMgr.
    /// </summary>
    internal class CObjLoad
    {
        internal CoroutineMgr.CoroutineEx cex;
        internal SquenceUnit sunit;
        internal USTimelineContainer target;
        internal GameObject modelObj;
        internal bool isDone;
        internal u16 effectid;

        /// <summary>
        /// Binds the loaded object to the container and then sets isDone, which releases the wait
        /// loop in SetTarget, whatever the unit type.
        /// </summary>
        internal void OnLoaded(CoroutineMgr.CoroutineEx crex, CoroutineMgr.CrNotifyKind ntkind)
        {
            GameObject _Source;
            switch (sunit.type)
            {
                case DataType.NPC:
                case DataType.Actor:
                    // The model is placed at its start pose and kept inactive until SetTarget
                    // shows it after transitions; the container name is saved and restored around
                    // the binding.
                    modelObj.transform.position = sunit.startPos;
                    modelObj.transform.rotation = sunit.startRotation;
                    string _Name = target.name;
                    target.AffectedObject = modelObj.transform;
                    target.AffectedObject.gameObject.SetActive(false);
                    target.name = _Name;
                    break;
                case DataType.Effect:
                    // The effect prefab is instantiated under the prefab's own name, and the
                    // container name is kept across the binding.
                    _Source = Effect.GetPrefab(effectid);
                    if (_Source)
                    {
                        GameObject _Clone = (GameObject)GameObject.Instantiate(_Source);
                        _Clone.name = _Source.name;
                        _Clone.SetActive(true);
                        _Name = target.name;
                        target.AffectedObject = _Clone.transform;
                        target.name = _Name;

                        // Particle systems on each direct child are stopped from playing on awake
                        // and cleared, so the effect plays only when the sequence triggers it; a
                        // child without its own system has its descendants handled instead.
                        for (int c = 0; c < _Clone.transform.childCount; c++)
                        {
                            Transform child = _Clone.transform.GetChild(c);
                            ParticleSystem ps = child.GetComponent<ParticleSystem>();
                            if (ps)
                            {
                                ps.playOnAwake = false;
                                ps.Clear();
                            }
                            else
                            {
                                ParticleSystem[] pps = child.GetComponentsInChildren<ParticleSystem>();
                                foreach (ParticleSystem p in pps)
                                {
                                    p.playOnAwake = false;
                                    p.Clear();
                                }
                            }
                        }
                        
                    }
                    else
                    {
                        // A missing prefab leaves the container unbound, but isDone is still set
                        // so setup does not stall.
                        D.LogError(" cant get Effect" + effectid);
                    }
                    
                    break;
            }
            this.isDone = true;
        }
    }
}
