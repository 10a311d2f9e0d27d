/// <summary>
/// The end of a role's rush.
/// </summary>
public class RoleAction_RushFinish : RoleAction
{
	public static readonly RoleAction_RushFinish Inst = new RoleAction_RushFinish();

	public override EActionKind GetActionKind()
	{
		return EActionKind.Else;
	}
}
