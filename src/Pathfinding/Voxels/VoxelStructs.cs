/*
 * Holds voxel results: a contour with vertex arrays, region and area, and a triangle mesh.
 */
namespace Pathfinding.Voxels
{
	public struct VoxelContour
	{
		public int nverts;
		public int[] verts;
		public int[] rverts;
		public int reg;
		public int area;
	}

	public struct VoxelMesh
	{
		public Int3[] verts;
		public int[] tris;
	}
}
