/// <summary>
/// Byte enum: None 0, Intact 1, Scrap 2, all set explicitly.
/// </summary>
public enum EGetHero: byte
{
	None = 0,
    Intact = 1,
    Scrap = 2
}
