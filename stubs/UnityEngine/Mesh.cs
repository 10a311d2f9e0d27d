// Stand-in for UnityEngine.Mesh and MeshFilter: keeps the geometry set on it; nothing is drawn.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Color[] colors = new Color[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			tangents = new Vector4[0];
			colors = new Color[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}
