public enum ECSType : byte
{
	Mission
}
