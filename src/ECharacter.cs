public enum ECharacter : byte
{
	GCM_Token
}
