// Stand-in for uSequencer's USTimelineObjectPath (WellFired): keeps the affected object turned as its orientation mode says.
using UnityEngine;

namespace WellFired
{
	public class USTimelineObjectPath : USTimelineBase
	{
		[SerializeField]
		SplineOrientationMode splineOrientationMode;
		[SerializeField]
		Transform lookAtTarget;

		public SplineOrientationMode SplineOrientationMode
		{
			get { return splineOrientationMode; }
			set { splineOrientationMode = value; }
		}

		public Transform LookAtTarget
		{
			get { return lookAtTarget; }
			set { lookAtTarget = value; }
		}

		internal override void Process(float sequencerTime)
		{
			Transform affected = AffectedObject;
			if (splineOrientationMode == SplineOrientationMode.LookAtTransform && affected && lookAtTarget)
				affected.LookAt(lookAtTarget);
		}
	}
}
