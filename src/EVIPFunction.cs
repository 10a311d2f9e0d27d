public enum EVIPFunction
{
	SkipForever
}
