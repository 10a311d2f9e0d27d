public enum EAddItemFunction
{
	AddGluttonyAction,
	AddHP,
	AddStrength,
	AddEnergy,
	AddSpirit
}
