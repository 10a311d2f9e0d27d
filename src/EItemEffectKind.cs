/// <summary>
/// Values of an item effect's kind (ushort); None is no effect.
/// </summary>
public static class EItemEffectKind
{
	public const ushort None = 0;
}
