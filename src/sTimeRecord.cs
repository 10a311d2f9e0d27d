/*
 * Records a time as a double together with three integer values.
 */
using UnityEngine;

public struct sTimeRecord
{
	public double recTime;
	public int value1;
	public int value2;
	public int value3;
}
