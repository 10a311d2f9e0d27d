/*
 * Holds one hero's ID, level, current experience and star count, which SetData sets together; the
 * class has no other logic.
 */
using UnityEngine;

public class InfoTmpData
{
    public ushort m_NpcID;                        //武將ID
    public ushort m_Lv;                           //武將等級
    public uint m_Exp;                            //武將目前經驗
    public byte m_Star;                           //武將星等

    public void SetData(ushort iNpcID, ushort iLv, uint iExp, byte iStar)
    {
        m_NpcID = iNpcID;
        m_Lv = iLv;
        m_Exp = iExp;
        m_Star = iStar;
    }
}
