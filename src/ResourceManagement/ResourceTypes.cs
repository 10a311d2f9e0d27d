/*
 * Declares contracts for resettable and recyclable objects, a typed load result for callbacks, and
 * allocation enums.
 */
namespace ResourceManagement
{
	public interface IRecycled
	{
		void DoReset();
		void DoClear();
	}

	public interface IResetable
	{
		void Reset();
	}

	public struct LoadResData<T>
	{
		private T resoure;
		private bool isLoaed;
	}

	public delegate void OnResLoaded<T>(LoadResData<T> res);

	/// <summary>
	/// Marked as flags, so kinds combine bitwise: Fixed | Disposable gives 5.
	/// </summary>
	[System.Flags]
	public enum ResAllocKind
	{
		None = 0,
		Fixed = 1,
		OnDemand = 2,
		Disposable = 4,
	}

	public enum ResAllocType
	{
		None,
		Resource,
		Bundle,
		Prefab,
		Custom,
	}
}
