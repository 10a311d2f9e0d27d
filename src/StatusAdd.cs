/*
 * Pairs a skill target role kind with a status id.
 */
using UnityEngine;

public struct StatusAdd
{
	public ESkillTarget targetRoleKind;
	public ushort statusID;
}
