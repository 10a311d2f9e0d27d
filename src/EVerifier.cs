/// <summary>
/// Byte enum: None is 0, then two verifiers, 1 and 2.
/// </summary>
public enum EVerifier : byte
{
	None,
	Client,
	Server
}
