/*
 * Places a world-map object from its WorldData entry and builds a two-level child anchor for its
 * HUD. Init stores the ID before the transforms are set, because InitModelTrans looks that ID up
 * in WorldDataDic.
 */
using UnityEngine;

/// <summary>
/// 世界地图上预设的物件
/// </summary>
public class MWorldMapObj : MonoBehaviour
{
	public const float Map_ScaleRatio = 100.0f;

	// Global.
	[HideInInspector]
	public int m_ID;
	[HideInInspector]
	public EWorldMapObjType m_ObjType;
	public readonly Vector3 Map_OriginPos = new Vector3(-300.0f, 0.0f, -300.0f);
	public readonly Vector3 HUD_AdjustRot = new Vector3(-90.0f, -180.0f, 0.0f);

	// HUDBench.
	public readonly Vector3 HUD_UIPos = new Vector3(0.0f, 3.22f, -10.0f);
	public readonly Vector3 HUD_UIRot = new Vector3(45.0f, 0.0f, 0.0f);
	[HideInInspector]
	public GameObject m_HUDBenchObj;


	public void Init(int iID, EWorldMapObjType iObjType)
	{
		m_ID = iID;
		m_ObjType = iObjType;

		InitModelTrans();
		InitHUDPos();
	}

	private void InitModelTrans()
	{
		WorldData WD = Singleton<Data>.Inst.WorldDataDic[(ushort)m_ID];
		// Data coordinates are divided by 100 and offset from Map_OriginPos. Example: Coord_X
		// 15000 becomes 150, giving a local x of -300 + 150 = -150.
		Vector3 _Vec = new Vector3(WD.Coord_X / Map_ScaleRatio, WD.Coord_Y / Map_ScaleRatio, WD.Coord_Z / Map_ScaleRatio);
		// X rotation is fixed at -90 from HUD_AdjustRot, and only the Y angle comes from the data.
		Quaternion _Rot = Quaternion.Euler(HUD_AdjustRot.x, (float)WD.Rotate_Y, 0.0f);
		transform.localPosition = Map_OriginPos + _Vec;
		transform.localRotation = _Rot;
	}

	private void InitHUDPos()
	{
		// The hierarchy is object, then HUD_Adjust rotated by HUD_AdjustRot, then HUDBench_Obj at
		// HUD_UIPos tilted 45 degrees. HUD elements attach to m_HUDBenchObj.
		GameObject _AdjustObj = new GameObject("HUD_Adjust");
		_AdjustObj.GiveNewParent(gameObject);
		_AdjustObj.transform.localRotation = Quaternion.Euler(HUD_AdjustRot);

		m_HUDBenchObj = new GameObject("HUDBench_Obj");
		m_HUDBenchObj.GiveNewParent(_AdjustObj);
		m_HUDBenchObj.transform.localPosition = HUD_UIPos;
		m_HUDBenchObj.transform.localRotation = Quaternion.Euler(HUD_UIRot);
	}
}
