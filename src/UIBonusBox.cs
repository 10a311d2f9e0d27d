/*
 * Shows a sequence of rewards one at a time. It opens with optional parameters: a RewardData
 * array, a byte total count and an end callback. Each close click advances to the next reward, and
 * past the last one it closes the UI. OnCloseUI then runs the callback once and resets the index
 * for the next opening.
 */
using UnityEngine;

public class UIBonusBox : UIController
{
	public delegate void EndCallBack();

	[SerializeField]
	private GameObject m_GetWarrior;

	[SerializeField]
	private UILabel m_Label_WarriorCount;

	[SerializeField]
	private UILabel m_Label_Info;

	[SerializeField]
	private UITexture m_Texture_Warrior;

	[SerializeField]
	private UISlider m_Slider;

	[SerializeField]
	private GameObject m_GetMoney;

	[SerializeField]
	private UILabel m_Label_GetMoney;

	[SerializeField]
	private UITexture m_Texture_Money;

	private byte m_CurRewardIndex;

	private RewardData[] m_RewardDataAy;

	private byte m_AllCount;

	private UIBonusBox.EndCallBack m_CallBack;

	/// <summary>
	/// Both panels start hidden; SetInfo shows the one that matches the current reward.
	/// </summary>
	protected override void OnLoadComplete()
	{
		this.m_GetWarrior.SetActive(false);
		this.m_GetMoney.SetActive(false);
		TextureManager.Load("BG_9057", this.m_Texture_Warrior);
		TextureManager.Load("BG_9056", this.m_Texture_Money);
		Effect.Play(5011, this.m_Texture_Money.transform, default(Vector3), default(Vector3), 1f, 0);
		Effect.Play(5012, this.m_Texture_Money.transform, default(Vector3), default(Vector3), 1f, 0);
		base.OnLoadComplete();
	}

	protected override void OnOpenUI(bool iCallByPrevius, object[] iParamList)
	{
		// Parameters are positional and optional; a missing one keeps its previous value.
		if (iParamList.Length > 0)
		{
			this.m_RewardDataAy = (RewardData[])iParamList[0];
		}
		if (iParamList.Length > 1)
		{
			this.m_AllCount = (byte)iParamList[1];
		}
		if (iParamList.Length > 2)
		{
			this.m_CallBack = (UIBonusBox.EndCallBack)iParamList[2];
		}
		// Textures are reloaded if they were released while the UI was closed.
		if (this.m_Texture_Warrior.mainTexture == null)
		{
			TextureManager.Load("BG_9057", this.m_Texture_Warrior);
		}
		if (this.m_Texture_Money.mainTexture == null)
		{
			TextureManager.Load("BG_9056", this.m_Texture_Money);
		}
		this.SetInfo();
		base.OnOpenUI(iCallByPrevius, iParamList);
	}

	protected override bool OnCloseUI(object[] iParamList)
	{
		if (this.m_CallBack != null)
		{
			this.m_CallBack();
			this.m_CallBack = null;
		}
		this.m_RewardDataAy = null;
		this.m_CurRewardIndex = 0;
		return base.OnCloseUI(iParamList);
	}

	private void SetInfo()
	{
		if (this.m_RewardDataAy == null)
		{
			return;
		}
		// Cash shows parameters[1] as the amount, and Item shows the warrior panel. Any other kind
		// leaves both panels hidden.
		if (this.m_RewardDataAy[(int)this.m_CurRewardIndex].kind == EReward.Cash)
		{
			this.m_GetMoney.SetActive(true);
			this.m_Label_GetMoney.text = this.m_RewardDataAy[(int)this.m_CurRewardIndex].parameters[1].ToString();
		}
		else if (this.m_RewardDataAy[(int)this.m_CurRewardIndex].kind == EReward.Item)
		{
			this.m_GetWarrior.SetActive(true);
			this.m_Label_WarriorCount.text = string.Format(Text.Get(2426u), this.m_AllCount);
			this.m_Label_Info.text = string.Format(Text.Get(2427u), this.m_RewardDataAy[(int)this.m_CurRewardIndex].parameters[1]);
			// The count is shown as a fraction of 100, so 37 fills the slider to 0.37.
			this.m_Slider.value = (float)this.m_AllCount / 100f;
		}
	}

	public void OnClick_Close()
	{
		this.m_GetWarrior.SetActive(false);
		this.m_GetMoney.SetActive(false);
		// Byte index; both panels are hidden first so the next reward shows only its own panel.
		this.m_CurRewardIndex += 1;
		if (this.m_CurRewardIndex < this.m_RewardDataAy.Length)
		{
			this.SetInfo();
		}
		else
		{
			UIs.CloseUI<UIBonusBox>(new object[0]);
		}
	}
}
