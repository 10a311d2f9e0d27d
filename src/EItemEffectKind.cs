public enum EItemEffectKind
{
	None
}
