// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas; keeps the atlas and the name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	// Takes the size of the sprite in the atlas.
	public void MakePixelPerfect()
	{
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp == null) return;
		if (mType == Type.Simple || mType == Type.Filled)
		{
			width = sp.width;
			height = sp.height;
		}
	}
}
