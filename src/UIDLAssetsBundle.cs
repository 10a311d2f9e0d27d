/*
 * Shows a download screen for a set of bundle packages and reports how it ended. Opening the
 * screen with a package array starts a coroutine that runs the base package download. While that
 * runs, Update copies the shared progress from RMSGlobal into the label and slider each frame.
 * Afterwards RMSGlobal decides whether the packages are present: on success the caller's callback
 * runs once, and otherwise a disconnect prompt opens. The screen closes itself in both cases.
 */
using System.Collections;
using UnityEngine;

/// <summary> Bundle 下載 UI </summary>
public class UIDLAssetsBundle : UIController
{
    public delegate void Callback();

    private Callback m_CallBack;
    
    [SerializeField]
    private UILabel m_Label_Title;

    [SerializeField]
    private UILabel m_Label_Info;

    [SerializeField]
    private UILabel m_Label_DLBar;

    [SerializeField]
    private UISlider m_Slider;

    private EBundlePackage[] m_DLBundlePackageAy;

    // UPDATE 更新器
    private void Update()
    {
        // The progress shown comes from global state that the downloader writes, so the bar moves
        // only while RMSGlobal reports a download in progress.
        if (RMSGlobal.m_IsDLing)
        {
            this.m_Label_DLBar.text = string.Format("{0} {1}", RMS.loadText, RMSGlobal.m_CurFileProgressStr);
            this.m_Slider.value = RMSGlobal.m_CurFilePercent;
        }
    }

    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        this.isStaticInScene = true;

        // These are the default texts; OnOpenUI replaces them when the caller passes text IDs as
        // its third and fourth parameters.
        this.m_Label_Title.text = Text.Get(544);
        this.m_Label_Info.text = Text.Get(545);
    }

    /// <summary>
    /// 開啟下載接口
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);

        // Parameters are positional: [0] is the package array, [1] the success Callback, and [2]
        // and [3] are uint text IDs. Each one is read only when the list is long enough, so a
        // caller can pass just the packages.
        if (paramList.Length > 0)
        {
            this.m_Label_DLBar.text = string.Empty;
            this.m_Slider.value = 0.0f;

            this.m_DLBundlePackageAy = (EBundlePackage[]) paramList[0];
        }

        if (paramList.Length > 1)
        {
            this.m_CallBack = (Callback) paramList[1];
        }

        if (paramList.Length > 2)
        {
            this.m_Label_Title.text = Text.Get((uint)paramList[2]);
        }

        if (paramList.Length > 3)
        {
            this.m_Label_Info.text = Text.Get((uint)paramList[3]);
        }

        // An empty array means there is nothing to download, so the screen closes at once and
        // never calls the callback.
        if (this.m_DLBundlePackageAy.Length > 0)
        {
            CoroutineMgr.StartCoroutineEx(this.StartDownLoad());
        }
        else
        {
            UIs.CloseUI<UIDLAssetsBundle>();
        }
    }

    /// <summary>
    /// 關閉下載接口
    /// </summary>
    protected override bool OnCloseUI(object[] paramList)
    {
        return base.OnCloseUI(paramList);
    }

    /// <summary>
    /// 開始下載
    /// </summary>
    private IEnumerator StartDownLoad()
    {
        D.Log("BasePackage Start Down Load");
        // This waits for the whole download coroutine; success is then judged by IsDLPackage, not
        // by anything the coroutine returns.
        yield return CoroutineMgr.StartCoroutineEx(RMS.DownLoadBasePackage(this.m_DLBundlePackageAy)).coroutine;
        D.Log("BasePackage Down Load Finish");

        // 成功結束
        if (RMSGlobal.IsDLPackage(this.m_DLBundlePackageAy))
        {
            Audio.PlaySound(3004);

            if (this.m_CallBack != null)
            {
                this.m_CallBack();
                // Clearing the callback after it runs makes it fire at most once per opening.
                this.m_CallBack = null;
            }
            else
            {
                D.Log("[ERROR]m_CallBack = null");
            }

            Singleton<Setting>.Inst.SaveStageID = Singleton<Role>.Inst.m_HighestStageID[0];
        }
        // 非結束處理
        else
        {
            UIs.OpenUI<UICheckBox>(
                Text.Get(561),
                Text.Get(562),
                Text.Get(111),
                string.Empty,
                string.Empty,
                new UICheckBox.CheckCallback(RMSGlobal.Callback_Package_Disconect));
        }

        UIs.CloseUI<UIDLAssetsBundle>();
        yield return true;
    }
}
