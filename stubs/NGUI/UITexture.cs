// Stand-in for NGUI's UITexture: a widget showing a whole texture; keeps the texture, material and shader.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	public Material material { get { return mMat; } set { mMat = value; } }

	public Shader shader { get { return mShader; } set { mShader = value; } }
}
