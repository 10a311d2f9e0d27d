/// <summary>
/// Holds a fixed 376-byte flag buffer and 350 flag template entries.
/// </summary>
public class RDBFlagS
{
    public byte[] m_FlagsByteArray = new byte[376];
    public RDBFlagTmpType[] m_FlagRDBFlagTmpTypeArray = new RDBFlagTmpType[(350 / 2) * 2];
}
