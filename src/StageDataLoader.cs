using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The data of the stage a locally checked battle plays: the stage, its current phase (logic
/// data) and, from the phase's plant, where the players and the enemies start and which NPCs
/// stand in it. Setting StageID loads the first phase; ToStagePhase goes on to the phase a success
/// or a failure leads to. Setting StageID to 0 clears it.
/// </summary>
public class StageDataLoader
{
	public enum ELoadState
	{
		None,
		LoadingFirstPhase,
		LoadingPhase,
		Loaded,
	}

	public StageData m_NowStageData;
	public StageLogicData m_NowStageLogicData;
	/// <summary> The phase plays in another scene than the one before, so the players move to its start point. </summary>
	public bool bClientNeedLoadingPhase;
	public HEVector3 m_StartPointPos = HEVector3.zero;
	public Quaternion m_StartPointDir = Quaternion.identity;
	public HEVector3 m_EnemyPointPos = HEVector3.zero;
	public Quaternion m_EnemyPointDir = Quaternion.identity;
	public List<PlantObjectData> m_Npcs = new List<PlantObjectData>();

	private ushort stageId;
	private ELoadState loadState = ELoadState.None;
	private PlantData plantData;

	public ELoadState LoadState
	{
		get { return loadState; }
	}

	public ushort StageID
	{
		get { return stageId; }
		set
		{
			stageId = value;
			plantData = null;
			m_Npcs.Clear();
			bClientNeedLoadingPhase = false;
			if (value == 0)
			{
				loadState = ELoadState.None;
				return;
			}
			loadState = ELoadState.LoadingFirstPhase;
			CoroutineMgr.StartCoroutineEx(LoadFirstPhase(value));
		}
	}

	private IEnumerator LoadFirstPhase(ushort iStageID)
	{
		StageData stageData;
		StageLogicData logicData;
		if (!Singleton<Data>.Inst.stageData.TryGetValue(iStageID, out stageData)
			|| !Singleton<Data>.Inst.m_DicStageLogicData.TryGetValue(stageData.m_StageBranchId, out logicData))
		{
			D.LogError("StageDataLoader: no data for stage " + iStageID);
			if (stageId == iStageID)
				loadState = ELoadState.Loaded;
			yield break;
		}

		m_NowStageData = stageData;
		m_NowStageLogicData = logicData;
		yield return CoroutineMgr.StartCoroutineEx(LoadPlant(logicData.plantId)).coroutine;
		if (stageId != iStageID)
			yield break;
		ReadPhasePlant();
		loadState = ELoadState.Loaded;
	}

	public IEnumerator ToStagePhase(EStagePhase iPhase)
	{
		if (iPhase == EStagePhase.Now || m_NowStageLogicData == null)
			yield break;

		ushort nextId = iPhase == EStagePhase.Next_Success ? m_NowStageLogicData.SuccessBranch : m_NowStageLogicData.FailBranch;
		StageLogicData nextData;
		if (!Singleton<Data>.Inst.m_DicStageLogicData.TryGetValue(nextId, out nextData))
		{
			D.LogError("StageDataLoader: no logic data " + nextId);
			yield break;
		}

		loadState = ELoadState.LoadingPhase;
		StageLogicData prevData = m_NowStageLogicData;
		m_NowStageLogicData = nextData;
		bClientNeedLoadingPhase = prevData.sceneId != nextData.sceneId;
		if (plantData == null || prevData.plantId != nextData.plantId)
			yield return CoroutineMgr.StartCoroutineEx(LoadPlant(nextData.plantId)).coroutine;
		ReadPhasePlant();
		loadState = ELoadState.Loaded;
	}

	/// <summary>
	/// Whether no phase follows a success of this one.
	/// </summary>
	public bool IsNowLastFightPhase()
	{
		return m_NowStageLogicData == null || m_NowStageLogicData.SuccessBranch == 0;
	}

	private IEnumerator LoadPlant(ushort plantId)
	{
		RMSSystemObject obj = new RMSSystemObject();
		yield return CoroutineMgr.StartCoroutineEx(Singleton<Data>.Inst.LoadPlantData(plantId, obj)).coroutine;
		plantData = obj.data as PlantData;
		if (plantData == null)
			plantData = new PlantData(plantId, 0);
	}

	/// <summary>
	/// Takes the start points and the NPCs of the current phase from the plant. A start point of
	/// the phase is preferred; without one, the plant's first of that kind is taken.
	/// </summary>
	private void ReadPhasePlant()
	{
		m_Npcs.Clear();
		PlantObjectData startPoint = null;
		PlantObjectData enemyPoint = null;
		ushort phase = m_NowStageLogicData.phase;
		for (int i = 0; i < plantData.objects.Count; i++)
		{
			PlantObjectData obj = plantData.objects[i];
			bool inPhase = obj.phase == phase;
			switch (obj.kind)
			{
			case EPlantObject.StartPoint:
				if (startPoint == null || (inPhase && startPoint.phase != phase))
					startPoint = obj;
				break;
			case EPlantObject.EnemyPoint:
				if (enemyPoint == null || (inPhase && enemyPoint.phase != phase))
					enemyPoint = obj;
				break;
			case EPlantObject.Npc:
				if (inPhase)
					m_Npcs.Add(obj);
				break;
			}
		}

		if (startPoint != null)
		{
			m_StartPointPos = startPoint.position;
			m_StartPointDir = startPoint.rotation;
		}
		if (enemyPoint != null)
		{
			m_EnemyPointPos = enemyPoint.position;
			m_EnemyPointDir = enemyPoint.rotation;
		}
	}
}
