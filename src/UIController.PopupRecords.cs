using System;
using System.Collections.Generic;

/// <summary>
/// The popups a screen records as opened from it: when the screen is shown again by the screen
/// after it closing, they are opened again, until the screen clears them.
/// </summary>
public partial class UIController
{
	private List<UIs.UIInfo> popupRecords = new List<UIs.UIInfo>();

	public void Popup_AddRecord<T>(params object[] paramList)
	{
		popupRecords.Add(new UIs.UIInfo(typeof(T).ToString(), paramList));
	}

	public void Popup_Clear()
	{
		popupRecords.Clear();
	}

	partial void OpenPopupRecords()
	{
		UIs.UIInfo[] records = popupRecords.ToArray();
		for (int i = 0; i < records.Length; i++)
			UIs.OpenUI(Type.GetType(records[i].name), records[i].paramList);
	}
}
