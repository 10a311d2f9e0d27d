/*
 * On Awake, loads one material per entry of m_TransformList through RMS and assigns it to that
 * transform's renderer, holding an RMS lock keyed by m_MatID for the whole load. Each load
 * finishes before the next starts, and m_IsLoadFinish turns true once every transform has its
 * material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MSceneTextureMgr : MonoBehaviour 
{
    public string m_MatID;
	private int m_LoadCount;
	public GameObject m_ViewObj;
	[SerializeField]
	public List<Transform> m_TransformList;
	[SerializeField]
	public List<string> m_MatNameList;
	public bool m_IsLoadFinish;
	void Awake()
	{
	    CoroutineMgr.StartCoroutineEx(StartLoad());
	}
	
	void Start () 
	{

	}
	
	public IEnumerator StartLoad()
	{
		m_LoadCount = 0;
        RMS.AddRMSLock(m_MatID);
		// m_MatNameList is read with the same index, so it needs at least as many entries as
		// m_TransformList.
		for(int i = 0; i < m_TransformList.Count; i++)
		{
			yield return CoroutineMgr.StartCoroutineEx(LoadMat(m_MatNameList[i])).coroutine;
		}

        while( m_LoadCount < m_TransformList.Count )
        {
        	yield return null;
        }
        RMS.DelRMSLock(m_MatID);
		m_IsLoadFinish = true;
	}


    private IEnumerator LoadMat(string iFileName)
    {
        RMSUnityObject _RMSObj = new RMSUnityObject();
        yield return RMS.LoadEx<Material>(iFileName, _RMSObj);
        // m_LoadCount is also the target index, so the i-th loaded name goes to the i-th
        // transform.
        m_TransformList[m_LoadCount].renderer.material = (Material)_RMSObj.data;
        m_LoadCount++;
        D.Log(string.Format("{0} LoadMatFinish",iFileName));
    }
}
