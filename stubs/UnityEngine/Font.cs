// Stand-in for UnityEngine.Font: a font asset; no glyphs are drawn.
namespace UnityEngine
{
	public sealed class Font : Object
	{
	}
}
