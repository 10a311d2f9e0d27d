/*
 * Forwards animation event callbacks, which Unity invokes by method name, to optional delegates
 * for attack start, hit, end and footsteps; unassigned delegates are skipped.
 */
using UnityEngine;

public class AnimationEventListener : MonoBehaviourEx{
	public delegate void EventDelegate();
	public EventDelegate onAttackStart = null;
	public EventDelegate onAttackHit = null;
	public EventDelegate onAttackEnd = null;
	public EventDelegate onStep = null;
	
	private void OnAttackStart(){
		if (onAttackStart != null)
			onAttackStart();
	}
	
	private void OnAttackHit(){
		if (onAttackHit != null)
			onAttackHit();
	}
	
	private void OnAttackEnd(){
		if (onAttackEnd != null)
			onAttackEnd();
	}
	
	private void OnStep() {
		if (onStep != null)
			onStep();
	}
}
