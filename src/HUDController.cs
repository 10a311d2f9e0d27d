/*
 * Keeps the overhead display of one role in step with it: name, guild and title labels,
 * achievement sprite, red dot and two HP bars. Initialization binds a RoleController and sets
 * every element once; UpdateUI then re-anchors and turns the display toward the stage camera and
 * advances the trailing HP bar. UpdateHP moves the real bar at once, and UpdateShowHP lets the
 * trailing bar catch up after a delay. UpdatePosition stacks the labels according to which
 * elements are active. ShowStatusInfo attaches a hit number from UIHUD and fades the hit-type
 * widgets.
 */
using UnityEngine;

public class HUDController : MonoBehaviourEx
{
	public RoleController m_RoleController;
	public UIWidget m_UIWidget;
	public UISprite[] sprite_Career;
	public UIProgressBar progressBar_ShowHP;
	public UIProgressBar progressBar_HP;
	private UIHUD mUIHUD;
	public UISprite Sprite_RedDot;
	public UISprite Sprite_Achievement;
	public UILabel Label_RoleName;
	public UILabel Label_GuildName;
	public UILabel Label_TitleName;
	/// <summary>
	/// Indexed by iHitValueDir in ShowStatusInfo, so callers pass 0 for the left animation or 1 for
	/// the right one.
	/// </summary>
	private static string[] m_Animation = new string[]
	{
		"BloodNumberAni_left",
		"BloodNumberAni_right"
	};
	/// <summary>
	/// Time.time before which the trailing bar holds still; UpdateHP pushes it half a second ahead.
	/// </summary>
	private float updateHpTime = 1f;
	private readonly Color HUDColor_Blue = new Color32(60, 220, 255, 255);
	private readonly Color HUDColor_SkyBlue = new Color32(152, 217, 250, 255);
	private readonly Color HUDColor_Green = new Color32(60, 219, 74, 255);
	private readonly Color HUDColor_DarkGreen = new Color32(50, 200, 100, 255);
	private readonly Color HUDColor_Orange = new Color32(255, 155, 7, 255);
	private readonly Color HUDColor_White = new Color32(255, 255, 255, 255);
	private readonly Color HUDColor_OffWhite = new Color32(252, 250, 210, 255);
	private readonly Color HUDColor_Yellow = new Color32(250, 200, 50, 255);
	private readonly Color HUDColor_FriendlyBlue = new Color32(52, 112, 202, 255);
	private readonly Color HUDColor_EnemyRed = new Color32(255, 85, 85, 255);
	private readonly Color HUDColor_OriginYellow = new Color32(255, 237, 0, 255);
	/// <summary>
	/// Parallel to m_Widget: index i in both arrays means Destiny, Block, then Dodge.
	/// </summary>
	private static EHitFlag[] m_HitFlag = new EHitFlag[]
	{
		EHitFlag.Destiny,
		EHitFlag.Block,
		EHitFlag.Dodge
	};
	/// <summary>
	/// Static scratch array shared by every HUD and refilled on each ShowStatusInfo call.
	/// </summary>
	private static UIWidget[] m_Widget = new UIWidget[3];

	private UIHUD uiHUD
	{
		get
		{
			// Unity's bool test also fails for a destroyed UI, so a lost reference is fetched
			// again.
			if (!this.mUIHUD)
			{
				this.mUIHUD = UIs.GetUI<UIHUD>();
			}
			return this.mUIHUD;
		}
	}

	public void UpdateUI()
	{
		if (!this.m_RoleController)
		{
			return;
		}
		// Turns a hidden HUD back on only while its role is active and alive.
		if (!base.gameObject.activeSelf && this.m_RoleController.gameObject.activeSelf && !this.m_RoleController.isDead)
		{
			base.gameObject.SetActive(true);
		}
		if (this.m_RoleController.hudAnchor)
		{
			base.transform.localPosition = this.m_RoleController.hudAnchor.transform.position;
		}
		// Uses the stage camera angle and rotation so the display faces the camera.
		base.transform.rotation = Quaternion.Euler(new Vector3(Singleton<Stage>.Inst.cameraAngle, Singleton<Stage>.Inst.cameraRotation, 0f));
		this.UpdateShowHP(false);
		this.SetRoleName(true);
	}

