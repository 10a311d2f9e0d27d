// Stand-in for HOTween's TweenEvent (Holoville.HOTween) and TweenDelegate (Holoville.HOTween.Core): what a tween hands its callbacks.
namespace Holoville.HOTween
{
	public class TweenEvent
	{
		public object[] parms;
	}
}

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}
