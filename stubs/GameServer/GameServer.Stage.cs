// Game server stand-in, main kind 10 (stage): entering a stage (10-1).
public partial class GameServer
{
	static readonly bool stageKinds = On((byte)KindOfClient.STAGE, (byte)ProtoIndexOfStage.ENTERSTAGE, EnterStage);

	/// <summary> Main.CreateRoleToGame: stage id, 0, 0; 1 lets a role in, 0 refuses a connection without one. </summary>
	static void EnterStage(Client client, Packet packet)
	{
		Packet reply = new Packet();
		reply.Add((byte)(client.account != null && client.account.role != null ? 1 : 0));
		client.Send((byte)KindOfClient.STAGE, (byte)ProtoIndexOfStage.ENTERSTAGE, reply);
	}
}
