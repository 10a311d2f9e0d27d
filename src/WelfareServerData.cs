/*
 * Holds one server welfare event: kind, open flag, start and end times, and end and new welfare
 * arrays.
 */
using UnityEngine;

public struct WelfareServerData
{
	public byte Kind;
	public byte Open;
	public System.DateTime StartTime;
	public System.DateTime EndTime;
	public EndWelfareData[] EndWelfare;
	public NewWelfareData[] NewWelfare;
}
