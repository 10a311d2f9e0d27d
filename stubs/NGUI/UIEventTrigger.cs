// Stand-in for NGUI's UIEventTrigger: lists of delegates called when the object's events (method calls) come.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	// Whatever the caller keeps with this trigger, read back when it fires.
	public object triggerInfo;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDragStart = new List<EventDelegate>();
	public List<EventDelegate> onDrag = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();

	void Fire(List<EventDelegate> list)
	{
		UIEventTrigger before = current;
		current = this;
		EventDelegate.Execute(list);
		current = before;
	}

	public void OnPress(bool pressed) { Fire(pressed ? onPress : onRelease); }

	public void OnClick() { Fire(onClick); }

	public void OnDragStart() { Fire(onDragStart); }

	public void OnDrag(Vector2 delta) { Fire(onDrag); }

	public void OnDragEnd() { Fire(onDragEnd); }
}
