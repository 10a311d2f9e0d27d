// Stand-in for NGUI's UILabel: a widget that keeps its text, font size, effect and gradient; draws nothing.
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

	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// <summary>
	/// Any size is kept here; NGUI's UILabel clamps it to 0..256.
	/// </summary>
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }

	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }

	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
}
