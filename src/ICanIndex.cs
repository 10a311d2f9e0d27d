/// <summary>
/// An item that knows its place in the IndexArray that holds it; -1 when it is in none.
/// </summary>
public interface ICanIndex
{
	int AryIndex { get; set; }
}
