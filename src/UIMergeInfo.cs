/*
 * Shows how an item is made or upgraded: a product icon, up to three material slots, a cost label
 * and a merge button, or, when the chosen item has no merge recipe, a scrolling list of where it
 * can be obtained. Init must run first, since it builds the frames, the breadcrumb stack and list,
 * and the detail scroll view that every later call uses. SetMergeInfo loads an item and its
 * recipe, resets the breadcrumb trail and shows the panel. Clicking a material or a breadcrumb
 * goes through SetMaterialInfo, which redraws the view and pushes onto or pops the trail. The
 * button handlers read the shared m_ItemData, m_MergeData and m_OriItemData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 精製情報の UI スクリプト。
/// </summary>
public class UIMergeInfo : MonoBehaviour
{
	#region 定数
	private const int	PRODUCT_POS_X = 0;
	private const int	PRODUCT_POS_Y = 100;
	/// <summary>
	/// Number of material slots built by InitMaterialItem; SetMergeDetail fills them in order with
	/// the recipe's nonzero material IDs.
	/// </summary>
	private const byte	MATERIAL_NUM = 3;
	private const int	MATERIAL_START_POS_X = -100;
	private const int	MATERIAL_START_POS_Y = 0;
	private const int	MATERIAL_GAP_X = 100;
	/// <summary>
	/// Once the breadcrumb trail holds this many entries, dragging is enabled and the strip is
	/// shifted left by CheckDragScrollView.
	/// </summary>
	private const int	DRAG_SCROLLVIEW_ENABLE_NUM = 4;
	/// <summary>
	/// Breadcrumb x is -130 + index * 90, so index 0 sits at -130, index 1 at -40 and index 2 at
	/// 50.
	/// </summary>
	private const int	DRAG_MATERIAL_POS_X = -130;
	private const int	DRAG_MATERIAL_POS_Y = 0;
	private const int	DRAG_MATERIAL_POS_GAP = 90;
	private const int	DETAIL_ITEM_GAP_X = 0;
	private const int	DETAIL_ITEM_GAP_Y = 70;
	/// <summary>
	/// Base left offset for the breadcrumb strip; with 5 entries the target x is -(10 + (5 - 4) *
	/// 90) = -100.
	/// </summary>
	private const int	SPRINGPANEL_START_POS_X = 10;
	#endregion

	private UIItemFrame	m_ProductScript;
	public UILabel		m_productNumLabel;
	private int			m_ProductNum;

	public GameObject		m_MaterialBakObj;
	public UIMaterialItem[]	m_MaterialScriptAy;
	
	public UIDragMaterialItem				m_DragMaterialBak;
	public UIScrollView						m_DragParentScript;
	/// <summary>
	/// Breadcrumb trail of the materials visited; the bottom is the item given to SetMergeInfo and
	/// the top is the one shown now.
	/// </summary>
	private Stack<MaterialData>				m_DragMaterialDataStack;
	/// <summary>
	/// Pooled breadcrumb views, where index 0 matches the bottom of the stack; the shown code only
	/// ever adds to this list.
	/// </summary>
	private List<UIDragMaterialItem>		m_DragMaterialList;


	public UIScrollViewEx					m_DetailScrollEx;
	public GameObject						m_DetailObjBak;
	public List<UIMergeDetailItem>			m_DetailItemScriptList;
	public List<DetailItemData>				m_DetailDataList;
	
	public UILabel							m_ItemNameLabel;
	public UILabel							m_MergePriceLabel;
	public UILabel							m_MergeBtnNamelabel;
	public UILabel							m_UITitleNamelabel;
	public UILabel							m_SpendTitleLabel;
	public GameObject						m_MergeBtnObj;
	public GameObject						m_BackBtnObj;
	public UIScrollView						m_ScrollView;
	public GameObject						m_EachMergeItemBak;
	public GameObject						m_MergeObj;
	public GameObject						m_WhereGetObj;
	public GameObject						m_BGObj;

	/// <summary>
	/// Item for the recipe's first material, set only in SetMergeInfo; the upgrade branch of
	/// OnMergeBtnClicked checks money and materials against it.
	/// </summary>
	private ItemData						m_OriItemData;
	private ItemData						m_ItemData;
	private MergeData						m_MergeData;
	public UIPropsWarrioHintSet				m_HintScript;

	/// <summary>
	/// Last selected material; CheckDragMaterialList uses it to decide whether to push or to trim
	/// the trail.
	/// </summary>
	public MaterialData						m_NowMaterialData;

	public GameObject						m_NoDetailLabelObj;

	// 初期化
	public void Init ()
	{
		// Must run before SetMergeInfo, which clears m_DragMaterialDataStack and fills the frames
		// created here.
		InitProductItem();
		InitMaterialItem();
		InitDragMaterialItem();
		InitDetailScrollView();
		InitBtnEvent();
	}
	
	// 初期化
	//   -商品アイコン
	private void InitProductItem()
	{
		UIFrame uiFrame = UIs.GetUI<UIFrame>();
		// The product frame comes from UIFrame and is reparented under m_MergeObj at (0, 100),
		// above the material row.
		GameObject itemFrameObj	= uiFrame.GetItemFrameObj(false, false, false, false, false, false, false, false);
		itemFrameObj.transform.parent = m_MergeObj.transform;
		itemFrameObj.transform.localPosition = new Vector3 (PRODUCT_POS_X, PRODUCT_POS_Y, 0.0f);
		itemFrameObj.transform.localScale = Vector3.one;
		itemFrameObj.SetActive(true);
		m_ProductScript = itemFrameObj.GetComponent<UIItemFrame>();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void InitMaterialItem ()
	{
		m_MaterialScriptAy = new UIMaterialItem[MATERIAL_NUM];
		for (int i = 0; i < MATERIAL_NUM; i++) {
			GameObject materialObj = Instantiate(m_MaterialBakObj,Vector3.zero,Quaternion.identity) as GameObject;
			materialObj.transform.parent = m_MergeObj.transform;
			// For i = 0, 1, 2 the slots land at x = -100, 0 and 100.
			materialObj.transform.localPosition = new Vector3(MATERIAL_START_POS_X + (MATERIAL_GAP_X * i), 0, 0);
			materialObj.transform.localScale = Vector3.one;
			materialObj.SetActive(true);
			UIMaterialItem materialScript = materialObj.GetComponent<UIMaterialItem>();
			materialScript.Init();
			// Clicks land on the "Material" child, and OnMaterialClicked reads its UIItemFrame to
			// get the MaterialData.
			UIEventListener.Get(materialScript.FindChild("Material").gameObject).onClick = OnMaterialClicked;
			m_MaterialScriptAy[i] = materialScript;
		}
	}

	/// <summary>
	/// ドラック素材の初期化
	/// </summary>
	private void InitDragMaterialItem ()
	{
		m_DragMaterialDataStack = new Stack<MaterialData>();
		m_DragMaterialList = new List<UIDragMaterialItem>();
		m_DragMaterialBak.Init();
	}

	/// <summary>
	/// 詳細スクロールの初期化
	/// </summary>
	private void InitDetailScrollView()
	{
		m_DetailItemScriptList = new List<UIMergeDetailItem>();
		m_DetailDataList = new List<DetailItemData>();
		// At this point m_DetailDataList is empty, so the view starts with zero entries;
		// SetItemDetail later calls RsInit with the real count, and OnSetDetailData fills each
		// pooled row.
		m_DetailScrollEx.InitGetComponent<UIMergeDetailItem>(1, 9, 
		                              new Vector2(DETAIL_ITEM_GAP_X, DETAIL_ITEM_GAP_Y), m_DetailObjBak.transform.localPosition,
		                              m_DetailDataList.Count, m_DetailObjBak.transform, OnSetDetailData,
		                              ref m_DetailItemScriptList, OnDetailItemClicked);
	}

	/// <summary>
	/// ボタンのイベントを登録
	/// </summary>
	private void InitBtnEvent ()
	{
		UIEventListener.Get(m_MergeBtnObj).onClick = OnMergeBtnClicked;
		UIEventListener.Get(m_BackBtnObj).onClick = OnBackBtnClicked;
		UIEventListener.Get(m_BGObj).onClick = OnBGClicked;
	}

	/// <summary>
	/// ドラック素材の生成
	/// </summary>
	private void InstDragMaterialObj()
	{
		GameObject dragMaterialObj = Instantiate(m_DragMaterialBak.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		dragMaterialObj.transform.parent = m_DragParentScript.transform;
		dragMaterialObj.transform.localPosition = Vector3.zero;
		dragMaterialObj.transform.localScale = Vector3.one;
		// Clicks on the "DragMaterial" child go to OnDragMaterialClicked, which makes breadcrumbs
		// work as back-navigation.
		UIEventListener.Get(dragMaterialObj.FindChild("DragMaterial").gameObject).onClick = OnDragMaterialClicked;
		m_DragMaterialList.Add(dragMaterialObj.GetComponent<UIDragMaterialItem>());
	}

	public void OnMaterialClicked (GameObject iObj)
	{
		MaterialData dragMaterialData = iObj.GetComponent<UIItemFrame>().m_MaterialData;
		m_NowMaterialData = dragMaterialData;
		// Ignores clicks on the recipe's first material and on the item already shown; any other
		// material becomes the new view.
		if (dragMaterialData.materialID != m_MergeData.materialData[0].materialID && dragMaterialData.materialID != m_ItemData.Id) {
			// Required count of the clicked material, later shown as owned/required by
			// SetProductNumLabel.
			m_ProductNum = dragMaterialData.num;
			SetMaterialInfo(dragMaterialData.materialID);
		}
	}

	public void OnDragMaterialClicked (GameObject iObj)
	{
		MaterialData dragMaterialData = iObj.GetComponent<UIItemFrame>().m_MaterialData;
		m_NowMaterialData = dragMaterialData;
		// Only the current item is ignored, so clicking an earlier breadcrumb navigates to it and
		// CheckDragMaterialList pops the entries above it.
		if (dragMaterialData.materialID != m_ItemData.Id) {
			m_ProductNum = dragMaterialData.num;
			SetMaterialInfo(dragMaterialData.materialID);
		}
	}
	/// <summary>
	/// Raises the detail item clicked event.
	/// </summary>
	/// <param name="iObj">I object.</param>
	public void OnDetailItemClicked (GameObject iObj)
	{
		DetailItemData detailItemData = iObj.GetComponent<UIMergeDetailItem>().m_DetailItemData;
		// Stage source: IDs from 201 to 299 are special stages that open other UIs, and an ID in
		// that range without a case does nothing.
		if (!detailItemData.m_IsFromMall) {
			ushort stageId = detailItemData.m_StageData.m_ID;
			if (stageId > 200 && stageId < 300) {
				ESpecialStageID specialStageId = (ESpecialStageID)(stageId);
				switch (specialStageId)
				{
				case ESpecialStageID.BraveAndWise:
					Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowQuickener);
					break;
				case ESpecialStageID.FifteenGift:
				case ESpecialStageID.FirstDeposit:
					Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowCharge);
					break;
				case ESpecialStageID.GameZone:
					Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowStageFriend);
					break;
				case ESpecialStageID.SurpriseGift:
					Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowMail);
					break;
				case ESpecialStageID.DailyMission:
					Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowChallenge);
					break;
				case ESpecialStageID.VIPBag:
					Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowGachaBag);
					break;
				case ESpecialStageID.LegendBag:
					Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowGachaProb);
					break;
				case ESpecialStageID.EntertainCode:
					Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowActivity);
					break;
				case ESpecialStageID.Achievement:
					Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowAchievement);
					break;
				case ESpecialStageID.SnatchScrap:
					Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowFetchScrap);
					break;
				}
			}
			else if (Singleton<Role>.Inst.CheckStageSign(stageId)) {
				UIs.OpenUI<UIStageInfo>(new object[]{EStageInfoType.MergeInfo, stageId});
			}
		}
		else {
			// Mall source: the guild store needs a guild, otherwise a message is shown; PVP opens
			// the battle UI, and any other type opens the mall with the type cast to byte.
			if (detailItemData.m_MallType == EMallType.Society) {
				if (Singleton<Society>.Inst.m_IsHaveGuild) {
					UIs.OpenUI<UISociety>(new object[]{EGuildChildUIType.Store});
				}
				else {
					UIs.AddCenterMessage(Text.Get(700107), false);
				}
			}
			else if (detailItemData.m_MallType == EMallType.PVP) {
				Singleton<UILink>.Inst.OpenUI(EUITargetEventType.ShowPVPBattle);
			}
			else {
				UIs.OpenUI<UIMall>(new object[]{(byte)detailItemData.m_MallType});
			}
		}
	}

	/// <summary>
	/// Raises the set detail data event.
	/// </summary>
	/// <param name="iDataIndex">I data index.</param>
	/// <param name="iObjIndex">I object index.</param>
	public void OnSetDetailData(int iDataIndex, int iObjIndex)
	{
		// Pooled rows beyond the data count are hidden; with 9 rows and 4 entries, rows given data
		// index 4 or higher are hidden.
		if (iDataIndex < m_DetailDataList.Count) {
			m_DetailItemScriptList[iObjIndex].SetDetailInfo(m_DetailDataList[iDataIndex]);
			m_DetailItemScriptList[iObjIndex].SetActive(true);
		}
		else {
			m_DetailItemScriptList[iObjIndex].SetActive(false);
		}
	}

	public void OnMergeBtnClicked (GameObject iObj)
	{
		bool isExcutive = true;
		string tmpNoticeStr = string.Empty;
		// Type 1 is the upgrade path: money is checked first, then materials, both against
		// m_OriItemData, and the first failure sets the message that is shown.
		if (m_MergeData.btnShowType == 1) {
			if (!ItemUtil.CheckItemUpgradeMoney(m_OriItemData)) {
				isExcutive = false;
				tmpNoticeStr = Text.Get(700032);
				// UI提示:金錢不足
				UIs.OpenUI<UIBuy_interface>(new object[] {EUISell.BuySilver});
			}
			else if (!ItemUtil.IsItemCanUpgrade(m_OriItemData)) {
				isExcutive = false;
				tmpNoticeStr = Text.Get(700027);
				// UI提示:素材不足
			}
			
			if (isExcutive) {
				Singleton<Bag>.Inst.SendUpgradeEquip(m_HintScript.m_WarriorID, (byte)m_ItemData.kind);
			}
			else {
				UIs.AddCenterMessage(tmpNoticeStr, false);
			}
		}
		else {
			// The bag-full prompt appears only when the product is not already in the bag.
			if (Singleton<Bag>.Inst.IsBagFull() && !Singleton<Bag>.Inst.IsBagHasItem(m_MergeData.itemId)) {
				Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByBag);
			}
			else {
				if(Singleton<Role>.Inst.roleData.money < m_MergeData.compositeMoney) {
					isExcutive = false;
					tmpNoticeStr = Text.Get(700032);
					// UI提示:金錢不足
					UIs.OpenUI<UIBuy_interface>(new object[] {EUISell.BuySilver});
				}
				else {
					// Starts at 1, so the first recipe material is not counted here.
					for (int i = 1; i < m_MergeData.materialData.Length; i++) {
						if (Singleton<Bag>.Inst.GetItemCount(m_MergeData.materialData[i].materialID) < m_MergeData.materialData[i].num) {
							isExcutive = false;
							tmpNoticeStr = Text.Get(700027);
							// UI提示:素材不足
							break;
						}
					}
				}
				if (isExcutive) {
					Singleton<Bag>.Inst.SendMergeScrap(m_MergeData.itemId, 1);
				}
				else {
					UIs.AddCenterMessage(tmpNoticeStr, false);
				}
			}
		}
	}

	public void OnBackBtnClicked (GameObject iObj)
	{
		// Needs at least two entries, and clicks the breadcrumb at index Count - 2, the one below
		// the top; with 3 entries that is index 1.
		if (m_DragMaterialDataStack.Count > 1) {
			OnDragMaterialClicked(m_DragMaterialList[m_DragMaterialDataStack.Count - 1 - 1].FindChild("DragMaterial").gameObject);
		}
	}

	public void OnBGClicked (GameObject iObj)
	{
		// FoundryBack is called on the hint script before this panel hides itself.
		m_HintScript.FoundryBack();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 初期値を設定する
	/// </summary>
	public void SetMergeInfo (ushort iItemID)
	{
		// If either lookup fails, the panel closes through OnBGClicked and the missing ID is
		// logged.
		if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out m_ItemData)) {
			if (Singleton<Data>.Inst.mergeData.TryGetValue(m_ItemData.equipMergeID, out m_MergeData)) {
				if (Singleton<Data>.Inst.itemData.ContainsKey(m_MergeData.materialData[0].materialID)) {
					m_OriItemData = Singleton<Data>.Inst.itemData[m_MergeData.materialData[0].materialID];
				}
				// Resets the trail to a fresh root entry with num 1; CheckDragMaterialList pushes
				// it because the stack is now empty.
				m_DragMaterialDataStack.Clear();
				m_NowMaterialData = new MaterialData();
				m_NowMaterialData.materialID = iItemID;
				m_NowMaterialData.num = 1;
				m_ProductNum = 1;

				// Runs with m_ProductNum = 1, so a type-2 label reads owned/1.
				SetMergeDetail();

				CheckDragMaterialList();

				SetDragMaterialDetail();
				m_MergeObj.SetActive(true);
				m_WhereGetObj.SetActive(false);
				gameObject.SetActive(true);
			}
			else {
				OnBGClicked(null);
				D.Log("No mergeData No = " + m_ItemData.equipMergeID + " Data");
			}
		}
		else {
			OnBGClicked(null);
			D.Log("No Material Item No = " + iItemID + " Data");
		}
		// Runs on every path, including the failure branches that close the panel.
		UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_State = EEquipmentState.MergeInfo;
	}

	/// <summary>
	/// 素材アイテムの情報をセット
	/// </summary>
	/// <param name="iItemID">I item I.</param>
	private void SetMaterialInfo (ushort iItemID)
	{
		// An unknown ID changes nothing; with a recipe the merge view shows, without one the
		// where-get list shows.
		if (Singleton<Data>.Inst.itemData.TryGetValue(iItemID, out m_ItemData)) {
			if (Singleton<Data>.Inst.mergeData.TryGetValue(m_ItemData.equipMergeID, out m_MergeData)) {
				SetMergeDetail();
				m_MergeObj.SetActive(true);
				m_WhereGetObj.SetActive(false);
			}
			else {
				SetItemDetail();
				m_MergeObj.SetActive(false);
				m_WhereGetObj.SetActive(true);
			}
			CheckDragMaterialList();
			SetDragMaterialDetail();
		}
	}

	/// <summary>
	/// 現在のドラック素材情報セットの
	/// </summary>
	private void SetDragMaterialDetail ()
	{
		for (int i = 0; i < m_DragMaterialList.Count; i++) {
			m_DragMaterialList[i].SetSelect(false);
			m_DragMaterialList[i].SetActive(false);
		}

		int dragMaterialNum = 0;
		// New breadcrumb views are created only when the stack has outgrown the pool.
		if (m_DragMaterialList.Count < m_DragMaterialDataStack.Count) {
			dragMaterialNum = m_DragMaterialDataStack.Count - m_DragMaterialList.Count;
		}
		if (dragMaterialNum != 0) {
			for (int i = 0; i < dragMaterialNum; i++) {
				InstDragMaterialObj();
			}
		}

		// Stack enumeration goes from top to bottom, so index counts down; for a trail root, A, B
		// with B on top, B goes to 2, A to 1 and root to 0, and only root gets the true flag.
		int index = m_DragMaterialDataStack.Count - 1;
		foreach (MaterialData matarilData in m_DragMaterialDataStack) {
			if (index == 0) {
				m_DragMaterialList[index].SetDragMaterialInfo(matarilData, true);
			}
			else {
				m_DragMaterialList[index].SetDragMaterialInfo(matarilData, false);
			}
			// Both branches set the same position.
			if (index == 1) {
				m_DragMaterialList[index].transform.localPosition = new Vector3(DRAG_MATERIAL_POS_X + index * DRAG_MATERIAL_POS_GAP,
				                                          DRAG_MATERIAL_POS_Y, 0.0f);
			}
			else {
				m_DragMaterialList[index].transform.localPosition = new Vector3(DRAG_MATERIAL_POS_X + index * DRAG_MATERIAL_POS_GAP,
				                                          DRAG_MATERIAL_POS_Y, 0.0f);
			}
			m_DragMaterialList[index].SetActive(true);
			index--;
		}
		if (m_DragMaterialDataStack.Count != 0) {
			// The top entry, at index Count - 1, is highlighted as the current item.
			m_DragMaterialList[m_DragMaterialDataStack.Count - 1].SetSelect(true);
		}

		CheckDragScrollView();
	}

	/// <summary>
	/// 精製情報をセット
	/// </summary>
	private void SetMergeDetail ()
	{
		int matarilIndex = 0;
		string btnName = string.Empty;
		string spendTitleKey = string.Empty;
		// Type 1 hides the product count label and type 2 shows it; any other value leaves the
		// button and title text empty.
		switch (m_MergeData.btnShowType) {
		case 1:
			btnName = Text.Get(700038);
			spendTitleKey = Text.Get(700045);
			SetProductNumLabel(false);
			break;
		case 2:
			btnName = Text.Get(200);
			spendTitleKey = Text.Get(700047);
			SetProductNumLabel(true);
			break;
		}
		
		m_MergeBtnNamelabel.text = btnName;
		m_UITitleNamelabel.text = btnName;
		m_SpendTitleLabel.text = spendTitleKey;
		m_ProductScript.SetCommonInfoItem(m_ItemData.Id, false, 1);

		ItemUtil.SetItemLabelName(m_ItemNameLabel, m_ItemData);
		ItemUtil.SetItemLabelColor(m_ItemNameLabel, m_ItemData, true);
		m_MergePriceLabel.text = m_MergeData.compositeMoney.ToString();
		// Red marks a cost the role's money cannot cover.
		if (Singleton<Role>.Inst.roleData.money < m_MergeData.compositeMoney) {
			m_MergePriceLabel.color = Color.red;
		}
		else {
			m_MergePriceLabel.color = Color.white;
		}
		
		for (int i = 0; i < m_MaterialScriptAy.Length; i++) {
			m_MaterialScriptAy[i].SetActive(false);
		}
		// Zero IDs are skipped and the slots are filled without gaps; for materials [10, 0, 12],
		// slot 0 shows 10 with the first-entry flag and slot 1 shows 12.
		for (int i = 0; i < m_MergeData.materialData.Length; i++) {
			if (m_MergeData.materialData[i].materialID != 0) {
				if (i == 0) {
					m_MaterialScriptAy[matarilIndex].SetMaterialInfo(m_MergeData.materialData[i], true);
				}
				else {
					m_MaterialScriptAy[matarilIndex].SetMaterialInfo(m_MergeData.materialData[i], false);
				}
				matarilIndex++;
			}
		}
	}

	private void SetProductNumLabel(bool iIsLabelEnable)
	{
		if (iIsLabelEnable) {
			string setStr = string.Empty;
			// For example, owning 2 of a needed 5 gives "2/5" in red.
			setStr = (Singleton<Bag>.Inst.GetItemCount(m_MergeData.itemId) + "/" + m_ProductNum);
			if (Singleton<Bag>.Inst.GetItemCount(m_MergeData.itemId) < m_ProductNum) {
				m_productNumLabel.color = Color.red;
			}
			else {
				m_productNumLabel.color = Color.white;
			}
			m_productNumLabel.text = setStr;
		}
		m_productNumLabel.SetActive(iIsLabelEnable);
	}

	private void CheckDragMaterialList ()
	{
		// If the entry is already in the trail, entries are popped until the top has the same
		// materialID; otherwise it is pushed as the new top.
		if (m_DragMaterialDataStack.Contains(m_NowMaterialData)) {
			if (m_DragMaterialDataStack.Peek().materialID != m_NowMaterialData.materialID) {
				while (m_DragMaterialDataStack.Peek().materialID != m_NowMaterialData.materialID) {
					m_DragMaterialDataStack.Pop();
				}
			}
		}
		else {
			m_DragMaterialDataStack.Push(m_NowMaterialData);
		}
	}

	private void CheckDragScrollView ()
	{
		// Dragging is enabled from 4 entries onward.
		m_DragParentScript.enabled = m_DragMaterialDataStack.Count >= DRAG_SCROLLVIEW_ENABLE_NUM ? true : false;
		if (m_DragMaterialDataStack.Count >= DRAG_SCROLLVIEW_ENABLE_NUM) {
			SpringPanel springPanel = SpringPanel.Begin(m_DragParentScript.gameObject, 
			                                            new Vector3(-(SPRINGPANEL_START_POS_X + (m_DragMaterialDataStack.Count - 4) * DRAG_MATERIAL_POS_GAP), 0, 0), 13f);
			springPanel.strength = 5f;

		}
		else {
			// With fewer than 4 entries the strip springs back to the origin.
			SpringPanel springPanel = SpringPanel.Begin(m_DragParentScript.gameObject, Vector3.zero, 13f);
			springPanel.strength = 5f;
		}
	}

	private void SetItemDetail ()
	{
		// Replaces the list the scroll view's callback reads; the label is shown when the list is
		// empty, and otherwise the view is reinitialised with the new count.
		m_DetailDataList = Singleton<Bag>.Inst.GetItemWhereGet(m_ItemData.Id);

		m_DetailScrollEx.SetActive(false);
		m_NoDetailLabelObj.SetActive(false);
		if (m_DetailDataList.Count == 0) {
			m_NoDetailLabelObj.SetActive(true);
		}
		else {
			m_DetailScrollEx.SetActive(true);
			m_DetailScrollEx.RsInit(m_DetailDataList.Count);
		}

		ItemUtil.SetItemLabelName(m_ItemNameLabel, m_ItemData);
		ItemUtil.SetItemLabelColor(m_ItemNameLabel, m_ItemData, true);
	}

	public void RecMergeMaterialAction ()
	{
		SetMergeDetail();
		// Redraws the recipe, then plays an effect on the product frame.
		Effect.Play((ushort)5018, false, 5, m_ProductScript.transform, 1f, 0f, 0);
	}

	public void RecUpgradeEquipAction ()
	{
		// The panel closes after an upgrade instead of redrawing.
		OnBGClicked(null);
	}
}
