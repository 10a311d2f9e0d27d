public enum SP_ActivityCMD : byte
{
	ECMD_SP_ACTIVITY_PAY_result,
	ECMD_SP_ACTIVITY_PAY_dialog_ctrl,
	ECMD_SP_ACTIVITY_PAY_reprice
}
