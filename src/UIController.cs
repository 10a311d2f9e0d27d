using System;
using UnityEngine;

/// <summary>
/// Base of every screen that UIs loads, opens and closes. A loaded screen starts hidden; opening
/// shows it and hands it the open parameters, closing asks the screen first (OnCloseUI) and hides
/// it only when the screen agrees.
/// </summary>
public partial class UIController : MonoBehaviourEx
{
	/// <summary> Opening this screen hides the one before it, which closing it shows again. </summary>
	public bool havePrevious;
	/// <summary> The screen belongs to the scene and is never freed to keep the screen count down. </summary>
	public bool isStaticInScene;
	[HideInInspector]
	public DateTime openTime;
	/// <summary> Screens that check an animation clear this once their parts are built (OnLoadComplete). </summary>
	protected bool m_IsCheckAni;

	private bool download;
	/// <summary> The screen was loaded from a downloaded bundle. </summary>
	public bool isDownload
	{
		get { return download; }
	}

	public bool isVisible
	{
		get { return gameObject.activeSelf; }
	}

	public virtual bool CanOpenUI(params object[] paramList)
	{
		return true;
	}

	public void CompleteLoad(bool isDownload)
	{
		download = isDownload;
		OnLoadComplete();
		gameObject.SetActive(false);
	}

	public void SetVisible(bool visible, bool callByPrevius = false, params object[] paramList)
	{
		if (visible)
		{
			openTime = DateTime.Now;
			gameObject.SetActive(true);
			OnOpenUI(callByPrevius, paramList);
			if (callByPrevius)
				OpenPopupRecords();
		}
		else if (!closing)
		{
			// A screen closed again while it closes (UISociety.OnCloseUI closes itself) is closed once.
			closing = true;
			try
			{
				if (OnCloseUI(paramList))
					gameObject.SetActive(false);
			}
			finally
			{
				closing = false;
			}
		}
	}

	private bool closing;

	/// <summary> Opens again the popups recorded on this screen (UIController.2.cs). </summary>
	partial void OpenPopupRecords();

	protected virtual void OnLoadComplete()
	{
	}

	protected virtual void OnOpenUI(bool callByPrevius, params object[] paramList)
	{
	}

	/// <summary> Returns whether the screen may close now. </summary>
	protected virtual bool OnCloseUI(params object[] paramList)
	{
		return true;
	}
}
