/// <summary>
/// Keeps the red dot observers of each kind and tells them of changes.
/// </summary>
public interface IRedDotSubject
{
	void AddObserver(IRedDotObserver iObserver, int iObserveKind);

	void RemoveObserver(IRedDotObserver iObserver, int iObserveKind);

	void SendMessage(int iObserveKind);
}
