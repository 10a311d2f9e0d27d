using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 世界地圖 UI 管理者
/// </summary>
public class WorldMapMgr : Singleton<WorldMapMgr>
{
    /// <summary>
    /// 要開啟何種 UI 請求。
    /// </summary>
    private class RequestRestore
    {
        public Type UIType;
        public List<object> OpenParamList = new List<object>();    


        /// <summary>
        /// Parameters are copied, so later changes to the caller's array do not affect the stored
        /// request.
        /// </summary>
        public RequestRestore(Type iUIType, object[] iOpenParamList)
        {
            this.UIType = iUIType;
            this.OpenParamList.Clear();

            for (int i = 0; i < iOpenParamList.Length; i++)
            {
                this.OpenParamList.Add(iOpenParamList[i]);
            }
        }
    }

    /// <summary>
    /// 需要開啟哪種 UI 的資訊
    /// </summary>
    private RequestRestore m_CurrRequest;

    /// <summary>
    /// 一次 關閉/開啟 所指定的 UI 類型
    /// </summary>
    private List<Type> m_RegisterTypeList;

    /// <summary>
    /// 紀錄 下一個要顯示的 UIIndex
    /// </summary>
    private int m_Counter;

    /// <summary>
    /// 新增要管理的 World UI
    /// </summary>
    public WorldMapMgr()
    {
        this.m_RegisterTypeList = new List<Type>();

        // List order is the opening order. m_Counter indexes into it, starting from UIWorldMap.
        this.m_RegisterTypeList.Add(typeof(UIWorldMap));
        this.m_RegisterTypeList.Add(typeof(UIWorldStageHUD));
        this.m_RegisterTypeList.Add(typeof(UIWorldRandomEventHUD));
        this.m_RegisterTypeList.Add(typeof(UIWorldBossHUD));
    }

    /// <summary>
    /// 關閉世界地圖接合的所有的 UI
    /// </summary>
    public void CloseWorldMapUI()
    {
        for (int i = 0; i < m_RegisterTypeList.Count; i++)
        {
            UIs.CloseUI(m_RegisterTypeList[i]);
        }
    }

    /// <summary>
    /// 關閉附屬的世界地圖UI
    /// </summary>
    public void CloseAddOnUI()
    {
        for (int i = 0; i < m_RegisterTypeList.Count; i++)
        {
            UIController _UI = UIs.GetUIByType(m_RegisterTypeList[i]);

            // Only UIs not opened as a return from a previous UI are closed.
            if (_UI.havePrevious == false)
            {
                UIs.CloseUI(m_RegisterTypeList[i]);
            }
        }
    }

    /// <summary>
    /// 設置管理的 UI 改為狀態
    /// </summary>
    public void ResetWorldMapUI()
    {
        // 重置所有的 UI
        for (int i = 0; i < this.m_RegisterTypeList.Count; i++)
        {
            UIs.FreeUI(this.m_RegisterTypeList[i]);
        }

        this.CleanRequest();
    }

    /// <summary>
    /// 清理 UI 開啟資訊
    /// </summary>
    private void CleanRequest()
    {
        this.m_Counter = 0;
        this.m_CurrRequest = null;
    }

    /// <summary>
    /// 為了在世界地圖使用其他 TD 來源的 UI 
    /// </summary>
    private void AdjustWorldMapFellowUI()
    {
        UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Stage);
        
        UIs.OpenUI<UIJoystick>();
    }

    /// <summary>
    /// 接收世界地圖 UI Mgr 的訊息
    /// </summary>
    public void SendMessage(EWorldMapMgrMsgType iMsgType, System.Type iType, params object[] iParamList)
    {
        System.Action<Type, object[]> _MissionCallBack = null;

        switch (iMsgType)
        {
            case EWorldMapMgrMsgType.RequestOpenUI:
                _MissionCallBack = this.ReceiveRequest;
                break;
            case EWorldMapMgrMsgType.DoneDisplayUI:
                _MissionCallBack = this.OpenNextUI;
                break;
        }

        if (_MissionCallBack != null)
        {
            _MissionCallBack(iType, iParamList);
        }
    }

    /// <summary>
    /// 開始顯示 UI 請求
    /// </summary>
    private void StartRequest(Type iType, object[] iParamList)
    {
        this.m_CurrRequest = new RequestRestore(iType, iParamList);

        // The requested UI is closed first. The sequence then restarts at index 0 rather than at
        // the requested type.
        UIs.CloseUI(iType);

        this.m_Counter = 0;
        UIs.OpenUI(this.m_RegisterTypeList[this.m_Counter]);
    }

    /// <summary>
    /// 開始執行 UI 開啟請求
    /// </summary>
    private void ReceiveRequest(Type iType, object[] iParamList)
    {
        // 若沒有請求則開啟一個 UI 請求
        if (this.m_CurrRequest == null)
        {
            // While a request is active, each call opens the given UI. Parameters are passed only
            // to the requested type.
            this.StartRequest(iType, iParamList);
        }
        else
        {
            // 開啟對應的 UI
            this.OpenTargetUI(iType);
        }
    }

    /// <summary>
    /// 開啟對應的請求
    /// </summary>
    private void OpenTargetUI(Type iType)
    {
        IWorldMapUI _UI = (IWorldMapUI)UIs.GetUIByType(iType);

        // 該 UI 是否和請求 UI 是一樣的
        bool _IsTargetUI = iType.ToString() == this.m_CurrRequest.UIType.ToString();
        
        // 非請求 UI
        if (_IsTargetUI == false)
        {
            // 開啟 UI 時 不給參數
            _UI.OpenUI();
            return;
        }

        // 請求 UI
        if (_IsTargetUI == true)
        {
            // 複製出 參數表
            object[] _Param = new object[this.m_CurrRequest.OpenParamList.Count];
            for (int i = 0; i < this.m_CurrRequest.OpenParamList.Count; i++)
            {
                _Param[i] = this.m_CurrRequest.OpenParamList[i];
            }

            _UI.OpenUI(_Param);
            return;
        }
    }

    /// <summary>
    /// 開啟下一個 UI
    /// </summary>
    private void OpenNextUI(Type iType, object[] iParamList)
    {
        // Only the UI the sequence waits for moves it on: the map shown again from the stack while the sequence
        // runs (a stage's award closed over it) reports once more.
        if (iType != this.m_RegisterTypeList[this.m_Counter])
            return;

        // 全部的 UI 開啟程序做完
        if (this.m_Counter + 1 == this.m_RegisterTypeList.Count)
        {
            this.CleanRequest();
            this.AdjustWorldMapFellowUI();
            return;
        }

        // 開啟下一個 UI
        if (this.m_Counter + 1 != this.m_RegisterTypeList.Count)
        {
            this.m_Counter++;
            UIs.OpenUI(this.m_RegisterTypeList[this.m_Counter]);
        }
    }
}
