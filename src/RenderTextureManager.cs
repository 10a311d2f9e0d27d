using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The render textures made for model portraits in screens, released together.
/// </summary>
public static class RenderTextureManager
{
	private static List<RenderTexture> textures = new List<RenderTexture>();

	public static void ClearAll()
	{
		for (int i = 0; i < textures.Count; i++)
		{
			if (textures[i] != null)
			{
				textures[i].Release();
				Object.Destroy(textures[i]);
			}
		}
		textures.Clear();
	}
}
