/// <summary>
/// Guild salary requests (main kind 21). Found by name, as no handler reads a salary-info answer
/// (the salary view reads the role's flags and reputation): the info is 60, a free sub before
/// the guild activities' 61 to 63 (63 claims the salary).
/// </summary>
public enum ESalaryManager : byte
{
	C2G_GET_SALARY_INFO = 60
}
