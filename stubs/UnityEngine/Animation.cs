// Stand-in for the legacy UnityEngine.Animation, AnimationState, AnimationClip and WrapMode: keeps clips and their settings; a playing state's time moves by its speed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public sealed class AnimationClip : Object
	{
		// Not loaded: an empty clip, a second long.
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public sealed class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		float m_Speed = 1f, m_Time, m_At;
		public float speed { get { return m_Speed; } set { time = time; m_Speed = value; } }
		// A playing state moves with the game's time.
		public float time
		{
			get { return m_Time + (enabled ? m_Speed * (Time.time - m_At) : 0f); }
			set { m_Time = value; m_At = Time.time; }
		}
		public int layer;
		public WrapMode wrapMode;

		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	// The scene's clips are not loaded: a clip named for the first time stands as an empty one.
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (name == null) return null;
				AnimationState s;
				if (!m_States.TryGetValue(name, out s))
				{
					AnimationClip c = new AnimationClip();
					c.name = name;
					s = AddState(c, name);
				}
				return s;
			}
		}

		AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState();
			s.clip = c;
			s.name = name;
			s.wrapMode = c.wrapMode;
			m_States[name] = s;
			return s;
		}

		public AnimationClip GetClip(string name) { return this[name].clip; }

		public bool isPlaying { get { return false; } }
		public bool IsPlaying(string name) { return false; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			s.time = s.time;
			s.enabled = true;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void Stop()
		{
			foreach (AnimationState s in m_States.Values) { s.enabled = false; s.time = 0f; }
		}
		public void Rewind() { foreach (AnimationState s in m_States.Values) s.time = 0f; }
		public void Sample() { }

	}
}
