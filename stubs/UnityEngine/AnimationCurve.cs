// Stand-in for UnityEngine.AnimationCurve and Keyframe: a curve through its keys, evaluated for real (cubic Hermite, clamped at the ends).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			if (keys != null) foreach (Keyframe k in keys) Insert(k);
		}

		int Insert(Keyframe key)
		{
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
			if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
			m_Keys.Insert(i, key);
			return i;
		}

		// A key added by time and value gets a smooth tangent from its neighbours (flat at the ends).
		public int AddKey(float time, float value)
		{
			int i = Insert(new Keyframe(time, value));
			if (i > 0 && i < m_Keys.Count - 1)
			{
				Keyframe prev = m_Keys[i - 1], next = m_Keys[i + 1], k = m_Keys[i];
				k.inTangent = k.outTangent = (next.value - prev.value) / (next.time - prev.time);
				m_Keys[i] = k;
			}
			return i;
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			// Times before the first key or after the last hold that key's value. This stub has no
			// wrap mode, so that can't be changed; Unity's curves can also be set to loop or
			// ping-pong there.
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe a = m_Keys[i - 1], b = m_Keys[i];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time;
			float t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
				+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}
}
