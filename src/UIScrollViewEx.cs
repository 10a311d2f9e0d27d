/*
 * Keeps a fixed pool of cloned cells under an NGUI UIScrollView and recycles them, so a long data
 * list is shown with only MAX_WIDTH × MAX_HEIGH objects. Init clones the template into a grid from
 * a start position, records ring pointers to the leading row, the trailing row and a sensor row,
 * and turns probe positions into the TOP and BOTTOM thresholds. Each frame, Update checks those
 * rows against the thresholds. When one is crossed, it moves a whole row to the far end, shifts
 * CURINDEX and calls the caller's OnSetData with the new data index and pool slot. RsInit,
 * WelfareInit, ReSetDataCount, JumpData and CheckShowNum all work on the pool and counters that
 * Init sets up.
 */
#define DEBUG_LEVEL_ERROR
using UnityEngine;
using System.Collections.Generic;

public class UIScrollViewEx : MonoBehaviour
{
	/// <summary>
	/// Picks the growth direction of the grid. In vertical mode, Forward stacks rows toward
	/// negative y and Backward toward positive y. In horizontal mode, Forward lays columns toward
	/// positive x and Backward toward negative x. Max is not compared anywhere in this class.
	/// </summary>
	public enum eScrollType
	{
		Forward,
		Backward,
		Max,
	}
	/// <summary>
	/// The caller fills slot iObjIndex of ObjectList with the item at iDataIndex. Because the total
	/// is rounded up to whole rows and Init feeds every slot, indexes past the real data count can
	/// arrive and must be handled.
	/// </summary>
	public delegate void onSetData( int iDataIndex, int iObjIndex );
	public delegate void onSetPostion( List<GameObject> iList );
	
	private onSetData OnSetData;
	
	private eScrollType m_Type;
	/// <summary>
	/// Data count after rounding up to whole rows. Update divides it by the lane length to get the
	/// row count that caps CURINDEX.
	/// </summary>
	private int MAX_DATA_COUNT;
	/// <summary>
	/// Columns in the pool. In vertical mode, this many cells move together when a row is recycled.
	/// </summary>
	private int MAX_WIDTH;			// 初始化List大小用的
	/// <summary>
	/// Rows in the pool. In horizontal mode, this many cells move together. In vertical mode, a
	/// recycled row jumps MAX_HEIGH * CELL_HEIGHT.
	/// </summary>
	private int MAX_HEIGH;			// 初始化List大小用的
	/// <summary>
	/// Spacing between cells in local units, taken from iCell in Init.
	/// </summary>
	private float CELL_WIDTH;
	private float CELL_HEIGHT;
	
	/// <summary>
	/// Pool indexed by slot. A slot keeps the same object for its whole life; only its position and
	/// the data pushed to it change.
	/// </summary>
	private List<GameObject> m_List = new List<GameObject>();
	
	/// <summary>
	/// Rounds up so a partial last row still gets a pool row. With MAX_WIDTH 4 in vertical mode, 10
	/// becomes 10 + 4 - 10 % 4 = 12, while 12 stays 12. Until ScrollView is assigned, the value is
	/// stored unrounded.
	/// </summary>
	public int m_Max_Data_Count
	{
		get { return this.MAX_DATA_COUNT; }
		set 
		{ 
			if( this.ScrollView != null )
			{
				if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
				{
					if( value % MAX_WIDTH != 0 )
						this.MAX_DATA_COUNT = value + MAX_WIDTH - value % MAX_WIDTH;
					else
						this.MAX_DATA_COUNT = value; 
				}
				else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
				{
					if( value % MAX_HEIGH != 0 )
						this.MAX_DATA_COUNT = value + MAX_HEIGH - value % MAX_HEIGH;
					else
						this.MAX_DATA_COUNT = value; 
				}
			}
			else
				this.MAX_DATA_COUNT = value; 
		}
	}
	
	/// <summary>
	/// World-space thresholds, read as x in horizontal mode and y in vertical mode. Init computes
	/// them, and Update compares row positions against them; they are public, so outside changes
	/// alter when recycling fires.
	/// </summary>
	public float TOP;
	public float BOTTOM;
	/// <summary>
	/// Grid origin given to Init. RsInit, WelfareInit and JumpData rebuild the layout from it.
	/// </summary>
	private Vector3 mOriPos;
	/// <summary>
	/// First data row (a column in horizontal mode) mapped into the pool. In vertical mode, row k
	/// feeds data indexes k*MAX_WIDTH to k*MAX_WIDTH + MAX_WIDTH - 1.
	/// </summary>
	private int CURINDEX;
	
	// ScrollView Component
	private UIScrollView m_UIScrollView;
	/// <summary>
	/// Stays null until Init looks the component up, so most members depend on Init having run.
	/// </summary>
	public UIScrollView ScrollView
	{
		get
		{
			return m_UIScrollView;
		}
	}
	
	/// <summary>
	/// Enables or disables the UIScrollView component itself, which is how CheckShowNum locks
	/// dragging. It needs Init to have set m_UIScrollView.
	/// </summary>
	public bool Dragable
	{
		get
		{
			return m_UIScrollView.enabled;
		}
		set
		{
			m_UIScrollView.enabled = value;
		}
	}
	
	/// <summary>
	/// Returns the live pool list itself, so changes made through it act on the pool directly.
	/// </summary>
	public List<GameObject> ObjectList
	{
		get
		{
			return m_List;
		}
	}
	
	private UIPanel mUIPanel;
	
