public enum ProtoIndexOfStage : byte
{
	ENTERSTAGE
}
