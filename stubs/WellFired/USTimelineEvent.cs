// Stand-in for uSequencer's USTimelineEvent (WellFired): fires, runs and ends its child events at their times.
using System.Collections.Generic;

namespace WellFired
{
	public class USTimelineEvent : USTimelineBase
	{
		readonly HashSet<USEventBase> fired = new HashSet<USEventBase>();
		readonly HashSet<USEventBase> ended = new HashSet<USEventBase>();

		/// <summary>The child events, earliest first.</summary>
		public USEventBase[] Events
		{
			get
			{
				List<USEventBase> events = new List<USEventBase>();
				for (int i = 0; i < transform.childCount; i++)
				{
					USEventBase e = transform.GetChild(i).GetComponent<USEventBase>();
					if (e)
						events.Add(e);
				}
				// Stable order: events at the same time keep their child order.
				USEventBase[] sorted = events.ToArray();
				System.Array.Sort(sorted, (a, b) => a.FireTime != b.FireTime ? a.FireTime.CompareTo(b.FireTime) : events.IndexOf(a).CompareTo(events.IndexOf(b)));
				return sorted;
			}
		}

		internal override void Process(float sequencerTime)
		{
			foreach (USEventBase e in Events)
			{
				if (sequencerTime < e.FireTime || ended.Contains(e))
					continue;
				if (fired.Add(e))
					e.FireEvent();
				if (sequencerTime < e.FireTime + e.Duration)
					e.ProcessEvent(sequencerTime - e.FireTime);
				else
				{
					ended.Add(e);
					e.EndEvent();
				}
			}
		}

		internal override void EndTimeline()
		{
			foreach (USEventBase e in Events)
			{
				if (fired.Contains(e) && ended.Add(e))
					e.EndEvent();
			}
		}

		internal override void StopTimeline()
		{
			foreach (USEventBase e in Events)
			{
				if (fired.Contains(e) && !ended.Contains(e))
					e.StopEvent();
			}
			ResetTimeline();
		}

		internal override void ResetTimeline()
		{
			fired.Clear();
			ended.Clear();
		}
	}
}
