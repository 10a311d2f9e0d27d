using UnityEngine;
using System;

namespace WellFired
{
	/// <summary>
	/// Member names are hashed as Animator state names, so each must match a state name exactly;
	/// renaming one breaks the cross-fade.
	/// </summary>
	[USequencerEvent("Custom/Animator/Event_SetAnimationCrossFade")]
	[USequencerFriendlyName("Event_SetAnimationCrossFade")]
	[USequencerEventHideDuration]
	class Event_SetAnimationCrossFade : USEventBase
	{
		public enum MyAnimatorState
		{
			Move,
			Dizzy,
			Hit,
			Rush,
			DownHit,
			Down,
			DownWake,
			Idle,
			KnockDown,
			Dead,
			KnockBack,
			Back,
			Attack,
			Approach,
			Jump,
			Jumping,
			Falling,
			Grounded,
			FJump
		};
		public MyAnimatorState triggerName;

		int hash;

		Animator modelAnimator;

		string GetTriggerString()
		{
			return triggerName.ToString();
		}

		void Init()
		{
			var model = AffectedObject.GetComponent<ModelController>();
			if (!model)
				return;
			modelAnimator = model.Animator;
		}

		public override void FireEvent()
		{
			// Init is retried on every fire until an Animator is found.
			if (!modelAnimator)
				Init();

			if (!modelAnimator)
			{
				D.LogWarning("Affected Object has no Animator component, for uSequencer Event", new object[]{this});
				return;
			}

			// Here, we just want to return if we've come to the end of the sequence.
			if(Sequence.RunningTime == Sequence.Duration)
				return;

			hash = Animator.StringToHash(GetTriggerString());
			// A transition duration of 0 switches to the state at once, with no blend.
			modelAnimator.CrossFade(hash, 0);
		}
		
		// Have to override this, even though it does nothing, I suppose it's just how the
		// Events work.
		public override void ProcessEvent(float runningTime)
		{
		}
	}
}
