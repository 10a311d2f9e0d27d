/*
 * Drives one sect tab of the role overview: a header with a sect name and two icons, and eight
 * hero frames showing one page of that sect's role list. Init reads the list for m_Sect from the
 * shared overview info, fills each frame, and names its GameObject heroID_dataIndex_slot.
 * OnClicRole parses that name back to set the owner's role ID and indexes, reload the model, and
 * possibly open upgrade or invite UI. Update calls ChooseBox every frame, which moves the
 * selection outline to the current role's frame and shares it through
 * m_UIOverviewInfo.m_HeroFrame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class MOverviewData : MonoBehaviour {

	/// <summary>
	/// Tab的資料順序
	/// </summary>
	public int m_DataIndex = 0;
	/// <summary>
	/// 隱藏 與 對方派系角色  第幾組
	/// </summary>
	public int m_SectDataIndex = 0;
	/// <summary>
	/// 選取的派系名字
	/// </summary>
	public ESect m_Sect = ESect.ShingTianMen;
	/// <summary>
	/// 對杠派系名稱
	/// </summary>
	private UILabel _MartialName = null;
	/// <summary>
	/// The setter finds and caches the header label on first use. The getter reads that cache, so a
	/// value must be set first.
	/// </summary>
	public string m_MartialName
	{
		get {
			return _MartialName.text;
		}	
		set {
			if (_MartialName == null) 
			{
				_MartialName = this.GetComponent<UILabel>("Btn_TabBak/Animation/Label_1");
			}
			_MartialName.text = value;
		}
	}
	/// <summary>
	/// 對杠派系圖片
	/// </summary>
	private UISprite[] _MartialSpr = new UISprite[2];
	/// <summary>
	/// Setting a name applies it to both header icons and resizes each to its sprite; the getter
	/// returns the first icon's sprite.
	/// </summary>
	public string m_MartialSpr
	{
		get {
			return _MartialSpr[0].spriteName;
		}
		set {
			for (int i = 0; i < 2; i++) 
			{
				if (_MartialSpr[i] == null) {
					_MartialSpr [i] = this.GetComponent<UISprite> ("Btn_TabBak/Animation/ICON" + (i + 1));
				}
				_MartialSpr[i].spriteName = value;
				_MartialSpr[i].MakePixelPerfect ();
			}
		}
	}
	/// <summary>
	/// 角色Tab
	/// </summary>
	private UIHeroFrame[] _HeroFrame = new UIHeroFrame[8];
	/// <summary>
	/// The eight frames are looked up on first read, detected by slot 0 being null. Later reads
	/// return the cached array, which ChooseBox and the name setter also read directly.
	/// </summary>
	public UIHeroFrame[] m_HeroFrame
	{
		get {
			if (_HeroFrame [0] == null) {
				for (int i = 0; i < 8; i++) 
				{
					_HeroFrame[i] = this.GetComponent<UIHeroFrame>("Btn_TabBak/Animation/Object/Btn"+(i+1)+"/HeroFrameObj");
				}
			}
			return _HeroFrame;
		}
	}

	/// <summary>
	/// Tab 位置資料
	/// </summary>
	public ushort[] m_HeroID = new ushort[8];
	/// <summary>
	/// Names last applied to the frames; the public side only writes them.
	/// </summary>
	private string[] _HeroFrameNaim = new string[8];
	public string[] m_HeroFrameNaim 
	{
		// Renames each frame GameObject, which is how OnClicRole later learns the hero ID and
		// indexes. It needs the frames already loaded and at least eight names.
		set {
			_HeroFrameNaim = value;
			for (int i = 0; i < 8; i++) {
				_HeroFrame [i].name = _HeroFrameNaim [i];
			}
		}
	}

	/// <summary>
	/// Runs ChooseBox every frame so the outline follows role changes made elsewhere.
	/// </summary>
	void Update()
	{
		ChooseBox ();
	}

	public void Init()
	{
		List<byte> t_List = new List<byte> ();
		// m_SectDataIndex is a 1-based page: page 2 covers list entries 8 to 15, so slot 1 maps to
		// entry 9.
		int iX = m_SectDataIndex;
		string[] t_HeroFrameNaim = new string[8];
		switch (m_Sect) {
		case ESect.ShingTianMen:
			t_List = UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_ShingTianMenRoleID;
			break;
		case ESect.FengYunGu:
			t_List = UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_FengYunGuRoleID;
			break;
		case ESect.WuJiYiGung:
			t_List = UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_WuJiYiGungRoleID;
			break;
		case ESect.DuLungJiau:
			t_List = UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_DuLungJiauRoleID;
			break;
		case ESect.ShiuanJianMen:
			t_List = UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_ShiuanJianMenRoleID;
			break;
		case ESect.Other:
			t_List = UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_OtherRoleID;
			break;
		// Any other sect returns early and leaves the frames untouched.
		default :
			return;
		}
		D.Log ("------------" + m_Sect + "------------");
		for (int i = 0; i < 8; i++) {
			for (int j = 1; j < 3; j++) {
				// Effect holders from a previous fill are hidden first; ParticleShow reactivates
				// the ones still needed.
				Transform t_Effect_x = m_HeroFrame [i].FindChild ("Effects_" + j.ToString());
				if (t_Effect_x != null) {
					t_Effect_x.SetActive (false);
				}
			}

			// Past the end of the list, the frame shows hero 0, an empty count and bar, and a name
			// starting with 0.
			if (i + (iX - 1) * 8 >= t_List.Count) 
			{
				m_HeroFrame[i].GetComponent<UIHeroFrame> ().SetRelationHeroPic (0,true);
				t_HeroFrameNaim[i] = 
					"0" + "_"
					+ m_DataIndex + "_"
					+ (i + (iX - 1) * 8);
				m_HeroFrame[i].transform.parent.GetComponent<UILabel> ("Label").text = string.Empty;
				m_HeroFrame[i].transform.parent.GetComponent<UISlider> ("ProgressBar/Progress_Bar").value = 0;
			} 
			else if (i + (iX - 1) * 8 < t_List.Count && !Singleton<Data>.Inst.m_HeroData[t_List[i + (iX - 1) * 8]].IsOpen) 
			{
				// A hero that is not open shows its picture and gets the click handler but no
				// shard count; OnClicRole answers it with message 2322.
				m_HeroFrame[i].GetComponent<UIHeroFrame> ().SetRelationHeroPic ((byte)t_List[i + (iX - 1) * 8],true);
				t_HeroFrameNaim[i] = 
					t_List[i + (iX - 1) * 8] + "_"
					+ m_DataIndex + "_"
					+ (i + (iX - 1) * 8);
				m_HeroFrame[i].transform.parent.GetComponent<UILabel> ("Label").text = string.Empty;
				m_HeroFrame[i].transform.parent.GetComponent<UISlider> ("ProgressBar/Progress_Bar").value = 0;
				UIEventListener.Get (m_HeroFrame [i].gameObject).onClick = OnClicRole;
			} 
			else 
			{
				m_HeroFrame[i].GetComponent<UIHeroFrame> ().SetRelationHeroPic ((byte)t_List[i + (iX - 1) * 8],true);
				t_HeroFrameNaim[i] = 
					t_List[i + (iX - 1) * 8] + "_"
					+ m_DataIndex + "_"
					+ (i + (iX - 1) * 8);
				// Only open heroes update m_HeroID, which ChooseBox matches against the current
				// role.
				m_HeroID [i] = t_List [i + (iX - 1) * 8];
				// Owned heroes with enough shards and below 5 stars get sticker 60 and effect 2.
				// Unowned heroes with enough shards get sticker 59 and effect 1. All others clear
				// the sticker.
				if (Singleton<Warrior>.Inst.GetWarriorIndex (m_HeroID [i]) != 0) {
					WarriorSaveData WSitem = Singleton<Warrior>.Inst.GetWarrior (Singleton<Warrior>.Inst.GetWarriorIndex (m_HeroID [i]));
					if (Function.Query_ShardNum (m_HeroID [i]) >= Function.Query_NeedShardNum (m_HeroID [i]) && WSitem.star != 5) {
						m_HeroFrame [i].GetComponent<UIHeroFrame> ().SetStickersIcon (60);
						ParticleShow (m_HeroFrame [i].transform, 2);
					} else {
						m_HeroFrame [i].GetComponent<UIHeroFrame> ().SetStickersIcon (0);
					}
				} else {
					if (Function.Query_ShardNum (m_HeroID [i]) >= Function.Query_NeedShardNum (m_HeroID [i])) {
						m_HeroFrame [i].GetComponent<UIHeroFrame> ().SetStickersIcon (59);
						ParticleShow (m_HeroFrame [i].transform, 1);
					} else {
						m_HeroFrame [i].GetComponent<UIHeroFrame> ().SetStickersIcon (0);
					}
				}
				int t_x = Function.Query_ShardNum (m_HeroID [i]);
				int t_y = Function.Query_NeedShardNum (m_HeroID [i]);
				// Shows shards over the amount needed, so 12 of 40 gives 12/40 and a bar of 0.3.
				m_HeroFrame[i].transform.parent.GetComponent<UILabel> ("Label").text = t_x + "/" + t_y;
				m_HeroFrame[i].transform.parent.GetComponent<UISlider> ("ProgressBar/Progress_Bar").value = (float)t_x / (float)t_y;
				UIEventListener.Get (m_HeroFrame [i].gameObject).onClick = OnClicRole;
			}
		}
		//註冊對應內容
		m_HeroFrameNaim = t_HeroFrameNaim;
	}

	private void OnClicRole(GameObject iObg)
	{
		D.Log ("--------------選取: " + iObg.name + "-------------");

		int x = 0;
		int y = 0;
		string Article = string.Empty;

		// A name of 12_3_9 splits into hero 12, data index 3 and slot 9. The first part is checked
		// for IsOpen before any state changes.
		x = iObg.name.IndexOf("_");
		Article = iObg.name.Remove(0, x + 1);

		if (!Singleton<Data>.Inst.m_HeroData [byte.Parse (iObg.name.Substring (0, x))].IsOpen) {
			UIs.AddCenterMessage(Text.Get(2322), false);
			return;
		}
		// The previous role ID is kept to tell a new pick from a repeat click.
		y = UIs.GetUI<UIRoleMoreInfo>().m_RoleID;
		UIs.GetUI<UIRoleMoreInfo>().m_RoleID = int.Parse(iObg.name.Substring(0, x));
		// Raising the shared flag makes ChooseBox move the outline on its next run.
		UIs.GetUI<UIRoleMoreInfo>().m_UIOverviewInfo.m_IsChooseBox = true;

		x = Article.IndexOf("_");
		UIs.GetUI<UIRoleMoreInfo>().m_DataInx = int.Parse(Article.Substring(0, x));
		Article = Article.Remove(0, x + 1);
		UIs.GetUI<UIRoleMoreInfo>().m_RoleDataInx = int.Parse(Article.Substring(0, Article.Length));
		// A different role stops the playing dialog sound, updates the top label, and loads the
		// model for its star, or for star 1 when not owned.
		if (UIs.GetUI<UIRoleMoreInfo> ().m_RoleID != y) {
			Audio.StopDialogSound ();
			UIs.GetUI<UIRoleMoreInfo> ().SetTopLabelData (ERoleMoreInfo.UIOverviewInfo, Text.Get(20430),UIs.GetUI<UIRoleMoreInfo> ().m_RoleID, true);
			if (Singleton<Warrior>.Inst.GetWarriorIndex ((ushort)UIs.GetUI<UIRoleMoreInfo> ().m_RoleID) != 0) {
				UIs.GetUI<UIRoleMoreInfo> ().m_RoleStar = Singleton<Warrior>.Inst.GetWarrior (Singleton<Warrior>.Inst.GetWarriorIndex ((ushort)UIs.GetUI<UIRoleMoreInfo> ().m_RoleID)).star;
			} else {
				UIs.GetUI<UIRoleMoreInfo> ().m_RoleStar = 1;
			}
			UIs.GetUI<UIRoleMoreInfo> ().Load3DModel (UIs.GetUI<UIRoleMoreInfo> ().m_RoleStar);
		} else {
			// On a repeat click, the model reloads only when the remembered star differs from the
			// owned record's star.
			if (UIs.GetUI<UIRoleMoreInfo> ().m_RoleStar != Singleton<Warrior>.Inst.GetWarrior (Singleton<Warrior>.Inst.GetWarriorIndex ((ushort)UIs.GetUI<UIRoleMoreInfo> ().m_RoleID)).star) {
				UIs.GetUI<UIRoleMoreInfo> ().Load3DModel (UIs.GetUI<UIRoleMoreInfo> ().m_RoleStar);
			}
		}
		// Slot 9 uses frame 9 % 8 = 1. When that frame shows a sticker, an owned role goes to the
		// upgrade view with the overview buttons hidden. An unowned role gets a confirm box whose
		// callback is InviteWarriorCheckCallback with the role ID.
		if (m_HeroFrame [UIs.GetUI<UIRoleMoreInfo> ().m_RoleDataInx % 8].GetComponent<UIHeroFrame> ().m_SprStickers.gameObject.activeSelf) {
			if (Singleton<Warrior>.Inst.GetWarriorIndex ((ushort)UIs.GetUI<UIRoleMoreInfo> ().m_RoleID) != 0) {
				UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_Btn.SetActive (false);
				UIs.GetUI<UIRoleMoreInfo> ().m_UIUpgradeInfo.OnUIUpgradeInfo ();
			} else {
				UIs.OpenUI<UICheckBox>(Text.Get(334),
					string.Format(Text.Get(5134), UIs.GetUI<UIRoleMoreInfo> ().m_RoleName2.GetComponent<UILabel>("Label_1").text + "[-]"),
					Text.Get(111), Text.Get(112),
					string.Empty, new UICheckBox.CheckCallback(Singleton<Warrior>.Inst.InviteWarriorCheckCallback), (ushort)UIs.GetUI<UIRoleMoreInfo> ().m_RoleID);
			}
		}
	}
	
	/// <summary>
	/// Local latch copied from the shared flag and cleared at the end of each ChooseBox run that
	/// gets past the early return.
	/// </summary>
	public bool m_IsChooseBox = false; 		//選取外部調用
	/// <summary>
	/// 框框線
	/// </summary>
	public void ChooseBox()
	{
		// Nothing changes while no role is selected (ID 0) or while neither flag is set.
		if (UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_IsChooseBox) {
			m_IsChooseBox = true;
		}
		if (UIs.GetUI<UIRoleMoreInfo> ().m_RoleID == 0 || m_IsChooseBox != true) {
			return;
		}
		for (int i = 0; i < 8; i++) {
			// Only frames in the wrong state are touched. The matching frame hides the previously
			// shared outline, shows its own, and becomes the shared one; other frames with an
			// outline showing hide it.
			if (UIs.GetUI<UIRoleMoreInfo> ().m_RoleID == m_HeroID [i] && _HeroFrame [i].GetComponent<UIHeroFrame> ().m_SelectObj.activeSelf != true) {//這框框線需要開啟
				if (UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_HeroFrame != null) {
					UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_HeroFrame.m_SelectObj.SetActive (false);
				}
				_HeroFrame [i].GetComponent<UIHeroFrame> ().m_SelectObj.SetActive (true); 
				UIs.GetUI<UIRoleMoreInfo> ().m_UIOverviewInfo.m_HeroFrame = _HeroFrame [i].GetComponent<UIHeroFrame> ();
			} else if (UIs.GetUI<UIRoleMoreInfo> ().m_RoleID != m_HeroID [i] && _HeroFrame [i].GetComponent<UIHeroFrame> ().m_SelectObj.activeSelf != false) {//這框框線需要關閉
				_HeroFrame [i].GetComponent<UIHeroFrame> ().m_SelectObj.SetActive (false);			
			}
		}
		m_IsChooseBox = false;
	}/// <summary>
	/// 特效
	/// </summary>
	/// <param name="iTraf">產生的父物件位置.</param>
	/// <param name="iIndex">選擇特效類別</param>
	public void ParticleShow(Transform iTraf, byte iIndex)
	{
		// Holder names Effects_1 and Effects_2 match the ones Init hides. An existing holder is
		// only reactivated, so its effect is not started twice; a new holder gets effect 5045 for
		// index 1 and 5046 otherwise.
		Transform t_eftransform = iTraf.FindChild ("Effects_" + iIndex.ToString ());
		if (t_eftransform == null) 
		{
			GameObject obj = new GameObject ();
			obj.transform.parent = iTraf; 					
			obj.transform.localPosition = Vector3.zero;
			obj.transform.eulerAngles = new Vector3(0, 0, 0);					
			obj.transform.localScale = Vector3.one;
			obj.name = "Effects_"+iIndex.ToString();
			if (iIndex == 1) 
			{
				Effect.Play((ushort)5045, obj.transform, Vector3.zero, Vector3.zero, 1.0f, EffectIndexType.MyRoles_HeroFrame);
			} 
			else 
			{
				Effect.Play((ushort)5046, obj.transform, Vector3.zero, Vector3.zero, 1.0f, EffectIndexType.MyRoles_HeroFrame);
			}
		}else
		{
			t_eftransform.SetActive (true);
		}
	}
}
