public enum EPlatformType
{
	Android_Submittal,
	Android,
	Max
}
