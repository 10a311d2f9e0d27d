/// <summary>
/// The debugging switches: battle logs, battle debugging and dialogues, and the on-screen log.
/// </summary>
public static class UIDebug
{
	public static bool battleLog;
	public static bool battleDebug;
	public static bool battleDialog;
	public static bool m_IsShowLog;
}
