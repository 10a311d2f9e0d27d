/// <summary>
/// A gem set in another player's equipment; CheckOtherPlayer keeps six and nothing reads them.
/// </summary>
public struct GemSaveData
{
}
