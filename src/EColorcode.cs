public enum EColorcode
{
	Beige,
	Blue_green,
	Green,
	Red,
	Red2
}
