/// <summary>
/// One line of a scripted dialog (DialogData_C), as StructReader.ReadDialogData fills it.
/// </summary>
public struct DialogData
{
	public ushort m_ID;
	public EPortrait m_Caller;
	public ushort m_NpcDataID;
	public uint m_Name;
	public byte m_Color;
	public uint m_Content;
	public ushort m_NextDialog;
	public ushort m_AudioID;
	public byte m_ClearModel;
}
