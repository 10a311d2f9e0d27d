// Stand-in for UnityEngine.GUI (immediate-mode GUI): nothing is drawn and nothing is clicked.
namespace UnityEngine
{
	public class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}
}
