public enum ShortType : byte
{
	Stage_MoveFail,
	Object_PhaseChange,
	Object_TriggerEnter,
	Object_TriggerExit
}
