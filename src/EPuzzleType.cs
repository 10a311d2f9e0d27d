public enum EPuzzleType
{
	Big,
	Small
}
