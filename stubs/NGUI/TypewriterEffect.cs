// Stand-in for NGUI's TypewriterEffect: shows its label's text a few characters at a time as the frames run.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	[SerializeField] int charsPerSecond = 20;

	UILabel mLabel;
	string mFullText = "";
	float mShown = 0f;
	bool mReset = true;
	bool mActive = false;

	public bool isActive { get { return mActive; } }

	// Types the label's present text out again from the start.
	public void ResetToBeginning()
	{
		mReset = true;
		mActive = true;
		mShown = 0f;
	}

	// Shows the whole text at once.
	public void Finish()
	{
		if (!mActive) return;
		mActive = false;
		if (!mReset && mLabel != null) mLabel.text = mFullText;
		mReset = false;
	}

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	void Update()
	{
		if (!mActive) return;
		if (mReset)
		{
			mReset = false;
			mShown = 0f;
			if (mLabel == null) mLabel = GetComponent<UILabel>();
			mFullText = mLabel != null ? mLabel.text : "";
		}
		if (mLabel == null) { mActive = false; return; }

		mShown += Mathf.Max(1, charsPerSecond) * Time.deltaTime;
		int count = Mathf.Min(mFullText.Length, Mathf.FloorToInt(mShown));
		mLabel.text = mFullText.Substring(0, count);
		if (count >= mFullText.Length)
		{
			mActive = false;
		}
	}
}
