// Stand-in for NGUI's UIButton: keeps its click delegates and calls them when clicked; a click is a call to OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	[SerializeField] string mHoverSprite;
	[SerializeField] string mPressedSprite;
	[SerializeField] string mDisabledSprite;

	bool mIsEnabled = true;
	float mColdDownUntil = -1f;
	UISprite mSprite;

	// How long ColdDown keeps the button from taking clicks, in seconds.
	public float coldDownTime = 0.5f;

	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (mIsEnabled == value) return;
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
		}
	}

	public string hoverSprite { get { return mHoverSprite; } set { mHoverSprite = value; } }

	public string pressedSprite { get { return mPressedSprite; } set { mPressedSprite = value; } }

	public string disabledSprite { get { return mDisabledSprite; } set { mDisabledSprite = value; } }

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
	}

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		if (mSprite == null) return;
		string sp = mNormalSprite;
		if (state == State.Hover && !string.IsNullOrEmpty(mHoverSprite)) sp = mHoverSprite;
		else if (state == State.Pressed && !string.IsNullOrEmpty(mPressedSprite)) sp = mPressedSprite;
		else if (state == State.Disabled && !string.IsNullOrEmpty(mDisabledSprite)) sp = mDisabledSprite;
		if (!string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
	}

	// Keeps the button from taking another click for coldDownTime seconds.
	public void ColdDown() { mColdDownUntil = Time.realtimeSinceStartup + coldDownTime; }

	public virtual void OnClick()
	{
		if (!isEnabled || mColdDownUntil > Time.realtimeSinceStartup) return;
		UIButton before = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = before;
	}
}
