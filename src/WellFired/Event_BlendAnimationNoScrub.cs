/*
 * Blends a named clip in over other legacy animations on the affected object. FireEvent marks the
 * clip to play once on layer 1, above the default layer 0, and calls TriggerDelegate; ProcessEvent
 * crossfades toward it each time it runs; StopEvent stops the component.
 */
using UnityEngine;
using System;

namespace WellFired
{
	[USequencerFriendlyName("Event_BlendAnimationNoScrub")]
	[USequencerEvent("Custom/Animation/Event_BlendAnimationNoScrub")]
	[USequencerEventHideDuration]
	public class Event_BlendAnimationNoScrub : USEventBase
	{
		public string blendedAnimation;
		
		public Action TriggerDelegate;
		public Action EndDelegate;
		
		public void Update()
		{
			if(!UnityEngine.Application.isPlaying)
				DurationUpdate();
		}

		void OnEnable()
		{
			DurationUpdate();
		}

		void DurationUpdate()
		{
			// Only a negative Duration is filled from the clip length, so a length already set is
			// kept.
			if(Duration < 0.0f)
			{
				Animation animation = AffectedObject.GetComponent<Animation>();
				if(!animation)
					return;
				AnimationClip clipLoaded = animation.GetClip(blendedAnimation);
				if(clipLoaded)
				{
					Duration = clipLoaded.length;
				}
			}
		}
		
		public override void FireEvent()
		{
			Animation animationComponent = AffectedObject.GetComponent<Animation>();
			
			if(!animationComponent)
			{
				D.Log("Attempting to play an animation on a GameObject without an Animation Component from USPlayAnimEvent.FireEvent");
				return;
			}
			
			// FireEvent only configures the state; playback starts from the CrossFade in
			// ProcessEvent.
			animationComponent[blendedAnimation].wrapMode = WrapMode.Once;
			animationComponent[blendedAnimation].layer = 1;
			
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
			Animation animation = (Animation) AffectedObject.GetComponent<Animation>();
			if(!animation)
				return;
			animation.CrossFade(blendedAnimation);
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
