/// <summary>
/// The player's call for the friend hero's help.
/// </summary>
public class RoleAction_CallFriend : RoleAction
{
	public static readonly RoleAction_CallFriend Inst = new RoleAction_CallFriend();

	public override EActionKind GetActionKind()
	{
		return EActionKind.Else;
	}
}
