/// <summary>
/// Activity requests (main kind 22); the drinking game's entry is 17, as MActivityGUI sends it and Protocol_022_017 answers.
/// </summary>
public enum ActivityCommand : byte
{
	DrunkardWine = 17
}
