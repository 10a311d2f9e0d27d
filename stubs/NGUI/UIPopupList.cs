// Stand-in for NGUI's UIPopupList: a drop-down list; keeps its items and their data, the chosen item, and calls onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public delegate void OnDelete(string item);

	public static UIPopupList current;

	// Called with an item the player deletes from the list.
	public OnDelete onDelete;
	public Font ambigiousFont;

	public List<string> items = new List<string>();
	List<object> mItemData = new List<object>();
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
			mData = (index >= 0 && index < mItemData.Count) ? mItemData[index] : null;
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
		mItemData.Clear();
	}

	public void AddItem(string text, object data)
	{
		items.Add(text);
		mItemData.Add(data);
	}
}
