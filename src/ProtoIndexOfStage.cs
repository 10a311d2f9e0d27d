/// <summary>
/// Stage requests (main kind 10); entering a stage is 1, as Protocol_010_001.
/// </summary>
public enum ProtoIndexOfStage : byte
{
	ENTERSTAGE = 1
}
