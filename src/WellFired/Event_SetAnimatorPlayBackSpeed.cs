using UnityEngine;
using System;

namespace WellFired
{
	[USequencerEvent("Custom/Animator/Event_SetAnimatorPlaybackSpeed")]
	[USequencerFriendlyName("Event_SetAnimatorPlaybackSpeed")]
	[USequencerEventHideDuration]
	public class Event_SetAnimatorPlaybackSpeed : USEventBase
	{
		public float playbackSpeed = 1.0f;

		// Used for undo
		float prevPlaybackSpeed;

		Animator modelAnimator;

		void Init()
		{
			var model = AffectedObject.GetComponent<ModelController>();
			if (!model)
				return;
			modelAnimator = model.Animator;
		}

		/// <summary>
		/// Unlike the Animator parameter events, this one also applies when the sequence is at its
		/// end.
		/// </summary>
		public override void FireEvent()
		{
			if(!modelAnimator)
				Init();

			if (!modelAnimator)
			{
				D.LogWarning("Affected Object has no Animator component, for uSequencer Event", new object[] { this });
				return;
			}
			// Captured on every fire; StopEvent and UndoEvent restore the speed held before the
			// most recent fire.
			prevPlaybackSpeed = modelAnimator.speed;
			modelAnimator.speed = playbackSpeed;
		}
		
		// Have to override this, even though it does nothing, I suppose it's just how the
		// Events work.
		public override void ProcessEvent(float runningTime)
		{
		}

		// Called when the player stops the event, so in this, we just Undo the Event
		public override void StopEvent()
		{
			UndoEvent();
		}

		// Called when we undo the event, in that case, we just want to set our value back.
		public override void UndoEvent()
		{
			// Looks the Animator up again if FireEvent has not cached it.
			if(!modelAnimator)
				Init();

			if (!modelAnimator)
			{
				D.LogWarning("Affected Object has no Animator component, for uSequencer Event", new object[] { this });
				return;
			}
			modelAnimator.speed = prevPlaybackSpeed;
		}
	}
}