	/// <summary>
	/// These three arrays hold one pool slot per lane: MAX_WIDTH entries in vertical mode,
	/// MAX_HEIGH in horizontal mode. They act as ring pointers into m_List, and recycling moves
	/// each entry by one lane length modulo MAX_WIDTH * MAX_HEIGH.
	/// </summary>
	private int[] m_TopObj;				// 最上排
	/// <summary>
	/// Sensor row whose position triggers recycling back toward the start. In Forward mode it
	/// starts three rows before the end of the pool, for example row 2 of 5.
	/// </summary>
	private int[] m_BottomSenser;		// 最下排
	/// <summary>
	/// Row at the far end of the pool from m_TopObj. It is the one moved to the front when
	/// scrolling back.
	/// </summary>
	private int[] m_BottomObj;			// 倒數第二排
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Nothing happens until Init has found the UIScrollView.
		if( m_UIScrollView == null )
			return;
		
		// For any pool slot s, the data shown there is always the index d with d % (MAX_WIDTH *
		// MAX_HEIGH) == s. Each recycle moves a row and gives it data exactly one pool's worth of
		// indexes further along, which keeps this rule.
		if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
		{
			// 上
			if( m_Type == eScrollType.Forward )
			{
				// Scrolling back toward the start. When the sensor row has dropped below BOTTOM
				// and earlier rows exist, the last pool row is lifted above the top row and given
				// the previous data row.
				if( m_List[m_BottomSenser[0]].transform.position.y < BOTTOM &&
				    CURINDEX > 0 )
				{
					// CURINDEX is decremented before the loop, so the new top row receives data
					// row CURINDEX.
					CURINDEX -= 1;
					for( int i = 0; i < MAX_WIDTH; i++ )
					{
						// With MAX_HEIGH 5 and CELL_HEIGHT 100, the row moves up 500 units. It
						// goes from -400 to +100 relative to the origin, one cell above the old
						// top row.
						m_List[m_BottomObj[i]].transform.localPosition += new Vector3( 0.0f,
						                                                               MAX_HEIGH * CELL_HEIGHT,
						                                                               0.0f );
						
						// 把SenserObj指到OutterObj
						m_TopObj[i] = m_BottomObj[i];
						
						// 把OutterObj指到InnerObj
						m_BottomObj[i] -= MAX_WIDTH;
						// Wraps the ring pointer. With 4 columns and 20 slots, slot 2 minus 4 is
						// -2, plus 20 gives 18, which is the same column one ring row earlier.
						if( m_BottomObj[i] < 0 )
							m_BottomObj[i] += MAX_WIDTH * MAX_HEIGH;
						
						// 把InnerObj指到InnerObj
						m_BottomSenser[i] -= MAX_WIDTH;
						if( m_BottomSenser[i] < 0 )
							m_BottomSenser[i] += MAX_WIDTH * MAX_HEIGH;
						
						// 更改物件名稱
						m_List[m_BottomObj[i]].name = m_BottomObj[i].ToString();
						
						// 設定新的數據
						OnSetData( CURINDEX * MAX_WIDTH + i, m_TopObj[i] );
					}
				}
				// Scrolling forward. When the top row has risen past TOP and rows remain below the
				// window, the top row drops one pool height to sit under the last row. With 40
				// items, 4 columns and 5 pool rows, the cap is 40 / 4 - 5 = 5.
				if( m_List[m_TopObj[0]].transform.position.y > TOP &&
				    CURINDEX < MAX_DATA_COUNT / MAX_WIDTH - MAX_HEIGH )
				{
					CURINDEX += 1;
					for( int i = 0; i < MAX_WIDTH; i++ )
					{
						m_List[m_TopObj[i]].transform.localPosition -= new Vector3( 0.0f,
						                                                               MAX_HEIGH * CELL_HEIGHT,
						                                                               0.0f );
						
						// 把SenserObj指到OutterObj
						m_BottomObj[i] = m_TopObj[i];
						
						// 把OutterObj指到InnerObj
						m_TopObj[i] += MAX_WIDTH;
						if( m_TopObj[i] >= MAX_WIDTH * MAX_HEIGH )
							m_TopObj[i] -= MAX_WIDTH * MAX_HEIGH;
						
						// 把InnerObj指到InnerObj
						m_BottomSenser[i] += MAX_WIDTH;
						if( m_BottomSenser[i] >= MAX_WIDTH * MAX_HEIGH )
							m_BottomSenser[i] -= MAX_WIDTH * MAX_HEIGH;
						
						// 更改物件名稱
						m_List[m_TopObj[i]].name = m_TopObj[i].ToString();
						
						// 設定新的數據
						OnSetData( (CURINDEX + MAX_HEIGH - 1) * MAX_WIDTH + i, m_BottomObj[i] );
					}
				}
			}
			else if( m_Type == eScrollType.Backward )
		{
			// Rows grow upward here. Slot row 0 is both sensor and bottom, so its dropping below
			// BOTTOM advances CURINDEX, and that row is lifted above the topmost row to show the
			// next data row.
			if( m_List[m_BottomSenser[0]].transform.position.y < BOTTOM &&
			   CURINDEX < MAX_DATA_COUNT / MAX_WIDTH - MAX_HEIGH )
			{
				CURINDEX += 1;
				for( int i = 0; i < MAX_WIDTH; i++ )
				{
					m_List[m_BottomObj[i]].transform.localPosition += new Vector3( 0.0f,
					                                                              MAX_HEIGH * CELL_HEIGHT,
					                                                              0.0f );
					
					// 把SenserObj指到OutterObj
					m_TopObj[i] = m_BottomObj[i];
					
					// 把OutterObj指到InnerObj
					m_BottomObj[i] += MAX_WIDTH;
					if( m_BottomObj[i] >= MAX_WIDTH * MAX_HEIGH )
						m_BottomObj[i] -= MAX_WIDTH * MAX_HEIGH;
					
					// 把InnerObj指到InnerObj
					m_BottomSenser[i] += MAX_WIDTH;
					if( m_BottomSenser[i] >= MAX_WIDTH * MAX_HEIGH )
						m_BottomSenser[i] -= MAX_WIDTH * MAX_HEIGH;
					
					// 更改物件名稱
					m_List[m_BottomObj[i]].name = m_BottomObj[i].ToString();
					
					// 設定新的數據
					OnSetData( (CURINDEX + MAX_HEIGH - 1) * MAX_WIDTH + i, m_TopObj[i] );
				}
			}
			// Mirror step: when the topmost row rises past TOP, it drops one pool height below row
			// 0 and receives data row CURINDEX after the decrement.
			if( m_List[m_TopObj[0]].transform.position.y > TOP &&
			   CURINDEX > 0 )
			{
				CURINDEX -= 1;
				for( int i = 0; i < MAX_WIDTH; i++ )
				{
					m_List[m_TopObj[i]].transform.localPosition -= new Vector3( 0.0f,
					                                                           MAX_HEIGH * CELL_HEIGHT,
					                                                           0.0f );
					
					// 把SenserObj指到OutterObj
					m_BottomObj[i] = m_TopObj[i];
					
					// 把OutterObj指到InnerObj
					m_TopObj[i] -= MAX_WIDTH;
					if( m_TopObj[i] < 0 )
						m_TopObj[i] += MAX_WIDTH * MAX_HEIGH;
					
					// 把InnerObj指到InnerObj
					m_BottomSenser[i] -= MAX_WIDTH;
					if( m_BottomSenser[i] < 0 )
						m_BottomSenser[i] += MAX_WIDTH * MAX_HEIGH;
					
					// 更改物件名稱
					m_List[m_TopObj[i]].name = m_TopObj[i].ToString();
					
					// 設定新的數據
					OnSetData( CURINDEX * MAX_WIDTH + i, m_BottomObj[i] );
				}
			}
		}
		}
		else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
		{
			// Columns run along x. When the leading column has moved left of TOP and columns
			// remain, it moves right by MAX_WIDTH * CELL_WIDTH to follow the last column.
			if (m_Type == eScrollType.Forward) 
			{
				if( m_List[m_TopObj[0]].transform.position.x < TOP &&
				   CURINDEX < MAX_DATA_COUNT / MAX_HEIGH - MAX_WIDTH )
				{
					CURINDEX += 1;
					for( int h = 0; h < MAX_HEIGH; h++ )
					{
						m_List[m_TopObj[h]].transform.localPosition += new Vector3( MAX_WIDTH * CELL_WIDTH,
						                                                           0.0f,
						                                                           0.0f );
						
						// 把SenserObj指到OutterObj
						m_BottomObj[h] = m_TopObj[h];
						
						// 把OutterObj指到InnerObj
						m_TopObj[h] += MAX_HEIGH;
						if( m_TopObj[h] >= MAX_WIDTH * MAX_HEIGH )
							m_TopObj[h] -= MAX_WIDTH * MAX_HEIGH;
						
						// 把InnerObj指到InnerObj
						m_BottomSenser[h] += MAX_HEIGH;
						if( m_BottomSenser[h] >= MAX_WIDTH * MAX_HEIGH )
							m_BottomSenser[h] -= MAX_WIDTH * MAX_HEIGH;
						
						// 更改物件名稱
						m_List[m_TopObj[h]].name = m_TopObj[h].ToString();
						
						// 設定新的數據
						OnSetData( ( CURINDEX + MAX_WIDTH - 1 ) * MAX_HEIGH + h, m_BottomObj[h] );
					}
				}
				// When the sensor column has moved right of BOTTOM and CURINDEX is above 0, the
				// last column moves left by one pool width to precede the first column.
				if( m_List[m_BottomSenser[0]].transform.position.x > BOTTOM &&
				   CURINDEX > 0 )
				{
					CURINDEX -= 1;
					for( int h = 0; h < MAX_HEIGH; h++ )
					{
						m_List[m_BottomObj[h]].transform.localPosition -= new Vector3( MAX_WIDTH * CELL_WIDTH,
						                                                              0.0f,
						                                                              0.0f );
						
						// 把SenserObj指到OutterObj
						m_TopObj[h] = m_BottomObj[h];
						
						// 把OutterObj指到InnerObj
						m_BottomObj[h] -= MAX_HEIGH;
						if( m_BottomObj[h] < 0 )
							m_BottomObj[h] += MAX_WIDTH * MAX_HEIGH;
						
						// 把InnerObj指到InnerObj
						m_BottomSenser[h] -= MAX_HEIGH;
						if( m_BottomSenser[h] < 0 )
							m_BottomSenser[h] += MAX_WIDTH * MAX_HEIGH;
						
						// 更改物件名稱
						m_List[m_BottomObj[h]].name = m_BottomObj[h].ToString();
						
						// 設定新的數據
						OnSetData( CURINDEX * MAX_HEIGH + h, m_TopObj[h] );
					}
				}
			}
			else if (m_Type == eScrollType.Backward )
			{
				if( m_List[m_TopObj[0]].transform.position.y > TOP * -1.0f&&
				   CURINDEX < MAX_DATA_COUNT / MAX_WIDTH - MAX_HEIGH )
				{
					CURINDEX += 1;
					for( int i = 0; i < MAX_WIDTH; i++ )
					{
						m_List[m_BottomObj[i]].transform.localPosition -= new Vector3( 0.0f,
						                                                              MAX_HEIGH * CELL_HEIGHT,
						                                                              0.0f );
						
						// 把SenserObj指到OutterObj
						m_TopObj[i] = m_BottomObj[i];
						
						// 把OutterObj指到InnerObj
						m_BottomObj[i] += MAX_WIDTH;
						if( m_BottomObj[i] >= MAX_WIDTH * MAX_HEIGH )
							m_BottomObj[i] -= MAX_WIDTH * MAX_HEIGH;
						
						// 把InnerObj指到InnerObj
						m_BottomSenser[i] += MAX_WIDTH;
						if( m_BottomSenser[i] >= MAX_WIDTH * MAX_HEIGH )
							m_BottomSenser[i] -= MAX_WIDTH * MAX_HEIGH;
						
						// 更改物件名稱
						m_List[m_BottomObj[i]].name = m_BottomObj[i].ToString();
						
						// 設定新的數據
						OnSetData( (CURINDEX + MAX_HEIGH - 1) * MAX_WIDTH + i, m_TopObj[i] );
					}
				}
				if( m_List[m_BottomSenser[0]].transform.position.y < BOTTOM * -1.0f &&
				   CURINDEX > 0 )
				{
					CURINDEX -= 1;
					for( int i = 0; i < MAX_WIDTH; i++ )
					{
						m_List[m_TopObj[i]].transform.localPosition += new Vector3( 0.0f,
						                                                           MAX_HEIGH * CELL_HEIGHT,
						                                                           0.0f );
						
						// 把SenserObj指到OutterObj
						m_BottomObj[i] = m_TopObj[i];
						
						// 把OutterObj指到InnerObj
						m_TopObj[i] -= MAX_WIDTH;
						if( m_TopObj[i] < 0 )
							m_TopObj[i] += MAX_WIDTH * MAX_HEIGH;
						
						// 把InnerObj指到InnerObj
						m_BottomSenser[i] -= MAX_WIDTH;
						if( m_BottomSenser[i] < 0 )
							m_BottomSenser[i] += MAX_WIDTH * MAX_HEIGH;
						
						// 更改物件名稱
						m_List[m_TopObj[i]].name = m_TopObj[i].ToString();
						
						// 設定新的數據
						OnSetData( CURINDEX * MAX_WIDTH + i, m_BottomObj[i] );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 為內物件新增Component
	/// </summary>
	/// <param name="iComponentAy">
	/// A <see cref="T[]"/>
	/// </param>
	public void AddComponentToObj<T>( out T[] iComponentAy, bool iSetData = false ) where T : Component
	{
		// The array is allocated before any early return, so callers get MAX_WIDTH * MAX_HEIGH
		// null entries rather than a null array when the pool is not ready.
		iComponentAy = new T[MAX_WIDTH * MAX_HEIGH];
		if( m_UIScrollView == null )
			return;
		
		if( m_List.Count == 0 )
			return;
		
		// Requires the full pool that Init builds; with fewer objects, nothing is added.
		if( m_List.Count < MAX_WIDTH * MAX_HEIGH )
			return;
		
		for( int i = 0; i < MAX_WIDTH * MAX_HEIGH; i++ )
		{
			iComponentAy[i] = m_List[i].AddComponent<T>();

			// 若有要求初始化Data
			if( iSetData )
			{
				// Maps data i to slot i, which matches the layout right after Init or a reset to
				// CURINDEX 0.
				OnSetData( i, i );
			}
		}
	}
	
	/// <summary>
	/// Same steps as the array overload, but the new list stays empty on an early return.
	/// </summary>
	public void AddComponentToObj<T>( out List<T> iComponentAy, bool iSetData = false ) where T : Component
	{
		iComponentAy = new List<T>();
		if( m_UIScrollView == null )
			return;
		
		if( m_List.Count == 0 )
			return;
		
		if( m_List.Count < MAX_WIDTH * MAX_HEIGH )
			return;
		
		for( int i = 0; i < MAX_WIDTH * MAX_HEIGH; i++ )
		{
			iComponentAy.Add( m_List[i].AddComponent<T>() );

			// 若有要求初始化Data
			if( iSetData )
			{
				OnSetData( i, i );
			}
		}
	}

	/// <summary>
	/// 初始化ScrollView的模擬數值 Foward
	/// </summary>
	/// <param name="iWidth">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="iHeight">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="iCell">
	/// A <see cref="Vector2"/>
	/// </param>
	/// <param name="iPos">
	/// A <see cref="Vector3"/>
	/// </param>
	/// <param name="iDataCount">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="iTmp">
	/// A <see cref="Transform"/>
	/// </param>
	/// <param name="iOnSetData">
	/// A <see cref="onSetData"/>
	/// </param>
	public void Init( int iWidht, int iHeight, Vector2 iCell, Vector3 iPos, int iDataCount, Transform iTmp, onSetData iOnSetData, bool iIsInitData = true, eScrollType iType = eScrollType.Forward )
	{
		// Stores the grid size: iWidht columns and iHeight rows of pooled cells, spaced iCell.x by
		// iCell.y local units.
		MAX_WIDTH		= iWidht;
		MAX_HEIGH		= iHeight;
		CELL_WIDTH		= iCell.x;
		CELL_HEIGHT		= iCell.y;

		mOriPos = iPos;

		OnSetData = iOnSetData;

		// Both components are read from this GameObject, so it must carry a UIScrollView and a
		// UIPanel. The count is set only after ScrollView exists, so it gets rounded to whole
		// rows.
		m_UIScrollView = this.gameObject.GetComponent<UIScrollView>();
		mUIPanel = this.gameObject.GetComponent<UIPanel>();
		m_Max_Data_Count = iDataCount;
		//竖屏
		if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
		{
			// Vertical mode keeps one ring pointer per column, and horizontal mode keeps one per
			// row.
			m_TopObj = new int[MAX_WIDTH];
			m_BottomSenser = new int[MAX_WIDTH];
			m_BottomObj = new int[MAX_WIDTH];
		}
		else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
		{
			m_TopObj = new int[MAX_HEIGH];
			m_BottomSenser = new int[MAX_HEIGH];
			m_BottomObj = new int[MAX_HEIGH];	
		}
		m_Type = iType;

		float posy = 0.0f;
		// Vertical slot i sits at column i % MAX_WIDTH, row i / MAX_WIDTH. With 4 columns in
		// Forward mode, slot 6 lands at iPos + (2 * cell.x, -cell.y). In horizontal mode, the row
		// is i % MAX_HEIGH and the column is i / MAX_HEIGH.
		for( int i = 0; i < MAX_WIDTH * MAX_HEIGH; i++ )
		{
			GameObject lObj = GameObject.Instantiate( iTmp.gameObject) as GameObject;
			m_UIScrollView.gameObject.AddChild( lObj );
			lObj.name = i.ToString();
			lObj.transform.localScale = iTmp.localScale;

			if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
			{
				if( m_Type == eScrollType.Forward )
				{
					posy = -(i / MAX_WIDTH) * iCell.y;
				}
				else if( m_Type == eScrollType.Backward )
				{
					posy = (i / MAX_WIDTH) * iCell.y;
				}
			}
			else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
			{
				if( m_Type == eScrollType.Forward )
				{
					posy = -(i / MAX_HEIGH) * iCell.x;
				}
				else if( m_Type == eScrollType.Backward )
				{
					posy = (i / MAX_HEIGH) * iCell.x;
				}
			}
			
			if( this.ScrollView.movement == UIScrollView.Movement.Vertical)
			{
				lObj.transform.localPosition = iPos + new Vector3( (i % MAX_WIDTH) * iCell.x,
																   posy,
																   0.0f );
			}
			else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
			{
				// posy holds the horizontal offset here. Negating it puts Forward columns at
				// positive x and Backward columns at negative x.
				lObj.transform.localPosition = iPos + new Vector3(  posy*-1,(i % MAX_HEIGH) * iCell.y,
																   0.0f );
			}
			m_List.Add( lObj );
			// The Init<T> overloads pass false and push data themselves after adding components,
			// so each slot is filled once.
			if( iIsInitData )
			{		//设置数据索引
				OnSetData( i, i );
			}
		}

		CURINDEX = 0;
		if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
		{
			// 初始化列表判斷用的變數
			for( int i = 0; i < MAX_WIDTH; i++ )
			{
				if( m_Type == eScrollType.Forward )
				{
					m_TopObj[i] = i;
					// Sensor sits three rows before the end. With 5 rows and 4 columns, column 1
					// gets 4 * 2 + 1 = 9, and the last-row slot is 20 - (4 - 1) = 17.
					m_BottomSenser[i] = MAX_WIDTH * ( MAX_HEIGH - 3 ) + i;
					m_BottomObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_WIDTH - i );
				}
				else if( m_Type == eScrollType.Backward )
				{
					// Backward grows upward, so the top pointer is the last slot row and both
					// sensor and bottom start at row 0.
					m_TopObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_WIDTH - i );
					m_BottomSenser[i] = i;
					m_BottomObj[i] = i;
				}
			}
		}
		else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
		{
			// 初始化列表判斷用的變數
			for( int i = 0; i < MAX_HEIGH; i++ )
			{
				if( m_Type == eScrollType.Forward )
				{
					m_TopObj[i] = i;
					m_BottomSenser[i] = MAX_HEIGH * ( MAX_WIDTH - 3 ) + i;
					m_BottomObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_HEIGH - i );
				}
				else if( m_Type == eScrollType.Backward )
				{
					m_TopObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_HEIGH - i );
					m_BottomSenser[i] = i;
					m_BottomObj[i] = i;
				}
			}
		}
		
		
		// 計算上下平移的判斷值
		if( this.ScrollView.movement == UIScrollView.Movement.Vertical)
		{
			if (m_Type == eScrollType.Forward)
			{
				// The template is used as a probe: it is placed at local points and its world
				// coordinate is read back. TOP lies two cells plus a fixed 10 units above the
				// origin, and BOTTOM is the sensor row's start position.
				iTmp.localPosition = new Vector3( 0.0f,
				                                 iPos.y + ( 2.0f * CELL_HEIGHT ) + 10.0f,
				                                 0.0f );
				TOP = iTmp.position.y;
				
				iTmp.localPosition = m_List[m_BottomSenser[0]].transform.localPosition;
				BOTTOM = iTmp.position.y;
			}
			else if( m_Type == eScrollType.Backward )
			{
				
				// Mirrored for Backward: BOTTOM lies two cells plus 10 units below the origin, and
				// TOP is the highest row's start position.
				iTmp.localPosition = new Vector3( 0.0f,
				                                 iPos.y - ( 2.0f * CELL_HEIGHT ) - 10.0f,
				                                 0.0f );
				BOTTOM = iTmp.position.y;
				
				iTmp.localPosition = m_List[m_TopObj[0]].transform.localPosition;
				TOP = iTmp.position.y;
			}
		}
		else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
		{
			if (m_Type == eScrollType.Forward)
			{
				// Horizontal Forward: TOP lies two cells plus 10 units left of the origin, and
				// BOTTOM is the sensor column's start x.
				iTmp.localPosition = new Vector3( iPos.x - ( 2.0f * CELL_WIDTH ) -10.0f,
				                                 0,
				                                 0.0f );
				TOP = iTmp.position.x;
				
				iTmp.localPosition = m_List[m_BottomSenser[0]].transform.localPosition;
				BOTTOM = iTmp.position.x;
			}
			else if( m_Type == eScrollType.Backward )
			{
				
				iTmp.localPosition = new Vector3( iPos.x + ( 2.0f * CELL_WIDTH ) + 10.0f,
				                                 0.0f,
				                                 0.0f );
				BOTTOM = iTmp.position.x;
				
				iTmp.localPosition = m_List[m_TopObj[0]].transform.localPosition;
				TOP = iTmp.position.x;
			}
		}
	
		// Hides the template, which the probing above has moved away from where the caller placed
		// it.
		iTmp.gameObject.SetActive( false );
		// Runs last, because it needs MAX_DATA_COUNT, the cell size and the panel set.
		CheckShowNum();
	}
	
