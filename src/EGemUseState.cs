/// <summary>
/// Three states with explicit values: Non 0, Instal 1, Upgrad 2.
/// </summary>
public enum EGemUseState
{
	Non = 0,
	Instal = 1,
	Upgrad = 2,
}
