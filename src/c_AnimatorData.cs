/*
 * Plain holder of animator parameters; wait and click default to one shared constant.
 */
using UnityEngine;

public class c_AnimatorData
{
	public float m_AttackFront;
	public int m_Wait = Consts.MecanimF_IdleKind;
	public int m_Click = Consts.MecanimF_IdleKind;
	public float m_IdleType = 1f;
	public float m_AttackBehind = 10f;

}
