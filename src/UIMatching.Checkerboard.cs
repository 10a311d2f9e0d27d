/*
 * A fixed-size generic grid stored as a jagged array indexed [x][y]. Reads and writes are
 * bounds-checked and return false when a coordinate falls outside the grid.
 */
using UnityEngine;

public partial class UIMatching : MonoBehaviour
{
    private EazyAStar m_EAS;

    private class Checkerboard<T>//物體X方向索引低Y方向索引高
    {
        public T[][] m_DataT;

        private int m_Length;
        private int m_Hight;

        public Checkerboard(int i_Hight, int i_Length)
        {
            m_Length = i_Length;
            m_Hight = i_Hight;
            m_DataT = new T[i_Length][];
            for (int i = 0; i < m_DataT.Length; i++)
            {
                m_DataT[i] = new T[i_Hight];
            }
        }

        public bool GetTile(int i_X, int i_Y, out T value)
        {
            // The out value is preset to cell [0][0] so it is always assigned; an out-of-range
            // call returns false and leaves that corner value in it.
            value = m_DataT[0][0];
            if (i_Y >= m_Hight || i_X >= m_Length || i_Y < 0 || i_X < 0)
            { return false; }
            value = m_DataT[i_X][i_Y];
            return true;
        }
        public bool SetTile(int i_X, int i_Y, T i_Value)
        {
            if (i_Y >= m_Hight || i_X >= m_Length || i_Y < 0 || i_X < 0)
            { return false; }
            m_DataT[i_X][i_Y] = i_Value;
            return true;
        }
    }
}
