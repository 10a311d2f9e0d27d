/*
 * Recycles a fixed pool of cloned cells inside an NGUI scroll view so a long data list needs few
 * objects. Init clones a template into a grid under a Slot child. Update then tracks drag
 * distance, and each time the panel moves more than one cell it relocates a line of m_Limit cells
 * to the far end and hands them new data indices through OnSetData. The cell array is kept in
 * display order, by sorting or, in loop mode, by rotation, so its first and last m_Limit entries
 * are the leading and trailing lines. Near the end of a non-looping list, extra clones go into
 * m_List and are destroyed on the way back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIScrollViewExx : MonoBehaviour {
	/// <summary>
	/// Called with a cell object and the data index it should now display.
	/// </summary>
	public delegate void OnSet(GameObject iGbjindex , int iIndex);
	private UIScrollView m_View;
	public int m_Limit = 2;
	/// <summary>
	/// Data index shown by the last pooled cell; Init sets it to iCount - 1, and it moves by one
	/// per relocated cell.
	/// </summary>
	public int m_Index = 0;
	private int m_CellHeight = 0;
	private int m_CellWidth = 0;
	private int m_GbjCount = 0; 
	private UIPanel m_Panel;
	public List<GameObject> m_List = new List<GameObject>();
	private SpringPanel m_SpringPanel;
	public UIScrollViewExxObject[] m_UIScrollViewExxArray;
	public GameObject m_Parent;
	public OnSet OnSetData;
	public float m_Y = 0;
	public float m_X = 0;
	public float m_PreY = 0;
	public float m_PreX = 0;
	public bool m_IsOverFlow;
	private float m_ResetTime = 0;
	private int m_DisNumber = 0;
	private int m_DataCount = 0;
	private bool m_IsLoop = true;
	private GameObject m_GbjSlot;

	/// <summary>
	/// Vertically, cells sit m_Limit per row with rows stepping down by iCellHeight; horizontally,
	/// m_Limit per column with columns stepping right by iCellWidth. With iCount 6 and iLimit 2 in
	/// vertical mode the rows are (0,1), (2,3), (4,5). Init calls no OnSetData, so cells stay empty
	/// until the caller fills them.
	/// </summary>
	public void Init(Transform iTemp , int iCount , int iDataCount , int iLimit ,  int iCellHeight, int iCellWidth , OnSet iOnSet , UIScrollView.Movement iMoveMent , bool iIsLoop)
	{
		m_IsLoop = iIsLoop;
		m_DataCount = iDataCount;
		m_GbjCount = iCount;
		m_Limit = iLimit;
		m_View = GetComponent<UIScrollView>();
		m_Panel = GetComponent<UIPanel>();
		m_SpringPanel = GetComponent<SpringPanel>();
		m_View.movement = iMoveMent; 

		int _RowLength = 0;
		int _ColumLength = 0;
		int _MRow = 0;
		m_CellHeight = iCellHeight;
		m_CellWidth = iCellWidth;
		OnSetData = iOnSet;
		m_UIScrollViewExxArray = new UIScrollViewExxObject[iCount];
		Vector3 _LocalPos = iTemp.transform.localPosition;
		m_Index = iCount - 1;

		m_GbjSlot = new GameObject("Slot"); 
		this.AddChild(m_GbjSlot);
		m_GbjSlot.LocalScale(Vector3.one);

		if(iMoveMent == UIScrollView.Movement.Vertical)
		{
			for (int i = 0; i < iCount; i++) {
				m_UIScrollViewExxArray[i] = new UIScrollViewExxObject(Instantiate(iTemp.gameObject)as GameObject, i);
				m_UIScrollViewExxArray[i].Self.transform.parent = m_GbjSlot.transform;
				m_UIScrollViewExxArray[i].Self.transform.localScale = Vector3.one;
				m_UIScrollViewExxArray[i].Self.transform.localPosition = new Vector3((_LocalPos.x + _ColumLength * m_CellWidth), _LocalPos.y - (_RowLength * m_CellHeight), 0);
				m_UIScrollViewExxArray[i].Self.name = i.ToString();
				_ColumLength++;
				if (_ColumLength >= m_Limit) {
					_RowLength++;
					_ColumLength = 0;
				}
			}
		}
		else
		{
			for (int i = 0; i < iCount; i++) {
				m_UIScrollViewExxArray[i] = new UIScrollViewExxObject(Instantiate(iTemp.gameObject)as GameObject, i);
				m_UIScrollViewExxArray[i].Self.transform.parent = m_GbjSlot.transform;
				m_UIScrollViewExxArray[i].Self.transform.localScale = Vector3.one;
				m_UIScrollViewExxArray[i].Self.transform.localPosition = new Vector3((_LocalPos.x + _MRow * m_CellWidth), _LocalPos.y - (_ColumLength * m_CellHeight), 0);
				m_UIScrollViewExxArray[i].Self.name = i.ToString();
				_ColumLength++;
				if (_ColumLength >= m_Limit) {
					_MRow++;
					_ColumLength = 0;
				}
			}
		}
		iTemp.gameObject.SetActive(false);
	}

	/// <summary>
	/// Adds T to every cell before its first OnSetData call, so the callback can rely on T; cell i
	/// gets data index i.
	/// </summary>
	public void InitAddComponent<T>(Transform iTemp , int iCount , int iDataCount , int iLimit ,  int iCellHeight, int iCellWidth , OnSet iOnSet , UIScrollView.Movement iMoveMent, bool iIsLoop) where T : Component
	{
		this.Init(iTemp , iCount , iDataCount , iLimit ,  iCellHeight,  iCellWidth , iOnSet , iMoveMent, iIsLoop);
		for(int i = 0 ; i < m_UIScrollViewExxArray.Length ; i++)
		{

			m_UIScrollViewExxArray[i].Self.AddComponent<T>();
			OnSetData(m_UIScrollViewExxArray[i].Self,i);
		}
	}
	void Update()
	{
		// Every 3 seconds the current position is read into m_X and m_Y; the reference position
		// is kept, so partial drag distance gathered so far still counts.
		m_ResetTime += Time.deltaTime;

		if(m_ResetTime > 3f)
		{
			m_X = transform.localPosition.x;

			m_Y = transform.localPosition.y;
			m_ResetTime = 0;
		}

		if(m_View.isDragging && m_View.movement == UIScrollView.Movement.Vertical)
		{
			m_Y = transform.localPosition.y;

			// A shift needs more than one full cell of travel since the last shift, and m_PreY
			// moves only when a shift happens, so slow drags accumulate.
			if(m_Y - m_PreY > m_CellHeight && m_Index < m_DataCount)
			{
				D.Log("往上");
				// With a full line of data left, the first m_Limit cells jump below the grid by
				// (m_GbjCount / m_Limit) * m_CellHeight, using integer division. With 6 cells,
				// limit 2 and height 100 that is 300. The sort then moves these cells to the
				// array's end.
				if(m_Index + m_Limit < m_DataCount)
				{
					for(int i = 0 ; i < m_Limit ; i++)
					{
						m_Index++;
						GameObject _Gbj = m_UIScrollViewExxArray[i].Self;
						Vector3 _Pos = _Gbj.transform.localPosition;
						_Gbj.transform.localPosition = new Vector3(_Pos.x,_Pos.y - ((m_GbjCount /m_Limit)*m_CellHeight) , 0);
						m_UIScrollViewExxArray[i].m_Index = m_Index;
						OnSetData(m_UIScrollViewExxArray[i].Self,m_Index);
					}
					Bubble_Sort(m_UIScrollViewExxArray);
				}
				else
				{
					// Fewer than a full line remains, so clones of the first cells are placed one
					// grid height below them for the leftover indices; 9 items with m_Index 7 give
					// one clone showing 8.
					m_DisNumber = (m_DataCount -1) - m_Index;
					for(int i = 0 ; i < m_DisNumber ; i++)
					{
						m_Index++;
						GameObject _Gbj = Instantiate(m_UIScrollViewExxArray[i].Self)as GameObject;
						_Gbj.name = "OverFlow" + (i + 1).ToString();
						_Gbj.transform.parent = m_GbjSlot.transform;
						Vector3 _Pos = m_UIScrollViewExxArray[i].Self.transform.localPosition;
						_Gbj.transform.localScale = Vector3.one;
						_Gbj.transform.localPosition = new Vector3(_Pos.x,_Pos.y - ((m_GbjCount /m_Limit)*m_CellHeight) , 0);
						m_List.Add (_Gbj);

						OnSetData(m_List[m_List.Count - 1],m_Index);
					}
				}
				m_PreY = m_Y;
			}
			else if(m_PreY - m_Y > m_CellHeight && m_Index - m_GbjCount - 1 >= 0)
			{
				// Without overflow clones, the last m_Limit cells jump above the grid and take
				// m_Index - m_GbjCount as m_Index counts down. With 6 cells and m_Index 7 they get
				// 1 and then 0, and m_Index ends at 5.
				if(m_List.Count == 0)
				{
					int _temp = 0;

					while(_temp < m_Limit)
					{
						Vector3 _Pos = m_UIScrollViewExxArray[m_UIScrollViewExxArray.Length -_temp -1].Self.transform.localPosition;
						m_UIScrollViewExxArray[(m_UIScrollViewExxArray.Length -_temp -1)].Self.transform.localPosition = new Vector3(_Pos.x,_Pos.y + ((m_GbjCount /m_Limit)*m_CellHeight) , 0);
						m_UIScrollViewExxArray[m_UIScrollViewExxArray.Length - _temp -1].m_Index = m_Index - m_GbjCount;
						OnSetData(m_UIScrollViewExxArray[m_UIScrollViewExxArray.Length - _temp - 1].Self,m_Index - m_GbjCount);
						m_Index--;
						_temp++;
					}
					Bubble_Sort(m_UIScrollViewExxArray);
				}
				else
				{
					// Overflow clones are removed first, each undoing one step of m_Index, before
					// any pooled cell is moved back.
					for(int i = 0 ; i < m_List.Count ; i++)
					{
						Destroy(m_List[i]);
						m_Index--;
					}
					m_List.Clear();
				}
				m_PreY = m_Y; 
			}
		}
		else if(m_View.isDragging && m_View.movement == UIScrollView.Movement.Horizontal)
		{
			m_X = transform.localPosition.x;

			// The non-looping horizontal branch mirrors the vertical one along x: dragging left
			// advances, and cells move right by the grid width.
			if(!m_IsLoop)
			{
				if(m_PreX - m_X > m_CellWidth && m_Index < m_DataCount)
				{
					if(m_Index + m_Limit < m_DataCount)
					{
						for(int i = 0 ; i < m_Limit ; i++)
						{
							m_Index++;
							GameObject _Gbj = m_UIScrollViewExxArray[i].Self;
							Vector3 _Pos = _Gbj.transform.localPosition;
							_Gbj.transform.localPosition = new Vector3(_Pos.x + ((m_GbjCount /m_Limit)*m_CellWidth),_Pos.y , 0);
							m_UIScrollViewExxArray[i].m_Index = m_Index;
							OnSetData(m_UIScrollViewExxArray[i].Self,m_Index);
						}
						Bubble_Sort(m_UIScrollViewExxArray);
					}
					else
					{
						m_DisNumber = (m_DataCount -1) - m_Index;
						for(int i = 0 ; i < m_DisNumber ; i++)
						{
							m_Index++;
							GameObject _Gbj = Instantiate(m_UIScrollViewExxArray[i].Self)as GameObject;
							_Gbj.name = "OverFlow" + (i + 1).ToString();
							_Gbj.transform.parent = m_UIScrollViewExxArray[0].Self.transform.parent;
							_Gbj.transform.localScale = Vector3.one;
							Vector3 _Pos = m_UIScrollViewExxArray[i].Self.transform.localPosition;
							_Gbj.transform.localPosition =  new Vector3(_Pos.x + ((m_GbjCount /m_Limit)*m_CellWidth),_Pos.y , 0);
							m_List.Add (_Gbj);
							OnSetData(m_List[m_List.Count - 1],m_Index);
						}
					}
					m_PreX = m_X;
				}
				else if(m_X - m_PreX > m_CellWidth && m_Index - m_GbjCount - 1 >= 0)
				{
					if(m_List.Count == 0)
					{
						for(int i = 0 ; i < m_Limit ; i ++)
						{
							Vector3 _Pos = m_UIScrollViewExxArray[m_UIScrollViewExxArray.Length -i -1].Self.transform.localPosition;
							m_UIScrollViewExxArray[(m_UIScrollViewExxArray.Length - i -1)].Self.transform.localPosition = new Vector3(_Pos.x - ((m_GbjCount /m_Limit)*m_CellWidth),_Pos.y , 0);

							m_UIScrollViewExxArray[(m_UIScrollViewExxArray.Length - i -1)].m_Index = m_Index - m_GbjCount;
							OnSetData(m_UIScrollViewExxArray[(m_UIScrollViewExxArray.Length - i -1)].Self,m_Index - m_GbjCount);
							m_Index--;
						}
						Bubble_Sort(m_UIScrollViewExxArray);
					}
					else
					{
						for(int i = 0 ; i < m_List.Count ; i++)
						{
							Destroy(m_List[i].gameObject);
							m_Index--;
						}
						m_List.Clear();
					}
					m_PreX = m_X;
				}
			}
			else
			{
				// In loop mode indices wrap past m_DataCount - 1 to 0, so the array is rotated
				// with ResetArray instead of sorted, which keeps display order across the restart.
				if(m_PreX - m_X > m_CellWidth)
				{
					for(int i = 0 ; i < m_Limit ; i++)
					{
						m_Index++;
						if(m_Index > m_DataCount - 1)
						{
							m_Index = 0;
						}
						GameObject _Gbj = m_UIScrollViewExxArray[i].Self;
						Vector3 _Pos = _Gbj.transform.localPosition;
						_Gbj.transform.localPosition = new Vector3(_Pos.x + ((m_GbjCount /m_Limit)*m_CellWidth),_Pos.y , 0);
						m_UIScrollViewExxArray[i].m_Index = m_Index;
						OnSetData(m_UIScrollViewExxArray[i].Self,m_Index);
					}

					ResetArray(m_UIScrollViewExxArray , true);
					m_PreX = m_X;
				}
				else if(m_X - m_PreX > m_CellWidth)
				{
					for(int i = 0 ; i < m_Limit ; i ++)
					{
						Vector3 _Pos = m_UIScrollViewExxArray[m_UIScrollViewExxArray.Length -i -1].Self.transform.localPosition;
						m_UIScrollViewExxArray[(m_UIScrollViewExxArray.Length - i -1)].Self.transform.localPosition = new Vector3(_Pos.x - ((m_GbjCount /m_Limit)*m_CellWidth),_Pos.y , 0);
							// A negative index wraps from the tail. With 10 items, 4 cells and
							// m_Index 2 the cells show 9, 0, 1, 2, and the cell moved to the front
							// gets 10 - 1 - (3 - 2) = 8.
							if(m_Index - m_GbjCount < 0)
							{	
								m_UIScrollViewExxArray[(m_UIScrollViewExxArray.Length - i -1)].m_Index = m_DataCount - 1 -((m_GbjCount - 1) - m_Index);
								OnSetData(m_UIScrollViewExxArray[(m_UIScrollViewExxArray.Length - i -1)].Self,m_DataCount -1 - ((m_GbjCount - 1) - m_Index));
							}
							else
							{
								m_UIScrollViewExxArray[(m_UIScrollViewExxArray.Length - i -1)].m_Index = m_Index - m_GbjCount;
								OnSetData(m_UIScrollViewExxArray[(m_UIScrollViewExxArray.Length - i -1)].Self,m_Index - m_GbjCount);
							}
							m_Index--;
							if(m_Index < 0)
							{
								// This rolls to m_DataCount-1, the last entry, so the next step
								// back continues from the tail.
								m_Index = m_DataCount - 1;
							}
					}
					ResetArray(m_UIScrollViewExxArray , false);
					m_PreX = m_X;
				}
			}
		}
	}

	/// <summary>
	/// Ascending in-place sort by m_Index, restoring the display order the relocation steps depend
	/// on.
	/// </summary>
	void Bubble_Sort<T>(T[] iData) where T : UIScrollViewExxObject
	{ 
		
		for (int i = iData.Length - 1; i > 0; i--)
		{
			for (int j = 0; j < i; j++)
			{
				if (iData[j].m_Index > iData[j + 1].m_Index)
				{
					T _temp;
					_temp = iData[j];
					iData[j] = iData[j + 1];
					iData[j + 1] = _temp;
				}
			}
		}
	}

	/// <summary>
	/// Rotates by m_Limit, so with limit 2 [a,b,c,d,e,f] becomes [c,d,e,f,a,b] going forward and
	/// [e,f,a,b,c,d] going back. Array.Copy handles the overlapping copy within one array.
	/// </summary>
	void ResetArray<T>(T[] iData , bool iIsGoHead)
	{
		T[] _ResendData = new T[m_Limit];
		if(iIsGoHead)
		{
			Array.Copy(iData,0,_ResendData,0, _ResendData.Length);
			Array.Copy(iData,m_Limit, iData,0,iData.Length -m_Limit);
			Array.Copy(_ResendData,0,iData,iData.Length -m_Limit, _ResendData.Length);
		}
		else
		{
			Array.Copy(iData,(iData.Length - m_Limit),_ResendData,0,_ResendData.Length);
			Array.Copy(iData,0, iData,m_Limit, iData.Length -m_Limit);
			Array.Copy(_ResendData,0,iData,0, _ResendData.Length);
		}
		_ResendData = null;
	}
}

/// <summary>
/// Pairs a pooled cell with the data index it currently shows, which the sort and wrap logic read.
/// </summary>
public class UIScrollViewExxObject
{
	public GameObject Self;
	public int m_Index;
	public UIScrollViewExxObject(GameObject iGbj , int iIndex)
	{
		Self = iGbj;
		m_Index = iIndex;
	}
}
