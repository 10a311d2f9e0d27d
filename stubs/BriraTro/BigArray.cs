// Stand-in for BriraTro.VoIP's BigArray: a block of audio samples handed between microphone, codec and player.
namespace BriraTro.VoIP
{
	public class BigArray<T>
	{
		readonly T[] items;

		public BigArray(int length)
		{
			items = new T[length];
		}

		public int Length
		{
			get { return items.Length; }
		}

		public T this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}
	}
}