	public void Initialization(RoleController iRoleController)
	{
		this.m_RoleController = iRoleController;
		// UpdateHP runs first so the bars' active state is known before UpdateShowHP and the
		// layout read it.
		this.UpdateHP();
		this.UpdateShowHP(true);
		// Setters get false so the layout is computed once, by the final UpdatePosition, after
		// every visibility is decided.
		this.SetRoleName(false);
		this.SetGuildName(false);
		this.SetTitleName(false);
		this.SetAchievement(false);
		this.ShowRedDotPrompt(false);
		this.ShowHUD(true);
		this.UpdatePosition();
	}

	public void ShowHUD(bool iShowHUD)
	{
		if (iShowHUD)
		{
			// Changes only alpha, so the children keep their active state and layout.
			this.m_UIWidget.alpha = 1f;
		}
		else
		{
			this.m_UIWidget.alpha = 0f;
		}
	}

	public void ShowRedDotPrompt(bool iShow)
	{
		this.Sprite_RedDot.gameObject.SetActive(iShow);
		if (!this.Sprite_RedDot.gameObject.activeSelf)
		{
			return;
		}
	}

	public void SetGuildName(bool iUpdatePosition = true)
	{
		if (iUpdatePosition)
		{
			this.UpdatePosition();
		}
		// Shown when a controller exists, the role is the player or guild names are enabled, and
		// the guild name is non-empty.
		this.Label_GuildName.gameObject.SetActive(this.m_RoleController && (this.m_RoleController.isPlayer || Singleton<Setting>.Inst.ShowGuildName) && !string.IsNullOrEmpty(this.m_RoleController.GuildName));
		if (!this.Label_GuildName.gameObject.activeSelf)
		{
			return;
		}
		// For example, a guild name Knights is shown as <Knights>.
		this.Label_GuildName.text = "<" + this.m_RoleController.GuildName + ">";
	}

	public void SetRoleName(bool iUpdatePosition = true)
	{
		if (iUpdatePosition)
		{
			this.UpdatePosition();
		}
		if (Main.state == EScene.Game && Singleton<Stage>.Inst.kind != EStage.GuildChallenge)
		{
			// In the game scene outside guild challenges, visibility depends on the role's kind,
			// not on the name setting.
			this.Label_RoleName.gameObject.SetActive((this.m_RoleController.ownerIsPlayer && !this.m_RoleController.fightingCanControl) || this.m_RoleController.m_IsGeneral || this.m_RoleController.m_IsCaptain);
		}
		else
		{
			this.Label_RoleName.gameObject.SetActive(this.m_RoleController && Singleton<Setting>.Inst.ShowRoleName && !string.IsNullOrEmpty(this.m_RoleController.RoleName));
		}
		// In a guild challenge the text and colours are still written even while the label is
		// hidden.
		if (!this.Label_RoleName.gameObject.activeSelf && Singleton<Stage>.Inst.kind != EStage.GuildChallenge)
		{
			return;
		}
		this.Label_RoleName.text = this.m_RoleController.RoleName;
		// The guild colour is reset each call; only the guild challenge branch overrides it.
		this.Label_GuildName.color = this.HUDColor_OriginYellow;
		switch (Main.state)
		{
		case EScene.Lobby:
			this.Label_RoleName.color = this.HUDColor_White;
			break;
		case EScene.Multiplayer:
			if (this.m_RoleController.isPlayerControl)
			{
				this.Label_RoleName.color = this.HUDColor_Blue;
			}
			else if (Singleton<Friends>.Inst.IsFriend(this.m_RoleController.roleId))
			{
				this.Label_RoleName.color = this.HUDColor_Green;
			}
			else
			{
				this.Label_RoleName.color = this.HUDColor_OffWhite;
			}
			break;
		default:
			// Checked in priority order: a role id of 4, then player-owned, then general or
			// captain, then guild challenge.
			if (this.m_RoleController.roleId == 4u)
			{
				this.Label_RoleName.color = this.HUDColor_DarkGreen;
			}
			else if (this.m_RoleController.ownerIsPlayer)
			{
				this.Label_RoleName.color = this.HUDColor_SkyBlue;
			}
			else if (this.m_RoleController.m_IsGeneral || this.m_RoleController.m_IsCaptain)
			{
				this.Label_RoleName.color = this.HUDColor_Orange;
			}
			else if (Singleton<Stage>.Inst.kind == EStage.GuildChallenge)
			{
				this.Label_RoleName.color = this.HUDColor_OffWhite;
				// A guild matching the player's own guild is drawn friendly blue, any other enemy
				// red.
				if (this.m_RoleController.GuildName == Singleton<Society>.Inst.m_PlayerGuildData.GuildName)
				{
					this.Label_GuildName.color = this.HUDColor_FriendlyBlue;
				}
				else
				{
					this.Label_GuildName.color = this.HUDColor_EnemyRed;
				}
			}
			break;
		}
	}

