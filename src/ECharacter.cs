/// <summary>
/// Role requests (main kind 2) that no reply answers. Found by name: the push token is 102, a
/// free sub after the notification settings 2-99 to 2-101.
/// </summary>
public enum ECharacter : byte
{
	GCM_Token = 102
}
