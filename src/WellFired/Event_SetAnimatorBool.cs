using UnityEngine;
using System.Collections.Generic;
using System;

namespace WellFired
{
	[USequencerEvent("Custom/Animator/Event_AnimatorBool")]
	[USequencerFriendlyName("Event_AnimatorBool")]
	[USequencerEventHideDuration]
	class Event_SetAnimatorBool : USEventBase
	{
		public enum AnimatorTrigger
		{
			Hit,
			Dizzy,
			Idle,
			DeadRoll,
			DeadNormal,
			Attack,
			SeqStart,
			SeqEnd
		};

		public enum ValueType
		{
			None,
			Trigger,
			Boolean
		}

		public AnimatorTrigger triggerName;
		public bool value = true;

		// Used for undo
		int hash;
		ValueType type;
		bool preValue;
		bool fired;

		Animator m_Animator;

		void Start()
		{
			preValue = false;
			fired = false;
		}
		/// <summary>
		/// Returns the parameter hash with whether it is a trigger or a bool; FireEvent and
		/// ResetValue both branch on that kind.
		/// </summary>
		KeyValuePair<int, ValueType> GetTriggerString()
		{
			int hash = 0;
			var valueType = ValueType.None;
			switch (triggerName) 
			{
			case AnimatorTrigger.Hit:
				hash = Consts.MecanimT_AttackStop;
				valueType = ValueType.Trigger;
				break;
			case AnimatorTrigger.Idle:
				hash = Consts.MecanimT_Idle;
				valueType = ValueType.Trigger;
				break;
			case AnimatorTrigger.Dizzy:
				hash = Consts.MecanimB_Dizzy;
				valueType = ValueType.Boolean;
				break;
			case AnimatorTrigger.DeadRoll:
				hash = Consts.MecanimB_DeadRoll;
				valueType = ValueType.Boolean;
				break;
			case AnimatorTrigger.DeadNormal:
				hash = Consts.MecanimB_DeadNormal;
				valueType = ValueType.Boolean;
				break;
			case AnimatorTrigger.Attack:
				hash = Consts.MecanimT_Attack;
				valueType = ValueType.Trigger;
				break;
			case AnimatorTrigger.SeqStart:
				hash = Consts.MecanimT_SeqStart;
				valueType = ValueType.Trigger;
				break;
			case AnimatorTrigger.SeqEnd:
				hash = Consts.MecanimT_SeqEnd;
				valueType = ValueType.Trigger;
				break;
			default:
				break;
			}
			return new KeyValuePair<int, ValueType>(hash, valueType);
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
				D.LogWarning("["+AffectedObject.name+"]沒有Animator，無法播放動作");
				return;
			}

			// Here, we just want to return if we've come to the end of the sequence.
			if(Sequence.RunningTime == Sequence.Duration)
				return;

			// Set only after the end-of-sequence check, so an event reached exactly at the end
			// changes nothing and is not undone.
			fired = true;
			var vo = GetTriggerString();
			hash = vo.Key;
			type = vo.Value;
			if (type == ValueType.Trigger)
			{
				m_Animator.SetTrigger(hash);
			}
			else
			{
				// Read before writing so StopEvent and UndoEvent can restore the pre-event value.
				preValue = m_Animator.GetBool(hash);
				m_Animator.SetBool(hash, value);
			}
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
			// Only a value captured by FireEvent is written back; clearing fired below makes a
			// second Stop or Undo do nothing.
			if (!fired)
				return;
			// Triggers are consumed by the Animator and hold no prior value, so only bools are
			// restored.
			if (type == ValueType.Trigger)
				return;
			m_Animator.SetBool(hash, preValue);
			fired = false;
		}
	}
}
