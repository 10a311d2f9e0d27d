// Stand-in for the small enums of UnityEngine's core (RuntimePlatform, ColorSpace, DeviceType).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum ColorSpace
	{
	}

	public enum DeviceType
	{
		Desktop = 3
	}
}
