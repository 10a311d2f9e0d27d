// Stand-in for NGUI's UISpriteAnimation: steps its sprite through the atlas sprites whose names start with namePrefix.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	UISprite mSprite;
	float mDelta = 0f;
	int mIndex = 0;
	bool mActive = true;
	List<string> mSpriteNames = new List<string>();

	public bool isPlaying { get { return enabled && mActive; } }

	void Start() { RebuildSpriteList(); }

	void Update()
	{
		if (!mActive || mSpriteNames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (rate < mDelta)
		{
			mDelta -= rate;
			if (++mIndex >= mSpriteNames.Count)
			{
				mIndex = 0;
				mActive = loop;
			}
			if (mActive) mSprite.spriteName = mSpriteNames[mIndex];
		}
	}

	public void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		List<UISpriteData> sprites = mSprite.atlas.spriteList;
		for (int i = 0; i < sprites.Count; ++i)
		{
			UISpriteData sprite = sprites[i];
			if (sprite != null && (string.IsNullOrEmpty(namePrefix) || sprite.name.StartsWith(namePrefix))) mSpriteNames.Add(sprite.name);
		}
		mSpriteNames.Sort();
	}
}
