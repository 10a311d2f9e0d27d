/// <summary>
/// One AI script as AIManager loads it: its id and its behaviours in priority order.
/// </summary>
public class AIData
{
	public ushort ID;
	public AIBehavior[] Behaviors;
}
