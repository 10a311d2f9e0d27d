/// <summary>
/// A block of audio samples handed between the voice recorder, the codec and the player.
/// </summary>
public class BigArray<T>
{
}
