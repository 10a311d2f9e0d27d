// Stand-in for UnityEngine.Animator, AnimatorStateInfo and RuntimeAnimatorController: keeps its parameters and the state last asked for; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		internal int m_NameHash;

		public float normalizedTime { get { return 0f; } }
		public float length { get { return 0f; } }
		public bool IsName(string name) { return Animator.StringToHash(name) == m_NameHash; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool applyRootMotion;
		readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		readonly Dictionary<int, int> m_States = new Dictionary<int, int>();

		// The CRC-32 of the name, as the engine hashes names.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return (int)~crc;
		}

		static T Get<T>(Dictionary<int, T> d, int id)
		{
			T v;
			return d.TryGetValue(id, out v) ? v : default(T);
		}

		public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_Floats[id] = value; }
		public float GetFloat(string name) { return Get(m_Floats, StringToHash(name)); }
		public float GetFloat(int id) { return Get(m_Floats, id); }
		public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Bools[id] = value; }
		public bool GetBool(string name) { return Get(m_Bools, StringToHash(name)); }
		public bool GetBool(int id) { return Get(m_Bools, id); }
		// A trigger stays set until reset: no state machine runs to use it up.
		public void SetTrigger(string name) { m_Bools[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_Bools[id] = true; }
		public void ResetTrigger(string name) { m_Bools[StringToHash(name)] = false; }
		public void ResetTrigger(int id) { m_Bools[id] = false; }

		public bool IsInTransition(int layerIndex) { return false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_NameHash = Get(m_States, layerIndex);
			return info;
		}

		public void Play(string stateName) { Play(stateName, 0); }
		public void Play(string stateName, int layer) { m_States[layer < 0 ? 0 : layer] = StringToHash(stateName); }
		public void CrossFade(string stateName, float transitionDuration) { CrossFade(stateName, transitionDuration, 0); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
		public void CrossFade(int stateNameHash, float transitionDuration) { m_States[0] = stateNameHash; }
	}
}
