/*
 * Recycles a small pool of cloned rows in an NGUI grid, so a long data list needs only as many
 * objects as it shows. The constructor reads the axis and cell spacing from the grid and hides the
 * sample. InPutObjData clones up to min(objects, data) rows and records the panel's position and
 * clip offset. ReData compares the panel's scroll offset with whole cell steps and moves one
 * pooled row from one end to the other. Callers then read m_SendObjData and m_SendIndex to refill
 * it. ResetData and ResetUI restore the counters and the layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 左右滑動工具
/// </summary>
public class SlideGUI
{
    /// <summary>
    /// The pool persists across InPutObjData calls. ResetData does not clear it.
    /// </summary>
    List<GameObject> m_SaveObj = new List<GameObject>();

    /// <summary>
    /// The number of cells scrolled past. Row m_ChangeTimes % pool size is the next one to move.
    /// </summary>
    private int m_ChangeTimes = 0;
    private int m_Index = 0;
    /// <summary>
    /// True when the last shift went forward. On a direction change, m_Index is adjusted by pool
    /// size minus 1.
    /// </summary>
    private bool m_IsSaveRightORLeft = false;
    private float m_LayerDistance = 0f;
    private bool m_IsXorY = false;
    /// <summary>
    /// The number of cells subtracted from the panel offset before steps are counted.
    /// </summary>
    private int m_ReloadCount = 0;
    private int m_InstantiateCount = 0;
    private int m_TotalData = 0;
    private Transform m_ObjPanel;
    private byte m_SaveNowNum = 0;
    private UIGrid m_Grid;
    private GameObject m_SaveSample;
    private Vector2 m_SavePanelPos;
    private Vector2 m_SavePanelOffset;

    /// <summary>
    /// 加入NGUI上的GRID擺放點
    /// </summary>
    /// <param name="iGrid"></param>
    public SlideGUI(UIGrid iGrid, GameObject iObj)
    {
        m_Grid = iGrid;

        // Any other arrangement logs and returns, leaving the spacing at 0 and no sample stored.
        switch (iGrid.arrangement)
        {
            case UIGrid.Arrangement.Horizontal:
                m_IsXorY = true;
                break;
            case UIGrid.Arrangement.Vertical:
                m_IsXorY = false;
                break;
            default:
                D.Log("錯誤!!");
                return;
        }

        if (m_IsXorY)
        {
            m_LayerDistance = iGrid.cellWidth;
        }
        else
        {
            m_LayerDistance = iGrid.cellHeight;
        }

        m_SaveSample = iObj;
        // The sample is used only as a template, so it is hidden.
        m_SaveSample.SetActive(false);

    }

    /// <summary>
    /// 注入可以選取的Gameobj 數量,ReloadCount 是偏移量
    /// </summary>
    /// <param name="iPanel"></param>
    /// <param name="iReloadCount"></param>
    /// <param name="iObjTotal"></param>
    /// <param name="iTotalData"></param>
    public void InPutObjData(Transform iPanel, int iReloadCount, int iObjTotal, int iTotalData)
    {
        m_TotalData = iTotalData;

        // Pool size is min(iObjTotal, iTotalData). For example, 8 objects with 20 data gives 8,
        // and 8 objects with 5 data gives 5.
        if (iObjTotal > iTotalData)
        {
            m_InstantiateCount = iTotalData;
        }
        else
        {
            m_InstantiateCount = iObjTotal;
        }


        m_ReloadCount = iReloadCount;
        m_ObjPanel = iPanel;
        m_SavePanelPos = m_ObjPanel.transform.localPosition;
        m_SavePanelOffset = m_ObjPanel.GetComponent<UIPanel>().clipOffset;

        for (int i = 0; i < m_InstantiateCount; i++)
        {
            // Clones are added only until the pool reaches the size. Rows already pooled are
            // reused.
            if (m_SaveObj.Count >= m_InstantiateCount)
            {
                break;
            }

            if (m_SaveObj.Count < m_InstantiateCount)
            {
                i = m_SaveObj.Count - 1;
            }

            GameObject tTempObj = NGUITools.AddChild(m_SaveSample.transform.parent.gameObject, m_SaveSample);
            tTempObj.SetActive(true);
            m_SaveObj.Add(tTempObj);

            if (m_IsXorY)     // -X +Y
            {
                tTempObj.transform.localPosition = new Vector2(i * m_LayerDistance, tTempObj.transform.localPosition.y);
            }
            else              // -X -Y
            {
                tTempObj.transform.localPosition = new Vector2(tTempObj.transform.localPosition.x, i * -m_LayerDistance);
            }
        }

        // Pooled rows beyond the current size stay in the list but are hidden.
        for (int i = 0; i < m_SaveObj.Count; i++)
        {
            m_SaveObj[i].SetActive((m_InstantiateCount > i));
        }

        m_Grid.enabled = true;
        m_Grid.Reposition();

        // Starts at the pool size. m_SendIndex adds m_ChangeTimes to it.
        m_Index = m_InstantiateCount;

        m_IsSaveRightORLeft = true;

    }

    #region 回傳資料

    /// <summary>
    /// 回傳產生UI OBJ
    /// </summary>
    /// <returns></returns>
    public List<GameObject> m_SendObjData()
    {
        return m_SaveObj;
    }
    /// <summary>
    /// 回傳偏移數
    /// </summary>
    /// <returns></returns>
    public int m_SendChangeTimes()
    {
        return m_ChangeTimes;
    }
    /// <summary>
    /// 回傳資料Index
    /// </summary>
    /// <returns></returns>
    public int m_SendIndex()
    {
        // After a shift this equals the moved row's cell + 1. For example, with a pool of 8, the
        // first forward shift puts row 0 at cell 8 and returns 8 + 1 = 9. Shifting back then gives
        // 8 - 7 + 0 = 1, for row 0 at cell 0.
        return m_Index + m_ChangeTimes;
    }

    #endregion

    #region 重新排列方法
    /// <summary>
    /// PanelUpData &&&& GridUpData 抓取位置
    /// </summary>
    public void ReData()
    {
        if (m_ObjPanel == null)
        {
            return;
        }

        if (!m_IsXorY)  //-X -Y 是否為垂直 X：方向
        {

            // A forward shift is allowed only while data remains beyond the pool. For example, 20
            // data with a pool of 8 allows at most 12 shifts.
            if (m_TotalData - m_InstantiateCount >= m_ChangeTimes + 1)
            {

                // Shifts forward once the offset, minus the reload cells, reaches (m_ChangeTimes +
                // 1) cells. For example, with spacing 100 and reload 0, that happens at |y| ≥ 100,
                // then at 200.
                if (Math.Abs(m_ObjPanel.localPosition.y) - (m_LayerDistance * (m_ReloadCount)) >= m_LayerDistance * (m_ChangeTimes + 1))
                {
                    if (!m_IsSaveRightORLeft)
                    {
                        m_Index += m_InstantiateCount - 1;
                    }

                    m_SaveNowNum = (byte)(m_SaveNowNum + 1);
                    m_ChangeTimes = m_ChangeTimes + 1;
                    SwitchObjIn();

                    m_IsSaveRightORLeft = true;
                    D.Log("向上了");
                }
            }

            if (m_ChangeTimes > 0)
            {
                // Shifts back when the offset falls more than one cell short of (m_ChangeTimes +
                // m_ReloadCount) cells. For example, with spacing 100, m_ChangeTimes 2 and reload
                // 0, that is |y| < 100. Both checks can run in one call.
                if (((m_ChangeTimes + m_ReloadCount) * m_LayerDistance) - Math.Abs(m_ObjPanel.localPosition.y) > m_LayerDistance)
                {
                    if (m_IsSaveRightORLeft)
                    {
                        m_Index -= m_InstantiateCount - 1;
                    }

                    m_SaveNowNum = (byte)(m_SaveNowNum - 1);
                    m_ChangeTimes = m_ChangeTimes - 1;
                    SwitchObjOut();

                    m_IsSaveRightORLeft = false;
                    D.Log("向下了");
                }
            }
        }
        else              // -X +Y
        {

            if (m_TotalData - m_InstantiateCount >= m_ChangeTimes + 1)
            {

                if (Math.Abs(m_ObjPanel.localPosition.x) - (m_LayerDistance * (m_ReloadCount)) >= m_LayerDistance * (m_ChangeTimes + 1))
                {
                    if (!m_IsSaveRightORLeft)
                    {
                        m_Index += m_InstantiateCount - 1;
                    }

                    m_SaveNowNum = (byte)(m_SaveNowNum + 1);
                    m_ChangeTimes = m_ChangeTimes + 1;
                    SwitchObjIn();

                    m_IsSaveRightORLeft = true;
                }
            }

            if (m_ChangeTimes > 0)
            {

                if (((m_ChangeTimes + m_ReloadCount) * m_LayerDistance) - Math.Abs(m_ObjPanel.localPosition.x) > m_LayerDistance)
                {
                    if (m_IsSaveRightORLeft)
                    {
                        m_Index -= m_InstantiateCount - 1;
                    }

                    m_SaveNowNum = (byte)(m_SaveNowNum - 1);
                    m_ChangeTimes = m_ChangeTimes - 1;
                    SwitchObjOut();

                    m_IsSaveRightORLeft = false;
                    D.Log("向左了");
                }
            }
        }
    }

    /// <summary>
    /// 交換UI IN
    /// </summary>
    private void SwitchObjIn()
    {
        // Moves row (m_ChangeTimes - 1) % size to cell size + m_ChangeTimes - 1. For example, with
        // size 8 and m_ChangeTimes 1, row 0 goes to cell 8, which is y = -800 when vertical.
        if (!m_IsXorY)
        {
            m_SaveObj[(m_ChangeTimes - 1) % m_InstantiateCount].transform.localPosition = new Vector2(m_SaveObj[(m_ChangeTimes - 1) % m_InstantiateCount].transform.localPosition.x, -m_LayerDistance * ((m_InstantiateCount) + m_ChangeTimes - 1));
        }
        else
        {
            m_SaveObj[(m_ChangeTimes - 1) % m_InstantiateCount].transform.localPosition = new Vector2(m_LayerDistance * ((m_InstantiateCount) + m_ChangeTimes - 1), m_SaveObj[(m_ChangeTimes - 1) % m_InstantiateCount].transform.localPosition.y);
        }
    }

    /// <summary>
    /// 交換UI OUT
    /// </summary>
    private void SwitchObjOut()
    {
        // Runs after the decrement and moves row m_ChangeTimes % size to cell m_ChangeTimes. For
        // example, at 0, row 0 returns to cell 0.
        if (!m_IsXorY)
        {
            m_SaveObj[(m_ChangeTimes) % (m_InstantiateCount)].transform.localPosition = new Vector2(m_SaveObj[(m_ChangeTimes) % (m_InstantiateCount)].transform.localPosition.x, -m_LayerDistance * m_ChangeTimes);
        }
        else
        {
            m_SaveObj[(m_ChangeTimes) % (m_InstantiateCount)].transform.localPosition = new Vector2(m_LayerDistance * m_ChangeTimes, m_SaveObj[(m_ChangeTimes) % (m_InstantiateCount)].transform.localPosition.y);
        }
    }

    #endregion

    #region 強制重新整理
    /// <summary>
    /// 重設資料
    /// </summary>
    public void ResetData()
    {
        // Only the counters are cleared. The pool, panel and direction flag are kept.
        m_ChangeTimes = 0;
        m_Index = 0;

        m_ReloadCount = 0;
        m_InstantiateCount = 0;
        m_TotalData = 0;

        m_SaveNowNum = 0;
    }

    /// <summary>
    /// 重置位置
    /// </summary>
    public void ResetUI()
    {
        // Puts rows back at cells 0 to n-1. It reads m_ObjPanel, so InPutObjData must have run
        // first to record the restored position and clip offset.
        if (m_SaveObj != null)
        {
            for (int i = 0; i < m_SaveObj.Count; i++)
            {
                if (m_IsXorY)
                {
                    m_SaveObj[i].transform.localPosition = new Vector2(m_LayerDistance * i, m_SaveObj[i].transform.localPosition.y);
                }
                else
                {
                    m_SaveObj[i].transform.localPosition = new Vector2(m_SaveObj[i].transform.localPosition.x, m_LayerDistance * -(i));
                }
            }
        }

        m_ObjPanel.transform.localPosition = m_SavePanelPos;
        m_ObjPanel.GetComponent<UIPanel>().clipOffset = m_SavePanelOffset;
    }

    #endregion
}
