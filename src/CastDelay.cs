using UnityEngine;

/// <summary>
/// A cooldown started now and lasting the given seconds. completeTime may be moved later on;
/// completeRate is the share of the cooldown gone by, from 0 to 1.
/// </summary>
public class CastDelay
{
	public float duration;
	public float completeTime;

	public CastDelay(float iDuration)
	{
		duration = iDuration;
		completeTime = Time.time + iDuration;
	}

	public bool complete
	{
		get { return Time.time >= completeTime; }
	}

	public float completeRate
	{
		get
		{
			if (duration <= 0f)
			{
				return 1f;
			}
			return Mathf.Clamp01(1f - (completeTime - Time.time) / duration);
		}
	}
}
