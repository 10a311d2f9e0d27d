public enum EActivity
{
	None
}
