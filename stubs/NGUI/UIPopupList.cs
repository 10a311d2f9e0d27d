// Stand-in for NGUI's UIPopupList: a drop-down list; keeps its items and their data, the chosen item, and calls onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<object> itemData = new List<object>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;
	object mData;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			int index = (value != null) ? items.IndexOf(value) : -1;
			mData = (index >= 0 && index < itemData.Count) ? itemData[index] : null;
			UIPopupList before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	public object data { get { return mData; } }

	public void Clear()
	{
		items.Clear();
		itemData.Clear();
	}

	public void AddItem(string text) { AddItem(text, null); }

	public void AddItem(string text, object data)
	{
		items.Add(text);
		itemData.Add(data);
	}
}
