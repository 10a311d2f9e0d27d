// Stand-in for NGUI's UILabel: a widget that keeps its text, font size and effect; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text
	{
		get { return mText; }
		set
		{
			if (mText == value) return;
			mText = value ?? "";
			MarkAsChanged();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { if (mFontSize != value) { mFontSize = value; MarkAsChanged(); } }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { if (mEffectStyle != value) { mEffectStyle = value; MarkAsChanged(); } }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { if (mEffectColor != value) { mEffectColor = value; MarkAsChanged(); } }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { if (mEffectDistance != value) { mEffectDistance = value; MarkAsChanged(); } }
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set { if (mGradientTop != value) { mGradientTop = value; MarkAsChanged(); } }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { if (mGradientBottom != value) { mGradientBottom = value; MarkAsChanged(); } }
	}
}
