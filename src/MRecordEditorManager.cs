/*
 * Loads the stored save packs into m_SavePackList at start-up and keeps that list sorted for
 * MRecordEditor, which reads and changes it directly. Start runs a coroutine that waits for the
 * text data, creates an empty list, then requests the "RecordEditorData" asset. The asset's
 * callback fills and sorts the list, or leaves it empty when nothing was found, and then calls
 * MRecordEditor.Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MRecordEditorManager : MonoBehaviour 
{
	public MRecordEditor m_RecordEditor;
	public List<RecordEditorData> m_SavePackList;

	/// <summary>
	/// prepare to abandon
	/// </summary>
	public string m_SavePath;

	// Use this for initialization
	void Start () 
	{
        StartCoroutine(InitEverything());
	}

	IEnumerator InitEverything()
	{
        // Load Text
        yield return CoroutineMgr.StartCoroutineEx(Singleton<Data>.Inst.RecordEditor_LoadTextData()).coroutine;

        // 存檔地點
        m_SavePath = Application.dataPath + "/ResourcesBuild/RecordEditorData/RecordEditorData";

		// 暫存檔
		m_SavePackList = new List<RecordEditorData>();

        // The text data loads before this request so Text.Get works once labels are built. The
        // list exists before the request so LoadFinish always has one to fill.
        RMS.LoadEx<TextAsset>("RecordEditorData", LoadFinish);

        StartCoroutine(Singleton<Data>.Inst.StartLoad());
	}

    void LoadFinish(Object iObj)
    {
        if (iObj == null)
        {
            D.Log("尚無存擋");
            m_RecordEditor.Init();
        }
        else
        {
            TextAsset _FileStreamRead = Instantiate(iObj) as TextAsset;
            InitSavePackList(ref m_SavePackList, _FileStreamRead);
        }
    }


	private void InitSavePackList(ref List<RecordEditorData> iSavePackList, TextAsset iTextAssets)
	{
		// If the asset cannot be turned into a list, an empty list is used instead. Init runs only
		// after the list is ready.
		iSavePackList = BinaryAPI.Binary2Data<RecordEditorData>(iTextAssets);
		if(iSavePackList != null)
		{
            iSavePackList.Sort(SortData);
		}
		else
		{
			iSavePackList = new List<RecordEditorData>();
		}
		

		m_RecordEditor.Init();
	}

    /// <summary>
    /// Orders packs by the second, then the third underscore-separated part of the name, read as
    /// integers. For example, "BG_9001_2" sorts before "BG_9002_1".
    /// </summary>
    public int SortData(RecordEditorData iX, RecordEditorData iY)
    {
        int _XLastNumber = iX.SavePackName.Split('_')[1].ToInt();
        int _YLastNumber = iY.SavePackName.Split('_')[1].ToInt();
        int _XFixNumber = iX.SavePackName.Split('_')[2].ToInt();
        int _YFixNumber = iY.SavePackName.Split('_')[2].ToInt();
        if (_XLastNumber.CompareTo(_YLastNumber) != 0)
        {
            return _XLastNumber.CompareTo(_YLastNumber);
        }
        else
        {
            if (_XFixNumber.CompareTo(_YFixNumber) != 0)
            {
                return _XFixNumber.CompareTo(_YFixNumber);
            }
            else
            {
                return 1;
            }
        }
    }
	
	public void SaveData()
	{
		SaveData(m_SavePackList);
	}

    public void SaveData(RecordEditorData iData)
    {
        // Appends the pack, then sorts the whole list in place.
        m_SavePackList.Add(iData);
        SaveData(m_SavePackList);
    }

    void SaveData(List<RecordEditorData> iDataList)
    {
        // 先做Sort
        iDataList.Sort(SortData);

        D.LogError("請於Unity Editor狀態下執行此操作 本次存檔動作將取消");
        D.Log("奇怪你是怎麼進來這裡的?");
    }
}
