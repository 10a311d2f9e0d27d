public enum ESelectSlotMod
{
	Resident,
	AutoSelect
}
