public enum EService : byte
{
	BATTLE_Bloody
}
