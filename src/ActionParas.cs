using UnityEngine;

/// <summary>
/// What a role action aims at: the skill used (0 for a move), the point and the target role.
/// </summary>
public struct ActionParas
{
	public ushort SkillID;
	public Vector3 TargetPos;
	public RoleController TargetRole;

	public ActionParas(ushort iSkillID)
	{
		SkillID = iSkillID;
		TargetPos = Vector3.zero;
		TargetRole = null;
	}

	public ActionParas(Vector3 iTargetPos, ushort iSkillID, RoleController iTargetRole)
	{
		SkillID = iSkillID;
		TargetPos = iTargetPos;
		TargetRole = iTargetRole;
	}
}
