/*
 * One mall event row with its target, six welfare entries by its myatt length, and title text ids.
 * Its period is stored as OLE Automation date doubles, which startDate and endDate turn into
 * DateTime values.
 */
using System;

public struct MallEventData
{
	public ushort Id;
	public bool Open;
	public byte MainKind;
	public byte Days;
	public byte TargetKind;
	public uint TargetNum;
	[myatt(6)]
	public WelfareData[] welfaredata;
	public ushort TagKind;
	public ushort TagID;
	public double StartTime;
	public double EndTime;
	public uint TitleID_Str1;
	public uint TitleID_Str2;
	public uint TitleID_Str3;
	public uint TitleID_Str4;
	public uint TitleID_Str5;
	public byte ServerID;

	public DateTime startDate
	{
		get
		{
			return DateTime.FromOADate(this.StartTime);
		}
	}

	public DateTime endDate
	{
		get
		{
			return DateTime.FromOADate(this.EndTime);
		}
	}
}