	public void SetTitleName(bool iUpdatePosition = true)
	{
		if (iUpdatePosition)
		{
			this.UpdatePosition();
		}
		if (Main.state == EScene.Game)
		{
			this.Label_TitleName.gameObject.SetActive((this.m_RoleController.ownerIsPlayer && !this.m_RoleController.fightingCanControl) || this.m_RoleController.m_IsGeneral || this.m_RoleController.m_IsCaptain);
		}
		else
		{
			// TitleName is a text id resolved through Text.Get; 0 means no title.
			this.Label_TitleName.gameObject.SetActive(this.m_RoleController && Singleton<Setting>.Inst.ShowTitleName && this.m_RoleController.TitleName != 0u);
		}
		if (!this.Label_TitleName.gameObject.activeSelf)
		{
			return;
		}
		this.Label_TitleName.text = Text.Get(this.m_RoleController.TitleName);
		this.Label_TitleName.color = this.HUDColor_Yellow;
	}

	public void SetAchievement(bool iUpdatePosition = true)
	{
		if (iUpdatePosition)
		{
			this.UpdatePosition();
		}
		this.Sprite_Achievement.gameObject.SetActive(this.m_RoleController && this.m_RoleController.Achievement != 0);
		if (!this.Sprite_Achievement.gameObject.activeSelf)
		{
			return;
		}
		AchievementData2 achievementData;
		// If the id is missing from the table, the sprite stays visible with its previous sprite
		// name.
		if (Singleton<Data>.Inst.achievementData2.TryGetValue(this.m_RoleController.Achievement, out achievementData))
		{
			this.Sprite_Achievement.spriteName = achievementData.PicStr;
			// Overrides the yellow set by SetTitleName; Initialization calls SetAchievement after
			// SetTitleName, so this colour wins.
			this.Label_TitleName.color = achievementData.GetColor();
		}
	}

	public void UpdateHP()
	{
		if (!this.m_RoleController)
		{
			return;
		}
		float num = (float)this.m_RoleController.CurrentHP;
		float num2 = (float)this.m_RoleController.maxHp;
		// Hidden for generals and at full HP: 500 of 500 hides both bars, while 350 of 500 shows
		// 0.7.
		this.progressBar_HP.gameObject.SetActive(!this.m_RoleController.m_IsGeneral && num != num2);
		this.progressBar_ShowHP.gameObject.SetActive(this.progressBar_HP.gameObject.activeSelf);
		if (!this.progressBar_HP.gameObject.activeSelf)
		{
			return;
		}
		this.progressBar_HP.value = num / num2;
		this.updateHpTime = Time.time + 0.5f;
	}

