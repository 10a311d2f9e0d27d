// Stand-in for NGUI's UIInput: a text field; keeps its value, shows it on its label and calls onChange/onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public int characterLimit = 0;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue;
	protected string mDefaultText = "";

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
		get { return mValue ?? ""; }
		set
		{
			string text = value ?? "";
			if (characterLimit > 0 && text.Length > characterLimit) text = text.Substring(0, characterLimit);
			if (mValue == text) return;
			mValue = text;
			if (label != null) label.text = string.IsNullOrEmpty(text) ? mDefaultText : text;
			Fire(onChange);
		}
	}

	void Fire(List<EventDelegate> list)
	{
		UIInput before = current;
		current = this;
		EventDelegate.Execute(list);
		current = before;
	}

	public void Submit() { Fire(onSubmit); }
}
