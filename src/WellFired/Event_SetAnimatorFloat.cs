using UnityEngine;
using System;

namespace WellFired
{
	[USequencerEvent("Custom/Animator/Event_SetAnimatorFloat")]
	[USequencerFriendlyName("Event_SetAnimatorFloat")]
	[USequencerEventHideDuration]
	public class Event_SetAnimatorFloat : USEventBase
	{
		public enum AnimatorFloat
		{
			Speed,
			IdleType,
			DeadType,
			WeaponType,
			/// <summary>
			/// The explicit 5 fixes SeqIndex, AttackFront and AttackBehind at 5, 6 and 7, since
			/// Unity stores enum fields as numbers.
			/// </summary>
			SeqIndex = 5,
			AttackFront,
			AttackBehind
		};

		public AnimatorFloat floatKind;
		public float Value;

		bool fired;
		float prevValue;
		int hash;
		Animator m_Animator;

		void Start() { fired = false; }
		int GetFloatHash()
		{
			switch (floatKind)
			{
			case AnimatorFloat.Speed:
				return Consts.MecanimF_Speed;
			case AnimatorFloat.IdleType:
				return Consts.MecanimF_IdleKind;
			case AnimatorFloat.DeadType:
				return Consts.MecanimF_DeadKind;
			case AnimatorFloat.WeaponType:
				return Consts.MecanimF_WeaponKind;
			case AnimatorFloat.AttackFront:
				return Consts.MecanimF_AttackFront;
			case AnimatorFloat.AttackBehind:
				return Consts.MecanimF_AttackBehind;
			case AnimatorFloat.SeqIndex:
				return Consts.MecanimF_SeqIndex;
			}
			// Kinds without a case write the Speed parameter.
			return Consts.MecanimF_Speed;
		}

		void Init()
		{
			var model = AffectedObject.GetComponent<ModelController>();
			if (!model)
				return;
			m_Animator = model.Animator;
		}

		public override void FireEvent()
		{
			if(!m_Animator)
				Init();

			if (!m_Animator)
			{
				D.LogWarning("Affected Object has no Animator component, for uSequencer Event", new object[] { this });
				return;
			}

			// Here, we just want to return if we've come to the end of the sequence.
			if(Sequence.RunningTime == Sequence.Duration)
				return;

			fired = true;
			hash = GetFloatHash();
			// Read before the write so ResetValue restores the pre-event value.
			prevValue = m_Animator.GetFloat(hash);
			m_Animator.SetFloat(hash, Value);
		}
		
		// Have to override this, even though it does nothing, I suppose it's just how the
		// Events work.
		public override void ProcessEvent(float runningTime)
		{
		}

		// Called when the player stops the event, so in this, we just Undo the Event
		public override void StopEvent()
		{
			ResetValue();
		}

		// Called when we undo the event, in that case, we just want to set our value back.
		public override void UndoEvent()
		{
			ResetValue();
		}
		void ResetValue()
		{
			if (!m_Animator)
				return;
			if (!fired)
				return;
			// Cleared before restoring so a Stop followed by an Undo restores only once.
			fired = false;
			m_Animator.SetFloat(hash, prevValue);
		}
	}
}
