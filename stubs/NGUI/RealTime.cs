// Stand-in for NGUI's RealTime: the frame time that timeScale does not slow.
using UnityEngine;

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
