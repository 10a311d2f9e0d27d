/*
 * Holds guild index/id records and building records whose kind-number setter also derives the
 * build kind and tab.
 */
using UnityEngine;
public class ClickGuyGuildData
{
	public ushort m_Index;
	public uint m_Id;	
	public ClickGuyGuildData()
	{
		
	}
}
public class ServerBuildData
{
	public EBuildKind m_eBuildKind;
	public byte m_Tab;
	byte KindNum;
	public byte m_KindNum
	{
		get
		{
			return KindNum;
		}
		set
		{
			KindNum = value;
			// A number above MAX_BUILD_COUNT is still stored but leaves kind and tab unchanged.
			if(KindNum<= Singleton<Society>.Inst.MAX_BUILD_COUNT)
			{
				m_eBuildKind = (EBuildKind)KindNum;
				m_Tab = Singleton<Society>.Inst.GetBuildDataTabCount(KindNum);
			}
		}
	}
	public byte m_Level;
	public uint m_Exp;
	public ServerBuildData()
	{
		
	}
}
