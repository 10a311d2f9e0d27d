/// <summary>
/// One battle notice: the top line and the bottom line's text.
/// </summary>
public class BattleMessageData
{
	public string TopMessage;
	public string BotMessage;
}
