/*
 * Names two reward counters, clothes and weapons, stored in one byte.
 */
using UnityEngine;

public enum RewardKind : byte
{
	ClothesNum,
	WeaponNum,
}
