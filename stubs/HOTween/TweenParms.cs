// Stand-in for HOTween's TweenParms (Holoville.HOTween): the chained settings of a tween.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal float delay;
		internal TweenDelegate.TweenCallback onComplete;
		internal GameObject keepEnabled;

		public TweenParms Prop(string propertyName, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(propertyName, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			this.easeType = easeType;
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}

		/// <summary>The object is kept active while the tween runs.</summary>
		public TweenParms KeepEnabled(GameObject gameObject)
		{
			keepEnabled = gameObject;
			return this;
		}
	}
}
