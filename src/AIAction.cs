/// <summary>
/// The action of an AI behaviour: its kind and parameters.
/// </summary>
public class AIAction
{
	public EAIActionKind ActionKind;
	public ushort[] Paras;
}
