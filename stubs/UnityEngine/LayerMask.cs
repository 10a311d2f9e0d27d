// Stand-in for UnityEngine.LayerMask: the engine's built-in layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.m_Mask = intVal; return m; }

		/// <summary>
		/// Only built-in names match; Unity also matches layers the project names.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < s_Names.Length; i++)
				if (s_Names[i] == layerName) return i;
			return -1;
		}
	}
}
