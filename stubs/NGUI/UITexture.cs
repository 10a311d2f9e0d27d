// Stand-in for NGUI's UITexture: a widget showing a whole texture; keeps the texture, material and shader.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
	}

	public Material material
	{
		get { return mMat; }
		set { if (mMat != value) { mMat = value; MarkAsChanged(); } }
	}

	public Shader shader
	{
		get { return mShader; }
		set { if (mShader != value) { mShader = value; MarkAsChanged(); } }
	}

	public override void MakePixelPerfect()
	{
		if (mTexture == null) return;
		if (type == Type.Simple || type == Type.Filled)
		{
			width = mTexture.width;
			height = mTexture.height;
		}
	}
}
