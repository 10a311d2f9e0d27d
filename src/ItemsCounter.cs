/// <summary>
/// Records when each slot was last set, using one Counter. Set stamps a slot with the next count.
/// GetNewer returns whichever of two slots has the smaller age, and returns the second slot on a
/// tie. Slots start at −1, which GetDiff treats as oldest, so two unset slots also give the second.
/// An out-of-range index gives −1.
/// </summary>
public class ItemsCounter
{
	Counter m_Counter;
    int[] m_ItemsNumber;
	    
    public ItemsCounter(int iItemNum)
    {
		if(iItemNum < 1)
			return;
		
		m_ItemsNumber = new int[iItemNum];
		for(int i = 0; i < m_ItemsNumber.Length; ++i)
			m_ItemsNumber[i] = -1;
    }
    
	public void Set(int iItemIndex)
	{
		if(iItemIndex < 0 || iItemIndex >= m_ItemsNumber.Length)
			return;
		
		m_ItemsNumber[iItemIndex] = m_Counter.Count();
	}
	
	/// <summary>
    /// 返回較新的物件索引值
    /// </summary>
    /// <returns>越新輸出越高，一樣新輸出採用較小數字，回傳-1則有問題</returns>
	public int GetNewer(int iItemIndex1, int iItemIndex2)
	{
		if(iItemIndex1 < 0 || iItemIndex1 >= m_ItemsNumber.Length
			|| iItemIndex2 < 0 || iItemIndex2 >= m_ItemsNumber.Length)
			return -1;
		
		int iDiff1 = m_Counter.GetDiff(m_ItemsNumber[iItemIndex1]);
		int iDiff2 = m_Counter.GetDiff(m_ItemsNumber[iItemIndex2]);
		
		if(iDiff1 < iDiff2)
			return iItemIndex1;
		
		return iItemIndex2;
	}
	
    public void Clear()
    {
		m_Counter.Clear();
		for(int i = 0; i < m_ItemsNumber.Length; ++i)
			m_ItemsNumber[i] = -1;
    }
}
