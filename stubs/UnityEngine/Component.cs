// Stand-in for UnityEngine.Component.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}
		internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }
		internal override void SetName(string value)
		{
			if (m_GameObject != null) m_GameObject.name = value;
			else base.SetName(value);
		}
		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			if (this is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + name + "'.");
				return;
			}
			DestroyComponent(m_GameObject != null && m_GameObject.activeInHierarchy);
		}
		// Removes the component from its object, telling a behaviour first.
		internal void DestroyComponent(bool wasActive)
		{
			if (m_Destroyed) return;
			Behaviour b = this as Behaviour;
			if (b != null) b.OnDestroying(wasActive);
			m_Destroyed = true;
			if (m_GameObject != null) m_GameObject.m_Components.Remove(this);
			if (this is Collider) Collider.s_All.Remove((Collider)this);
		}
	}
}
