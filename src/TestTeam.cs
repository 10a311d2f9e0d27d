/// <summary>
/// Singleton holding six uint member values, all zero at creation.
/// </summary>
public class TestTeam : Singleton<TestTeam>
{
    public uint[] TestMember = new uint[6];
}
