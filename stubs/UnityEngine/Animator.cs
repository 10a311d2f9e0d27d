// Stand-in for UnityEngine.Animator, AnimatorStateInfo and RuntimeAnimatorController: keeps its parameters and the state last asked for or led to by a trigger; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		internal int m_NameHash;

		public bool IsName(string name) { return Animator.StringToHash(name) == m_NameHash; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool applyRootMotion;
		readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		int m_State;
		// What the controller does that the scripts wait on, as a prefab gives it: the state it starts in,
		// and the state each trigger leads to (pairs: trigger, state).
		public string entryState = "";
		public string[] triggerStates = new string[0];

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

		public void SetFloat(int id, float value) { m_Floats[id] = value; }
		public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
		public void SetBool(int id, bool value) { m_Bools[id] = value; }
		public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
		// A trigger stays set until reset: no state machine runs to use it up.
		public void SetTrigger(int id)
		{
			m_Bools[id] = true;
			for (int i = 0; i + 1 < triggerStates.Length; i += 2)
				if (StringToHash(triggerStates[i]) == id) m_State = StringToHash(triggerStates[i + 1]);
		}
		public void ResetTrigger(int id) { m_Bools[id] = false; }

		public bool IsInTransition(int layerIndex) { return false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_NameHash = m_State != 0 ? m_State : StringToHash(entryState);
			return info;
		}

		public void CrossFade(string stateName, float transitionDuration) { m_State = StringToHash(stateName); }
		public void CrossFade(int stateNameHash, float transitionDuration) { m_State = stateNameHash; }
	}
}
