// Stand-in for NGUI's UIToggle: an on/off switch; turning one on turns off the others of its group; calls onChange when changed.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public int group = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			if (group != 0 && value)
			{
				UIToggle[] others = list.ToArray();
				for (int i = 0; i < others.Length; ++i)
					if (others[i] != this && others[i].group == group) others[i].value = false;
			}
			mIsActive = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }

	void OnDisable() { list.Remove(this); }

	// A click turns the toggle over; one of a group that is on stays on.
	public void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && mIsActive) return;
		value = !mIsActive;
	}
}
