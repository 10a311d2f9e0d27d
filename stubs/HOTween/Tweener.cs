// Stand-in for HOTween's Tweener (Holoville.HOTween): one running tween that sets its target's fields or properties each frame.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		float elapsed;
		bool started;
		Member[] members;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		/// <summary>Advances the tween; true when it is over and can be dropped.</summary>
		internal bool Step(float deltaTime)
		{
			UnityEngine.Object uo = target as UnityEngine.Object;
			if (target == null || (!ReferenceEquals(uo, null) && uo == null))
				return true;
			elapsed += deltaTime;
			if (elapsed < parms.delay)
				return false;
			if (parms.keepEnabled != null && !parms.keepEnabled.activeSelf)
				parms.keepEnabled.SetActive(true);
			if (!started)
			{
				started = true;
				members = new Member[parms.props.Count];
				for (int i = 0; i < members.Length; i++)
					members[i] = Member.Find(target, parms.props[i].Key, parms.props[i].Value);
			}
			float time = elapsed - parms.delay;
			bool done = time >= duration;
			float t = done || duration <= 0 ? 1f : Easing.Evaluate(parms.easeType, time / duration);
			for (int i = 0; i < members.Length; i++)
			{
				if (members[i] != null)
					members[i].Set(t);
			}
			if (!done)
				return false;
			if (parms.onComplete != null)
				parms.onComplete();
			return true;
		}

		/// <summary>One field or property moved by the tween, with its start and end values.</summary>
		sealed class Member
		{
			readonly object target;
			readonly PropertyInfo property;
			readonly FieldInfo field;
			readonly object from;
			readonly object to;

			/// <summary>The field or property name of target, or null (with a warning) where it has none.</summary>
			public static Member Find(object target, string name, object endValue)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = target.GetType(); t != null; t = t.BaseType)
				{
					PropertyInfo property = t.GetProperty(name, flags);
					if (property != null && property.CanWrite)
						return new Member(target, property, null, endValue);
					FieldInfo field = t.GetField(name, flags);
					if (field != null)
						return new Member(target, null, field, endValue);
				}
				Debug.LogWarning("HOTween: " + target.GetType().Name + " has no field or property named " + name);
				return null;
			}

			Member(object target, PropertyInfo property, FieldInfo field, object endValue)
			{
				this.target = target;
				this.property = property;
				this.field = field;
				Type valueType = property != null ? property.PropertyType : field.FieldType;
				from = property != null ? property.GetValue(target, null) : field.GetValue(target);
				to = endValue != null && endValue.GetType() != valueType && endValue is IConvertible ? Convert.ChangeType(endValue, valueType) : endValue;
			}

			public void Set(float t)
			{
				object value = Lerp(from, to, t);
				if (property != null)
					property.SetValue(target, value, null);
				else
					field.SetValue(target, value);
			}

			static object Lerp(object a, object b, float t)
			{
				if (a is float)
					return (float)a + ((float)b - (float)a) * t;
				if (a is double)
					return (double)a + ((double)b - (double)a) * t;
				if (a is int)
					return (int)Math.Round((int)a + ((int)b - (int)a) * (double)t);
				if (a is Vector3)
					return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
				if (a is Vector2)
					return (Vector2)a + ((Vector2)b - (Vector2)a) * t;
				if (a is Vector4)
					return (Vector4)a + ((Vector4)b - (Vector4)a) * t;
				if (a is Quaternion)
					return Quaternion.Slerp((Quaternion)a, (Quaternion)b, t);
				if (a is Color)
				{
					Color ca = (Color)a, cb = (Color)b;
					return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t, ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t);
				}
				// Any other value type, such as a uint or a Rect, keeps its start value and jumps
				// to the end value on the last step, whereas HOTween's plug-ins tween those types
				// gradually.
				return t < 1f ? a : b;
			}
		}
	}
}
