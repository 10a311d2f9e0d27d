/*
 * Extension helpers on WarriorSaveData; NpcName passes npcId and the flag to Function.GetHeroName,
 * with the last argument fixed to true.
 */
using UnityEngine;

public static class WarriorUtil
{
	/// <summary>
	/// 返回NPC名称
	/// </summary>
	/// <returns>The name.</returns>
	public static string NpcName( this WarriorSaveData warriorSaveData, bool iBool = false )
	{
		return Function.GetHeroName( warriorSaveData.npcId, iBool, true );
	}

	public static int Get_SuitCount( this WarriorSaveData warriorSaveData, byte suitNo )
	{
		int ret = 0;
		return ret;
	}
}
