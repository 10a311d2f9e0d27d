/*
 * Shows a hero's relation entries in a scrollable list. OnUIConnectionInfo sets the shared role
 * panel's title and state, runs Init once to record the scroll parent's start position and hide
 * the template, then displays the current role's relations. DisplayHeroRelation grows the pooled
 * frame list when the parent has fewer children than there are relations, fills the frames it
 * needs and hides the rest. It enables scrolling only when there are more than two entries, then
 * restores the scroll position.
 */
using System.Collections.Generic;
using UnityEngine;

public class MConnectionInfo : MonoBehaviour
{
    /// <summary>
    /// Frames are reused across heroes; the loop in DisplayHeroRelation indexes this list by child
    /// position, so the two must stay aligned.
    /// </summary>
    private readonly List<MHeroRelationFrame> m_HeroRelationList = new List<MHeroRelationFrame>();
    private const int m_MaxRelationDisplayNum = 2;
    private const string HeroRelation_Prefix = "HeroRelation_";
    public GameObject m_HeroRelationSample;
    public GameObject m_HeroRelationParentObj;
    public UIScrollView m_ScrollViewControl;

    private bool m_IsInit;
    private Vector3 m_ScrollOriginPos;
    public UIRoleMoreInfo m_UIRoleMoreInfo;

    private void Init()
    {
        if (m_IsInit)
            return;

        m_ScrollOriginPos = m_HeroRelationParentObj.transform.localPosition;
        m_HeroRelationSample.SetActive(false);
        m_IsInit = true;
    }

    public void DisplayCurrentHeroRelation()
    {
        // The role ID is truncated to a byte to index m_HeroData.
        var iHeroID = (byte)m_UIRoleMoreInfo.m_RoleID;
        D.Log("顯示目前的俠客資料, 俠客ID : " + iHeroID);
        DisplayHeroRelation(iHeroID);
    }

    public void DisplayTargetHeroRelation(byte iHeroID)
    {
        D.Log("顯示指定的俠客資料, 俠客ID : " + iHeroID);
        DisplayHeroRelation(iHeroID);
    }

    private void DisplayHeroRelation(byte iHeroID)
    {
        var heroData = Singleton<Data>.Inst.m_HeroData[iHeroID];
        //添加物件到HeroRelation的List中
        if (m_HeroRelationParentObj.transform.childCount < heroData.Relations.Length)
            Function.GenerateObjsToScrollViewParent(heroData.Relations.Length, m_HeroRelationParentObj,
                m_HeroRelationSample, EMovementDirection.Vertical, HeroRelation_Prefix, m_HeroRelationList);

        // Loops over every child, so frames left over from a hero with more relations are hidden
        // rather than destroyed.
        for (int i = 0; i < m_HeroRelationParentObj.transform.childCount; i++)
        {
            if (i < heroData.Relations.Length)
            {
                m_HeroRelationList[i].SetHeroRelationDisplay(heroData.Relations[i]);
                m_HeroRelationList[i].SetActive(true);
            }
            else
                m_HeroRelationList[i].SetActive(false);
        }

        // Three relations enable scrolling; two or fewer disable it.
        if (heroData.Relations.Length > m_MaxRelationDisplayNum)
            m_ScrollViewControl.enabled = true;
        else
            m_ScrollViewControl.enabled = false;

        ResetScrollViewPos();
    }

    private void GenerateHeroRelationFrame(int iRelationNum)
    {
        var listNum = Mathf.Max(m_HeroRelationParentObj.transform.childCount, 1);
        var sampleCollider = m_HeroRelationSample.GetComponent<BoxCollider>();
        var sampleSize = sampleCollider.size;
        var sampleCenter = sampleCollider.center;
        var firstFramePos = new Vector3(-sampleCenter.x, sampleSize.y / 2, 0);

        for (var i = listNum; i <= iRelationNum; i++)
        {
            var obj = Instantiate(m_HeroRelationSample, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = m_HeroRelationParentObj.transform;
            obj.transform.localScale = Vector3.one;
            var interval = new Vector3(0, -(sampleSize.y*(i - 1)), 0);
            obj.transform.localPosition = firstFramePos + interval;
            obj.name = string.Format("{0}{1}", HeroRelation_Prefix, i);

            m_HeroRelationList.Add(obj.GetComponent<MHeroRelationFrame>());
        }
    }

    private void ResetScrollViewPos()
    {
        // Clears the clip offset and restores the stored parent position together, so the list
        // shows from its top; it relies on Init having stored m_ScrollOriginPos.
        m_HeroRelationParentObj.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        m_HeroRelationParentObj.transform.localPosition = m_ScrollOriginPos;
    }

    //=============================================
    // 狀態改變:
    //=============================================
    public void OnUIConnectionInfo()
    {
        D.Log(@"---------角色關連----------");
        //設定並顯示最上層UI 名稱
        m_UIRoleMoreInfo.SetTopLabelData(ERoleMoreInfo.UIConnectionInfo, Text.Get(246), m_UIRoleMoreInfo.m_RoleID, false);
        //關閉下層UI
        m_UIRoleMoreInfo.CloseUI();
        //顯示UI
        gameObject.SetActive(true);
        //設定狀態
        m_UIRoleMoreInfo.m_State = ERoleMoreInfo.UIConnectionInfo;

        // Init must run before the display call because ResetScrollViewPos uses the position it
        // records.
        if (!m_IsInit)
            Init();

        DisplayCurrentHeroRelation();
    }

    public void OffUIConnectionInfo()
    {
        //呼叫角色資訊UI (update角色資料)
        m_UIRoleMoreInfo.m_UIMoreInfo.OnUIMoreInfo();
    }
}
