// Stand-in for Unity's instantiation: copies an object, its children and its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			if (src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject) Object.s_Loose.Add(copy);
				return copy;
			}

			GameObject root = Build(src, map, true);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			root.name = src.name + "(Clone)";
			if (place)
			{
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			root.SetActive(src.activeSelf);
			return comp != null ? map[comp] : root;
		}

		// Makes the object tree with its components but wakes nothing; the root starts inactive.
		static GameObject Build(GameObject src, Dictionary<Object, Object> map, bool isRoot)
		{
			GameObject go = new GameObject(src.name);
			go.SetActive(isRoot ? false : src.activeSelf);
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc);
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				map[c] = nc;
			}
			foreach (Transform child in st.Children())
			{
				GameObject cg = Build(child.gameObject, map, false);
				cg.transform.SetParent(t, false);
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || (!engineType && !Serialized(f))) continue;
					f.SetValue(to, Copy(f.GetValue(from), map, 0));
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType);
		}

		// The field types that Unity's serializer keeps; other fields keep the new object's own values.
		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly) return t.IsValueType;
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.Namespace == "System" || t == typeof(object)) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		// A copy as serialization would give: engine objects are shared (or mapped into the clone), data is copied.
		static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the clone. Unity's serializer has no null for a field of
			// a [Serializable] class type and gives the clone a new instance there.
			if (value == null) return null;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			// Past seven levels of nesting, a plain value is shared with the original rather than
			// copied. Unity's serializer never shares such objects between a clone and its
			// original.
			if (t.IsPrimitive || t.IsEnum || value is string || depth > 7) return value;
			Array arr = value as Array;
			if (arr != null)
			{
				Array na = (Array)arr.Clone();
				if (arr.Rank == 1)
					for (int i = 0; i < na.Length; i++) na.SetValue(Copy(arr.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value, dst = (IList)Activator.CreateInstance(t);
				foreach (object e in src) dst.Add(Copy(e, map, depth + 1));
				return dst;
			}
			IDictionary dict = value as IDictionary;
			if (dict != null && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary dst = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) dst[e.Key] = Copy(e.Value, map, depth + 1);
				return dst;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.IsAbstract || (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null))
				return value;
			object copy = Activator.CreateInstance(t, true);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(Fields))
					if (!f.IsLiteral && Serialized(f)) f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
			return copy;
		}
	}
}
