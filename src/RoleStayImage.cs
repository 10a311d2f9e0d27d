/*
 * Create puts this behaviour on a new object and enables it. Each Update first fades or removes
 * the existing images by age. Then, if images are enabled, the role still exists and the interval
 * has passed, it takes a snapshot. Snapshot bakes every skinned mesh of the role into a static
 * mesh with its own material copy, so fading changes only those copies. OnDestroy removes any
 * images left.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Afterimages of a moving role: while enabled, every interval seconds the role's current pose is
/// left behind as a still image in the given color, which fades out over lifeTime seconds. The
/// images live under this behaviour's own object, outside the role.
/// </summary>
public class RoleStayImage : MonoBehaviour
{
	private class StayImage
	{
		public GameObject gameObject;
		public Material[] materials;
		public float birthTime;
	}

	private RoleController role;
	private float lifeTime;
	private float interval;
	private float alpha;
	private Color color;
	private bool isEnabled;
	private float nextTime;
	private List<StayImage> images = new List<StayImage>();

	public static RoleStayImage Create(RoleController iRole, float iLifeTime, float iInterval, float iAlpha, Color iColor)
	{
		GameObject go = new GameObject(iRole.name + "_StayImage");
		RoleStayImage stayImage = go.AddComponent<RoleStayImage>();
		stayImage.role = iRole;
		stayImage.Enable(iLifeTime, iInterval, iAlpha, iColor);
		return stayImage;
	}

	public void Enable(float iLifeTime, float iInterval, float iAlpha, Color iColor)
	{
		lifeTime = iLifeTime;
		interval = iInterval;
		alpha = iAlpha;
		color = iColor;
		isEnabled = true;
		// Starting at now makes the first snapshot come on the next Update.
		nextTime = Time.time;
	}

	/// <summary>
	/// Stops leaving images; those already left fade out.
	/// </summary>
	public void Disable()
	{
		isEnabled = false;
	}

	private void Update()
	{
		float now = Time.time;
		// Walks backwards so that RemoveAt does not skip the next image.
		for (int i = images.Count - 1; i >= 0; i--)
		{
			StayImage image = images[i];
			// The rate is age over lifeTime: with lifeTime 0.5 and age 0.2 it is 0.4, so an alpha
			// of 0.8 fades to 0.48; a lifeTime of 0 or less ends images at once.
			float rate = lifeTime > 0f ? (now - image.birthTime) / lifeTime : 1f;
			if (rate >= 1f)
			{
				Destroy(image.gameObject);
				images.RemoveAt(i);
				continue;
			}
			Color c = color;
			c.a = alpha * (1f - rate);
			for (int j = 0; j < image.materials.Length; j++)
				image.materials[j].color = c;
		}

		// A destroyed role stops new images, while the old ones still fade.
		if (isEnabled && role && now >= nextTime)
		{
			// The next time is counted from now, not from the last due time.
			nextTime = now + interval;
			Snapshot(now);
		}
	}

	private void Snapshot(float now)
	{
		SkinnedMeshRenderer[] renderers = role.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (renderers.Length == 0)
			return;

		StayImage image = new StayImage();
		image.gameObject = new GameObject("Image");
		// Placed under this object rather than the role, so the image stays where it was left.
		image.gameObject.transform.parent = transform;
		image.birthTime = now;
		image.materials = new Material[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
		{
			GameObject part = new GameObject(renderers[i].name);
			part.transform.parent = image.gameObject.transform;
			part.transform.position = renderers[i].transform.position;
			part.transform.rotation = renderers[i].transform.rotation;
			Mesh mesh = new Mesh();
			renderers[i].BakeMesh(mesh);
			part.AddComponent<MeshFilter>().sharedMesh = mesh;
			MeshRenderer meshRenderer = part.AddComponent<MeshRenderer>();
			// A copy, so that fading never touches the role's own material.
			Material material = new Material(renderers[i].sharedMaterial);
			Color c = color;
			c.a = alpha;
			material.color = c;
			meshRenderer.sharedMaterial = material;
			image.materials[i] = material;
		}
		images.Add(image);
	}

	private void OnDestroy()
	{
		for (int i = 0; i < images.Count; i++)
		{
			if (images[i].gameObject)
				Destroy(images[i].gameObject);
		}
		images.Clear();
	}
}
