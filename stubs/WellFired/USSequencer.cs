// Stand-in for uSequencer's USSequencer (WellFired): plays its timelines in time order as the frame loop runs and reports when it ends.
using UnityEngine;

namespace WellFired
{
	public class USSequencer : MonoBehaviour
	{
		public delegate void PlaybackDelegate(USSequencer sequencer);

		/// <summary>Raised when playback reaches Duration.</summary>
		public event PlaybackDelegate PlaybackFinished;

		[SerializeField]
		float duration = 10f;

		public float Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		public float RunningTime { get; private set; }

		public bool IsPlaying { get; private set; }

		public USTimelineContainer[] TimelineContainers
		{
			get { return GetComponentsInChildren<USTimelineContainer>(true); }
		}

		public int TimelineContainerCount
		{
			get { return TimelineContainers.Length; }
		}

		/// <summary>Plays from the start.</summary>
		public void Play()
		{
			if (IsPlaying)
				return;
			RunningTime = 0f;
			foreach (USTimelineBase timeline in GetComponentsInChildren<USTimelineBase>(true))
				timeline.ResetTimeline();
			IsPlaying = true;
		}

		/// <summary>Stops the events that are running and goes back to the start; no finish is reported.</summary>
		public void Stop()
		{
			if (!IsPlaying)
				return;
			IsPlaying = false;
			foreach (USTimelineBase timeline in GetComponentsInChildren<USTimelineBase>(true))
				timeline.StopTimeline();
			RunningTime = 0f;
		}

		void Update()
		{
			if (!IsPlaying)
				return;
			RunningTime = Mathf.Min(RunningTime + Time.deltaTime, Duration);
			USTimelineBase[] timelines = GetComponentsInChildren<USTimelineBase>(true);
			foreach (USTimelineBase timeline in timelines)
				timeline.Process(RunningTime);
			if (RunningTime < Duration)
				return;
			foreach (USTimelineBase timeline in timelines)
				timeline.EndTimeline();
			IsPlaying = false;
			if (PlaybackFinished != null)
				PlaybackFinished(this);
		}
	}
}
