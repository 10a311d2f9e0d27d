/*
 * Fills and toggles the role detail panel for the role whose ID is held in
 * m_UIRoleMoreInfo.m_RoleID. OnUIMoreInfo picks a full or an easy view by _IsSonUI, hides every
 * section, then rebuilds the chosen one through UpdateShowRoleData or UpdateShowEasyRoleData,
 * which both use Article for count/max bars. SwitchingDesignationWarrior lets other code set the
 * role ID and indexes before a refresh. SendSetCaptain sends a reordered team so the shown role
 * leads team 0. State is kept on the shared m_UIRoleMoreInfo, whose m_State records whether this
 * panel is showing.
 */
using System.Linq;
using UnityEngine;

public class MMoreInfo : MonoBehaviour
{
	/// <summary>
	/// Owner panel holding the shared role ID, indexes, state, and the fighting and name widgets
	/// this panel repositions.
	/// </summary>
	public UIRoleMoreInfo m_UIRoleMoreInfo = null;

	public Transform m_ContentsUI = null;
	public Transform m_EasyUI = null;

	public Transform m_Button = null;
	public Transform m_Additional = null;

	public Transform m_Fragment = null;
	public Transform m_CloseInfo = null;
	public Transform m_Exp = null;
	public Transform m_BtnExp = null;
	public Transform m_Numerical = null;
	public UILabel m_RoleExplanation = null;

	public Transform m_ContentsNumerical = null;

	public UILabel m_CaptainSkill = null;

	public UILabel m_LabelCaptain = null;

	public Transform m_EasyFragment = null;
	public Transform m_EasyCloseInfo = null;
	public Transform m_EasyStickers = null;
	public Transform m_EasyNumerical = null;
	public UILabel m_EasyRoleExplanation = null;

