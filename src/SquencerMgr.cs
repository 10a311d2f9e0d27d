using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WellFired;

/// <summary>
/// Plays the cutscenes (sequences): loads a sequence by id, sets up its actors, plays it and,
/// when it ends or is skipped, frees it, shows again the roles hidden for it and calls back. One
/// sequence plays at a time. Its objects hang under SquenceMgrObj, with the two spare cameras the
/// sequences cut to.
/// </summary>
public static class SquencerMgr
{
	public delegate void ObjectCallBack(object parameter);

	/// <summary> The id of the last sequence started. </summary>
	public static ushort LastSeqIDSave;

	private static GameObject squenceMgrObj;
	private static Camera subCamera1;
	private static Camera subCamera2;
	private static GameObject playingObj;
	private static USSequencer playingSeq;
	private static ObjectCallBack playingCallBack;
	private static object playingParameter;
	private static bool isPlaying;
	private static float autoSkipTime;
	private static List<uint> invisibleRoleIDs = new List<uint>();
	private static Dictionary<ushort, GameObject> seqDatas = new Dictionary<ushort, GameObject>();

	public static bool IsPlaying
	{
		get { return isPlaying; }
	}

	public static GameObject SquenceMgrObj
	{
		get
		{
			if (squenceMgrObj == null)
			{
				squenceMgrObj = new GameObject("SquencerMgr");
				Object.DontDestroyOnLoad(squenceMgrObj);
			}
			return squenceMgrObj;
		}
	}

	public static Camera SubCamera1
	{
		get
		{
			if (subCamera1 == null)
				subCamera1 = MakeCamera("Sub_Camera1");
			return subCamera1;
		}
	}

	public static Camera SubCamera2
	{
		get
		{
			if (subCamera2 == null)
				subCamera2 = MakeCamera("Sub_Camera2");
			return subCamera2;
		}
	}

	private static Camera MakeCamera(string iName)
	{
		GameObject go = new GameObject(iName);
		go.transform.parent = SquenceMgrObj.transform;
		Camera camera = go.AddComponent<Camera>();
		camera.enabled = false;
		return camera;
	}

	/// <summary>
	/// Plays sequence iSeqID from iStartTime seconds: the object given, or else the one loaded by
	/// the id. iCallBack gets iParameter at the end.
	/// </summary>
	public static void Play(ushort iSeqID, float iStartTime, GameObject iSeqObj, SquencerData iSeqData, ObjectCallBack iCallBack, object iParameter)
	{
		if (isPlaying)
			Finish();
		LastSeqIDSave = iSeqID;
		isPlaying = true;
		playingCallBack = iCallBack;
		playingParameter = iParameter;
		CoroutineMgr.StartCoroutineEx(DoPlay(iSeqID, iSeqObj));
	}

	/// <summary> Plays nothing: the sequence counts as ended at once. </summary>
	public static void NOPlay(float iStartTime, GameObject iSeqObj, SquencerData iSeqData, ObjectCallBack iCallBack, object iParameter)
	{
		if (iCallBack != null)
			iCallBack(iParameter);
	}

	private static IEnumerator DoPlay(ushort iSeqID, GameObject iSeqObj)
	{
		GameObject prefab = iSeqObj;
		if (prefab == null && !seqDatas.TryGetValue(iSeqID, out prefab))
		{
			RMSUnityObject obj = new RMSUnityObject();
			yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<GameObject>(Function.GetSeqName(iSeqID), obj)).coroutine;
			prefab = obj.data as GameObject;
			if (prefab != null)
				seqDatas[iSeqID] = prefab;
		}
		if (!isPlaying)
			yield break;
		if (prefab == null)
		{
			D.LogWarning("Sequence " + iSeqID + " not found");
			Finish();
			yield break;
		}

		playingObj = (GameObject)Object.Instantiate(prefab);
		playingObj.transform.parent = SquenceMgrObj.transform;
		SquencerData data = playingObj.GetComponent<SquencerData>();
		if (data != null)
			yield return CoroutineMgr.StartCoroutineEx(data.SetTarget()).coroutine;
		if (!isPlaying)
			yield break;

		playingSeq = playingObj.GetComponent<USSequencer>();
		if (playingSeq == null)
		{
			Finish();
			yield break;
		}
		playingSeq.PlaybackFinished += OnPlaybackFinished;
		playingSeq.Play();
	}

	private static void OnPlaybackFinished(USSequencer iSequencer)
	{
		if (iSequencer == playingSeq)
			Finish();
	}

	/// <summary> Ends the sequence playing now, as if it had played to its end. </summary>
	public static void Skip()
	{
		if (isPlaying)
			Finish();
	}

	/// <summary> Ends the sequence of the stage whose team has moved. </summary>
	public static void Skip(ushort iStageID)
	{
		if (isPlaying && Singleton<Stage>.Inst.stageId == iStageID)
			Finish();
	}

	/// <summary> A dialogue of the sequence goes on by itself after iTime seconds. </summary>
	public static void SetAutoSkipTime(float iTime)
	{
		autoSkipTime = iTime;
		if (isPlaying)
			CoroutineMgr.StartCoroutineEx(AutoContinue(iTime));
	}

	private static IEnumerator AutoContinue(float iTime)
	{
		yield return new WaitForSeconds(iTime);
		if (autoSkipTime == iTime)
			ContinueDialogSeq();
	}

	/// <summary> Goes on with the sequence held by its dialogue. </summary>
	public static void ContinueDialogSeq()
	{
		autoSkipTime = 0f;
		if (playingSeq != null)
			playingSeq.enabled = true;
	}

	public static void AddInvisibleRoleID(uint iRoleID)
	{
		if (!invisibleRoleIDs.Contains(iRoleID))
			invisibleRoleIDs.Add(iRoleID);
	}

	private static void Finish()
	{
		if (playingSeq != null)
		{
			playingSeq.PlaybackFinished -= OnPlaybackFinished;
			playingSeq.Stop();
		}
		if (playingObj != null)
			Object.Destroy(playingObj);
		playingSeq = null;
		playingObj = null;
		isPlaying = false;
		autoSkipTime = 0f;
		ShowInvisibleRoles();

		ObjectCallBack callBack = playingCallBack;
		object parameter = playingParameter;
		playingCallBack = null;
		playingParameter = null;
		if (callBack != null)
			callBack(parameter);
	}

	private static void ShowInvisibleRoles()
	{
		for (int i = 0; i < invisibleRoleIDs.Count; i++)
		{
			RoleController role;
			if (Singleton<Stage>.Inst.roles.TryGetValue(invisibleRoleIDs[i], out role) && role != null)
				role.gameObject.SetActive(true);
		}
		invisibleRoleIDs.Clear();
	}

	/// <summary> Stops what plays, without calling back. </summary>
	public static void Clear()
	{
		playingCallBack = null;
		playingParameter = null;
		if (isPlaying)
			Finish();
		invisibleRoleIDs.Clear();
	}

	/// <summary> Forgets the loaded sequences. </summary>
	public static void ClearSeqData()
	{
		seqDatas.Clear();
	}

	public static void ClearPreLoadData()
	{
		seqDatas.Clear();
	}

	public static void Reset()
	{
		Clear();
		ClearSeqData();
		LastSeqIDSave = 0;
	}
}
