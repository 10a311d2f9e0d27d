/*
 * Runs three message channels on one UI. Queued centre messages are shown one at a time in
 * FixedUpdate, own messages ahead of others, cycling through six pooled MCenterMsgData slots with
 * a gap that shrinks as the queues grow. Top messages are kept sorted by type and arrival, then
 * driven in Update through a Down, Stay, Rotation and Up state machine whose steps are advanced by
 * tween-finish callbacks. Scrolling lines come from a pool, are placed on random rows, and are
 * returned or destroyed when their tween ends. Both update loops stop while the panel alpha is
 * zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIMessage : UIController
{
	const float DistanceTime = 0.55f;

	ETopMsgState TopMsgState;
	/// <summary>
	/// Setting the state starts its matching animation: Down plays the position tween forward, Up
	/// plays it back, Rotation restarts the rotation tween, and Stay restarts the stay timer. Idle
	/// does nothing.
	/// </summary>
	ETopMsgState m_TopMsgState
	{
		get { return TopMsgState; }
		set
		{
			TopMsgState = value;
			switch (TopMsgState)
			{
			case ETopMsgState.Idle:
				break;
			case ETopMsgState.Down:
				m_TPTopMsg.enabled = true;
				m_TPTopMsg.Play();
				break;
			case ETopMsgState.Stay:
				m_ComeUpTime = 0.0f;
				break;
			case ETopMsgState.Rotation:
				m_TRTopMsg.ResetToBeginning();
				m_TRTopMsg.Play();
				break;
			case ETopMsgState.Up:
				m_TPTopMsg.enabled = true;
				m_TPTopMsg.PlayReverse();
				break;
			}
		}
	}

	float StayTime = 2.0f;

	#region Inspector
	[SerializeField]
	UIPanel m_Panel;

	int m_SerialNum;

	[SerializeField]
	UILabel m_Label_TopMsg;
	[SerializeField]
	UISprite m_Sprite_TopMsg;
	bool m_IsTopMsgEnd = false;

	public TweenPosition m_TPTopMsg;
	public TweenRotation m_TRTopMsg;
	float m_ComeUpTime = 0.0f;
	UIMessage.TopMsgDataComparer m_Comparer = new TopMsgDataComparer();
	List<TopMsgData> m_TopMsgList = new List<TopMsgData>();

	[SerializeField]
	MCenterMsgData m_CenterMsgTmp;
	MCenterMsgData[] m_CenterMsgAy;

	float m_CenterReadyTime = 0.0f;

	int m_CenterMsgIndex = 0;

	float m_CurDistanceTime = DistanceTime;
	byte MaxCenterMsgCount = 1;

	Queue<string> m_CenterMsgQueue_Self = new Queue<string>();
	Queue<string> m_CenterMsgQueue_Other = new Queue<string>();
	
	bool m_IsCenterMsgReady = true;

	#region dammu
	Queue<MDanMU> m_StackDanMuUse=new Queue<MDanMU>();
	Stack<MDanMU> m_StackDanMukFree=new Stack<MDanMU>();
	DateTime m_DanmuTime=DateTime.Now;
	public GameObject m_TmpDanMU;
	public int m_UseSomkeCount;
	public Transform m_DanMuGroup;

	float[] m_Posy={200,160, 120 , 80, 40, 0,-40,-80,-120,-160,-200,-240,-280}; 
	#endregion

	/// <summary>
	/// Scales the gap between centre messages by the total queued: up to 5 gives 1.0, 6 to 10 gives
	/// 0.75, 11 to 20 gives 0.5, and more gives 0.1; with 12 queued the gap is 0.55 × 0.5 = 0.275
	/// s.
	/// </summary>
	public float m_CenterMsgSpeed
	{
		get
		{
			int temp = m_CenterMsgQueue_Other.Count + m_CenterMsgQueue_Self.Count;
			if (temp > 5 && temp <= 10)
			{
				return 0.75f;
			}
			else if (temp > 10 && temp <= 20)
			{
				return 0.5f;
			}
			else if (temp > 20)
			{
				return 0.1f;
			}
			return 1.0f;
		}
	}

	public string SelfCenterStr { set { ShowSelfCenterMessage(value); } }
	public string CenterStr { set { ShowCenterMessage(value); } }
	#endregion

	public enum ETopMsgType
	{
		System,
		LuckyBag_Self,
		LuckyBag_Other,
		Achievement_Self,
		Achievement_Other,
		Mission_Self,
		Mission_Other,
		Battle,
	}

	public enum ETopMsgState
	{
		Idle,
		Down,
		Stay,
		Rotation,
		Up,
	}

	public class TopMsgData
	{
		public ETopMsgType m_Type;
		public int m_ID;
		public string m_Str;
		public float m_RotationTime;

		public TopMsgData(ETopMsgType iType, string iStr, ref int iIndex)
		{
			m_Type = iType;
			// Puts the type ahead of the serial in the ID, so sorting by ID puts lower types first
			// and, within one type, earlier arrivals first; a System message with serial 5 gets 5,
			// and a Battle message with serial 2 gets 70002.
			m_ID = (int)iType * 10000 + iIndex;
			m_Str = iStr;

			switch (iType)
			{
			case ETopMsgType.System:
				m_RotationTime = 3.0f;
				break;
			case ETopMsgType.LuckyBag_Self:
				m_RotationTime = 3.0f;
				break;
			case ETopMsgType.LuckyBag_Other:
				m_RotationTime = 2.0f;
				break;
			case ETopMsgType.Achievement_Self:
				m_RotationTime = 2.0f;
				break;
			case ETopMsgType.Achievement_Other:
				m_RotationTime = 3.0f;
				break;
			case ETopMsgType.Mission_Self:
				m_RotationTime = 1.0f;
				break;
			case ETopMsgType.Mission_Other:
				m_RotationTime = 1.0f;
				break;
			default:
				m_RotationTime = 1.0f;
				break;
			}

			++iIndex;
		}
	}

	public class TopMsgDataComparer : IComparer<TopMsgData>
	{
		public int Compare(TopMsgData iX, TopMsgData iY)
		{
			if (iX == null)
			{
				if (iY == null)
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}
			else if (iY == null)
			{
				return 1;
			}
			else
			{
				if (iX.m_ID < iY.m_ID)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
		}
	}

	#region UI Overrides
	protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
	{
		base.OnOpenUI(callByPrevius, paramList);

	}

	protected override void OnLoadComplete()
	{
		m_CenterMsgTmp.transform.localPosition = new Vector3(0.0f, 0.0f, -700.0f);

		MaxCenterMsgCount = 6;

		m_CenterMsgAy = new MCenterMsgData[MaxCenterMsgCount];
		// Slots 1 to 5 are clones placed under this object at unit scale and the template's
		// position; slot 0 is filled with the template afterwards, and every slot starts hidden.
		for (int i = 1; i < MaxCenterMsgCount; i++)
		{
			m_CenterMsgAy[i] = (Instantiate(m_CenterMsgTmp.gameObject) as GameObject).GetComponent<MCenterMsgData>();
			gameObject.AddChild(m_CenterMsgAy[i].gameObject);
			m_CenterMsgAy[i].gameObject.LocalScale(Vector3.one);
			m_CenterMsgAy[i].transform.localPosition = new Vector3(m_CenterMsgTmp.transform.localPosition.x, m_CenterMsgTmp.transform.localPosition.y, m_CenterMsgTmp.transform.localPosition.z);
			m_CenterMsgAy[i].SetActive(false);
		}
		m_CenterMsgAy[0] = m_CenterMsgTmp;
		m_CenterMsgAy[0].SetActive(false);

		base.OnLoadComplete();
	}
	#endregion

	#region Bottom
	void ShowSelfCenterMessage(string iStr)
	{
		if (!isVisible)
		{
			UIs.OpenUI<UIMessage>();
		}

		m_CenterMsgQueue_Self.Enqueue(iStr);
	}

	void ShowCenterMessage(string iStr)
	{
		if (!isVisible)
		{
			UIs.OpenUI<UIMessage>();
		}

		m_CenterMsgQueue_Other.Enqueue(iStr);
	}

	void CenterMgr()
	{
		// When ready, shows one message and clears the ready flag; otherwise it counts time until
		// the current gap has passed.
		if (m_IsCenterMsgReady)
		{
			if (m_CenterMsgQueue_Self.Count > 0)
			{
				ShowCenterMsg(ref m_CenterMsgQueue_Self);
			}
			else if (m_CenterMsgQueue_Other.Count > 0)
			{
				ShowCenterMsg(ref m_CenterMsgQueue_Other);
			}
		}
		else
		{
			m_CenterReadyTime += Time.deltaTime;
			if (m_CenterReadyTime >= m_CurDistanceTime)
			{
				m_CenterReadyTime = 0.0f;
				m_IsCenterMsgReady = true;

				// With both queues empty the index restarts at 0, so the next burst begins again
				// at the lowest depth and at slot 0.
				if (m_CenterMsgQueue_Self.Count == 0 && m_CenterMsgQueue_Other.Count == 0)
				{
					m_CenterMsgIndex = 0;
				}
			}
		}
	}

	void ShowCenterMsg(ref Queue<string> iQueue)
	{
		m_CurDistanceTime = DistanceTime * m_CenterMsgSpeed;
		m_IsCenterMsgReady = false;
		// The slot wraps every six messages while the unwrapped index keeps raising the depth, so
		// a reused slot draws above the ones still fading.
		m_CenterMsgAy[m_CenterMsgIndex % MaxCenterMsgCount].Show(iQueue.Dequeue(), m_CenterMsgIndex);
		++m_CenterMsgIndex;
	}

	#region TweenCallback
	public void TweenEnd_CenterMsg()
	{
		// Hides the parent of the object that holds the tween that just finished.
		UITweener.current.transform.parent.gameObject.SetActive(false);
		// FixedUpdate does not run while the time scale is zero, so the next message is shown from
		// here instead.
		if (Time.timeScale == 0.0f)
		{
			m_IsCenterMsgReady = true;
			CenterMgr();
		}
	}
	#endregion
	#endregion

	#region Top
	public void ShowTopSysMessage(string iStr, ETopMsgType iType = ETopMsgType.System)
	{
		if (!isVisible)
		{
			UIs.OpenUI<UIMessage>();
		}

		// The list is re-sorted on every add, so index 0 is always the lowest ID waiting.
		m_TopMsgList.Add(new TopMsgData(iType, iStr, ref m_SerialNum));
		m_TopMsgList.Sort(m_Comparer);
	}

	void TopMgr()
	{
		// Idle and Stay are the only states handled here; Down, Rotation and Up end through the
		// tween callbacks below.
		if (m_TopMsgState == ETopMsgState.Idle)
		{
			if (m_TopMsgList.Count > 0)
			{
				m_TopMsgState = ETopMsgState.Down;

				m_Label_TopMsg.text = m_TopMsgList[0].m_Str;
				// System messages stay 5 seconds, and all other types stay 2.
				if(m_TopMsgList[0].m_Type == ETopMsgType.System)
				{
					StayTime = 5.0f;
				}
				else
				{
					StayTime = 2.0f;
				}
				m_TopMsgList.RemoveAt(0);
				m_Sprite_TopMsg.width = m_Label_TopMsg.width + 30;
			}
		}
		else if (m_TopMsgState == ETopMsgState.Stay)
		{
			if (Time.timeScale == 0.0f)
			{
				m_ComeUpTime += RealTime.deltaTime;
			}
			else
			{
				m_ComeUpTime += Time.deltaTime;
			}

			if (m_ComeUpTime >= StayTime)
			{
				m_ComeUpTime = 0.0f;

				// With more waiting, the next text is swapped in under the rotation animation;
				// with none, the bar goes Up and the end flag makes the next position callback
				// return to Idle.
				if (m_TopMsgList.Count > 0)
				{
					m_TopMsgState = ETopMsgState.Rotation;

					m_Label_TopMsg.text = m_TopMsgList[0].m_Str;

					if(m_TopMsgList[0].m_Type == ETopMsgType.System)
					{
						StayTime = 5.0f;
					}
					else
					{
						StayTime = 2.0f;
					}
					m_TopMsgList.RemoveAt(0);
					m_Sprite_TopMsg.width = m_Label_TopMsg.width + 30;
				}
				else
				{
					m_TopMsgState = ETopMsgState.Up;
					m_IsTopMsgEnd = true;
				}
			}
		}
	}

	#region TweenCallback
	public void TweenPostionEnd_TopMsg()
	{
		// The position tween ends both Down and Up, and the flag tells them apart: Up goes to Idle
		// and Down goes to Stay.
		if (m_IsTopMsgEnd)
		{
			m_TopMsgState = ETopMsgState.Idle;
			m_IsTopMsgEnd = false;
		}
		else
		{
			m_TopMsgState = ETopMsgState.Stay;
		}
	}

	public void TweenRotationEnd_TopMsg()
	{
		m_TopMsgState = ETopMsgState.Stay;
	}
	#endregion
	#endregion

	void Update()
	{
		if (m_Panel.alpha == 0.0f)
		{
			return;
		}
		TopMgr();
	}

	void FixedUpdate()
	{
		if (m_Panel.alpha == 0.0f)
		{
			return;
		}
		CenterMgr();
		DanmuMsg();
	}

	public void ClearCenterMsg()
	{
		m_CenterMsgQueue_Self.Clear();
		m_CenterMsgQueue_Other.Clear();
	}

	public void ClearTopMsg()
	{
		m_TopMsgList.Clear();
	}

	void DanmuMsg()
	{
		// Counts the singleton's timer down; on the step it reaches zero, the saved list is passed
		// on as an array unless it is empty or both ShowSubtitle and CheckCanSave hold.
		if(Singleton<MTenshaDanData>.Inst.m_BoradTime > 0.0f)
		{
			Singleton<MTenshaDanData>.Inst.m_BoradTime -= Time.deltaTime;
			if(Singleton<MTenshaDanData>.Inst.m_BoradTime <= 0.0f)
			{
				if(Singleton<MTenshaDanData>.Inst.m_ListSaveDanme.Count==0)
					return;
				if(Singleton<Setting>.Inst.ShowSubtitle && Singleton<MTenshaDanData>.Inst.CheckCanSave())
					return;
				Singleton<MTenshaDanData>.Inst.GiveMeDamMu(Singleton<MTenshaDanData>.Inst.m_ListSaveDanme.ToArray());
			}
		}
	}

	public void AddDanMu(string iString)
	{
		TimeSpan aTimespan=DateTime.Now-m_DanmuTime;
		// After more than 9 seconds without a new line, every line still in use is destroyed
		// before this one is added.
		if(aTimespan.TotalSeconds>9f)
		{
			while(m_StackDanMuUse.Count>0)
			{
				for(int i=0;i<m_StackDanMuUse.Count;i++)
				{
					GameObject.Destroy(m_StackDanMuUse.Dequeue().gameObject);
				}
			}
		}
		m_DanmuTime=DateTime.Now;
		m_UseSomkeCount++;
		if(m_StackDanMukFree.Count==0)
		{
			m_TmpDanMU.SetActive(true);
			GameObject aDamMu=Instantiate(m_TmpDanMU.gameObject)as GameObject;
			m_TmpDanMU.SetActive(false);
			aDamMu.name="DamMu"+m_UseSomkeCount.ToString();
			MDanMU aDamMuScipt=aDamMu.GetComponent<MDanMU>();
			aDamMuScipt.Init(aDamMu.transform.localPosition.x,m_DanMuGroup);
			aDamMuScipt.m_Tween.SetOnFinished(TweenCallBack);
			m_StackDanMukFree.Push(aDamMuScipt);
		}
		m_StackDanMuUse.Enqueue(m_StackDanMukFree.Pop());
		MDanMU aDamMu2=m_StackDanMuUse.ToArray()[m_StackDanMuUse.Count-1];
		if(m_StackDanMuUse.Count>1)
		{
			float aNextY=0;
			float aY=0;

			// Rerolls the row until it differs from the previous line's row, so two consecutive
			// lines never share a height.
			aNextY=m_StackDanMuUse.ToArray()[m_StackDanMuUse.Count-2].m_Tween.to.y;
			do
			{
				aY=m_Posy[UnityEngine.Random.Range(0,m_Posy.Length)];
			}while(aNextY==aY);
			// Integer Random.Range excludes its upper bound, so durations are whole seconds from 5
			// to 9.
			aDamMu2.PlayDanMu(iString,aY,UnityEngine.Random.Range(5,10));
		}
		else
		{
			aDamMu2.PlayDanMu(iString,m_Posy[UnityEngine.Random.Range(0,m_Posy.Length)],UnityEngine.Random.Range(5,10));
		}
	}

	void TweenCallBack()
	{
		// Finished lines go back to the pool until it holds 10; any beyond that are destroyed. The
		// line whose tween just finished is taken out of the queue.
		if(m_StackDanMukFree.Count<10)
		{
			m_StackDanMukFree.Push(TakeFinishedDanMu());
			m_StackDanMukFree.Peek().gameObject.SetActive(false);
		}
		else
		{
			MDanMU aMdanMu=TakeFinishedDanMu();
			GameObject.Destroy(aMdanMu.gameObject);
		}
		m_UseSomkeCount--;
	}

	/// <summary>
	/// Rotates the whole queue once, pulling out the first line whose tween is the one now
	/// finishing and keeping the rest in order; if none matches, the oldest line is taken.
	/// </summary>
	MDanMU TakeFinishedDanMu()
	{
		MDanMU aDone=null;
		int aCount=m_StackDanMuUse.Count;
		for(int i=0;i<aCount;i++)
		{
			MDanMU aItem=m_StackDanMuUse.Dequeue();
			if(aDone==null && aItem.m_Tween==UITweener.current)
				aDone=aItem;
			else
				m_StackDanMuUse.Enqueue(aItem);
		}
		return aDone!=null?aDone:m_StackDanMuUse.Dequeue();
	}
	public void DestroyAllDammu()
	{
		// Stops the singleton's running items, destroys every child of the line group, then
		// empties the saved list, the pool and the in-use queue.
		for (int i = Singleton<MTenshaDanData>.Inst.m_ListPlayIenrator.Count - 1; i >= 0; i--)
		{
			Singleton<MTenshaDanData>.Inst.m_ListPlayIenrator[i].Stop();
		}

		for(int i = m_DanMuGroup.childCount - 1; i>=0; i--)
		{
			GameObject.Destroy(m_DanMuGroup.GetChild(i).gameObject);
		}
		Singleton<MTenshaDanData>.Inst.m_ListPlayIenrator.Clear();
		Singleton<MTenshaDanData>.Inst.m_ListSaveDanme.Clear();
		m_StackDanMukFree.Clear();
		m_StackDanMuUse.Clear();
	}
}
