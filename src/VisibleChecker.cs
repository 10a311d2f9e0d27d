using UnityEngine;

/// <summary>
/// Tells whether a sphere lies at least partly inside the view of the camera it was last Reset
/// to. With no camera everything counts as visible.
/// </summary>
public class VisibleChecker
{
	private Camera camera;

	public void Reset(Camera iCamera)
	{
		camera = iCamera;
	}

	public bool IsVisible(Vector3 center, float radius)
	{
		if (camera == null)
			return true;

		Vector3 p = camera.transform.InverseTransformPoint(center);
		if (p.z + radius < camera.nearClipPlane || p.z - radius > camera.farClipPlane)
			return false;

		if (camera.orthographic)
		{
			float halfHeight = camera.orthographicSize;
			return Mathf.Abs(p.y) <= halfHeight + radius && Mathf.Abs(p.x) <= halfHeight * camera.aspect + radius;
		}

		float tanV = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float tanH = tanV * camera.aspect;
		return OutsideDistance(p.y, p.z, tanV) <= radius && OutsideDistance(-p.y, p.z, tanV) <= radius
			&& OutsideDistance(p.x, p.z, tanH) <= radius && OutsideDistance(-p.x, p.z, tanH) <= radius;
	}

	/// <summary>
	/// Signed distance of a point outside one side plane of the view, through the eye with slope
	/// tan: positive outside.
	/// </summary>
	private static float OutsideDistance(float side, float depth, float tan)
	{
		return (side - depth * tan) / Mathf.Sqrt(1f + tan * tan);
	}
}
