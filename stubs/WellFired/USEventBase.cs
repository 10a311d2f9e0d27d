// Stand-in for uSequencer's USEventBase (WellFired): one event on a timeline, with its fire time, duration and target.
using UnityEngine;

namespace WellFired
{
	public abstract class USEventBase : MonoBehaviour
	{
		[SerializeField]
		float fireTime;
		[SerializeField]
		float duration = -1f;
		[SerializeField]
		string targetName;

		GameObject target;

		/// <summary>Seconds into the sequence at which the event fires.</summary>
		public float FireTime
		{
			get { return fireTime; }
			set { fireTime = value; }
		}

		/// <summary>How long the event runs after it fires; below zero it ends as it fires.</summary>
		public float Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		/// <summary>The name the event's target is looked up by; setting Target leaves it as it is.</summary>
		public string TargetName
		{
			get { return targetName; }
			set { targetName = value; }
		}

		public GameObject Target
		{
			get { return target; }
			set { target = value; }
		}

		/// <summary>The target, else the object of the event's timeline container.</summary>
		public GameObject AffectedObject
		{
			get
			{
				if (target)
					return target;
				USTimelineContainer container = GetComponentInParent<USTimelineContainer>();
				return container && container.AffectedObject ? container.AffectedObject.gameObject : null;
			}
		}

		public USSequencer Sequence
		{
			get { return GetComponentInParent<USSequencer>(); }
		}

		public abstract void FireEvent();

		/// <summary>Called each frame while the event runs, with the time since it fired.</summary>
		public abstract void ProcessEvent(float runningTime);

		public virtual void EndEvent()
		{
		}

		public virtual void StopEvent()
		{
		}

		public virtual void UndoEvent()
		{
		}
	}
}
