/*
 * Item icon ID, count and experience kept on a scene object, plus icon ID and count as plain data.
 */
using UnityEngine;

public class c_ItemFrameData : MonoBehaviour
{
    public ushort   m_ItemID;       //IconID
    public int      m_Number;       //數量
    public int      m_Exp;          //經驗值
}

public class c_EnchantingData
{
    public ushort   m_ItemID;       //IconID
    public int      m_Number;       //數量
}