	/// <summary>
	/// 初始化ScrollView的模擬數值 Forward / Backward
	/// </summary>
	/// <param name="iWidth">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="iHeight">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="iCell">
	/// A <see cref="Vector2"/>
	/// </param>
	/// <param name="iPos">
	/// A <see cref="Vector3"/>
	/// </param>
	/// <param name="iDataCount">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="iTmp">
	/// A <see cref="Transform"/>
	/// </param>
	/// <param name="iOnSetData">
	/// A <see cref="onSetData"/>
	/// </param>
	public void Init<T>( int iWidth, int iHeight, Vector2 iCell, Vector3 iPos, int iDataCount, Transform iTmp, onSetData iOnSetData, ref T[] iComponentAy, eScrollType iType = eScrollType.Forward  ) where T : Component
	{
        m_Type = iType;
        Init(iWidth, iHeight, iCell, iPos, iDataCount, iTmp, iOnSetData, false,eScrollType.Forward );
		// Adds T to every slot and pushes data i to slot i. The array must hold at least MAX_WIDTH
		// * MAX_HEIGH entries; when it is null, no components are added and no data is pushed.
		for( int i = 0; i < MAX_WIDTH * MAX_HEIGH; i++ )
		{
			if( iComponentAy != null )
			{
				iComponentAy[i] = m_List[i].AddComponent<T>();
				
				// 若有要求初始化Data
				OnSetData( i, i );
			}
		}
	}

