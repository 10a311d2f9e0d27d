/*
 * Bundles an attack's ActionData with an acceleration, defaulting to 1, and a total time,
 * defaulting to 0. The getters expose the action's spell time and spell id as the front part, its
 * attack id as the behind part, and its effect list.
 */
using UnityEngine;

public struct RoleAttackParas
{
    public ActionData ActionData;
    public float Accelerate;
    // 控制時間的加赦 攻擊者施放技能中介後控制者的攻擊時間
    // <param name="TotalTime">Accelerate > 0時呼叫</param>
    public float TotalTime;
	
	public RoleAttackParas(
        ActionData iActionData,
        float iAccelerate = 1f,
        float iTotalTime = 0f
    )
    {
        this.ActionData = iActionData;
        this.Accelerate = iAccelerate;
        this.TotalTime = iTotalTime;
    }
	
	public ushort GetFrontTime
	{
		get
		{
            return this.ActionData.m_SpellTime;
		}
	}
	
	public byte GetFrontID
	{
		get
		{
			return this.ActionData.m_SpellId;
		}
	}
	
	public byte GetBehindID
	{
		get
		{
			return this.ActionData.m_AttackId;
		}
	}
	
	public SkillEffect[] GetEffects
	{
		get
		{
			return this.ActionData.m_Effects;
		}
	}
}
