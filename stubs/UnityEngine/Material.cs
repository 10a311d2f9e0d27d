// Stand-in for UnityEngine.Material: keeps its shader and the values set on it by name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_Values = new Dictionary<string, object>(source.m_Values);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		/// <summary>
		/// This is true only for names already set on this material, whereas Unity asks whether the
		/// shader declares the property, set or not.
		/// </summary>
		public bool HasProperty(string propertyName) { return m_Values.ContainsKey(propertyName); }

		T Get<T>(string propertyName)
		{
			object v;
			return m_Values.TryGetValue(propertyName, out v) && v is T ? (T)v : default(T);
		}
		public void SetFloat(string propertyName, float value) { m_Values[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get<float>(propertyName); }
		void SetColor(string propertyName, Color value) { m_Values[propertyName] = value; }
		Color GetColor(string propertyName) { return Get<Color>(propertyName); }
		public void SetVector(string propertyName, Vector4 value) { m_Values[propertyName] = value; }
		public void SetTexture(string propertyName, Texture value) { m_Values[propertyName] = value; }
		Texture GetTexture(string propertyName) { return Get<Texture>(propertyName); }
	}
}
