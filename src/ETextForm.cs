/// <summary>
/// Ids of the text table (Text.Get) for the connection messages.
/// </summary>
public static class ETextForm
{
	public const uint eChat_Disconnect_CT = 1;
	public const uint eUI_BtnLogout = 2;
	public const uint eUI_MessageConfirm = 3;
	public const uint eBtnReconnect = 4;
	public const uint eLogin_Error = 5;
	public const uint eChat_Disconnect_CT_Msg = 6;
	public const uint eBtnConfirm = 7;
	public const uint eChat_Disconnect_V2 = 8;
}
