/*
 * Builds and drives a settings panel showing the player's profile: name, level, experience and
 * avatar icon and frame, plus audio, quality, subtitle, voice-language, notification, gift-code,
 * logout and resource-download controls. OnLoadComplete runs once to create icon items, map the
 * button array onto named fields and wire every click handler. OnOpenUI then refreshes the display
 * from the Role and Setting singletons each time the panel opens. Sub-panels (icon box,
 * notifications, gift card, password) hide m_MainUI while open and show it again on close. Choices
 * are written to Setting locally, or sent to the server through ClientSocket packets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISystem : UIController
{
	/// <summary>
	/// These layout constants hold the same values that InitHeroFrame and SortScrollViewPos use as
	/// literals, so changing a constant alone does not move anything.
	/// </summary>
	private const int HEROFRAME_POS_X = -433;
	private const int HEROFRAME_POS_Y = 180;
	private const int TITLE_POS_X = -249;
	private const int TITLE_GAP_Y = 66;
	private const int SCROLLVIEW_H = 215;
	private const int FRAME_POS_X = -188;
	private const int FRAME_POS_Y = 93;
	private const int FRAME_GAP_X = 306;
	private const int FRAME_GAP_Y = 96;
	private const int FRAME_COL_MAX = 2;
	private const int ICON_POS_X = -199;
	private const int ICON_POS_Y = 93;
	private const int ICON_GAP_X = 97;
	private const int ICON_GAP_Y = 96;
	private const int ICON_COL_MAX = 5;
	/// <summary>
	/// Accepted gift-code lengths: OnClick_GiftCardSend compares against these same values, 6 and
	/// 15, as literals.
	/// </summary>
	private const byte RECEIVE_LEN = 6;
	private const byte GIFTCARD_LEN = 15;
    public UIHeroFrame m_MyHeroFrame;
	public UILabel m_RoleNameLabel;
	public UILabel m_RoleLvLabel;
	public UILabel m_RoleExpLabel;
	public UISlider m_ExpSlider;
	public UILabel m_RoleIDLabel;
	public UILabel m_ReceiveIDLabel;
	/// <summary>
	/// 1 while the box lists frames, 2 while it lists icons. It is set by OnClick_OpenEditIcon and
	/// read by SearchNowSelectIcon and OnClick_ChangeIcon.
	/// </summary>
	private byte m_IconBoxType;
	/// <summary>
	/// RecordID of the item last highlighted by OnSlectIcon. OnClick_ChangeIcon sends it as the new
	/// frame or icon ID.
	/// </summary>
	private byte m_IconBoxSelectID;
	public GameObject m_IconBoxObj;
	public UILabel m_IconBoxTitleLable;
	public GameObject m_SelectFrame;
	public GameObject m_EditFrameBtn;
	public GameObject m_FrameObj;
	/// <summary>
	/// Filled by CreateIconComponent with one instance per frame-type record. Code below indexes
	/// element 0, so the list must not be empty.
	/// </summary>
	private List<MIconComponent> m_FrameScriptList;
	public GameObject m_FrameScrollView;
	public UILabel m_FrameListTitle1;
	public UILabel m_FrameListTitle2;
	public GameObject m_EditIconBtn;
	public GameObject m_IconObj;
	/// <summary>
	/// One instance per icon record of type 2, or type 3 when it matches the player's gender.
	/// Element 0's scroll view parent also hosts the three icon titles.
	/// </summary>
	private List<MIconComponent> m_IconScriptList;
	public GameObject m_IconScrollView;
	public UILabel m_IconListTitle1;
	public UILabel m_IconListTitle2;
	public UILabel m_IconListTitel3;
	public GameObject m_MusicMuteBtn;
	public UILabel m_MusicVolumeLabel;
	public UISlider m_MusicSlider;
	public GameObject m_SoundMuteBtn;
	public UILabel m_SoundVolumeLabel;
	public UISlider m_SoundSlider;
	public GameObject m_QualityObj;
	public UIToggle m_LowToggle;
	public UIToggle m_MediumToggle;
	public UIToggle m_HighToggle;
	public UIToggle m_SubtitleOnToggle;
	public UIToggle m_SubtitleOffToggle;
	public UIToggle m_TaiwaneseToggle;
	public UIToggle m_MinnanToggle;
	public GameObject m_PasswordBtn;
	public GameObject m_PasswordObj;
	public UIInput m_OldPWInput;
	public UIInput m_NewPWInput;
	public UIInput m_CheckNewPWInput;
	public GameObject m_NotificationsBtn;
	public GameObject m_NotificationsObj;
	public UIToggle[] m_NotificationsToggle;
	public GameObject m_GiftCardBtn;
	public GameObject m_GiftCardObj;
	public UIInput m_GiftCardInput;
	public GameObject m_FacebookBtn;
	public GameObject m_ResourcesBtn;
	public GameObject m_ServiceBtn;
	public GameObject m_LogoutBnt;
	public GameObject m_MainUI;
	public GameObject m_CloseBtn;
	public GameObject m_QuestionBtn;
	public GameObject[] m_ButtonArray;
	/// <summary>
	/// Maps slots 3 to 8 of m_ButtonArray onto the named button fields and labels them from a
	/// parallel array of text IDs. A zero ID hides the slot, so slots 0 to 2 are hidden. Any slot
	/// past the ninth is also hidden. Must run before InitEvent, which reads those named fields.
	/// </summary>
	private void SetButtonVersion()
	{
		uint[] array = new uint[]
		{
			0u,
			0u,
			0u,
			537u,
			540u,
			261u,
			262u,
			539u,
			263u
		};
		// These assignments overwrite whatever the scene linked into the named fields, so the
		// array order decides which object each handler is attached to.
		this.m_ResourcesBtn = this.m_ButtonArray[3];
		this.m_NotificationsBtn = this.m_ButtonArray[4];
		this.m_LogoutBnt = this.m_ButtonArray[5];
		this.m_ServiceBtn = this.m_ButtonArray[6];
		this.m_FacebookBtn = this.m_ButtonArray[7];
		this.m_GiftCardBtn = this.m_ButtonArray[8];
		for (byte b = 0; (int)b < this.m_ButtonArray.Length; b += 1)
		{
			if ((int)b < array.Length)
			{
				if (array[(int)b] != 0u)
				{
					this.m_ButtonArray[(int)b].transform.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(array[(int)b]);
					this.m_ButtonArray[(int)b].SetActive(true);
				}
				else
				{
					this.m_ButtonArray[(int)b].SetActive(false);
				}
			}
			else
			{
				this.m_ButtonArray[(int)b].SetActive(false);
			}
		}
	}
	/// <summary>
	/// Order matters: InitHeroFrame reparents next to m_EditFrameBtn, CreateIconComponent builds
	/// the lists that CheckGenderiCON and the icon box use, and SetButtonVersion must fill the
	/// button fields before InitEvent subscribes to them.
	/// </summary>
	protected override void OnLoadComplete()
	{
		this.InitHeroFrame();
		this.CreateIconComponent();
		this.SetButtonVersion();
		this.InitEvent();
	}
	protected override void OnOpenUI(bool callByPrevius, object[] paramList)
	{
		base.OnOpenUI(callByPrevius, paramList);
		// The Load* calls pass in the values already stored in Setting. The Set* methods then see
		// no change, post no centre message, and only sync the toggles.
		this.SetPlayerInfo();
		this.LoadVolumeSetting();
		this.LoadQualitySetting();
		this.LoadSubtitleSetting();
		this.LoadLanguageSetting();
		this.CheckGenderiCON();
		// When flag 1238 is set in the role's flag bytes, the receive-ID label, the social-binding
		// button and the gift-card button are hidden. This runs on every open, after
		// SetButtonVersion has already shown those buttons.
		if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1238))
		{
			this.m_ReceiveIDLabel.SetActive(false);
			this.m_FacebookBtn.SetActive(false);
			this.m_GiftCardBtn.SetActive(false);
		}
		else
		{
			this.m_ReceiveIDLabel.SetActive(true);
			this.m_FacebookBtn.SetActive(true);
			this.m_GiftCardBtn.SetActive(true);
		}
	}
	protected override bool OnCloseUI(object[] paramList)
	{
		return base.OnCloseUI(paramList);
	}
	/// <summary>
	/// Borrows the hero frame object owned by the UIFrame UI and reparents it into this panel at
	/// the position given by HEROFRAME_POS_X/Y, with scale reset to one.
	/// </summary>
	public void InitHeroFrame()
	{
		this.m_MyHeroFrame = UIs.GetUI<UIFrame>().GetHeroFrameObj().GetComponent<UIHeroFrame>();
        this.m_MyHeroFrame.transform.parent = this.m_EditFrameBtn.transform.parent;
        this.m_MyHeroFrame.transform.localScale = Vector3.one;
        this.m_MyHeroFrame.transform.localPosition = new Vector3(-433f, 180f);
	}
	public void LoadVolumeSetting()
	{
		this.m_MusicSlider.value = Singleton<Setting>.Inst.musicVolume;
		this.m_SoundSlider.value = Singleton<Setting>.Inst.soundVolume;
		this.m_MusicMuteBtn.GetComponent<UIToggle>().value = !Singleton<Setting>.Inst.musicEnable;
		this.m_SoundMuteBtn.GetComponent<UIToggle>().value = !Singleton<Setting>.Inst.soundEnable;
	}
	public void LoadQualitySetting()
	{
		this.SetQuality(Singleton<Setting>.Inst.quality);
	}
	public void LoadSubtitleSetting()
	{
		this.SetSubtitle(Singleton<Setting>.Inst.ShowSubtitle);
	}
	public void LoadLanguageSetting()
	{
		this.SetLineage(Singleton<Setting>.Inst.SoundLanguage);
	}
	/// <summary>
	/// Copies the first seven notification settings into the toggles by index.
	/// m_NotificationsToggle needs at least seven entries, in ENotifications order.
	/// </summary>
	public void LoadNotificationsSetting()
	{
		for (int i = 0; i < 7; i++)
		{
			this.m_NotificationsToggle[i].value = Singleton<Setting>.Inst.GetNotification((ENotifications)((byte)i));
		}
	}
	/// <summary>
	/// Both edit buttons share OnClick_OpenEditIcon, which tells them apart by the clicked object.
	/// The mute, quality, subtitle and language pairs likewise share one handler per group.
	/// </summary>
	private void InitEvent()
	{
		UIEventListener.Get(this.m_EditIconBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_OpenEditIcon);
		UIEventListener.Get(this.m_EditFrameBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_OpenEditIcon);
		UIEventListener.Get(this.m_IconBoxObj.FindChild("G01/Animation/Btn_Yes").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_ChangeIcon);
		UIEventListener.Get(this.m_IconBoxObj.FindChild("G01/Animation/Btn_No").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_CloseIconBox);
		UIEventListener.Get(this.m_MusicMuteBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_Mute);
		UIEventListener.Get(this.m_SoundMuteBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_Mute);
		EventDelegate.Add(this.m_MusicSlider.onChange, new EventDelegate.Callback(this.OnMusicVolumeChange));
		EventDelegate.Add(this.m_SoundSlider.onChange, new EventDelegate.Callback(this.OnSoundVolumeChange));
		UIEventListener.Get(this.m_LowToggle.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_Quality);
		UIEventListener.Get(this.m_MediumToggle.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_Quality);
		UIEventListener.Get(this.m_HighToggle.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_Quality);
		UIEventListener.Get(this.m_SubtitleOnToggle.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_Subtitle);
		UIEventListener.Get(this.m_SubtitleOffToggle.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_Subtitle);
		UIEventListener.Get(this.m_TaiwaneseToggle.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_Language);
		UIEventListener.Get(this.m_MinnanToggle.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_Language);
		UIEventListener.Get(this.m_NotificationsBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_OpenNotifications);
		UIEventListener.Get(this.m_NotificationsObj.FindChild("G01/Animation/Btn_Yes").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_ConfirmNotifications);
		UIEventListener.Get(this.m_NotificationsObj.FindChild("G01/Animation/Btn_No").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_CloseNotifications);
		UIEventListener.Get(this.m_GiftCardBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_GiftCard);
		UIEventListener.Get(this.m_GiftCardObj.FindChild("G01/Animation/Btn_Yes").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_GiftCardSend);
		UIEventListener.Get(this.m_GiftCardObj.FindChild("G01/Animation/Btn_No").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClick_CloseGiftCard);
		// Fires on every edit, so the gift-code input is forced to upper case as the player types.
		EventDelegate.Add(this.m_GiftCardInput.onChange, new EventDelegate.Callback(this.OnGiftCard_Input));
		UIEventListener.Get(this.m_FacebookBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_Facebook);
		UIEventListener.Get(this.m_ServiceBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_m_Service);
		UIEventListener.Get(this.m_LogoutBnt).onClick = new UIEventListener.VoidDelegate(this.OnClick_Logout);
		UIEventListener.Get(this.m_CloseBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_CloseUI);
		UIEventListener.Get(this.m_QuestionBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_Question);
		UIEventListener.Get(this.m_ResourcesBtn).onClick = new UIEventListener.VoidDelegate(this.OnClick_Resources);
	}
	/// <summary>
	/// Passes 2 for a boy and 3 otherwise to the first icon item, and only when more than one icon
	/// item exists.
	/// </summary>
	public void CheckGenderiCON()
	{
		if (this.m_IconScriptList.Count > 1)
		{
			this.m_IconScriptList[0].CheckGenderiCON((Singleton<Role>.Inst.appearanceData.gender == EGender.Boy) ? (byte)2 : (byte)3);
		}
	}
	/// <summary>
	/// Instantiates one UI item per head-icon record. Types 1 and 4 go to the frame list, type 2 to
	/// the icon list, and type 3 to the icon list only when its Option equals the gender code b (2
	/// for a boy, otherwise 1). Each item keeps its record ID as a byte and routes clicks to
	/// OnSlectIcon.
	/// </summary>
	public void CreateIconComponent()
	{
		this.m_FrameScriptList = new List<MIconComponent>();
		this.m_IconScriptList = new List<MIconComponent>();
		byte b = 1;
		if (Singleton<Role>.Inst.appearanceData.gender == EGender.Boy)
		{
			b = 2;
		}
		foreach (HeadIconDataType current in Singleton<Data>.Inst.m_HeadIconData.Values)
		{
			switch (current.Type)
			{
			case 1:
			case 4:
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(this.m_FrameObj) as GameObject;
				gameObject.GetComponent<MIconComponent>().RecordID = (byte)current.ID;
				UIEventListener.Get(gameObject).onClick = new UIEventListener.VoidDelegate(this.OnSlectIcon);
				this.m_FrameScriptList.Add(gameObject.GetComponent<MIconComponent>());
				break;
			}
			case 2:
			case 3:
			{
				// Reads as: accept type 2 unconditionally; accept type 3 only when Option matches.
				// For example, a girl (b = 1) skips a type-3 record whose Option is 2.
				if ((int)current.Type != 3 || (int)current.Option == (int)b)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(this.m_IconObj) as GameObject;
					gameObject.GetComponent<MIconComponent>().RecordID = (byte)current.ID;
					UIEventListener.Get(gameObject).onClick = new UIEventListener.VoidDelegate(this.OnSlectIcon);
					this.m_IconScriptList.Add(gameObject.GetComponent<MIconComponent>());
				}
				break;
			}
			}
		}
		// The list titles are reparented under the first item's scroll view parent so
		// SortScrollViewPos can position them in the same space as the items. This needs at least
		// one frame and one icon item.
		this.m_FrameListTitle1.transform.parent = this.m_FrameScriptList[0].m_ScrollViewParent.transform;
		this.m_FrameListTitle2.transform.parent = this.m_FrameScriptList[0].m_ScrollViewParent.transform;
		this.m_IconListTitle1.transform.parent = this.m_IconScriptList[0].m_ScrollViewParent.transform;
		this.m_IconListTitle2.transform.parent = this.m_IconScriptList[0].m_ScrollViewParent.transform;
		this.m_IconListTitel3.transform.parent = this.m_IconScriptList[0].m_ScrollViewParent.transform;
	}
	/// <summary>
	/// Refreshes the hero frame, when one exists, and the name, level, ID and receive-code labels
	/// from the Role singleton. The experience text and slider appear only when lvData has an entry
	/// for the next level.
	/// </summary>
	public void SetPlayerInfo()
	{
        if (this.m_MyHeroFrame != null)
        {
            this.m_MyHeroFrame.SetPlayRoleInfo();
        }
        this.m_RoleNameLabel.text = Singleton<Role>.Inst.appearanceData.name;
        this.m_RoleLvLabel.text = string.Format(Text.Get(248u), Singleton<Role>.Inst.roleData.level);
		this.m_RoleIDLabel.text = string.Format(Text.Get(249u), Singleton<Role>.Inst.roleId);
		this.m_ReceiveIDLabel.text = string.Format(Text.Get(250u), Singleton<Role>.Inst.roleData.giftCode);
		if (Singleton<Data>.Inst.lvData.ContainsKey((ushort)(Singleton<Role>.Inst.roleData.level + 1)))
		{
			// Experience is shown as a percentage with one decimal: an expRate of 0.456 becomes
			// "45.6" in the formatted text.
			this.m_RoleExpLabel.text = string.Format(Text.Get(253u), (Singleton<Role>.Inst.roleData.expRate * 100f).ToString("#0.0"));
			this.m_ExpSlider.SetActive(true);
		}
		else
		{
			// No next-level entry means the top level is reached. The label reads "0%" and the
			// slider is hidden, though its value is still set below.
			this.m_RoleExpLabel.text = "0%";
			this.m_ExpSlider.SetActive(false);
		}
		this.m_ExpSlider.value = Singleton<Role>.Inst.roleData.expRate;
	}
	/// <summary>
	/// Kind 1 is music and kind 2 is sound; any other kind returns with nothing changed. The label
	/// shows the volume truncated to a whole percent (0.755 gives 75). The mute toggle is set to
	/// the inverse of the enabled flag.
	/// </summary>
	public void SetVolume(byte iKind, float iVolume, bool iIsEnable = true)
	{
		if (iKind != 1)
		{
			if (iKind != 2)
			{
				return;
			}
			Singleton<Setting>.Inst.soundEnable = iIsEnable;
			Singleton<Setting>.Inst.soundVolume = iVolume;
			this.m_SoundVolumeLabel.text = string.Format(Text.Get(253u), (int)(iVolume * 100f));
			this.m_SoundMuteBtn.GetComponent<UIToggle>().value = !Singleton<Setting>.Inst.soundEnable;
		}
		else
		{
			Singleton<Setting>.Inst.musicEnable = iIsEnable;
			Singleton<Setting>.Inst.musicVolume = iVolume;
			this.m_MusicVolumeLabel.text = string.Format(Text.Get(253u), (int)(iVolume * 100f));
			this.m_MusicMuteBtn.GetComponent<UIToggle>().value = !Singleton<Setting>.Inst.musicEnable;
		}
	}
	/// <summary>
	/// Stores the level and posts a centre message only when it differs from the current setting.
	/// The three toggles are always refreshed, so the method also serves as a plain UI sync.
	/// </summary>
	public void SetQuality(EQuality iValue)
	{
		if (Singleton<Setting>.Inst.quality != iValue)
		{
			Singleton<Setting>.Inst.quality = iValue;
			// The message ID is a base plus the enum's numeric value, so each quality level uses a
			// consecutive text ID.
			UIs.AddCenterMessage(Text.Get((uint)(395uL + (ulong)iValue)), false);
		}
		this.m_LowToggle.value = (iValue == EQuality.Low);
		this.m_MediumToggle.value = (iValue == EQuality.Medium);
		this.m_HighToggle.value = (iValue == EQuality.High);
	}
	public void SetSubtitle(bool iIsOn)
	{
		if (Singleton<Setting>.Inst.ShowSubtitle != iIsOn)
		{
			Singleton<Setting>.Inst.ShowSubtitle = iIsOn;
			UIs.AddCenterMessage(iIsOn ? Text.Get(2368u) : Text.Get(2369u), false);
		}
		this.m_SubtitleOnToggle.value = iIsOn;
		this.m_SubtitleOffToggle.value = !iIsOn;
	}
    /// <summary>
    /// Same pattern as SetQuality: Setting.SoundLanguage and the centre message change only on a
    /// real switch, and both language toggles are always re-synced.
    /// </summary>
    public void SetLineage(ELanguage iLanguage)
	{
		if (Singleton<Setting>.Inst.SoundLanguage != iLanguage)
		{
			Singleton<Setting>.Inst.SoundLanguage = iLanguage;
			UIs.AddCenterMessage((iLanguage != ELanguage.Taiwanese) ? Text.Get(535u) : Text.Get(536u), false);
		}
        this.m_TaiwaneseToggle.value = (iLanguage == ELanguage.Taiwanese);
        this.m_MinnanToggle.value = (iLanguage == ELanguage.Minnan);
	}
	/// <summary>
	/// Lays out one icon-box list (kind 1 frames, kind 2 icons; other kinds return at once) in a
	/// grid. The first pass places unlocked items under title 1. The second pass places locked
	/// items under title 2, plus the third icon title for kind 2. Titles stay hidden for a section
	/// with no items, and an empty list stops right after hiding all titles.
	/// </summary>
	public void SortScrollViewPos(byte iKind, List<MIconComponent> iScriptList)
	{
		if (iKind < 1 || iKind > 2)
		{
			return;
		}
		UILabel uILabel = (iKind == 1) ? this.m_FrameListTitle1 : this.m_IconListTitle1;
		UILabel uILabel2 = (iKind == 1) ? this.m_FrameListTitle2 : this.m_IconListTitle2;
		uILabel.SetActive(false);
		uILabel2.SetActive(false);
		this.m_IconListTitel3.SetActive(false);
		if (iScriptList.Count == 0)
		{
			return;
		}
		// Start y, start x, column gap, row gap and column count. Frames use x -188, gap 306, 2
		// columns; icons use x -199, gap 97, 5 columns.
		int num = (iKind == 1) ? 93 : 93;
		int num2 = (iKind == 1) ? -188 : -199;
		int num3 = (iKind == 1) ? 306 : 97;
		int num4 = (iKind == 1) ? 96 : 96;
		int num5 = (iKind == 1) ? 2 : 5;
		for (byte b = 0; b < 2; b++)
		{
			// If the first pass moved y off its starting value of 93, the second section starts a
			// further 86 units lower (row gap 96 minus 10).
			if (b == 1 && num != 93)
			{
				num -= num4 - 10;
			}
			byte b2 = 0;
			int num6 = num2;
			for (byte b3 = 0; (int)b3 < iScriptList.Count; b3++)
			{
				if (b == 0)
				{
					// Lock state is refreshed once, on the first pass, and both passes rely on
					// that result.
					iScriptList[(int)b3].CheckIconLockState();
				}
				// First pass keeps only unlocked items, second pass only locked ones.
				if ((b != 0 || iScriptList[(int)b3].IsUnlock) && (b != 1 || !iScriptList[(int)b3].IsUnlock))
				{
					if (b2 == 0)
					{
						UILabel uILabel3 = (b == 0) ? uILabel : uILabel2;
						uILabel3.SetActive(true);
						uILabel3.transform.localPosition = new Vector3(-249f, (float)num);
						if (iKind == 2 && b == 1)
						{
							this.m_IconListTitel3.SetActive(true);
							this.m_IconListTitel3.transform.localPosition = new Vector3(-109f, (float)(num - 3));
						}
						// A title takes 66 units of height above its first row.
						num -= 66;
					}
					iScriptList[(int)b3].transform.localPosition = new Vector3((float)num6, (float)num);
					b2 += 1;
					// Moves to the next column, or wraps to the first column and drops one row.
					// Frame trace: the first item goes at (-188, 27) after the title, the second
					// at (118, 27), and the third wraps to (-188, -69).
					num6 = ((b2 % num5 != 0) ? (num2 + (int)b2 % num5 * num3) : num2);
					num -= ((b2 % num5 == 0) ? num4 : 0);
				}
			}
		}
		// Springs the scroll view back to the origin so a reopened list starts at the top.
		SpringPanel.Begin(iScriptList[0].m_ScrollViewParent.gameObject, Vector3.zero, 13f).strength = 8f;
		// Scrolling is enabled only when the content runs lower than the 215-unit view height,
		// that is when the final y is below -215.
		iScriptList[0].m_ScrollViewParent.enabled = (215 + num < 0);
	}
	/// <summary>
	/// Highlights the item whose RecordID equals the role's current frame ID (box type 1) or icon
	/// ID (otherwise). Returns true on the first match and false when none matches.
	/// </summary>
	public bool SearchNowSelectIcon(List<MIconComponent> iScriptList)
	{
		byte b = (this.m_IconBoxType == 1) ? Singleton<Role>.Inst.roleData.frameID : Singleton<Role>.Inst.roleData.iconID;
		for (int i = 0; i < iScriptList.Count; i++)
		{
			if ((int)b == iScriptList[i].RecordID)
			{
				this.OnSlectIcon(iScriptList[i].gameObject);
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Opens the icon box for the clicked edit button. The matching list is laid out before the
	/// current selection is searched, because layout refreshes each item's lock state, which
	/// OnSlectIcon checks.
	/// </summary>
	public void OnClick_OpenEditIcon(GameObject iObj)
	{
		this.m_MainUI.SetActive(false);
		this.m_IconBoxObj.SetActive(true);
		if (iObj == this.m_EditFrameBtn)
		{
			this.m_IconBoxType = 1;
			this.m_IconBoxTitleLable.text = Text.Get(252u);
			this.SortScrollViewPos(this.m_IconBoxType, this.m_FrameScriptList);
			this.m_FrameScrollView.SetActive(this.m_IconBoxType == 1);
			if (!this.SearchNowSelectIcon(this.m_FrameScriptList))
			{
				this.m_SelectFrame.SetActive(false);
				return;
			}
		}
		else
		{
			this.m_IconBoxType = 2;
			this.m_IconBoxTitleLable.text = Text.Get(251u);
			this.SortScrollViewPos(this.m_IconBoxType, this.m_IconScriptList);
			// Icon item 0 is highlighted first as a fallback, and only if it is unlocked. A later
			// match from SearchNowSelectIcon moves the highlight to the current icon.
			this.OnSlectIcon(this.m_IconScriptList[0].gameObject);
			this.m_IconScrollView.SetActive(this.m_IconBoxType == 2);
			if (!this.SearchNowSelectIcon(this.m_IconScriptList))
			{
				this.m_SelectFrame.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Ignores locked items. Otherwise it records the item's ID and moves the shared selection
	/// marker under the clicked item, centred at scale one.
	/// </summary>
	public void OnSlectIcon(GameObject iObj)
	{
		MIconComponent component = iObj.GetComponent<MIconComponent>();
		if (!component.IsUnlock)
		{
			return;
		}
		this.m_IconBoxSelectID = component.RecordID;
		this.m_SelectFrame.transform.parent = iObj.transform;
		this.m_SelectFrame.transform.localScale = Vector3.one;
		this.m_SelectFrame.transform.localPosition = Vector3.zero;
		this.m_SelectFrame.SetActive(true);
	}
	/// <summary>
	/// The field not being edited keeps the role's current value, so the packet always carries both
	/// IDs: icon first, then frame.
	/// </summary>
	public void OnClick_ChangeIcon(GameObject iObj)
	{
		byte iFrameID = (this.m_IconBoxType == 1) ? this.m_IconBoxSelectID : Singleton<Role>.Inst.roleData.frameID;
		byte iIconID = (this.m_IconBoxType == 2) ? this.m_IconBoxSelectID : Singleton<Role>.Inst.roleData.iconID;
		Packet packet = new Packet();
		packet.Add(iIconID);
		packet.Add(iFrameID);
		ClientSocket.Send(2, 51, packet, true, true);
	}
	public void OnClick_CloseIconBox(GameObject iObje)
	{
		this.m_MainUI.SetActive(true);
		this.m_IconBoxObj.SetActive(false);
		this.m_IconScrollView.SetActive(false);
		this.m_FrameScrollView.SetActive(false);
	}
	/// <summary>
	/// Slider changes keep the current enabled flag and only update the volume.
	/// </summary>
	public void OnMusicVolumeChange()
	{
		this.SetVolume(1, this.m_MusicSlider.value, Singleton<Setting>.Inst.musicEnable);
	}
	public void OnSoundVolumeChange()
	{
		this.SetVolume(2, this.m_SoundSlider.value, Singleton<Setting>.Inst.soundEnable);
	}
	/// <summary>
	/// Flips the enabled flag of the clicked channel and keeps its current slider volume.
	/// </summary>
	public void OnClick_Mute(GameObject iObj)
	{
		if (iObj == this.m_MusicMuteBtn)
		{
			this.SetVolume(1, this.m_MusicSlider.value, !Singleton<Setting>.Inst.musicEnable);
			return;
		}
		if (iObj == this.m_SoundMuteBtn)
		{
			this.SetVolume(2, this.m_SoundSlider.value, !Singleton<Setting>.Inst.soundEnable);
		}
	}
	public void OnClick_Quality(GameObject iObj)
	{
		if (iObj == this.m_LowToggle.gameObject)
		{
			this.SetQuality(EQuality.Low);
			return;
		}
		if (iObj == this.m_MediumToggle.gameObject)
		{
			this.SetQuality(EQuality.Medium);
			return;
		}
		if (iObj == this.m_HighToggle.gameObject)
		{
			this.SetQuality(EQuality.High);
		}
	}
	public void OnClick_Subtitle(GameObject iObj)
	{
		if (iObj == this.m_SubtitleOnToggle.gameObject)
		{
			this.SetSubtitle(true);
			return;
		}
		if (iObj == this.m_SubtitleOffToggle.gameObject)
		{
			this.SetSubtitle(false);
		}
	}
	public void OnClick_Language(GameObject iObj)
	{
		if (iObj == this.m_TaiwaneseToggle.gameObject)
		{
			this.SetLineage(ELanguage.Taiwanese);
			return;
		}
		// Choosing Minnan applies it first. If the download type is not Full and the AUDIO_TW
		// package is not yet present, it switches back to Taiwanese and asks whether to download
		// that package.
		if (iObj == this.m_MinnanToggle.gameObject)
		{
			this.SetLineage(ELanguage.Minnan);
            if (Singleton<Setting>.Inst.SelectDLType != EBundleDLType.Full && !RMSGlobal.IsDLPackage(EBundlePackage.AUDIO_TW))
			{
                this.SetLineage(ELanguage.Taiwanese);
				UIs.OpenUI<UICheckBox>(new object[] { 
					Text.Get(555u), 
					Text.Get(556u), 
					Text.Get(111u), 
					Text.Get(112u), 
					string.Empty, 
					new UICheckBox.CheckCallback(Callback_DLLanguage), 
					new EBundlePackage[] { EBundlePackage.AUDIO_TW }
				 });
				return;
			}
		}
	}
	/// <summary>
	/// On confirm, opens the bundle downloader with the package array passed through iParam and the
	/// parameterless SetLineage as its callback. On decline, keeps Taiwanese. The check box is
	/// closed in every case.
	/// </summary>
	public void Callback_DLLanguage(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
	{
		UIs.CloseUI<UICheckBox>(new object[0]);
		switch (iResult)
		{
		case UICheckBox.ECheckResult.True:
			UIs.OpenUI<UIDLAssetsBundle>(new object[]
			{
				(EBundlePackage[])iParam,
				new UIDLAssetsBundle.Callback(this.SetLineage),
				544u,
				566u
			});
			return;
		case UICheckBox.ECheckResult.False:
        this.SetLineage(ELanguage.Taiwanese);
			return;
		default:
			return;
		}
	}
    /// <summary>
    /// Matches the UIDLAssetsBundle.Callback signature, so Minnan is applied only after the audio
    /// download completes.
    /// </summary>
    public void SetLineage()
    {
        this.SetLineage(ELanguage.Minnan);
    }
	/// <summary>
	/// Pre-fills the old password from the stored login password, clears both new fields and shows
	/// the account name in the panel label.
	/// </summary>
	public void OnClick_Password(GameObject iObj)
	{
		this.m_MainUI.SetActive(false);
		this.m_PasswordObj.SetActive(true);
		this.m_OldPWInput.value = Singleton<Role>.Inst.loginPassword;
		this.m_NewPWInput.value = string.Empty;
		this.m_CheckNewPWInput.value = string.Empty;
		this.m_PasswordObj.FindChild("G01/Animation/Label").GetComponent<UILabel>().text = string.Format(Text.Get(379u), Singleton<Role>.Inst.loginAccount);
	}
	/// <summary>
	/// Validates in order: each field non-empty, old password matching the stored one, then both
	/// new entries matching. Each failure posts its own message and returns. Comparisons ignore
	/// case, and the sent values are lower-cased.
	/// </summary>
	public void OnClick_EditPassword(GameObject iObj)
	{
		if (string.IsNullOrEmpty(this.m_OldPWInput.value))
		{
			UIs.AddCenterMessage(Text.Get(337u), false);
			return;
		}
		if (string.IsNullOrEmpty(this.m_NewPWInput.value))
		{
			UIs.AddCenterMessage(Text.Get(338u), false);
			return;
		}
		if (string.IsNullOrEmpty(this.m_CheckNewPWInput.value))
		{
			UIs.AddCenterMessage(Text.Get(339u), false);
			return;
		}
		if (string.Compare(this.m_OldPWInput.value, Singleton<Role>.Inst.loginPassword, true) != 0)
		{
			this.m_OldPWInput.value = string.Empty;
			UIs.AddCenterMessage(Text.Get(340u), false);
			return;
		}
		if (string.Compare(this.m_NewPWInput.value, this.m_CheckNewPWInput.value, true) != 0)
		{
			this.m_NewPWInput.value = string.Empty;
			this.m_CheckNewPWInput.value = string.Empty;
			UIs.AddCenterMessage(Text.Get(341u), false);
			return;
		}
		Packet packet = new Packet();
		// A leading byte of 2 is followed by the old and new passwords.
		packet.Add((byte)2);
		packet.Add(this.m_OldPWInput.value.ToLower());
		packet.Add(this.m_NewPWInput.value.ToLower());
		ClientSocket.Send(2, 11, packet, true, true);
	}
	public void OnClick_ClosePassword(GameObject iObj)
	{
		this.m_MainUI.SetActive(true);
		this.m_PasswordObj.SetActive(false);
	}
	public void OnClick_Facebook(GameObject iObj)
	{
		Singleton<SDKFunction>.Inst.CallBinding();
	}
	/// <summary>
	/// Closes the check box and restores the main panel, whatever the result.
	/// </summary>
	private void OnClick_FacebookConfirm(UICheckBox.ECheckResult result, object param, bool extraCheck)
	{
		UIs.CloseUI<UICheckBox>(new object[0]);
		this.m_MainUI.SetActive(true);
	}
	public void OnClick_OpenNotifications(GameObject iObj)
	{
		this.m_MainUI.SetActive(false);
		this.LoadNotificationsSetting();
		this.m_NotificationsObj.SetActive(true);
	}
	/// <summary>
	/// Entries 3 and 4 are not written to Setting here. They are staged in BattleRank and Shake as
	/// bytes (0 when the toggle is on, 1 when off) and sent to the server. The other five go
	/// straight to Setting.
	/// </summary>
	public void OnClick_ConfirmNotifications(GameObject iObj)
	{
		for (int i = 0; i < 7; i++)
		{
			if (i == 3)
			{
				BattleRank = (this.m_NotificationsToggle[i].value ? (byte)0 : (byte)1);
			}
			if (i == 4)
			{
				Shake = (this.m_NotificationsToggle[i].value ? (byte)0 : (byte)1);
			}
			if (i != 3 && i != 4)
			{
				Singleton<Setting>.Inst.SetNotification((ENotifications)((byte)i), this.m_NotificationsToggle[i].value);
			}
		}
		Packet packet = new Packet();
		packet.Add(Shake);
		packet.Add(BattleRank);
		ClientSocket.Send(2, 99, packet, true, true);
		this.OnClick_CloseNotifications(null);
	}

	/// <summary>
	/// Staged by OnClick_ConfirmNotifications. SendSetComeBack reads them back, where 0 means
	/// enabled.
	/// </summary>
	private byte BattleRank = 0;
	private byte Shake = 0;

	/// <summary>
	/// Copies the staged BattleRank and Shake bytes into Setting, turning 0 back into true.
	/// </summary>
	public void SendSetComeBack()
	{
		Singleton<Setting>.Inst.SetNotification(ENotifications.BattleRank, BattleRank == 0);
		Singleton<Setting>.Inst.SetNotification(ENotifications.Shake, Shake == 0);
	}

	public void OnClick_CloseNotifications(GameObject iObj)
	{
		this.m_MainUI.SetActive(true);
		this.m_NotificationsObj.SetActive(false);
	}
	public void OnClick_GiftCard(GameObject iObj)
	{
		this.m_MainUI.SetActive(false);
		this.m_GiftCardObj.SetActive(true);
		this.m_GiftCardInput.value = string.Empty;
	}
	/// <summary>
	/// Six characters sends type 0 and fifteen sends type 1. Any other length clears the input with
	/// a message. Type 0 is refused below level 14. The packet carries the type byte followed by
	/// the upper-cased code.
	/// </summary>
	private void OnClick_GiftCardSend(GameObject iObj)
	{
		if (string.IsNullOrEmpty(this.m_GiftCardInput.value))
		{
			UIs.AddCenterMessage(Text.Get(2131u), false);
			return;
		}
		byte b = 0;
		if (this.m_GiftCardInput.value.Length == 6)
		{
			b = 0;
		}
		else
		{
			if (this.m_GiftCardInput.value.Length != 15)
			{
				UIs.AddCenterMessage(Text.Get(5141u), false);
				this.m_GiftCardInput.value = string.Empty;
				return;
			}
			b = 1;
		}
		if (b == 0 && Singleton<Role>.Inst.roleData.level < 14)
		{
			UIs.AddCenterMessage(string.Format(Text.Get(2075u), new object[0]), false);
			return;
		}
		Packet packet = new Packet();
		packet.Add(b);
		packet.Add(this.m_GiftCardInput.value);
		ClientSocket.Send(2, 7, packet, true, true);
	}
	public void OnClick_CloseGiftCard(GameObject iObj)
	{
		this.m_MainUI.SetActive(true);
		this.m_GiftCardObj.SetActive(false);
	}
	private void OnGiftCard_Input()
	{
		this.m_GiftCardInput.value = this.m_GiftCardInput.value.ToUpper();
	}
	public void OnClick_m_Service(GameObject iObj)
	{
		Singleton<SDKFunction>.Inst.callFbMessager();
	}
	public void OnClick_Logout(GameObject iObj)
	{
		this.m_MainUI.SetActive(false);
		UIs.OpenUI<UICheckBox>(new object[]
		{
			Text.Get(261u),
			Text.Get(329u),
			Text.Get(111u),
			Text.Get(112u),
			string.Empty,
			new UICheckBox.CheckCallback(this.SendLogout)
		});
	}
	/// <summary>
	/// The main panel is restored and the check box closed before the result is checked, so
	/// cancelling returns to the settings view. Only a True result closes this UI, turns off debug
	/// logging, sets notification times and sends the logout message.
	/// </summary>
	private void SendLogout(UICheckBox.ECheckResult result, object param, bool extraCheck)
	{
		this.m_MainUI.SetActive(true);
		UIs.CloseUI<UICheckBox>(new object[0]);
		if (result != UICheckBox.ECheckResult.True)
		{
			return;
		}
		UIs.CloseUI<UISystem>(new object[0]);
		UIDebug.m_IsShowLog = false;
		Notifications.SetNotificationsTime();
		ClientSocket.Send(1, 12, true, true);
	}
	public void OnClick_CloseUI(GameObject iObj)
	{
		UIs.CloseUI<UISystem>(new object[0]);
	}
	public void OnClick_Question(GameObject iObj)
	{
		UIs.OpenUI<UITutorial>(new object[]
		{
			(byte)54
		});
	}
	/// <summary>
	/// Collects every bundle package whose course entry is false and offers to download them. With
	/// nothing left, it sets IsDownLoadAssetsBundle and reports completion instead of opening the
	/// dialog.
	/// </summary>
	public void OnClick_Resources(GameObject iObj)
	{
		if (RMSGlobal.m_IsDownLoadAll)
		{
			UIs.AddCenterMessage(Text.Get(2072u), false);
			return;
		}
		List<EBundlePackage> list = new List<EBundlePackage>();
		foreach (EBundlePackage current in RMSGlobal.m_BundlePackageCourse.Keys)
		{
			if (!RMSGlobal.m_BundlePackageCourse[current])
			{
				list.Add(current);
			}
		}
		if (list.Count == 0)
		{
			RMSGlobal.IsDownLoadAssetsBundle = true;
			UIs.AddCenterMessage(Text.Get(2072u), false);
			return;
		}
		// The list is passed as an array so Callback_DLResources can cast iParam back to
		// EBundlePackage[].
		UIs.OpenUI<UICheckBox>(new object[]
		{
			Text.Get(544u),
			Text.Get(543u),
			Text.Get(111u),
			Text.Get(112u),
			string.Empty,
			new UICheckBox.CheckCallback(this.Callback_DLResources),
			list.ToArray()
		});
	}
	/// <summary>
	/// Only a True result starts the download, with no completion callback. The check box is closed
	/// for every result.
	/// </summary>
	public void Callback_DLResources(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
	{
		UIs.CloseUI<UICheckBox>(new object[0]);
		switch (iResult)
		{
		case UICheckBox.ECheckResult.True:
			UIs.OpenUI<UIDLAssetsBundle>(new object[]
			{
				(EBundlePackage[])iParam,
				null,
				544u,
				545u
			});
			return;
		case UICheckBox.ECheckResult.False:
			return;
		default:
			return;
		}
	}
}
