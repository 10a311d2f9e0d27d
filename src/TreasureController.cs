/*
 * Spawns treasure objects in a ring around a fallen role and moves each one to a player over
 * FLY_TIME, then destroys it. Each object gets its own Fly coroutine. A shared list holds the live
 * objects; Fly removes an object from it on arrival, and ClearCache destroys all of them at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The treasure chests a defeated role drops: each springs up from where the role fell and flies
/// to the player who won them, then is gone.
/// </summary>
public static class TreasureController
{
	private const float FLY_TIME = 1f;
	private const float SPREAD = 1.5f;

	private static List<GameObject> treasures = new List<GameObject>();

	public static void CreateTreasures(uint iPlayerId, uint iRoleId, int iCount)
	{
		if (iCount <= 0)
			return;
		RoleController role;
		if (!Singleton<Stage>.Inst.roles.TryGetValue(iRoleId, out role) || role == null)
			return;

		for (int i = 0; i < iCount; i++)
		{
			GameObject treasure = new GameObject("Treasure_" + iRoleId + "_" + i);
			float angle = 360f * i / iCount;
			// The angles split the circle evenly: an iCount of 4 gives 0, 90, 180 and 270 degrees,
			// which places the treasures SPREAD units ahead of, right of, behind and left of the
			// role.
			treasure.transform.position = role.position + Quaternion.Euler(0f, angle, 0f) * Vector3.forward * SPREAD;
			treasures.Add(treasure);
			CoroutineMgr.StartCoroutineEx(Fly(treasure, iPlayerId));
		}
	}

	private static IEnumerator Fly(GameObject iTreasure, uint iPlayerId)
	{
		Vector3 from = iTreasure.transform.position;
		float time = 0f;
		// The loop ends early once ClearCache has destroyed the object.
		while (time < FLY_TIME && iTreasure != null)
		{
			RoleController player;
			if (Singleton<Stage>.Inst.roles.TryGetValue(iPlayerId, out player) && player != null)
				iTreasure.transform.position = Vector3.Lerp(from, player.position, time / FLY_TIME);
			yield return null;
			time += Time.deltaTime;
		}
		if (iTreasure != null)
		{
			treasures.Remove(iTreasure);
			Object.Destroy(iTreasure);
		}
	}

	public static void ClearCache()
	{
		for (int i = 0; i < treasures.Count; i++)
		{
			if (treasures[i] != null)
				Object.Destroy(treasures[i]);
		}
		treasures.Clear();
	}
}
