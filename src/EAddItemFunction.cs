/// <summary>
/// Item effects by number, from AddGluttonyAction at zero to AddSpirit at four.
/// </summary>
public enum EAddItemFunction : byte
{
	AddGluttonyAction,
	AddHP,
	AddStrength,
	AddEnergy,
	AddSpirit
}
