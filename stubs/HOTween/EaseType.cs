// Stand-in for HOTween's EaseType (Holoville.HOTween): the ease curves the scripts name, and their values.
using System;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseOutQuad,
		EaseInExpo,
		EaseOutBounce,
	}

	static class Easing
	{
		/// <summary>Eased progress for a time fraction t in [0, 1].</summary>
		public static float Evaluate(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.EaseOutQuad:
					return t * (2f - t);
				case EaseType.EaseInExpo:
					return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
				case EaseType.EaseOutBounce:
					if (t < 1f / 2.75f)
						return 7.5625f * t * t;
					if (t < 2f / 2.75f)
					{
						t -= 1.5f / 2.75f;
						return 7.5625f * t * t + 0.75f;
					}
					if (t < 2.5f / 2.75f)
					{
						t -= 2.25f / 2.75f;
						return 7.5625f * t * t + 0.9375f;
					}
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default:
					return t;
			}
		}
	}
}
