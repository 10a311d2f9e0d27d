/*
 * Names a camera target object type and the stage id it targets.
 */
using UnityEngine;

public struct WorldStageData
{
	public EWorldMapObjType CameraTargetType;
	public int TargetStageID;
}
