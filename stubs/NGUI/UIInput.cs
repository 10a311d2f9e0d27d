// Stand-in for NGUI's UIInput: a text field; keeps its value, shows it (or the default text) on its label, and calls onChange (not again from inside it).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	// The input whose onChange is running; a value set from inside onChange doesn't call it again.
	public static UIInput current;

	[SerializeField] string mValue = "";
	string mDefaultText = "";

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value;
			if (string.IsNullOrEmpty(mValue) && label != null) label.text = value;
		}
	}

	public string value
	{
		get { return mValue; }
		set
		{
			string text = value ?? "";
			if (mValue == text) return;
			mValue = text;
			if (label != null) label.text = (text.Length == 0) ? mDefaultText : text;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}
