/// <summary>
/// OXGamePlayerAnsState records one player's answer byte and gender, which defaults to Boy.
/// DrarLotsBillBoard is one board row of number, name and money.
/// </summary>
public class OXGamePlayerAnsState
{
	public uint roleID;
	public string name = string.Empty;
	public byte ans;
	public EGender gender = EGender.Boy;
}

public class DrarLotsBillBoard
{
	public uint no;
	public string name = string.Empty;
	public uint money;
}
