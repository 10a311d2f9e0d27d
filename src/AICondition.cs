/// <summary>
/// A condition of an AI behaviour: its kind and parameters.
/// </summary>
public class AICondition
{
	public EAIConditionKind CondKind;
	public ushort[] Paras;
}
