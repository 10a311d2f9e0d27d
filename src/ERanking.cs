public enum ERanking
{
}