	private void UpdateShowHP(bool isInit = false)
	{
		if (isInit)
		{
			this.progressBar_ShowHP.value = 1f;
			// Green for player-owned roles or force 1, red otherwise.
			if (this.m_RoleController.ownerIsPlayer || this.m_RoleController.force == 1)
			{
				this.progressBar_HP.foregroundWidget.color = Color.green;
			}
			else
			{
				this.progressBar_HP.foregroundWidget.color = Color.red;
			}
		}
		if (this.updateHpTime > Time.time)
		{
			return;
		}
		if (!this.progressBar_ShowHP.gameObject.activeSelf)
		{
			return;
		}
		if (this.progressBar_HP.value == this.progressBar_ShowHP.value)
		{
			// Once both bars reach 0 the HUD hides itself; UpdateUI can show it again only if the
			// role is alive.
			if (this.progressBar_ShowHP.value == 0f)
			{
				base.gameObject.SetActive(false);
			}
			return;
		}
		// Steps down 0.01 per call without passing the real bar: from 0.80 to 0.70 takes ten
		// calls.
		this.progressBar_ShowHP.value = Mathf.Max(this.progressBar_ShowHP.value - 0.01f, this.progressBar_HP.value);
	}

	public void UpdatePosition()
	{
		// Starts at 6, adding 10 for the HP bar, 35 for the name and 40 for the guild; with all
		// shown, the name sits at 16, the guild at 51 and the title at 91.
		float num = 6f;
		if (this.progressBar_HP.gameObject.activeSelf)
		{
			num += 10f;
		}
		this.Label_RoleName.transform.localPosition = new Vector3(0f, num, 0f);
		if (this.Label_RoleName.gameObject.activeSelf)
		{
			num += 35f;
		}
		this.Label_GuildName.transform.localPosition = new Vector3(0f, num, 0f);
		if (this.Label_GuildName.gameObject.activeSelf)
		{
			num += 40f;
		}
		this.Label_TitleName.transform.localPosition = new Vector3(0f, num, 0f);
	}

	public void ShowStatusInfo(HitFlag iHitFlag, int iHitValue = 0, Color iColor = default(Color), int iHitValueDir = 1)
	{
		UIHUD.NumberInfo number = this.uiHUD.GetNumber();
		if (number == null)
		{
			return;
		}
		// Reparents the number under this HUD and resets its transform so it starts at the HUD
		// origin.
		number.number.transform.parent = base.transform;
		number.number.transform.localPosition = Vector3.zero;
		number.number.transform.localRotation = Quaternion.identity;
		number.number.transform.localScale = Vector3.one;
		// Restores full alpha, since earlier tweens faded these widgets to 0.
		number.m_Dodge.alpha = 1f;
		number.m_Block.alpha = 1f;
		number.m_Destiny.alpha = 1f;
		if (number.label)
		{
			number.m_Animation.Play(m_Animation[iHitValueDir]);
			// Critical hits draw the number at double scale, and a zero value hides the label.
			number.label.transform.localScale = Vector3.one * (iHitFlag.m_Critical ? 2f : 1f);
			number.label.gameObject.SetActive(iHitValue != 0);
			number.label.color = iColor;
			number.label.text = iHitValue.ToString();
		}
		m_Widget[0] = number.m_Destiny;
		m_Widget[1] = number.m_Block;
		m_Widget[2] = number.m_Dodge;
		float num = 0f;
		// Each set flag fades its widget with delays of 0, 0.5, 1.0 in order; if Block and Dodge
		// are set, Block starts at 0 and Dodge at 0.5.
		for (int i = 0; i < m_HitFlag.Length; i++)
		{
			if (iHitFlag[m_HitFlag[i]])
			{
				this.Hotween(m_Widget[i], m_Widget[i].gameObject, num, 1f);
				num += 0.5f;
			}
		}
	}

	private void Hotween(UIWidget iUIWidget, GameObject iGameObject, float iDelayTime = 0f, float iDurationTime = 1f)
	{
		// Fades alpha linearly to 0 over the duration after the delay, keeping the given object
		// enabled during the tween.
		Holoville.HOTween.HOTween.To(iUIWidget, iDurationTime, new Holoville.HOTween.TweenParms().Prop("alpha", 0).Ease(Holoville.HOTween.EaseType.Linear).KeepEnabled(iGameObject).Delay(iDelayTime));
	}
}
