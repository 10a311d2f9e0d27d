// Stand-in for UnityEngine.Renderer and its mesh forms: keeps its materials and settings, draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool receiveShadows = true;
		public int sortingOrder;
		Material m_SharedMaterial;
		Material m_Material;

		public bool isVisible { get { return false; } }

		// The renderer's own copy of its shared material, made on first use as Unity does.
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material(Shader.Find("Diffuse"));
					m_SharedMaterial = m_Material;
				}
				return m_Material;
			}
			set { m_Material = value; m_SharedMaterial = value; }
		}
		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; m_Material = null; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	// What a ParticleSystem's renderer is.
	public class ParticleSystemRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;

		// The mesh as it stands now: with no bones posed, a copy of the shared mesh.
		public void BakeMesh(Mesh mesh)
		{
			mesh.Clear();
			if (sharedMesh == null) return;
			mesh.vertices = (Vector3[])sharedMesh.vertices.Clone();
			mesh.normals = (Vector3[])sharedMesh.normals.Clone();
			mesh.tangents = (Vector4[])sharedMesh.tangents.Clone();
			mesh.colors = (Color[])sharedMesh.colors.Clone();
			mesh.uv = (Vector2[])sharedMesh.uv.Clone();
			mesh.triangles = (int[])sharedMesh.triangles.Clone();
			mesh.bounds = sharedMesh.bounds;
		}
	}
}
