// Stand-in for UnityEngine.Bounds.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		/// <summary>
		/// No member reads the centre or extents back, unlike Unity's Bounds.
		/// </summary>
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public override string ToString() { return string.Format("Center: {0}, Extents: {1}", m_Center, m_Extents); }
	}
}
