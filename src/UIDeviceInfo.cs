/*
 * Debug panel opened with an intent number that picks one of three views: device statistics, a
 * rolling coloured log, or a list of bundle packages with delete buttons. OnOpenUI activates one
 * child transform and fills it. ShowPackage builds the package text and clones buttons from a
 * template. OnClick_DeletePackage, reached from those buttons by their names, edits the local
 * asset list, saves it and redraws through ShowPackage. AddLog can be called at any time; it keeps
 * m_LogList and the concatenated m_GiveHimAStick in step and pushes the result into LogValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDeviceInfo : UIController
{
    public int                      m_Intent;
    /// <summary>
    /// NGUI colour tag put in front of the next log entry; it persists between AddLog calls.
    /// </summary>
    public string                   m_ColorHex;
    /// <summary>
    /// Concatenation of every entry in m_LogList, cached so each AddLog appends to it instead of
    /// rebuilding the whole text.
    /// </summary>
    public string                   m_GiveHimAStick;
    public UILabel                  Score;
    public UILabel                  Summary;
    public UILabel                  SMemory;
    public UILabel                  GMemory;
    public UILabel                  LogSwitch;
    public UILabel                  LogValue;
    public UILabel                  PackageInfomation;
    public GameObject               m_ButtonBase;
    /// <summary>
    /// Clones made by ShowPackage, each named after its package; that name is how ShowPackage
    /// avoids duplicates and how OnClick_DeletePackage finds the package.
    /// </summary>
    public List<GameObject>         m_ButtonList;
    public UIInput                  Info;
    public UIPanel                  LogPanel;
    public Transform                m_Transform_DeviceInfo;
    public Transform                m_Transform_DebugLog;
    public Transform                m_Transform_Package;
    /// <summary>
    /// Scratch list of asset keys to remove, reused and cleared at the start of each delete.
    /// </summary>
    List<string>                    _DeleteKey                  = new List<string>();
    public List<string>             m_LogList                   = new List<string>();

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);

    // paramList[0] must be a boxed int, because the unboxing cast throws for any other type; with
    // no parameters the panel closes itself and shows nothing.
    if (paramList.Length >= 1)
    {
        m_Intent            = (int)paramList[0];
    }
    else
    {
        UIs.CloseUI<UIDeviceInfo>();
        return;
    }

    // Values other than 1, 2 or 3 leave every view's active state as it was.
    switch (m_Intent)
    {
    case 1:
        m_Transform_DeviceInfo.SetActive(true);
        m_Transform_DebugLog.SetActive(false);
        m_Transform_Package.SetActive(false);

        Score.text         = Singleton<DeviceInfo>.Inst.CalScore().ToString();
        Summary.text       = Singleton<DeviceInfo>.Inst.GetDeviceSummary();
        SMemory.text       = SystemInfo.systemMemorySize.ToString();
        GMemory.text       = SystemInfo.graphicsMemorySize.ToString();
        Info.value         = Singleton<DeviceInfo>.Inst.ShowDetail();
        break;

    case 2:
        m_Transform_DeviceInfo.SetActive(false);
        m_Transform_DebugLog.SetActive(true);
        m_Transform_Package.SetActive(false);

        // The label shows one of two texts chosen by the current flag, the same choice
        // OnClick_LogSwitch makes after toggling.
        LogSwitch.text      = UIDebug.m_IsShowLog?"關閉":"開啟";
        break;
    case 3:
        m_Transform_DeviceInfo.SetActive(false);
        m_Transform_DebugLog.SetActive(false);
        m_Transform_Package.SetActive(true);
        ShowPackage();
        break;
    }
    }

    void ShowPackage()
    {
        string         _ShowInfo    = string.Empty;
        bool           _IsExist     = false;
        bool           _IsCreate    = false;
        // Walks indices 0 to Count-1 of the course dictionary as EBundlePackage values;
        // TryGetValue leaves _IsExist false for a missing key, so that package is reported as
        // absent.
        for (int i = 0; i < RMSGlobal.m_BundlePackageCourse.Count; i++ )
        {
            RMSGlobal.m_BundlePackageCourse.TryGetValue((EBundlePackage)i,out _IsExist);
            _ShowInfo = _ShowInfo + "\n" + ((EBundlePackage)i) + " - " + (_IsExist ? "存在" : "未下載");
            // Indices 0, 1, 2, 16, 17 and 18 appear in the text but get no delete button.
            if (i == 0 || i == 16 || i == 1 || i == 2 || i == 17 || i == 18 ) continue;
            _IsCreate = false;
            // This loop runs again each time the view reopens or a package is deleted; matching on
            // the name keeps a single button per package.
            for (int j = 0; j < m_ButtonList.Count ; j++ )
            {
                if (m_ButtonList[j].name == ((EBundlePackage)i).ToString())
                {
                    _IsCreate = true;
                    break;
                }
            }
            if (_IsCreate == false)
            {
                GameObject       _ButtonGO   = UnityEngine.Object.Instantiate(m_ButtonBase) as GameObject;
                _ButtonGO.name               = ((EBundlePackage)i).ToString();
                _ButtonGO.transform.parent   = m_ButtonBase.transform.parent;
                _ButtonGO.transform.localScale = Vector3.one;
                // Ten buttons per column, 150 apart horizontally and 40 apart vertically; for
                // example i = 13 gives column 1 and row 3, so x = -200 and y = 80.
                _ButtonGO.transform.localPosition = new Vector3(-350 + ( i / 10 ) * 150, 200 - (i % 10) * 40, 0);
                _ButtonGO.FindChild("Animation/Label").GetComponent<UILabel>().text = ((EBundlePackage)i).ToString();
                m_ButtonList.Add(_ButtonGO);
            }
        }
        // The template is hidden only after all clones have been made from it.
        m_ButtonBase.SetActive(false);
        PackageInfomation.text = _ShowInfo;
        CoroutineMgr.StartCoroutineEx(RMSGlobal.F12_InitPAInfoList());
    }

    public void OnClick_DeletePackage(GameObject iObj)
    {
        _DeleteKey.Clear(); 
        int                          _Package                  = 0;
        // Keys are collected first and removed afterwards, because removing from the dictionary
        // while enumerating its Values throws.
        foreach (AssetsInfo _Info in RMSGlobal.m_PAInfoList_Local.Infos.Values)
        {
            if (_Info.Package.ToString() == iObj.name)
            {
                _DeleteKey.Add(_Info.Name);
                // Ends as the numeric value of the last matching package, or 0 when nothing
                // matched; 0 skips the SaveStageID adjustment below.
                _Package = (int)_Info.Package;
            }
        }
        for (int i = 0; i < _DeleteKey.Count; i++)
        {
            if (RMSGlobal.m_PAInfoList_Local.Infos.ContainsKey(_DeleteKey[i]))
            {
                RMSGlobal.m_PAInfoList_Local.Infos.Remove(_DeleteKey[i]);
            }
        }
        // 最遠關卡位於圖檔被刪除的關卡前時，將 Current Progress 設定為被刪圖檔的編號 - 1
        if (_Package > 2 && Singleton<Setting>.Inst.SaveStageID >= _Package)
        {
            // For example, deleting package 5 while SaveStageID is 7 sets it to 4.
            Singleton<Setting>.Inst.SaveStageID = (ushort)(_Package-1);
        }

        // The saved list, the reloaded course dictionary and the save-stage refresh must all
        // happen before ShowPackage so the redrawn text reflects the deletion.
        RMSData                     _IOData                 = new RMSData();
        _IOData.F12_SaveDLResourceList();
        RMSGlobal.LoadBundlePackageCourse();
        RMSGlobal.m_IsCheckSaveStage = false;
        Function.RefreshSaveStage();
        ShowPackage();
    }

    public void AddLog( int iColor, object iFormat, params object[] iParamList )
    {
        switch (iColor)
        {
        case 1:
            m_ColorHex                 = "[FFFFFF]";
            break;
        case 2:
            m_ColorHex                 = "[FBEF66]";
            break;
        case 3:
            m_ColorHex                 = "[FF5555]";
            break;
        }
        string        _AddLogString    = string.Empty;

        // A string is used as a format with iParamList; any other object is appended through its
        // string form, and the parameters are ignored.
        if (iFormat is string)
        {
            _AddLogString        = "\n\n" + m_ColorHex + Singleton<Role>.Inst.serverDateTime + " - " + string.Format(iFormat as string, iParamList);
        }
        else
        {
            _AddLogString        = "\n\n" + m_ColorHex + Singleton<Role>.Inst.serverDateTime + " - " + iFormat;
        }

        // Once the list holds more than 100 entries, the oldest 50 are dropped and the cache is
        // rebuilt; for example 101 entries leave 51, and the new entry makes 52. The panel
        // position and clip offset are reset so the view scrolls back to the top.
        if (m_LogList.Count > 100)
        {
            m_LogList.RemoveRange(0,50);

            m_GiveHimAStick        = string.Empty;
            for (int i = 0; i < m_LogList.Count;i++ )
            {
                m_GiveHimAStick    += m_LogList[i];
            }
            LogPanel.transform.localPosition= new Vector3(0, -25, 0);
            LogPanel.clipOffset    = Vector2.zero;
        }

        m_LogList.Add(_AddLogString);
        m_GiveHimAStick            += _AddLogString;

        LogValue.text              = m_GiveHimAStick;
        // The collider gets the label's width and twice its height.
        LogValue.gameObject.GetComponent<BoxCollider>().size = new Vector2(LogValue.localSize.x, LogValue.localSize.y * 2);
    }

    protected override bool OnCloseUI(object[] paramList)
    {
        return base.OnCloseUI(paramList);
    }

    public void OnClick_Clear()
    {
        // Only the label is emptied; m_LogList and m_GiveHimAStick are kept, so the next AddLog
        // shows the earlier entries again.
        LogValue.text               = String.Empty;
    }

    public void OnClick_Close()
    {
        UIs.CloseUI<UIDeviceInfo>();
    }

    public void OnClick_LogSwitch()
    {
        UIDebug.m_IsShowLog         = !UIDebug.m_IsShowLog;
        LogSwitch.text              = UIDebug.m_IsShowLog?"關閉":"開啟";
    }
}