    public void Init<T>(int iWidth, int iHeight, Vector2 iCell, Vector3 iPos, int iDataCount, Transform iTmp, onSetData iOnSetData, ref List<T> iComponentAy, eScrollType iType = eScrollType.Forward) where T : Component
    {
 
        // Passes iType through, then adds T to each slot and pushes data i into it, unless the
        // list is null.
        Init(iWidth, iHeight, iCell, iPos, iDataCount, iTmp, iOnSetData, false, iType);
        for (int i = 0; i < MAX_WIDTH * MAX_HEIGH; i++)
        {
            if (iComponentAy != null)
            {
                iComponentAy.Add(m_List[i].AddComponent<T>());

                // 若有要求初始化Data
                OnSetData(i, i);
            }
        }
    }

	/// <summary>
	/// Reads existing T components from the clones instead of adding them. It sets iEvent as
	/// onClick only on cells that have none, so a handler already present is kept.
	/// </summary>
	public void InitGetComponent<T>( int iWidth, int iHeight, Vector2 iCell, Vector3 iPos, int iDataCount, Transform iTmp, onSetData iOnSetData, ref List<T> iComponentAy, UIEventListener.VoidDelegate iEvent = null ) where T : Component
	{
		Init( iWidth, iHeight, iCell, iPos, iDataCount, iTmp, iOnSetData, false ,UIScrollViewEx.eScrollType.Forward);
		for( int i = 0; i < MAX_WIDTH * MAX_HEIGH; i++ )
		{
			if( iComponentAy != null )
			{
				if( iEvent != null )
				{
					if( UIEventListener.Get( m_List[i] ).onClick == null )
						UIEventListener.Get( m_List[i] ).onClick = iEvent;
				}
				
				iComponentAy.Add( m_List[i].GetComponent<T>() );
				
				// 若有要求初始化Data
				OnSetData( i, i );
			}
		}
	}
	
