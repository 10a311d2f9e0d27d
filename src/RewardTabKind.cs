/*
 * Numbers the reward tabs for level, power, build and martial from 101 to 104.
 */
using UnityEngine;

public enum RewardTabKind
{
	lv = 101,
	power = 102,
	build = 103,
	martial = 104,
}
