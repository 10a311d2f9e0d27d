public enum ESalaryManager : byte
{
	C2G_GET_SALARY_INFO
}
