public enum NetType : byte
{
	Send_And_Receive_Client2Game
}
