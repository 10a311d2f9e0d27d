// Stand-in for uSequencer's USTimelineContainer and USTimelineBase (WellFired): the timelines of one affected object.
using UnityEngine;

namespace WellFired
{
	public class USTimelineContainer : MonoBehaviour
	{
		[SerializeField]
		Transform affectedObject;

		public Transform AffectedObject
		{
			get { return affectedObject; }
			set { affectedObject = value; }
		}

		public USTimelineBase[] Timelines
		{
			get { return GetComponentsInChildren<USTimelineBase>(true); }
		}
	}

	public abstract class USTimelineBase : MonoBehaviour
	{
		public USTimelineContainer TimelineContainer
		{
			get { return GetComponentInParent<USTimelineContainer>(); }
		}

		public Transform AffectedObject
		{
			get
			{
				USTimelineContainer container = TimelineContainer;
				return container ? container.AffectedObject : null;
			}
		}

		public USSequencer Sequence
		{
			get { return GetComponentInParent<USSequencer>(); }
		}

		/// <summary>Brings the timeline to sequencerTime seconds into the sequence.</summary>
		internal abstract void Process(float sequencerTime);

		/// <summary>Playback reached the end of the sequence.</summary>
		internal virtual void EndTimeline()
		{
		}

		/// <summary>Playback was stopped before the end.</summary>
		internal virtual void StopTimeline()
		{
		}

		/// <summary>Playback starts again from the beginning.</summary>
		internal virtual void ResetTimeline()
		{
		}
	}
}
