/*
 * Shows activity messages as short-lived labels at random spots inside a rectangle. Loading builds
 * a pool of ten hidden message objects. Opening sets the play mode and the rectangle, then starts
 * a repeating check that moves one random message from the shared BattleMessage list into a free
 * pool object and runs its fade-in, hold and fade-out coroutine. A pool object counts as free
 * exactly while it is inactive. Closing stops the check and hides every object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// (BattleMessage) 活動訊息
/// </summary>
public class UIBattleMessage : UIController
{
	// Global.
	private const int Message_PoolInitCount = 10;
	/// <summary>
	/// The default rectangle spans x 115 to 435 and y 150 down to -150. It is used when no setting
	/// is passed.
	/// </summary>
	private readonly Vector3 DefaultMessageBorder_TopL = new Vector3(115.0f, 150.0f, 0.0f);
	private readonly Vector3 DefaultMessageBorder_BotR = new Vector3(435.0f, -150.0f, 0.0f);

	public GameObject m_MsgSampleObj;
	public GameObject m_Msg_StoreParent;

	private List<MBattleMessageComponent> m_MessageComponentList;   // 顯示的訊息列表清單物件
	private EMsgPlayMode m_PlayMode;
	private Vector3 m_UsedMsgBorder_TopL;
	private Vector3 m_UsedMsgBorder_BotR;

	// About Timer.
    public float Message_ReCheckTime = 0.5f;
    /// <summary>
    /// With default timings a message occupies a pool object for 0.25 + 3 + 1 = 4.25 seconds.
    /// </summary>
    public float Message_StayTime_Length = 3.0f;
    public float Message_FadeInEffect_Length = 0.25f;
    public float Message_FadeOutEffect_Length = 1.0f;
	private const string InvokeNameStr_RepeatCheck = "Repeat_CheckMessage";
    private readonly Color MessageColor_Alpha_0 = new Color32(255, 255, 255, 0);
    private readonly Color MessageColor_Alpha_255 = new Color32(255, 255, 255, 255);


	protected override void OnLoadComplete()
	{
		base.OnLoadComplete();

		Init();
	}

	protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
	{
		base.OnOpenUI(callByPrevius, paramList);

		// The first parameter must be a BattleMessageSetting. Without it, playback starts stopped
		// and uses the default rectangle.
		if (paramList.Length >= 1)
		{
			BattleMessageSetting _Setting = (BattleMessageSetting)paramList[0];
			m_PlayMode = _Setting.IsInitPlay
				? EMsgPlayMode.Play
				: EMsgPlayMode.Stop;
			m_UsedMsgBorder_TopL = _Setting.TopLCoord;
			m_UsedMsgBorder_BotR = _Setting.BotRCoord;
		}
		else
		{
			m_PlayMode = EMsgPlayMode.Stop;
			m_UsedMsgBorder_TopL = DefaultMessageBorder_TopL;
			m_UsedMsgBorder_BotR = DefaultMessageBorder_BotR;
		}

		// Restarting the check on every open keeps a single repeating invoke even when the UI is
		// opened again.
		SetRepeatCheck();
	}

	protected override bool OnCloseUI(params object[] paramList)
	{
		// Cancelling before hiding keeps a pending tick from starting a new message on a pool
		// object that is about to close.
		CancelInvoke(InvokeNameStr_RepeatCheck);

		Helper_CloseAllMessage();

		return base.OnCloseUI(paramList);
	}

	/// <summary>
	/// 初始化
	/// </summary>
	private void Init()
	{
		InitMessageObj();
	}

	/// <summary>
	/// 初始化 Obj
	/// </summary>
	private void InitMessageObj()
	{
		m_MessageComponentList = new List<MBattleMessageComponent>();

		// Pool objects start inactive under m_Msg_StoreParent, and Query_EmptyMsgObj treats
		// inactive as free.
		for (int _MsgObjIndex = 0; _MsgObjIndex < Message_PoolInitCount; ++_MsgObjIndex)
		{
			GameObject _MsgObj = Instantiate(m_MsgSampleObj, Vector3.zero, Quaternion.identity) as GameObject;
			_MsgObj.transform.parent = m_Msg_StoreParent.transform;
			_MsgObj.transform.localPosition = Vector3.zero;
			_MsgObj.transform.localScale = Vector3.one;
			_MsgObj.name = string.Format("Msg_{0}", _MsgObjIndex + 1);
			_MsgObj.SetActive(false);
			m_MessageComponentList.Add(_MsgObj.GetComponent<MBattleMessageComponent>());
		}
	}

	/// <summary>
	/// 設定重複確認
	/// </summary>
	private void SetRepeatCheck()
	{
		CancelInvoke(InvokeNameStr_RepeatCheck);
		// This starts immediately and then runs every Message_ReCheckTime seconds, 0.5 by default,
		// starting at most one message per tick.
		InvokeRepeating(InvokeNameStr_RepeatCheck, 0.0f, Message_ReCheckTime);
	}

	/// <summary>
	/// 不斷檢查訊息
	/// </summary>
	private void Repeat_CheckMessage()
	{
		// In Stop mode the check still runs, but no message is taken from the list.
		if(m_PlayMode == EMsgPlayMode.Stop)
		{
			D.LogWarning("m_PlayMode == EMsgPlayMode.Stop.");
			return;
		}

		if (Singleton<BattleMessage>.Inst.m_MessageDataList.Count <= 0)
		{
			D.LogWarning("BattleMessage.Inst.m_MessageDataList _is_ Empty.");
			return;
		}

		// If all ten objects are busy, the message stays in the list and is tried again on a later
		// tick.
		MBattleMessageComponent _EmptyMsgObj = Query_EmptyMsgObj();
		if (_EmptyMsgObj == null)
		{
			D.LogWarning("All Msg Obj _is_ In Use.");
			return;
		}

		int _RandIndex = Random.Range(0, Singleton<BattleMessage>.Inst.m_MessageDataList.Count);
		BattleMessageData _MsgData = Singleton<BattleMessage>.Inst.m_MessageDataList[_RandIndex];
		// Each message is removed once it is picked, so it plays once until the next message
		// packet refills the list.
		Singleton<BattleMessage>.Inst.m_MessageDataList.RemoveAt(_RandIndex);

		CoroutineMgr.StartCoroutineEx(PlayBattleMessage(_EmptyMsgObj, _MsgData));
	}

	private IEnumerator PlayBattleMessage(MBattleMessageComponent iEmptyMsgObj, BattleMessageData iMsgData)
	{
		// Set.
        iEmptyMsgObj.m_LabelTopMessage.text = iMsgData.TopMessage;
        iEmptyMsgObj.m_LabelBotMessage.text = iMsgData.BotMessage;
		// Float Random.Range draws x from the left edge to the right edge. For y the bottom bound
		// comes first, because the top has the larger value.
		float _RandCoordX = Random.Range(m_UsedMsgBorder_TopL.x, m_UsedMsgBorder_BotR.x);
		float _RandCoordY = Random.Range(m_UsedMsgBorder_BotR.y, m_UsedMsgBorder_TopL.y);

        iEmptyMsgObj.transform.localPosition = new Vector3(_RandCoordX, _RandCoordY, 0.0f);
        iEmptyMsgObj.SetActive(true);

		// Play Effect.
		yield return CoroutineMgr.StartCoroutineEx(DisplayFadeEffect(iEmptyMsgObj.gameObject, MessageColor_Alpha_0, MessageColor_Alpha_255, Message_FadeInEffect_Length)).coroutine;
		yield return new WaitForSeconds(Message_StayTime_Length);
		yield return CoroutineMgr.StartCoroutineEx(DisplayFadeEffect(iEmptyMsgObj.gameObject, MessageColor_Alpha_255, MessageColor_Alpha_0, Message_FadeOutEffect_Length)).coroutine;

        // Deactivating returns the object to the free pool.
        iEmptyMsgObj.SetActive(false);
	}

	/// <summary>
	/// 播放淡入淡出效果
	/// </summary>
    private IEnumerator DisplayFadeEffect(GameObject iFadeObj, Color iFromColor, Color iToColor, float iFadeLength)
	{
		// From and to are set explicitly so the tween runs from iFromColor to iToColor. The wait
		// matches the tween length so callers can yield on it.
		TweenColor _Col = TweenColor.Begin(iFadeObj, iFadeLength, iFromColor);
		_Col.from = iFromColor;
		_Col.to = iToColor;

		yield return new WaitForSeconds(iFadeLength);
	}

	/// <summary>
	/// (Helper) 全部 MessageObj 關閉
	/// </summary>
	private void Helper_CloseAllMessage()
	{
		for (int _MsgIndex = 0; _MsgIndex < m_MessageComponentList.Count; ++_MsgIndex)
		{
            m_MessageComponentList[_MsgIndex].SetActive(false);
		}
	}

	/// <summary>
	/// (Helper) 查詢空的 Msg GameObj
	/// </summary>
	private MBattleMessageComponent Query_EmptyMsgObj()
	{
		for (int _MsgIndex = 0; _MsgIndex < m_MessageComponentList.Count; ++_MsgIndex)
		{
			MBattleMessageComponent _Msg = m_MessageComponentList[_MsgIndex];
			// The first inactive object in pool order is returned, and null means every object is
			// in use.
			if (!_Msg.gameObject.activeSelf)
			{
				return _Msg;
			}
		}

		return null;
	}

	private enum EMsgPlayMode
	{
		Play,
		Stop,
	}

	/// <summary>
	/// 設定座標
	/// </summary>
	public struct BattleMessageSetting
	{
		public bool IsInitPlay;
		public Vector3 TopLCoord;
		public Vector3 BotRCoord;
	}
}
