/*
 * An attribute that stores a fixed array length for a field, as myatt(5) does on
 * ActivityData.parameter.
 */
using System;

[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
public class myatt : System.Attribute
{
	public int arrayLen;
	public myatt(int len)
	{
		arrayLen = len;
	}
}
