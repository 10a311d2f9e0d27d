/// <summary>
/// Returns 1 when guild reputation exceeds 199, role level meets reward 21's first condition, and
/// flag 2403 is unset; otherwise 0.
/// </summary>
public class Salary
{
    public int RedPointTip()
    {
        if (Singleton<Role>.Inst.roleData.m_GuildReputation > 199 &&
            Singleton<Data>.Inst.guildActivityRewardData[21].condition[0] <= Singleton<Role>.Inst.roleData.level &&
            !Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2403))
        {
            return 1;
        }
        return 0;
    }
}
