public enum EBaseAttribute
{
}
