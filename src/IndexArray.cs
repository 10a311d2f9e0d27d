/// <summary>
/// An unordered array of items that keep their own place (AryIndex), so an item is found and
/// removed without a search: the last item moves into the hole. The array grows by growNum when
/// full.
/// </summary>
public class IndexArray<T> where T : class, ICanIndex
{
	public delegate void IterateDo(T item);
	public delegate int IterateSum(T item, int sum);

	private T[] items;
	private int count;
	private int growNum;

	public IndexArray(int initNum, int growNum)
	{
		items = new T[initNum];
		this.growNum = growNum > 0 ? growNum : 1;
	}

	public int Count
	{
		get { return count; }
	}

	public T this[int index]
	{
		get { return items[index]; }
	}

	public void Add(T item)
	{
		if (InArray(item))
			return;
		if (count == items.Length)
			System.Array.Resize(ref items, items.Length + growNum);
		items[count] = item;
		item.AryIndex = count;
		count++;
	}

	public bool InArray(T item)
	{
		int index = item.AryIndex;
		return index >= 0 && index < count && items[index] == item;
	}

	public void Remove(T item)
	{
		if (!InArray(item))
			return;
		int index = item.AryIndex;
		count--;
		items[index] = items[count];
		items[index].AryIndex = index;
		items[count] = null;
		item.AryIndex = -1;
	}

	public void Clear()
	{
		for (int i = 0; i < count; i++)
		{
			items[i].AryIndex = -1;
			items[i] = null;
		}
		count = 0;
	}

	public void IterateAll(IterateDo todo)
	{
		for (int i = 0; i < count; i++)
			todo(items[i]);
	}

	public int Sum(IterateSum todo)
	{
		int sum = 0;
		for (int i = 0; i < count; i++)
			sum = todo(items[i], sum);
		return sum;
	}
}
