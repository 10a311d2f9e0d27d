public enum EPuzzleType : byte
{
	Big,
	Small
}
