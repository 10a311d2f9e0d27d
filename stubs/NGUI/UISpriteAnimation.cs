// Stand-in for NGUI's UISpriteAnimation: steps its sprite through the atlas sprites whose names start with the prefix.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] int mFPS = 30;
	[SerializeField] string mPrefix = "";
	[SerializeField] bool mLoop = true;

	UISprite mSprite;
	float mDelta = 0f;
	int mIndex = 0;
	bool mActive = true;
	List<string> mSpriteNames = new List<string>();

	void Start()
	{
		mSprite = GetComponent<UISprite>();
		if (mSprite == null || mSprite.atlas == null) return;
		List<UISpriteData> sprites = mSprite.atlas.spriteList;
		for (int i = 0; i < sprites.Count; ++i)
		{
			UISpriteData sprite = sprites[i];
			if (sprite != null && (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))) mSpriteNames.Add(sprite.name);
		}
		mSpriteNames.Sort();
	}

	void Update()
	{
		if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		while (mActive && rate < mDelta)
		{
			mDelta -= rate;
			if (++mIndex >= mSpriteNames.Count)
			{
				mIndex = 0;
				mActive = mLoop;
			}
			// Only the name changes here; NGUI's UISpriteAnimation, with its snap option on, also
			// makes the sprite pixel-perfect.
			if (mActive) mSprite.spriteName = mSpriteNames[mIndex];
		}
	}
}
