/// <summary>
/// Told by the red dot subject when the red dot state of a kind it watches changes.
/// </summary>
public interface IRedDotObserver
{
	void UpdateData(int iObserveKind);
}