	/// <summary>
	/// Same as InitGetComponent, but the click handler argument is required and is assigned
	/// wherever onClick is empty.
	/// </summary>
	public void InitGetComponentAddEvent<T>( int iWidth, int iHeight, Vector2 iCell, Vector3 iPos, int iDataCount, Transform iTmp, onSetData iOnSetData, ref List<T> iComponentAy, UIEventListener.VoidDelegate iClickEvent ) where T : Component
	{
		Init( iWidth, iHeight, iCell, iPos, iDataCount, iTmp, iOnSetData, false,UIScrollViewEx.eScrollType.Forward );
		for( int i = 0; i < MAX_WIDTH * MAX_HEIGH; i++ )
		{
			if( iComponentAy != null )
			{
				if( UIEventListener.Get( m_List[i] ).onClick == null )
					UIEventListener.Get( m_List[i] ).onClick = iClickEvent;
				
				iComponentAy.Add( m_List[i].GetComponent<T>() );
				
				// 若有要求初始化Data
				OnSetData( i, i );
			}
		}
	}
	
	/// <summary>
	/// 重新設定ScrollView的模擬數值
	/// </summary>
	/// <param name="iDataCount">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void RsInit( int iDataCount )
	{
		// Reuses the pool for a new data set without recreating objects. Each slot is renamed, fed
		// data i and put back at a layout offset from mOriPos, and then the ring pointers and
		// CURINDEX are reset.
		if( m_UIScrollView == null ) 
			return;
		
		for( int i = 0; i < MAX_WIDTH * MAX_HEIGH; i++ )
		{
			m_List[i].name = i.ToString();
			
			// 設定數據索引
			OnSetData( i, i );
			
			// 計算物件的Y位置
			float posy = 0.0f;
			if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
			{
				if( m_Type == eScrollType.Forward )
				{
					posy = -(i / MAX_WIDTH) * CELL_HEIGHT;
				}
				else if( m_Type == eScrollType.Backward )
				{
					posy = (i / MAX_WIDTH) * CELL_HEIGHT;
				}
			}
			else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
			{
                if( m_Type == eScrollType.Forward )
                {
					posy = (i / MAX_HEIGH) * CELL_WIDTH;
                }
                else if( m_Type == eScrollType.Backward )
                {
                    posy = -(i / MAX_HEIGH)* CELL_WIDTH;
                }
			}
			
			// 更新物件位置
			if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
			{
				m_List[i].transform.localPosition = mOriPos + new Vector3( (i % MAX_WIDTH) * CELL_WIDTH,
																	       posy,
																	       0.0f );
			}
			else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
			{
				m_List[i].transform.localPosition = mOriPos + new Vector3( posy, (i % MAX_HEIGH) * CELL_HEIGHT,
																	       0.0f );
			}
		}
		m_Max_Data_Count = iDataCount;
		
		CURINDEX = 0;
		
		// 仍沿用之前的記憶資料
		if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
		{
			// 初始化列表判斷用的變數
			for( int i = 0; i < MAX_WIDTH; i++ )
			{
				if( m_Type == eScrollType.Forward )
				{
					m_TopObj[i] = i;
					m_BottomSenser[i] = MAX_WIDTH * ( MAX_HEIGH - 3 ) + i;
					m_BottomObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_WIDTH - i );
				}
				else if( m_Type == eScrollType.Backward )
				{
					m_TopObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_WIDTH - i );
					m_BottomSenser[i] = i;
					m_BottomObj[i] = i;
				}
			}
		}
		else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
		{
			// 初始化列表判斷用的變數
			for( int i = 0; i < MAX_HEIGH; i++ )
			{
				if( m_Type == eScrollType.Forward )
				{
					m_TopObj[i] = i;
					m_BottomSenser[i] = MAX_HEIGH * ( MAX_WIDTH - 3 ) + i;
					m_BottomObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_HEIGH - i );
				}
				else if( m_Type == eScrollType.Backward )
				{
					m_TopObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_HEIGH - i );
					m_BottomSenser[i] = i;
					m_BottomObj[i] = i;
				}
			}
		}
		
		// Clears this object's position and the panel clipOffset, undoing any drag so the reset
		// layout lines up with TOP and BOTTOM from Init.
		this.gameObject.transform.localPosition = Vector3.zero;	// 位置初始化
		mUIPanel.clipOffset = Vector2.zero;							// 位置初始化
		
		// 會觸發Y是否解鎖
		CheckShowNum();
	}
	
	/// <summary>
	/// 重新設定ScrollView的模擬數值 已内置初始化
	/// </summary>
	/// <param name="iDataCount">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void ReSetDataCount( int iDataCount )
	{
		if( m_UIScrollView == null ) 
			return;
		
		// Refreshes data in place without moving anything, using the slot rule data % pool size.
		// With CURINDEX 3, 4 columns and 20 slots, i 0 sends data 12 to slot 12, and i 10 sends
		// data 22 to slot 2.
		for( int i = 0; i < MAX_WIDTH*MAX_HEIGH; i++ )
		{
			int lIndex	= 0;	// Data Index
			int lObjIndex = 0;	// Obj Index
			
			if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
			{
				lIndex	= CURINDEX * MAX_WIDTH + i;
				lObjIndex = lIndex % (MAX_WIDTH * MAX_HEIGH);
			}
			else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
			{
				lIndex	= CURINDEX * MAX_HEIGH + i;
				lObjIndex = lIndex % (MAX_WIDTH * MAX_HEIGH);
			}
			
			// 設定數據索引
			OnSetData( lIndex, lObjIndex );
		}
		
		// The count is updated after the refresh, so the callback during the loop still sees the
		// old MAX_DATA_COUNT.
		m_Max_Data_Count = iDataCount;
		
		CheckShowNum();
	}
	
	/// <summary>
	/// Takes a pool slot index, not a data index.
	/// </summary>
	public GameObject GetObject( int iIndex )
	{
		return m_List[iIndex];
	}
	
	private void CheckShowNum()
	{
		int iEndNum = 0;
		
		if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
		{
			// Counts the cells that fit in the panel. With height 500, CELL_HEIGHT 100 and 4
			// columns, that is 500 / 100 * 4 = 20. Both sizes are truncated to int before
			// dividing.
			iEndNum = (int)mUIPanel.height / (int)CELL_HEIGHT * MAX_WIDTH;
		}
		else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
		{
			iEndNum = (int)mUIPanel.width / (int)CELL_WIDTH * MAX_HEIGH;
		}
		
		// Compares the rounded count, so 17 items with 4 columns count as 20 and lock dragging in
		// the example above.
		if( MAX_DATA_COUNT <= iEndNum )
			Dragable = false;
		else
			Dragable = true;
	}
	
	public void JumpData( int iDataID )
	{
		// Data id 0 leaves the view unchanged.
		if( iDataID == 0 )
			return;
		
		Vector3 lPos = mOriPos;
		
		// 因為ObjList  List只有 iDataID -1,0 兩格
		if (m_Type == eScrollType.Backward) 
		{
			// Id 1 shifts the origin down one cell and keeps CURINDEX 0. Id 2 or more shifts it
			// two cells and starts the pool at row iDataID - 2.
			if( iDataID == 1 )
			{
				lPos.y -= CELL_HEIGHT;
				CURINDEX = 0;
			}
			else if( iDataID >= 2 )
			{
				lPos.y -= CELL_HEIGHT * 2.0f;
				CURINDEX = iDataID - 2;
			}
			
			
			for( int i = 0; i < MAX_WIDTH; i++ )
			{
				m_TopObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_WIDTH - i );
				
				m_BottomSenser[i] = i;
				m_BottomObj[i] = i;
			}
			
			// The integer row i / MAX_WIDTH is multiplied by CELL_HEIGHT, so every cell in a row
			// gets the same y. Each slot i receives data CURINDEX * MAX_WIDTH + i.
			for( int i = 0; i < m_List.Count; i++ )
			{
				m_List[i].name = i.ToString();
				m_List[i].LocalPostion( new Vector3( lPos.x,
				                                     lPos.y + i / MAX_WIDTH * CELL_HEIGHT,
				                                    lPos.z  ) );
				D.Log( "Pos = " + m_List[i].transform.localPosition);
				OnSetData( CURINDEX * MAX_WIDTH + i, i);
			}
			
			// Restarts NGUI's SpringPanel toward a zero offset so the panel animates back to its
			// start.
			SpringPanel lSpring = m_UIScrollView.GetComponent<SpringPanel>();
			lSpring.target = Vector3.zero;
			lSpring.enabled = true;
		}
		
		
		if( this.ScrollView.movement == UIScrollView.Movement.Vertical && m_Type == eScrollType.Forward )
		{
			// iDataID counts rows here. With 4 columns and 20 slots, 3 puts data 12 to 31 into
			// slots 0 to 19 at their Init positions; the scroll view itself is not moved.
			CURINDEX = iDataID;
			
			for( int i = 0; i < MAX_WIDTH; i++ )
			{
				m_TopObj[i] = i;
				m_BottomSenser[i] = MAX_WIDTH * ( MAX_HEIGH - 3 ) + i;
				m_BottomObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_WIDTH - i );
			}
			
			Vector3 lOriPos = mOriPos;
			
			for( int i = 0; i < m_List.Count; i++ )
			{
				GameObject lObj = m_List[i];
				lObj.name = i.ToString();
				float fPosY = -(i/MAX_WIDTH) * CELL_HEIGHT;
				Vector3 lObjPos = new Vector3( lOriPos.x + (i % MAX_WIDTH) * CELL_WIDTH, lOriPos.y + fPosY, lOriPos.z );
				
				lObj.transform.localPosition = lObjPos;
				
				int lIndex = 0;
				int lObjIndex = 0;
				lIndex = CURINDEX * MAX_WIDTH + i;
				lObjIndex = i;
				
				OnSetData( lIndex, lObjIndex );
			}
		}
	}
	
	/// <summary>
	/// 活動福利、首充用
	/// </summary>
	/// <param name="iDataCount">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void WelfareInit( int iDataCount )
	{
		// Same steps as RsInit, except this object's position and the panel clipOffset are left
		// alone, so the current scroll offset is kept.
		if( m_UIScrollView == null ) 
			return;
		
		for( int i = 0; i < MAX_WIDTH * MAX_HEIGH; i++ )
		{
			m_List[i].name = i.ToString();
			
			// 設定數據索引
			OnSetData( i, i );
			
			// 計算物件的Y位置
			float posy = 0.0f;
			if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
			{
				if( m_Type == eScrollType.Forward )
				{
					posy = -(i / MAX_WIDTH) * CELL_HEIGHT;
				}
				else if( m_Type == eScrollType.Backward )
				{
					posy = (i / MAX_WIDTH) * CELL_HEIGHT;
				}
			}
			else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
			{
                if( m_Type == eScrollType.Forward )
                {
					posy = (i / MAX_HEIGH) * CELL_WIDTH;
                }
                else if( m_Type == eScrollType.Backward )
                {
					posy = -(i / MAX_HEIGH)* CELL_WIDTH;
                }
			}
			
			// 更新物件位置
			if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
			{
				m_List[i].transform.localPosition = mOriPos + new Vector3( (i % MAX_WIDTH) * CELL_WIDTH,
																	       posy,
																	       0.0f );
			}
			else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
			{
				m_List[i].transform.localPosition = mOriPos + new Vector3( posy, (i % MAX_HEIGH) * CELL_HEIGHT,
																	       0.0f );
			}
		}
		m_Max_Data_Count = iDataCount;
		
		CURINDEX = 0;
		
		// 仍沿用之前的記憶資料
		if( this.ScrollView.movement == UIScrollView.Movement.Vertical )
		{
			// 初始化列表判斷用的變數
			for( int i = 0; i < MAX_WIDTH; i++ )
			{
				if( m_Type == eScrollType.Forward )
				{
					m_TopObj[i] = i;
					m_BottomSenser[i] = MAX_WIDTH * ( MAX_HEIGH - 3 ) + i;
					m_BottomObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_WIDTH - i );
				}
				else if( m_Type == eScrollType.Backward )
				{
					m_TopObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_WIDTH - i );
					m_BottomSenser[i] = i;
					m_BottomObj[i] = i;
				}
			}
		}
		else if( this.ScrollView.movement == UIScrollView.Movement.Horizontal )
		{
			// 初始化列表判斷用的變數
			for( int i = 0; i < MAX_HEIGH; i++ )
			{
				if( m_Type == eScrollType.Forward )
				{
					m_TopObj[i] = i;
					m_BottomSenser[i] = MAX_HEIGH * ( MAX_WIDTH - 3 ) + i;
					m_BottomObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_HEIGH - i );
				}
				else if( m_Type == eScrollType.Backward )
				{
					m_TopObj[i] = MAX_WIDTH * MAX_HEIGH - ( MAX_HEIGH - i );
					m_BottomSenser[i] = i;
					m_BottomObj[i] = i;
				}
			}
		}		
		// 會觸發Y是否解鎖
		CheckShowNum();
	}
}
