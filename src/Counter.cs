/// <summary>
/// Count returns a rising number that wraps from int.MaxValue back to 0. GetDiff measures how far
/// back an earlier number lies, allowing for the wrap, and gives int.MaxValue for negative input.
/// </summary>
public struct Counter
{
    private int m_Number;
    
    public int Count()
    {
        if(m_Number == int.MaxValue)
        {
            m_Number = 0;
        }
        else
        {
            ++m_Number;
        }
        
        return m_Number;
    }
    
    public int GetDiff(int iNumber)
    {
        if(iNumber < 0)
            return int.MaxValue;
        
        if(iNumber > m_Number)
            return m_Number - iNumber + int.MaxValue;
        
        return m_Number - iNumber;
    }
    
    public void Clear()
    {
        m_Number = 0;
    }
}