	/// <summary>
	/// Parent of the two relation effect holders, Effects1 and Effects2, that OnUIMoreInfo builds.
	/// </summary>
	public UIButton m_BtnConnection = null;/// <summary>
	/// 設為隊長需要做的設定
	/// </summary>
	public void OnUIMoreInfo()
	{
		// The full view runs when this panel is not a sub-view, otherwise the reduced easy view is
		// built. Both branches first hide every section so nothing from the other view stays
		// visible.
		if (!m_UIRoleMoreInfo._IsSonUI)
		{
			D.Log("---------角色詳細資訊----------");
			m_UIRoleMoreInfo.CloseUI();
			m_Button.gameObject.SetActive(false);
			m_Additional.gameObject.SetActive(false);
			m_ContentsUI.gameObject.SetActive(false);
			m_EasyUI.gameObject.SetActive(false);
		  m_BtnExp.SetActive(false);

			gameObject.SetActive(true);

			m_UIRoleMoreInfo.SetTopLabelData(ERoleMoreInfo.UIMoreInfo, Text.Get(242), m_UIRoleMoreInfo.m_RoleID);

			m_UIRoleMoreInfo.m_Fighting.SetActive(true);
			// Places the fighting panel at a fixed local offset and tints its background pure red
			// for this view.
			m_UIRoleMoreInfo.m_Fighting.localPosition = new Vector3(-150, 0, -800);
			m_UIRoleMoreInfo.m_Fighting.FindChild("Basemap").GetComponent<UISprite>().color = new Color32(255, 0, 0, 255);

			m_UIRoleMoreInfo.m_RoleName.FindChild("Label_1").transform.localPosition = new Vector3(-455, -60, 0);

			// Red dots are refreshed for buttons 1, 2, 3 and 5 for this role; button 4 gets none
			// here.
			Singleton<RedDotMessage>.Inst.SetRedDot(m_Button.FindChild ("Btn_1/Animation/Background/Sprite_ChatTip"), ERedDotInfo.RoleMoreInfoUpgrade, false, m_UIRoleMoreInfo.m_RoleID);
			Singleton<RedDotMessage>.Inst.SetRedDot (m_Button.FindChild ("Btn_2/Animation/Background/Sprite_ChatTip"), ERedDotInfo.RoleMoreInfoEquipment, false, m_UIRoleMoreInfo.m_RoleID);
			Singleton<RedDotMessage>.Inst.SetRedDot (m_Button.FindChild ("Btn_3/Animation/Background/Sprite_ChatTip"), ERedDotInfo.WarriorSkill, false, m_UIRoleMoreInfo.m_RoleID);
			Singleton<RedDotMessage>.Inst.SetRedDot (m_Button.FindChild ("Btn_5/Animation/Background/Sprite_ChatTip"), ERedDotInfo.PermanentRed, false, m_UIRoleMoreInfo.m_RoleID);

			m_Button.gameObject.SetActive(true);
			m_Additional.gameObject.SetActive(true);
			m_ContentsUI.gameObject.SetActive(true);
			// The exp button appears only when the player holds at least one item from the
			// permanent exp pill list.
			if (Function.CheckItemArray (Consts.Permanent_ExpPill_Item_Array) > 0) {
				m_BtnExp.SetActive (true);
			} else {
				m_BtnExp.SetActive (false);
			}

			// Two effect holders under the connection button are found by name or created once. A
			// holder that exists but has no children gets its effect played again, so a live
			// effect is never stacked with a second one.
			Transform[] t_TransformAy = new Transform[2];
			for (int i = 1; i < 3; i++) {
				t_TransformAy [i - 1] = m_BtnConnection.FindChild ("Effects" + i.ToString ());
				if (t_TransformAy [i - 1] == null) {
					GameObject t_Efobj = new GameObject ();
					t_Efobj.transform.parent = m_BtnConnection.transform;
					t_Efobj.transform.localPosition = Vector3.zero;
					t_Efobj.transform.localScale = Vector3.one;
					t_Efobj.name = "Effects" + i.ToString ();
					t_TransformAy [i - 1] = t_Efobj.transform;
					if (i == 1) {
						Effect.Play (5108, true, 5, t_TransformAy [i - 1], Vector3.zero, Vector3.zero, 1.0f, 1.0f, 0.0f, 0.0f, null, EffectIndexType.RelationHeroFrame_RelationHero, true, 3);
					} else {
						Effect.Play (5106, true, 5, t_TransformAy [i - 1], Vector3.zero, Vector3.zero, 1.0f, 1.0f, 0.0f, 0.0f, null, EffectIndexType.RelationHeroFrame_Call, true, 3);
					}
				} else {
					if (t_TransformAy [i - 1].childCount == 0) {
						if (i == 1) {
							Effect.Play (5108, true, 5, t_TransformAy [i - 1], Vector3.zero, Vector3.zero, 1.0f, 1.0f, 0.0f, 0.0f, null, EffectIndexType.RelationHeroFrame_RelationHero, true, 3);
						} else {
							Effect.Play (5106, true, 5, t_TransformAy [i - 1], Vector3.zero, Vector3.zero, 1.0f, 1.0f, 0.0f, 0.0f, null, EffectIndexType.RelationHeroFrame_Call, true, 3);
						}
					}
				}
			}

			// The count of active hero relations picks the holder to show: 0 hides both, 1 shows
			// Effects1, 2 shows Effects2. Any other value leaves both as they were.
			switch (Function.GetHeroRelationActiveNum ((byte)m_UIRoleMoreInfo.m_RoleID)) {
			case 0:
				t_TransformAy [0].SetActive (false);
				t_TransformAy [1].SetActive (false);
				break;
			case 1:
				t_TransformAy [0].SetActive (true);
				t_TransformAy [1].SetActive (false);
				break;
			case 2:
				t_TransformAy [0].SetActive (false);
				t_TransformAy [1].SetActive (true);
				break;
			}

			UpdateShowRoleData ();
		}else {
			// The easy view fills shards, attributes and description first, and its container is
			// shown only after that.
			D.Log("---------角色簡易資訊----------");
			m_UIRoleMoreInfo.CloseUI();
			m_Button.gameObject.SetActive(false);
			m_Additional.gameObject.SetActive(false);
			m_ContentsUI.gameObject.SetActive(false);
			m_EasyUI.gameObject.SetActive(false);
			m_BtnExp.SetActive(false);

			gameObject.SetActive(true);

			m_UIRoleMoreInfo.SetTopLabelData(ERoleMoreInfo.UIMoreInfo, Text.Get(242), m_UIRoleMoreInfo.m_RoleID);

			UpdateShowEasyRoleData ();

			m_EasyUI.gameObject.SetActive (true);
		}
		// Set in both branches so the owner can tell this panel is showing; OffUIMoreInfo resets
		// it.
		m_UIRoleMoreInfo.m_State = ERoleMoreInfo.UIMoreInfo;
	}/// <summary>
	/// 關閉UI
	/// </summary>
	public void OffUIMoreInfo()
	{
		// Hides the same four sections that OnUIMoreInfo shows and resets the owner state to Zero;
		// this object itself stays active.
		m_Button.gameObject.SetActive(false);
		m_Additional.gameObject.SetActive(false);
		m_ContentsUI.gameObject.SetActive(false);
		m_EasyUI.gameObject.SetActive(false);
		m_UIRoleMoreInfo.m_State = ERoleMoreInfo.Zero;
	}/// <summary>
	/// 字彙條資料
	/// </summary>
	private void UpdateShowRoleData()
	{
		// Reads the owned save record directly, so this view expects a role the player owns.
		WarriorSaveData WSitem = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID));

		string FightingText = string.Empty;
		m_UIRoleMoreInfo.m_Fighting.GetComponent<UILabel>("Label_2").text = WSitem.Fighting.ToString();//戰力

		// The role leads team 0 when it sits in slot 0 of that team's hero list, which shows text
		// 380; any other role gets 381.
		if (m_UIRoleMoreInfo.m_RoleID == Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[0].HeroIDAy[0]) {
			m_LabelCaptain.text = Text.Get (380);
		} else {
			m_LabelCaptain.text = Text.Get (381);
		}

		// Captain effect text grows with star. Stars 1 to 3 use one entry at star-1 (star 2 reads
		// entry 1), star 4 joins entries 3 and 4, and star 5 joins 5 and 6 with " ; ". Any other
		// star leaves the label empty.
		if (WSitem.star < 4) {
			FightingText = Extension.GetAttributeText (Singleton<Data>.Inst.m_HeroData [(byte)m_UIRoleMoreInfo.m_RoleID].CaptainEffect [WSitem.star - 1], "[FCFAD2]");
		} else if (WSitem.star == 4) {
			FightingText = Extension.GetAttributeText (Singleton<Data>.Inst.m_HeroData [(byte)m_UIRoleMoreInfo.m_RoleID].CaptainEffect [3], "[FCFAD2]");
			FightingText += " ; " + Extension.GetAttributeText (Singleton<Data>.Inst.m_HeroData [(byte)m_UIRoleMoreInfo.m_RoleID].CaptainEffect [4], "[FCFAD2]");
		} else if (WSitem.star == 5) {
			FightingText = Extension.GetAttributeText (Singleton<Data>.Inst.m_HeroData [(byte)m_UIRoleMoreInfo.m_RoleID].CaptainEffect [5], "[FCFAD2]");
			FightingText += " ; " + Extension.GetAttributeText (Singleton<Data>.Inst.m_HeroData [(byte)m_UIRoleMoreInfo.m_RoleID].CaptainEffect [6], "[FCFAD2]");
		}

		m_CaptainSkill.text = FightingText;

		Article(m_Fragment, (uint)Function.Query_ShardNum((ushort)m_UIRoleMoreInfo.m_RoleID), (uint)Function.Query_NeedShardNum((ushort)m_UIRoleMoreInfo.m_RoleID));//碎片

		// At 5 stars the capped notice shows and the shard count text is cleared, while the bar
		// keeps its value.
		if(WSitem.star == 5)
		{
      m_CloseInfo.gameObject.SetActive(true);
			m_Fragment.GetComponent<UILabel>("Label_2").text = string.Empty;
		}
		else
		{
      m_CloseInfo.gameObject.SetActive(false);
		}

		// The bar tracks progress toward the next level's knight exp. At level 59 with 60 levels
		// in lvData it uses entry 60; past the last level, Article(0, 0) hides the count text.
		if (WSitem.level + 1 <= Singleton<Data>.Inst.lvData.Count)
		{
			Article(m_Exp, WSitem.exp, Singleton<Data>.Inst.lvData[(ushort)(WSitem.level + 1)].m_KnightExp);
		} 
		else
		{
			Article(m_Exp, 0, 0);
		}

		m_RoleExplanation.text = Text.Get(Singleton<Data>.Inst.m_HeroData[(byte)m_UIRoleMoreInfo.m_RoleID].ExplainStrIndex);//描述

		// Five base stats and fourteen advanced values are filled by the formulas. Advanced slot 0
		// goes on the first numeric label.
		int[] OriAttributeAy = new int[5];
		int[] BaseAttributeAy = new int[5];
		int[] AdvBaseAttributeAy = new int[14];
	
		uint[] NumericalTextIDAy = new uint[] { 20505, 1002, 1003, 1004, 1005, 1006 };

		FightFormula.GetOriBaseAttribute(WSitem, ref OriAttributeAy);
		FightFormula.GetBaseAttribute(WSitem, ref BaseAttributeAy);
		FightFormula.GetAdvAttribute(WSitem, ref AdvBaseAttributeAy);

		// Label 1 shows advanced slot 0 under text 20505. Labels 2 to 6 show the original stat
		// with the base stat in green brackets, so label 3 reads entry 1 of each array.
		for (int i = 0; i < 6; i++) 
		{
			if (i == 0) {
				m_Numerical.GetComponent<UILabel> ("Label_" + (i + 1)).text = "[fcfad2]" + Text.Get (NumericalTextIDAy [i]) + " : [-][6cff00]" + AdvBaseAttributeAy [0];
			} else {
				m_Numerical.GetComponent<UILabel> ("Label_" + (i + 1)).text = "[fcfad2]" + Text.Get (NumericalTextIDAy [i]) + " : [-]" + OriAttributeAy [i - 1] + "[6cff00]" + "(" + BaseAttributeAy [i - 1] + ")";			
			}
		}

		// Advanced labels 1 to 13 map to array slots 1 to 13 and enum values 1 to 13. Rate
		// attributes are divided by 100, so 1250 shows as 12.5.
		for (int i = 0; i < 13; i++) 
		{
			string article = string.Empty;
			if (((EAdvAttribute)(byte)(i + 1)).IsShowRate ())
			{
				article = (AdvBaseAttributeAy [i + 1] * 0.01).ToString ();
			}else
			{
				article = AdvBaseAttributeAy [i + 1].ToString ();
			}
			m_ContentsNumerical.GetComponent<UILabel> ("Label_" + (i + 1)).text = "[fbef66]" + article;
		}
	}/// <summary>
	/// 簡易介面
	/// </summary>
	private void UpdateShowEasyRoleData()
	{
		// GetWarriorIndex returning 0 means the role is not owned. In that case a fresh record
		// with star 1 and level 1 is built so the formulas still get input.
		WarriorSaveData WSitem = new WarriorSaveData();
		bool IsHave = false;
		if (Singleton<Warrior>.Inst.GetWarriorIndex ((ushort)m_UIRoleMoreInfo.m_RoleID) != 0) {
			IsHave = true;	
		}
		if (IsHave) {
			WSitem = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort)m_UIRoleMoreInfo.m_RoleID));
		} else {
			WSitem.npcId = (ushort)m_UIRoleMoreInfo.m_RoleID;
			WSitem.star = 1;
			WSitem.level = 1;
		}

		Article(m_EasyFragment, (uint)Function.Query_ShardNum((ushort)m_UIRoleMoreInfo.m_RoleID), (uint)Function.Query_NeedShardNum((ushort)m_UIRoleMoreInfo.m_RoleID));//碎片

		if(WSitem.star == 5)
		{
			m_EasyCloseInfo.gameObject.SetActive(true);
			m_EasyFragment.GetComponent<UILabel>("Label_2").text = string.Empty;
		}
		else
		{
			m_EasyCloseInfo.gameObject.SetActive(false);
		}

		// The stickers follow the capped notice, so both show only at 5 stars.
		m_EasyStickers.gameObject.SetActive (m_EasyCloseInfo.gameObject.activeSelf);

		// Starts as null, so the indexing below depends on GetOriBaseAttribute assigning an array
		// through the ref parameter.
		int[] OriAttributeAy = null;

		uint[] NumericalTextIDAy = new uint[] { 1002, 1003, 1004, 1005, 1006 };
		int[] BaseAttributeAy = new int[5];

		FightFormula.GetOriBaseAttribute(WSitem, ref OriAttributeAy);
		// Base stats are read only for owned roles; unowned roles show the original stat without
		// the green bracket.
		if (IsHave) {
			FightFormula.GetBaseAttribute (WSitem, ref BaseAttributeAy);
		}

		for (int i = 0; i < 5; i++) 
		{
			if (IsHave) {
				m_EasyNumerical.GetComponent<UILabel> ("Label_" + (i + 1)).text = "[fcfad2]" + Text.Get (NumericalTextIDAy [i]) + " : [-]" + OriAttributeAy [i] + "[6cff00]" + "(" + BaseAttributeAy [i] + ")";			
			} else {
				m_EasyNumerical.GetComponent<UILabel> ("Label_" + (i + 1)).text = "[fcfad2]" + Text.Get (NumericalTextIDAy [i]) + " : [-]" + OriAttributeAy [i];			
			}
		}

		m_EasyRoleExplanation.text = Text.Get(Singleton<Data>.Inst.m_HeroData[(byte)m_UIRoleMoreInfo.m_RoleID].ExplainStrIndex);//描述
	}
	/// <summary>
	/// 相關數據公用
	/// </summary>
	private void Article(Transform iTransform, uint iExp, uint IExpMax)
	{
		// Fills a bar and its count label: 30 of 120 gives a bar of 0.25 and the text 30/120. With
		// a max of 0 the label is hidden, which happens past the last level.
		iTransform.GetComponent<UISlider> ("Progress_Bar").value = (float)iExp / (float)IExpMax;
		iTransform.GetComponent<UILabel>("Label_2").text = "[ffb996]"+iExp.ToString()+"/"+IExpMax.ToString();
		iTransform.GetComponent<UILabel>("Label_2").SetActive(IExpMax == 0 ? false : true);
	}/// <summary>
	/// 進經驗單介面
	/// </summary>
	public void OnColickExp()
	{
		D.Log ("------------經驗單介面--------------");
		UIs.OpenUI<UITeamHero>();
	}/// <summary>
	/// 送網路協定
	/// </summary>
	public void SendSetCaptain()
	{
		D.Log ("------------送8_10協定--------------");
		Packet t_Packet = new Packet ();
		// Works on a new array, so the stored team 0 list stays unchanged here.
		uint[] HeroIDAy = Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo [0].HeroIDAy;
		uint[] t_HeroIDAy = new uint[HeroIDAy.Length];
		// If the role already leads, message 2233 shows and nothing is sent.
		if (HeroIDAy [0] == m_UIRoleMoreInfo.m_RoleID) {
			UIs.AddCenterMessage(Text.Get(2233), false);
			return;
		} else {
			// The role's old slot takes the current leader, then slot 0 takes the role, so [5, 8,
			// 12] with role 12 becomes [12, 8, 5]. A role not in the team only overwrites slot 0,
			// so [5, 8, 12] with role 20 becomes [20, 8, 12].
			for (int i = 0; i < HeroIDAy.Length; i++) {
				t_HeroIDAy [i] = HeroIDAy [i];
				if (t_HeroIDAy [i] == m_UIRoleMoreInfo.m_RoleID) {
					//讓位
					t_HeroIDAy [i] = t_HeroIDAy [0];
				}
			}
			//放置
			t_HeroIDAy [0] = (uint)m_UIRoleMoreInfo.m_RoleID;
		}
		// The packet holds team number 1 and then the first three IDs, so HeroIDAy needs at least
		// three entries.
		t_Packet.Add ((byte)1);
		for (int j = 0; j < 3; j++) {
			t_Packet.Add (t_HeroIDAy [j]);
			D.Log ("隊伍" + (byte)1 + " ; 隊員" + j + " ; ID: " + t_HeroIDAy [j]);
		}
			
		ClientSocket.Send((byte)NetworkCommand.HeroSetTeam, (byte)HeroTeamCommand.DepolySaveTeam, t_Packet, true);
	}

	/// <summary>
	/// 外部調用
	/// </summary>
	public void SwitchingDesignationWarrior(bool iBool, ERoleMoreInfo iERoleMoreInfo, int iID, int iIndex,int iDataIndex)
	{
		// Stores the role and indexes on the owner before the refresh that reads them.
		m_UIRoleMoreInfo.m_RoleID = iID;
		m_UIRoleMoreInfo.m_DataInx = iIndex;
		m_UIRoleMoreInfo.m_RoleDataInx = iDataIndex;
		// The check runs before _IsSonUI is overwritten, so it sees the previous mode; entering
		// the sub-view calls ReturnUI on UIMyRoles when that UI is open.
		if (iBool && !m_UIRoleMoreInfo._IsSonUI && !m_UIRoleMoreInfo._IsSonUI)
		{
			if (UIs.GetUI<UIMyRoles> () != null) {
				UIs.GetUI<UIMyRoles> ().ReturnUI ();
			} else {
				if (!iBool && m_UIRoleMoreInfo._IsSonUI) {
					UIs.OpenUI<UIMyRoles>(EMyRolesState.MyRoles);
				}
			}
		}
		m_UIRoleMoreInfo._IsSonUI = iBool;
		m_UIRoleMoreInfo.m_IsOpenUISetValue = true;
		// The refresh receives the mode, state, ID and data index, after m_IsOpenUISetValue is
		// raised.
		UIs.GetUI<UIRoleMoreInfo>().DataUpdate(true, new object[] { iBool, iERoleMoreInfo, iID, iDataIndex });
	}
}
