/*
 * Shows one overlay element for a cutscene, chosen by a kind value: a normal or calligraphy text
 * label, or a texture. A fourth kind hides the skip button instead. OnOpenUI unpacks up to eight
 * positional parameters, falls back to defaults for any that are missing, and hands them to
 * SetContent before playing the animation. CloseCurrentUse hides the label shown most recently and
 * the texture. OnCloseUI clears both label texts, and SkipSequence forwards to SquencerMgr.
 */
using UnityEngine;

public class UIMovieCut : UIController
{
	public Animation m_Animation;

	public UILabel Label_Normal;
	public UILabel Label_Calligraphy;
	public UITexture Sprite_Texture;
	private UILabel m_CurrentLabel;

	public GameObject m_SkipButton;

	protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
	{
		// The skip button is hidden while a UIDialog is visible, and this check runs before the
		// base open logic.
		if (UIs.Visible<UIDialog>())
		{
			m_SkipButton.SetActive(false);
		}

		base.OnOpenUI(callByPrevius, paramList);

		// init Values
		EMovieKind movieKind = EMovieKind.None;

		string iContent = string.Empty;
		float iPositionX = 0.0f;
		float iPositionY = 0.0f;
		int iSize = 0;
		Color iColor = Color.white;
		int iWidth = 0;
		int iHeight = 0;

		// Each parameter is read only when the list is long enough, so a short list keeps the
		// defaults above. For example, two parameters give position 0,0, size 0 and white. These
		// casts unbox, so each value must have the exact type: an int or double where a float is
		// expected throws InvalidCastException.
		if (paramList.Length >= 1) { movieKind = (EMovieKind)paramList[0]; }

		if (paramList.Length >= 2) { iContent = (string)paramList[1]; }

		if (paramList.Length >= 3) { iPositionX = (float)paramList[2]; }

		if (paramList.Length >= 4) { iPositionY = (float)paramList[3]; }

		if (paramList.Length >= 5) { iSize = (int)paramList[4]; }

		if (paramList.Length >= 6) { iColor = (Color)paramList[5]; }

		if (paramList.Length >= 7) { iWidth = (int)paramList[6]; }

		if (paramList.Length >= 8) { iHeight = (int)paramList[7]; }

		SetContent(movieKind, iContent, iPositionX, iPositionY, iSize, iColor, iWidth, iHeight);

		if (m_Animation)
		{
			m_Animation.Play();
		}
	}

	protected override bool OnCloseUI(params object[] iParamList)
	{
		if (Label_Normal != null)
			Label_Normal.text = string.Empty;
		if (Label_Calligraphy != null)
			Label_Calligraphy.text = string.Empty;
		return base.OnCloseUI(iParamList);
	}

	/// <summary>
	/// When this is called directly without a colour, the default Color is transparent black
	/// (0,0,0,0). OnOpenUI always passes white unless a sixth parameter is given.
	/// </summary>
	public void SetContent(EMovieKind iMovieKind, string iContent, float iPositionX = 0.0f, float iPositionY = 0.0f, int iSize = 0, Color iColor = default(Color), int iWidth = 0, int iHeight = 0)
	{
		UICamera.mainCamera.enabled = true;

		switch (iMovieKind)
		{
			// Label
			case EMovieKind.Label_Normal:
				// m_CurrentLabel records which label CloseCurrentUse will hide later. The texture
				// case leaves it unchanged.
				m_CurrentLabel = Label_Normal;
				Label_Normal.transform.localPosition = new Vector3(iPositionX, iPositionY);
				Label_Normal.text = iContent;
				Label_Normal.color = iColor;
				Label_Normal.fontSize = iSize;
				Label_Normal.enabled = true;
				break;
			case EMovieKind.Label_Calligraphy:
				m_CurrentLabel = Label_Calligraphy;
				Label_Calligraphy.transform.localPosition = new Vector3(iPositionX, iPositionY);
				Label_Calligraphy.text = iContent;
				Label_Calligraphy.color = iColor;
				Label_Calligraphy.fontSize = iSize;
				Label_Calligraphy.enabled = true;
				break;

			// Texture
			case EMovieKind.Sprite_Texture:
				TextureManager.Load(iContent, Sprite_Texture);
				Sprite_Texture.transform.localPosition = new Vector3(iPositionX, iPositionY);
				Sprite_Texture.width = iWidth;
				Sprite_Texture.height = iHeight;
				Sprite_Texture.enabled = true;
				break;

			case EMovieKind.Button_Skip:
				m_SkipButton.SetActive(false);
				break;

			default:
				break;
		}
	}

	public void CloseCurrentUse()
	{
		if (m_CurrentLabel != null)
			m_CurrentLabel.enabled = false;
		// The texture is hidden whichever kind was shown last.
		Sprite_Texture.enabled = false;
	}

	public void SkipSequence()
	{
		SquencerMgr.Skip();
	}
}
