public enum EStageDifficulty
{
	Normal,
	Nightmare,
	Hell,
	Hard
}
