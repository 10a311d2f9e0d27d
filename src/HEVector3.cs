/*
 * An integer vector in hundredths of a Unity unit. vector3 divides each part by 100, so (150, 0,
 * -25) becomes (1.5, 0, -0.25).
 */
using UnityEngine;

public class HEVector3
{
    public int x;
    public int y;
    public int z;
	
	public HEVector3(int x, int y, int z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
	
	public Vector3 vector3
	{
		get
		{
			return new Vector3(x * 0.01f, y * 0.01f, z * 0.01f);
		}
	}
	
	public static HEVector3 zero
	{
		get
		{
			return Vector3.zero.ToHEVector3();
		}
	}
	
	public static HEVector3 one
	{
		get
		{
			return Vector3.one.ToHEVector3();
		}
	}
}
