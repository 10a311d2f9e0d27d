/// <summary>
/// Kinds Sample to Full, zero to two; Max, three, follows them.
/// </summary>
public enum EBundleDLType : byte
{
	Sample,
	Normal,
	Full,
	Max
}
