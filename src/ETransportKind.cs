public enum ETransportKind
{
}
