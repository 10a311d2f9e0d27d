/// <summary>
/// Drinking game requests (main kind 22), as their answers: the score 18 (Protocol_022_018), the
/// dialog 15 (Protocol_022_015, kind 1 or 2), the reward 19 (Protocol_022_019).
/// </summary>
public enum SP_ActivityCMD : byte
{
	ECMD_SP_ACTIVITY_PAY_result = 18,
	ECMD_SP_ACTIVITY_PAY_dialog_ctrl = 15,
	ECMD_SP_ACTIVITY_PAY_reprice = 19
}
