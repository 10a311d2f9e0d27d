/*
 * Plays one named clip on a legacy Animation component from a sequencer timeline, at a set speed
 * and wrap mode. Duration follows the clip in the editor and on enable, with LoopTime used for
 * looping modes. FireEvent starts playback and calls TriggerDelegate, ProcessEvent samples a
 * single pose, EndEvent calls EndDelegate and StopEvent halts the component.
 */
using UnityEngine;
using System;

namespace WellFired
{
	[USequencerFriendlyName("Event_AnimationPlay (Legacy)")]
	[USequencerEvent("Custom/Animation/Event_AnimationPlay")]
	[USequencerEventHideDuration]
	public class Event_AnimationPlay : USEventBase
	{
		public string animationClip;
		public float playbackSpeed = 1.0f;
		/// <summary>
		/// Timeline length for Loop and PingPong modes, which have no natural end.
		/// </summary>
		public float LoopTime = 1.0f;
		public WrapMode wrapMode;
		
		public Action TriggerDelegate;
		public Action EndDelegate;
		
		void Update()
		{
			if(!UnityEngine.Application.isPlaying)
				UpdateDuration();
		}

		void OnEnable()
		{
			UpdateDuration();
		}

		void UpdateDuration()
		{
			if(WrapMode.PingPong == wrapMode || WrapMode.Loop == wrapMode)
			{
				Duration = LoopTime;
				return;
			}
			
			if (animationClip != string.Empty)
			{
				AnimationClip animationLoaded = AffectedObject.animation.GetClip(animationClip);
				if(animationLoaded)
				{
					// A 2 second clip at playbackSpeed 0.5 lasts 4 seconds on the timeline.
					Duration = animationLoaded.length / playbackSpeed ;
				}
			}
		}
		
		public override void FireEvent()
		{
			if(animationClip == string.Empty)
			{
				D.Log("Attempting to play an animation on a GameObject but you haven't given the event an animation clip from USPlayAnimEvent::FireEvent");

				return;
			}
			
			Animation anim = AffectedObject.GetComponent<Animation>();
			
			if(!anim)
			{
				D.Log("Attempting to play an animation on a GameObject without an Animation Component from USPlayAnimEvent.FireEvent");

				return;
			}
			
			anim.wrapMode = wrapMode;
			anim.Play(animationClip);

			AnimationState activeState = anim[animationClip];
			if(activeState == null)
				return;
			
			// Speed applies to the state Play just started; a clip name with no state skips
			// TriggerDelegate.
			activeState.speed = playbackSpeed;

			if(TriggerDelegate != null)
				TriggerDelegate();
		}
		
		public override void EndEvent()
		{
			if(EndDelegate != null)
				EndDelegate();
		}

		public override void ProcessEvent(float deltaTime)
		{
			Animation anim = (Animation) AffectedObject.GetComponent<Animation>();
			if (animationClip == string.Empty)
				return;
			if (!anim)
			{
				D.LogError("Trying to play an animation : " + animationClip + " but : " + AffectedObject + " doesn't have an animation component, we will add one, this time, though you should add it manually");
				// An added component holds no clips, so the lookup below then fails.
				anim = (Animation) AffectedObject.AddComponent<Animation>();
			}
			
			if (anim[animationClip] == null)
			{
				D.LogError("Trying to play an animation : " + animationClip + " but it isn't in the animation list.");
				return;
			}
			
			AnimationState state = anim[animationClip];

			if(!anim.IsPlaying(animationClip))
			{
				anim.wrapMode = wrapMode;
				anim.Play(animationClip);
			}

			state.speed = playbackSpeed;
			// Poses at deltaTime scaled by speed: 1.5 at speed 2 samples 3 seconds in. Enabling
			// the state only around Sample applies the pose without letting the clip run.
			state.time = deltaTime * playbackSpeed;
			state.enabled = true;
			anim.Sample();
			state.enabled = false;
		}
		
		public override void StopEvent()
		{
			if(!AffectedObject)
				return;

			Animation anim = AffectedObject.GetComponent<Animation>();
			if(anim)
			{
				anim.Stop();
			}
		}
	}
}
