// Stand-in for uSequencer's USTimelineObserver and USObserverKeyframe (WellFired): cuts between cameras at the keyframes' times.
using System.Collections.Generic;
using UnityEngine;

namespace WellFired
{
	public class USTimelineObserver : USTimelineBase
	{
		/// <summary>Layer mask of the cameras that the cuts leave alone.</summary>
		public int layersToIgnore;

		public List<USObserverKeyframe> observerKeyframes = new List<USObserverKeyframe>();

		USObserverKeyframe current;
		readonly Dictionary<Camera, bool> enabledBefore = new Dictionary<Camera, bool>();

		internal override void Process(float sequencerTime)
		{
			USObserverKeyframe due = null;
			foreach (USObserverKeyframe k in observerKeyframes)
			{
				if (k.FireTime <= sequencerTime && (due == null || k.FireTime >= due.FireTime))
					due = k;
			}
			if (due == null || due == current)
				return;
			current = due;
			due.Fire();
			foreach (USObserverKeyframe k in observerKeyframes)
			{
				Camera cam = k.KeyframeCamera;
				if (!cam || (cam.cullingMask & layersToIgnore) != 0)
					continue;
				if (!enabledBefore.ContainsKey(cam))
					enabledBefore[cam] = cam.enabled;
				cam.enabled = cam == due.KeyframeCamera;
			}
		}

		internal override void EndTimeline()
		{
			ResetTimeline();
		}

		internal override void StopTimeline()
		{
			ResetTimeline();
		}

		/// <summary>Gives each camera back the enabled state it had before the first cut.</summary>
		internal override void ResetTimeline()
		{
			foreach (KeyValuePair<Camera, bool> pair in enabledBefore)
			{
				if (pair.Key)
					pair.Key.enabled = pair.Value;
			}
			enabledBefore.Clear();
			current = null;
			foreach (USObserverKeyframe k in observerKeyframes)
				k.UnFire();
		}
	}

	[System.Serializable]
	public class USObserverKeyframe
	{
		public float FireTime;
		/// <summary>Hierarchy path of the camera, as "Root/Child/Camera".</summary>
		public string cameraPath;
		public Camera KeyframeCamera;

		public bool Fired { get; private set; }

		public void Fire()
		{
			Fired = true;
		}

		public void UnFire()
		{
			Fired = false;
		}
	}
}
