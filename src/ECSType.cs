/// <summary>
/// Main kinds of protocol; missions are 11 (Protocol_011_051 to 053).
/// </summary>
public enum ECSType : byte
{
	Mission = 11
}
