// Stand-in for UnityEngine.Behaviour.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_Live;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Refresh();
			}
		}
		public bool isActiveAndEnabled { get { return m_Live; } }

		// Calls Awake, OnEnable or OnDisable as the object's state now asks.
		internal void Refresh()
		{
			if (m_Destroyed || m_GameObject == null) return;
			bool goActive = m_GameObject.activeInHierarchy;
			if (goActive && !m_Awoken)
			{
				m_Awoken = true;
				Messages.Call(this, "Awake");
				if (m_Destroyed) return;
			}
			bool live = goActive && m_Enabled;
			if (live == m_Live) return;
			m_Live = live;
			if (live)
			{
				FrameLoop.Register(this);
				Messages.Call(this, "OnEnable");
			}
			else
			{
				Messages.Call(this, "OnDisable");
			}
		}

		internal void OnDestroying(bool wasActive)
		{
			if (m_Live)
			{
				m_Live = false;
				Messages.Call(this, "OnDisable");
			}
			if (m_Awoken) Messages.Call(this, "OnDestroy");
			FrameLoop.Unregister(this);
		}
	}
}
