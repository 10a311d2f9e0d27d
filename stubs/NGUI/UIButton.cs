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
	UISprite mSprite;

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

	// Gives the button a click cooldown of `time` seconds (an MBtnColdDown beside it).
	public void InitColdDown(float time)
	{
		MBtnColdDown cd = GetComponent<MBtnColdDown>();
		if (cd == null) cd = gameObject.AddComponent<MBtnColdDown>();
		cd.m_ColdDownTime = time;
	}

	// Starts the button's click cooldown, if it has one.
	public void ColdDown()
	{
		MBtnColdDown cd = GetComponent<MBtnColdDown>();
		if (cd != null) cd.ColdDown();
	}

	// Sets the colour of every state to `color`.
	public void SetButtonAllColor(Color color)
	{
		hover = color;
		pressed = color;
		disabledColor = color;
		defaultColor = color;
	}

	// Sets the sprite of every state but the pressed one to `sprite`.
	public void SetNonePressSprite_Same(string sprite)
	{
		mHoverSprite = sprite;
		mDisabledSprite = sprite;
		normalSprite = sprite;
		SetState(mState, true);
	}

	// Clicks the button from code, as a player's tap would.
	public void SimulateOnClick() { OnClick(); }

	public virtual void OnClick()
	{
		if (!isEnabled) return;
		MBtnColdDown cd = GetComponent<MBtnColdDown>();
		if (cd != null)
		{
			if (!cd.IsReady) return;
			cd.ColdDown();
		}
		UIButton before = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = before;
	}
}
