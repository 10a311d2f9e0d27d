// Stand-in for HOTween (Holoville.HOTween.HOTween): starts tweens and steps them with the frame loop from a runner object made on demand.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static HOTweenRunner runner;

		/// <summary>
		/// Moves each property named in parms from the value it holds when the tween starts
		/// (after its delay) to the value given, over duration seconds.
		/// </summary>
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener t = new Tweener(target, duration, parms);
			tweens.Add(t);
			if (runner == null)
			{
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<HOTweenRunner>();
			}
			return t;
		}

		internal static void Step(float deltaTime)
		{
			// A callback may start new tweens; they are stepped from the next frame on.
			Tweener[] current = tweens.ToArray();
			for (int i = 0; i < current.Length; i++)
			{
				if (current[i].Step(deltaTime))
					tweens.Remove(current[i]);
			}
		}
	}

	/// <summary>Drives HOTween from the frame loop.</summary>
	public class HOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			HOTween.Step(Time.deltaTime);
		}
	}
}
