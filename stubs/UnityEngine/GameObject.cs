// Stand-in for UnityEngine.GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal static readonly List<GameObject> s_All = new List<GameObject>();
		internal readonly List<Component> m_Components = new List<Component>();
		Transform m_Transform;
		bool m_ActiveSelf = true;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			s_All.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept as the layer here, while Unity accepts only layers 0 to 31 and logs an
		/// error for other values.
		/// </summary>
		public int layer { get; set; }
		public string tag
		{
			get { return m_Tag; }
			// Any non-empty string is kept as the tag here, whereas Unity throws for a tag that
			// the project does not define.
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_Destroyed) return false;
				Transform p = m_Transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			RefreshActive();
		}

		// Brings every behaviour of this object and its children in line with the active state.
		internal void RefreshActive()
		{
			foreach (Transform t in m_Transform.SelfAndDescendants())
			{
				GameObject go = t.gameObject;
				if (!go.activeInHierarchy) FrameLoop.StopCoroutinesOf(go);
				foreach (Component c in go.m_Components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null) b.Refresh();
				}
			}
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is Collider) Collider.s_All.Add((Collider)c);
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') >= 0)
			{
				bool rooted = name[0] == '/';
				string path = rooted ? name.Substring(1) : name;
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in s_All)
				{
					if (go.m_Destroyed || !go.activeInHierarchy || go.name != first) continue;
					if (rooted && go.transform.parent != null) continue;
					if (slash < 0) return go;
					GameObject found = FindActive(go.transform, path.Substring(slash + 1).Split('/'), 0);
					if (found != null) return found;
				}
				return null;
			}
			foreach (GameObject go in s_All)
				if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		// The active object down the path's names from t (of children with one name, the active one).
		static GameObject FindActive(Transform t, string[] names, int i)
		{
			if (i == names.Length) return t.gameObject;
			foreach (Transform c in t)
			{
				GameObject found = c.name == names[i] && c.gameObject.activeSelf ? FindActive(c, names, i + 1) : null;
				if (found != null) return found;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type != null && GetComponent(rc.m_Type) == null) AddComponent(rc.m_Type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Behaviour b = c as Behaviour;
			if (b != null) b.Refresh();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(type, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			foreach (Transform t in m_Transform.SelfAndDescendants())
			{
				GameObject go = t.gameObject;
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		static T[] Cast<T>(Component[] cs)
		{
			T[] r = new T[cs.Length];
			for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
			return r;
		}

		public void SendMessage(string methodName)
		{
			if (!Messages.SendTo(this, methodName, null)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			Transform parent = m_Transform.parent;
			foreach (Transform child in m_Transform.Children())
				child.gameObject.DestroyNow();
			bool wasActive = activeInHierarchy;
			FrameLoop.StopCoroutinesOf(this);
			foreach (Component c in m_Components.ToArray())
				if (c != m_Transform) c.DestroyComponent(wasActive);
			m_Destroyed = true;
			if (parent != null) parent.RemoveChild(m_Transform);
			m_Transform.m_Destroyed = true;
			s_All.Remove(this);
		}
	}
}
