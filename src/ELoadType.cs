/// <summary>
/// Two load sources: Resource is 0 and Asset is 1.
/// </summary>
public enum ELoadType
{
	Resource = 0,
	Asset = 1
}
