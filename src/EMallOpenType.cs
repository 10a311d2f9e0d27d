public enum EMallOpenType
{
	NONE
}
