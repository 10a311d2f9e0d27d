using System.Collections.Generic;

/// <summary>
/// A remembered login, kept in Setting's save: the account kind and name, its password, the last
/// servers used (newest first) and the skill loadout chosen for each hero.
/// </summary>
public class AccountData
{
	public EAccount kind;
	public string account;
	public string password;
	public List<ushort> serverList = new List<ushort>();
	public Dictionary<ushort, c_FightingSkillData> m_WarriorsFightingSkill = new Dictionary<ushort, c_FightingSkillData>();
	public string m_TenShaDanString = string.Empty;

	/// <summary>
	/// The login-kind icon; login_icon07 is the one UILogin shows for a typed-in account.
	/// </summary>
	public string GetLoginPicture()
	{
		switch (kind)
		{
			case EAccount.FB:
				return "login_icon01";
			case EAccount.Twitter:
				return "login_icon02";
			case EAccount.UD:
				return "login_icon03";
			default:
				return "login_icon07";
		}
	}
}
