/*
 * Lists Morning, Afternoon and Night between a leading None and a closing Max value.
 */
using UnityEngine;

public enum eWeatherType
{
	None,
	Morning,
	Afternoon,
	Night,
	Max,
}
