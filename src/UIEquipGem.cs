#if DEBUG_LEVEL_DEBUG
#define DEBUG_LEVEL_LOG
#define DEBUG_LEVEL_WARN
#define DEBUG_LEVEL_ERROR
#elif DEBUG_LEVEL_LOG
#define DEBUG_LEVEL_WARN
#define DEBUG_LEVEL_ERROR
#elif DEBUG_LEVEL_WARN
#define DEBUG_LEVEL_ERROR
#endif

using UnityEngine;
using System.Collections.Generic;

#if Only_LINE
using line;
#elif Only_FACEBOOK
using facebook;
#endif

public class UIEquipGem : UIController {
	public ItemData m_CurClickEquipGem = new ItemData();
	public int m_CurEquipIndex = 0;
	public int m_CurEquipGemIndex = -1;
	public int m_CurSlotIndex = -1;
	public ushort m_CurTargetGemListId = 0;
	public ushort m_CurTargetEquipGemId = 0;
	public uint m_CurMergeNeedMoney = 0;
	public ESlotState m_CurClickSlotState = ESlotState.Empty;
	public MGem m_CurClickEquipGemData = new MGem();
	private int m_CurClickEquipIndex;


	private MEquipGem[] m_EquipGrid = null;
	private UISprite[] m_EquipBgs = null;
	private UIButton[] m_EquipBtns = null;
	public GameObject m_EquipGridParent = null;
	public GameObject m_EquipTmp = null;

	private string BUTTON_LIGHT = "button_001_D";
	private string BUTTON_DARK = "button_001_N";

	private byte MAX_EQUIP_COUNT = 6;
	private byte MAX_GEM_COUNT = 2;


	public ushort m_RoleId = 0;
	public ushort m_RoleIndex = 0;
	private UIHeroFrame m_HeroFrame = null;
	public UILabel m_LabHeroName = null;
	private UIItemFrame m_CurItmeFrame = null;
	public UILabel m_LabEQuipName = null;
	public GameObject m_TopInfoParent = null;
	public float m_ItemScale = 0.8f;


	private MGem[] m_CurEquipGems = null;
	public GameObject m_GemTmp = null;
	public GameObject m_GemParent = null;
	UISprite[] m_GemTargetIcons = null;

	public List<MGem> m_Gem_List = new List<MGem>();
	public List<MyBagItem> m_BagGemList = new List<MyBagItem>();

	private int MAX_TABLE_H;
	public UISprite m_SpriteTable = null;
	public GameObject m_GemTable = null;
	public UIScrollViewEx m_MyGemLoop = null;
	public UIScrollView m_ScrollParent;
	public GameObject m_PaticleParent0 = null;
	public GameObject m_PaticleParent1 = null;
	public GameObject[] m_PaticleParenrAry;
	private string m_ShowCount;

	public GameObject m_GemUpgradUI = null;
	public UILabel m_LabUpgradGemNAme = null;
	public GameObject m_MaterialGrid= null;
	private UIItemFrame[] m_MaterialFrames = new UIItemFrame[10];
	public GameObject m_SpendMonyObj = null;
	public UILabel m_LabSpendMoney = null;
	public GameObject m_UpgradBtn = null;
	private byte MAX_MERGE_COUNT = 3;
	private Vector3 m_StartPos = new Vector3(-140, 0, 0);

	public GameObject m_CurGemParent = null;
	public UIItemFrame m_CurGemFrame = null;
	public GameObject m_UpgradGemParent = null;
	public UIItemFrame m_UpgradGemFrame = null;
	public UILabel m_LabMaterialCount = null;
	public UILabel m_LabCurGemClass = null;
	public UILabel m_LabNextGemClass = null;

	private void CreatGemIconForUpgradUI() {
		UIFrame uiFrame = UIs.GetUI<UIFrame>();

		GameObject frame = uiFrame.GetItemFrameObj(false, false, false, false, false);
		frame.transform.parent = m_CurGemParent.transform;
		frame.transform.localScale = Vector3.one;
		frame.transform.localPosition = Vector3.zero;
		frame.SetActive(true);
		m_CurGemFrame = frame.GetComponent<UIItemFrame>();

		frame = uiFrame.GetItemFrameObj(false, false, false, false, false);
		frame.transform.parent = m_UpgradGemParent.transform;
		frame.transform.localScale = Vector3.one;
		frame.transform.localPosition = Vector3.zero;
		frame.SetActive(true);
		m_UpgradGemFrame = frame.GetComponent<UIItemFrame>();

		int count = -1;
		for(int i = 0; i < 2; ++i) {
			for(int j = 0; j < 5; ++j) {
				frame = uiFrame.GetItemFrameObj(true, false, false, false, false);
				frame.transform.parent = m_MaterialGrid.transform;
				frame.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				frame.transform.localPosition = new Vector3(m_StartPos.x + j * 70, m_StartPos.y, m_StartPos.z);
				frame.SetActive(true);


				++count;
				m_MaterialFrames[count]= frame.GetComponent<UIItemFrame>();
			}
			m_StartPos.y -= 70;
		}
	}

	public void OpenUpgradGemUI(bool iIsCanUpgrad,uint iSpendMoney){
		m_GemUpgradUI.SetActive(true);
		UpdateUpgradUI(iIsCanUpgrad,iSpendMoney);
	}

	public void OpenUpgradGemUIver2(bool iIsCanUpgrad,uint iSpendMoney){
		m_GemUpgradUI.SetActive(true);
		UpdateUpgradUIver2(iIsCanUpgrad,iSpendMoney);
	}

	public void CloseUpgradGemUI(){
		m_GemUpgradUI.SetActive(false);
	}

	public void SetMaterialContent(List<ItemUtil.MaterialInfo> iMaterialInfoList, bool iIsCanUpgrad) {

		for(int i = 0; i < m_MaterialFrames.Length; ++i) {
			m_MaterialFrames[i].SetActive(false);	
		}

		for(int i = 0; i < iMaterialInfoList.Count; ++i) {
			m_MaterialFrames[i].SetNeedGem(iMaterialInfoList[i].m_Id, true, iMaterialInfoList[i].m_Count, iIsCanUpgrad);
			m_MaterialFrames[i].SetActive(true);
		}
	}

	public void UpdateUpgradUI(bool iIsCanUpgrad,uint iSpendMoney){
		m_CurMergeNeedMoney = iSpendMoney;

		//set icon
		ItemData curItemData;
		Singleton<Data>.Inst.itemData.TryGetValue(m_CurTargetEquipGemId,out curItemData);
		ItemData nextItemData;
		Singleton<Data>.Inst.itemData.TryGetValue(curItemData.equipNextLevelItem, out nextItemData);

		m_LabUpgradGemNAme.text = Text.Get(nextItemData.name);
		ItemUtil.SetItemLabelColor(m_LabUpgradGemNAme,nextItemData,true);
		
		m_LabSpendMoney.text = iSpendMoney.ToString("#,0");
		if(Singleton<Role>.Inst.roleData.money >= iSpendMoney) {
			m_LabSpendMoney.color = Color.green;
		}
		else {
			m_LabSpendMoney.color = Color.red;
		}

		m_CurGemFrame.SetCommonInfoItem(curItemData.Id);
		m_UpgradGemFrame.SetCommonInfoItem(nextItemData.Id);

		m_SpendMonyObj.SetActive(iIsCanUpgrad);
		m_UpgradBtn.SetActive(iIsCanUpgrad);

		if(iIsCanUpgrad) {
			m_LabMaterialCount.text = MAX_MERGE_COUNT.ToString();
			m_LabMaterialCount.color = Color.white;
			SetMaterialContent(ItemUtil.m_MaterialInfoList, iIsCanUpgrad);
		}
		else {
			ItemUtil.m_MaterialInfoList.Clear();
			int bagCount = 0;

			bagCount = Singleton<Bag>.Inst.GetItemCount(m_CurTargetEquipGemId);
			m_LabMaterialCount.text = (bagCount + 1).ToString();
			m_LabMaterialCount.color = Color.red;

			ItemUtil.MaterialInfo tmpMaterial = new ItemUtil.MaterialInfo();
			tmpMaterial.m_Id = m_CurTargetEquipGemId;
			tmpMaterial.m_Count = (byte)(2 - bagCount);
			ItemUtil.m_MaterialInfoList.Add(tmpMaterial);
			SetMaterialContent(ItemUtil.m_MaterialInfoList, iIsCanUpgrad);
		}
	}


	public void UpdateUpgradUIver2(bool iIsCanUpgrad,uint iSpendMoney){
		m_CurMergeNeedMoney = iSpendMoney;

		//set icon
		ItemData curItemData;
		Singleton<Data>.Inst.itemData.TryGetValue(Singleton<EquipGem>.Inst.m_CurClickInEquipGemId,out curItemData);
		ItemData nextItemData;
		Singleton<Data>.Inst.itemData.TryGetValue(curItemData.equipNextLevelItem, out nextItemData);

		m_LabCurGemClass.text = ((int)curItemData.effects[0].refinedID).ToChineseNumber() + "階";
		m_LabNextGemClass.text = ((int)nextItemData.effects[0].refinedID).ToChineseNumber() + "階";
		if(curItemData.color == EItemColor.White) {
			m_LabCurGemClass.color = Color.white;
		}
		else {
			m_LabCurGemClass.color = Consts.Unity_Rare_ColorAy[(byte)curItemData.color];
		}

		if(nextItemData.color == EItemColor.White) {
			m_LabNextGemClass.color = Color.white;
		}
		else {
			m_LabNextGemClass.color = Consts.Unity_Rare_ColorAy[(byte)nextItemData.color];
		}

		m_LabUpgradGemNAme.text = Text.Get(nextItemData.name);
		ItemUtil.SetItemLabelColor(m_LabUpgradGemNAme, nextItemData, false);

		m_LabSpendMoney.text = iSpendMoney.ToString("#,0");
		if(Singleton<Role>.Inst.roleData.money >= iSpendMoney) {
			m_LabSpendMoney.color = Color.white;
		}
		else {
			m_LabSpendMoney.color = Color.red;
		}

		m_CurGemFrame.SetCommonInfoItem(curItemData.Id);
		m_UpgradGemFrame.SetCommonInfoItem(nextItemData.Id);

		m_SpendMonyObj.SetActive(iIsCanUpgrad);
		m_UpgradBtn.SetActive(iIsCanUpgrad);

		if(iIsCanUpgrad) {
			m_LabMaterialCount.text = MAX_MERGE_COUNT.ToString() + "/3";
			m_LabMaterialCount.color = Color.green;
			SetMaterialContent(ItemUtil.m_MaterialInfoList, iIsCanUpgrad);
		}
		else {
			ItemUtil.m_MaterialInfoList.Clear();
			int bagCount = 0;

			bagCount = Singleton<Bag>.Inst.GetItemCount(Singleton<EquipGem>.Inst.m_CurClickInEquipGemId);
			m_LabMaterialCount.text = (bagCount + 1).ToString() + "/3";
			m_LabMaterialCount.color = Color.red;

			ItemUtil.MaterialInfo tmpMaterial = new ItemUtil.MaterialInfo();
			tmpMaterial.m_Id = Singleton<EquipGem>.Inst.m_CurClickInEquipGemId;
			tmpMaterial.m_Count = (byte)(2 - bagCount);
			ItemUtil.m_MaterialInfoList.Add(tmpMaterial);
			SetMaterialContent(ItemUtil.m_MaterialInfoList, iIsCanUpgrad);
		}
	}

	protected override void OnLoadComplete() {
		CreatEquipList();
		CreatGemSlot();
		CreatIcon();
		CreatGemIconForUpgradUI();
		InitLoop();
	}
		
	protected override void OnOpenUI(bool callByPrevius, object[] paramList) {
		base.OnOpenUI(callByPrevius, paramList);
		m_RoleId = 35;
		Singleton<EquipGem>.Inst.m_CurRoleId = 35;
		m_CurEquipIndex = Function.GetAboveBuleEquipIndex(m_RoleId);
		Singleton<EquipGem>.Inst.m_CurEquipIndex = m_CurEquipIndex;

		if(paramList.Length > 0) {
			m_RoleId = (ushort)paramList[0];
			Singleton<EquipGem>.Inst.m_CurRoleId = m_RoleId;
			m_CurEquipIndex = (int)paramList[1];
			Singleton<EquipGem>.Inst.m_CurEquipIndex = m_CurEquipIndex;
		}	
		
		m_RoleIndex = Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleId);
		UpdateEquipList(m_RoleId);
		UpdateHeroInfo(m_RoleId);
		UpdateGemList();
		CloseTargetGemIcon();
		CloseTargetGemLisIcon();

		m_CurEquipGemIndex = -1;
		m_CurSlotIndex = -1;
		m_CurTargetEquipGemId = 0;
		m_CurTargetGemListId = 0;
		m_CurMergeNeedMoney = 0;
		m_CurClickEquipGem = new ItemData();
		Singleton<EquipGem>.Inst.m_CurClickInEquipGemId = 0;
		ShowCurEquipData(m_CurEquipIndex, ESelectSlotMod.AutoSelect);
	}

	public void Send_006_022_EquipGem() {
		Packet packet = new Packet();
		packet.Add(m_RoleId);
		packet.Add((byte)(m_CurEquipIndex + 1));
		packet.Add(m_CurTargetGemListId);
		packet.Add((byte)(m_CurSlotIndex + 1));
		ClientSocket.Send((byte)6, (byte)22, packet);
	}

	public void Send_006_023() {
		if(Singleton<Role>.Inst.roleData.money < m_CurMergeNeedMoney) {
			UIs.AddCenterMessage(Text.Get(700032));
			return;
		}

		Packet packet = new Packet();
		packet.Add(Singleton<EquipGem>.Inst.m_CurRoleId);
		packet.Add((byte)(Singleton<EquipGem>.Inst.m_CurEquipIndex + 1));
		packet.Add((byte)(Singleton<EquipGem>.Inst.m_CurClickSlotIndex + 1));
		ClientSocket.Send((byte)6, (byte)23, packet);
	}

	public void InitLoop(){
		MAX_TABLE_H = m_SpriteTable.height;
		m_MyGemLoop.InitGetComponent<MGem>(1,7,new Vector2(0,MAX_TABLE_H),m_GemTable.transform.localPosition,m_BagGemList.Count,m_GemTable.transform,OnSetData,ref m_Gem_List);
	}


	private void GetBagGme() {
		m_BagGemList = Singleton<Bag>.Inst.GetKindAllItem(EItem.Gem);
		m_BagGemList.Sort(Singleton<Bag>.Inst.SortHero);
	}

	public void UpdateGemList(){
		m_BagGemList = Singleton<Bag>.Inst.GetKindAllItem(EItem.Gem);
		m_BagGemList.Sort(Singleton<Bag>.Inst.SortHero);
		m_MyGemLoop.ReSetDataCount(m_BagGemList.Count);
	}

	public void OnSetData(int iIndex, int iAyID){
		MGem iItem = m_MyGemLoop.GetObject(iAyID).GetComponent<MGem>();
		if(iItem.m_ItemFrame == null) {
			iItem.CreatGemIcon(new Vector3(-140, 0, 0), 0.8f);
		}

		if(iIndex < m_BagGemList.Count){
			iItem.SetGemData(m_BagGemList[iIndex],m_ScrollParent);
			iItem.m_DataIndex = iIndex;
			if(m_CurTargetGemListId != 0) {
                iItem.m_ItemFrame.SetSelect(m_CurTargetGemListId == m_BagGemList[iIndex].item.itemId);
			}
			else {
				iItem.m_ItemFrame.SetSelect(false);
			}

			iItem.gameObject.SetActive(true);
		}
		else{
			iItem.gameObject.SetActive(false);
		}
	}

	public void SetTargetGemList(int iItemId) {

	}

	private void CreatIcon() {
		Vector3 scale = Vector3.one;
		Vector3 localPos = new Vector3(-110, 1.5f, 0);
		GameObject item = UIs.GetUI<UIFrame>().CreatHeroFrame(scale, localPos, m_TopInfoParent);
		m_HeroFrame = item.GetComponent<UIHeroFrame>();
		GameObject frame = UIs.GetUI<UIFrame>().GetItemFrameObj(false, false, false, false, false, true, true);
		frame.transform.parent = m_TopInfoParent.transform;
		frame.transform.localScale = new Vector3(m_ItemScale, m_ItemScale, m_ItemScale);
		frame.transform.localPosition = new Vector3(-36.7f, 3.6f, 0);
		frame.SetActive(true);

		m_CurItmeFrame = frame.GetComponent<UIItemFrame>();
		m_CurItmeFrame.InitEquipParticleObj(m_ItemScale);

	}

	private void CreatEquipList() {
		float H = 78.2f;
		GameObject iEquip;

		m_EquipGrid = new MEquipGem[MAX_EQUIP_COUNT];
		m_EquipBgs = new UISprite[MAX_EQUIP_COUNT];
		m_EquipBtns = new UIButton[MAX_EQUIP_COUNT];

		for(int i = 0; i < m_EquipGrid.Length; i++) {
			iEquip = Instantiate(m_EquipTmp.gameObject) as GameObject;
			Extension.AddChild(m_EquipGridParent, iEquip);

			iEquip.transform.localScale = Vector3.one;
			iEquip.transform.localPosition = new Vector3(0, -i * H, 0);
			m_EquipGrid[i] = iEquip.GetComponent<MEquipGem>();
			m_EquipGrid[i].Init();
			m_EquipGrid[i].m_EquipIndex = i;

			m_EquipGrid[i].m_eEquipType = (EEquipType)i;
			m_EquipBgs[i] = iEquip.FindChild("Animation/Background").GetComponent<UISprite>();
			m_EquipBtns[i] = iEquip.GetComponent<UIButton>();
		}
		m_EquipTmp.SetActive(false);
	}


	private void CreatGemSlot() {
		int H = 85;
		
		GameObject iGem;
		m_CurEquipGems = new MGem[MAX_GEM_COUNT];
		for(int i = 0; i < m_CurEquipGems.Length; i++) {
			iGem = Instantiate(m_GemTmp.gameObject) as GameObject;
			Extension.AddChild(m_GemParent, iGem);
			iGem.transform.localScale = Vector3.one;
			iGem.transform.localPosition = new Vector3(0, -i * H, 0);
			m_CurEquipGems[i] = iGem.GetComponent<MGem>();
			m_CurEquipGems[i].m_SlotIndex = i;
			m_CurEquipGems[i].CreatGemIcon(new Vector3(-140, 0, 0), 0.7f);
		}
		m_GemTmp.SetActive(false);
	}



	public void UpdateEquipList(ushort iRoleId) {
		ushort warriorIndex = Singleton<Warrior>.Inst.GetWarriorIndex(iRoleId);
		WarriorBagData data;
		for(int i = 0; i < m_EquipGrid.Length; i++) {
			data = Singleton<Warrior>.Inst.GetWarriorBag(warriorIndex, i);

			ItemData mItemdata;
			Singleton<Data>.Inst.itemData.TryGetValue((ushort)data.Id, out mItemdata);
			ItemUtil.IsItemCanUpgrade(mItemdata);

			m_EquipGrid[i].SetData((EEquipType)i, mItemdata,data);
		}
	}

	private void UpdateHeroInfo(ushort iRoleId) {
		m_HeroFrame.SetRelationHeroPic((byte)iRoleId, false);

		WarriorSaveData data = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(iRoleId));
		m_LabHeroName.text = WarriorUtil.NpcName(data);
	}


	private void SetTabState(int iEquipIndex) {
		for(int i = 0; i < MAX_EQUIP_COUNT; i++) {
			if(i == iEquipIndex) {
				MEquipGem equipBtn = m_EquipGrid[i];
				m_EquipBgs[i].spriteName = BUTTON_LIGHT;
                m_EquipBtns[i].normalSprite = BUTTON_LIGHT;
                m_EquipBtns[i].hoverSprite = BUTTON_LIGHT;
			}
			else {
				m_EquipBgs[i].spriteName = BUTTON_DARK;
                m_EquipBtns[i].normalSprite = BUTTON_DARK;
                m_EquipBtns[i].hoverSprite = BUTTON_DARK;
			}
		}
	}


	private void UpdateCruEquipGem(EItemColor iEquipColor, ushort[] iGemsIds) {
		for(int i = 0; i < m_CurEquipGems.Length; ++i) {
			m_CurEquipGems[i].m_BtnObj.SetActive(false);
		}

		ItemData tmpItem = new ItemData();
		switch(iEquipColor) {
		case EItemColor.Gold:
		case EItemColor.GoldOne:

			for(int i = 0; i < m_CurEquipGems.Length; i++) {
				m_CurEquipGems[i].SlotOnEmpty();
				if(iGemsIds[i] != 0){
					Singleton<Data>.Inst.itemData.TryGetValue(iGemsIds[i], out tmpItem);
					m_CurEquipGems[i].SetGemData(tmpItem);
					m_CurEquipGems[i].m_BtnObj.SetActive(true);
				}
			}
			break;

		case EItemColor.Purple:
			
			m_CurEquipGems[0].SlotOnEmpty();
			if(iGemsIds[0] != 0){
				Singleton<Data>.Inst.itemData.TryGetValue(iGemsIds[0], out tmpItem);
				m_CurEquipGems[0].SetGemData(tmpItem);
				m_CurEquipGems[0].m_BtnObj.SetActive(true);
			}
			m_CurEquipGems[1].SlotOnLock();
			break;

		case EItemColor.White:
		case EItemColor.Green:
		case EItemColor.Blue:
			for(int i = 0; i < m_CurEquipGems.Length; i++) {
				m_CurEquipGems[i].SlotOnLock();
			}
			break;

		default:
			break;
		}
		
	}

	private void InitGemSlot() {

	}



	public void  UpdateCruEquipGem(int iEquipIndex){
		WarriorBagData data = Singleton<Warrior>.Inst.GetWarriorBag(m_RoleIndex, iEquipIndex);
	}

	private void ShowEquipData(int iEquipIndex) {
		if(iEquipIndex > 6) {
			D.LogWarning("裝備Index超出陣列");
			return;
		}
		WarriorBagData data = Singleton<Warrior>.Inst.GetWarriorBag(m_RoleIndex, iEquipIndex);
		m_CurItmeFrame.SetEquipItem((ushort)data.Id);
		ItemUtil.SetItemLabelName(m_LabEQuipName, (ushort)data.Id);
		ItemData itemData;
		Singleton<Data>.Inst.itemData.TryGetValue((ushort)data.Id, out itemData);
		UpdateCruEquipGem(itemData.color, data.GemID);
	}

	private void SetTargetGemIcon(int iSlotIndex) {
		if(iSlotIndex < 0) {
			return;
		}
		for(int i = 0; i < m_CurEquipGems.Length; i++) {
			if(i == iSlotIndex) {
				m_CurEquipGems[i].m_ItemFrame.SetSelect(true);
			}
			else {
                m_CurEquipGems[i].m_ItemFrame.SetSelect(false);
			}
		}
	}

	private void CloseTargetGemIcon() {
		m_CurEquipGemIndex = -1;
		m_CurTargetEquipGemId = 0;
		for(int i = 0; i < m_CurEquipGems.Length; i++) {
            m_CurEquipGems[i].m_ItemFrame.SetSelect(false);
		}
	}

	private void CloseTargetGemLisIcon() {
		for(int i = 0; i < m_Gem_List.Count; i++) {
            m_Gem_List[i].m_ItemFrame.SetSelect(false);
		}
	}

	public void ShowCurEquipData(int iEquipIndex, ESelectSlotMod iSelecMod) {
		m_CurEquipIndex = iEquipIndex;
		Singleton<EquipGem>.Inst.m_CurEquipIndex = iEquipIndex;
		CloseTargetGemIcon();
		SetTabState(iEquipIndex);
		ShowEquipData(iEquipIndex);
		SelectSlot(iEquipIndex, iSelecMod);
		UpdateGemList();
	}

	public void SelectSlot(int iEquipIndex, ESelectSlotMod iSelecMod) {
		WarriorBagData data = Singleton<Warrior>.Inst.GetWarriorBag(m_RoleIndex, iEquipIndex);
		CloseTargetGemIcon();
		int slotIndex = -1;
		if(iSelecMod == ESelectSlotMod.AutoSelect) {
			slotIndex = GetEquipEmptyIndex(data);
			if(slotIndex >= 0) {
				SetTargetGemIcon(slotIndex);
			}
			else {
				ItemData tmpItemData;
				if(Singleton<Data>.Inst.itemData.TryGetValue((ushort)data.Id, out tmpItemData)) {
					if((byte)tmpItemData.color > (byte)EItemColor.Blue) {
                        slotIndex = 0;
						SetTargetGemIcon(slotIndex);
					}
				}
			}
		}
		else {
			slotIndex = m_CurSlotIndex;
			SetTargetGemIcon(slotIndex);
		}
		if(slotIndex < 0) {
			return;
		}
		MGem mGem = m_CurEquipGems[slotIndex];
		SetClickEquipGemDataVer2(mGem);
	}

	private bool IsEquipHaveEmptySlot(WarriorBagData iEquipData) {
		bool isHave = false;
		ItemData itemData;

		if(Singleton<Data>.Inst.itemData.TryGetValue((ushort)iEquipData.Id, out itemData)) {
			switch(itemData.color) {
				case EItemColor.Gold:
					for(int i = 0; i < iEquipData.GemID.Length - 1; i++) {
						if(iEquipData.GemID[i] == 0) {
							isHave = true;
							break;
						}
					}
					break;
				case EItemColor.Purple:
					if(iEquipData.GemID[0] == 0) {
						isHave = true;
					}
					break;
				default:
					break;
			}	
		}

		return isHave;
	}

	private int GetEquipEmptyIndex(WarriorBagData iEquipData) {
		int selIdex = -1;
		ItemData itemData;

		if(Singleton<Data>.Inst.itemData.TryGetValue((ushort)iEquipData.Id, out itemData)) {
			switch(itemData.color) {
				case EItemColor.Gold:
					for(int i = 0; i < iEquipData.GemID.Length - 1; i++) {
						if(iEquipData.GemID[i] == 0) {
							selIdex = i;
							break;
						}
					}
					break;
				case EItemColor.Purple:
					if(iEquipData.GemID[0] == 0) {
						selIdex = 0;
					}
					break;
				default:
					break;
			}	
		}
		return selIdex;
	}

	public uint GetGemMergeMoney(ushort iequipMergeId) {
		uint needMoney = 1;
		MergeData mergeData;

		if(Singleton<Data>.Inst.mergeData.TryGetValue(iequipMergeId, out mergeData)) {
			needMoney = mergeData.compositeMoney;
		}
		return needMoney;
	}


	public int GetCanInstalSlotIndex(int iEquipIndex) {
		int iIndex = 0;
		WarriorBagData data = Singleton<Warrior>.Inst.GetWarriorBag(m_RoleIndex, iEquipIndex);
		ItemData mData;
		Singleton<Data>.Inst.itemData.TryGetValue((ushort)data.Id, out mData);
		int MaxSlotCount = data.GemID.Length;

		switch(mData.color) {
			case EItemColor.Gold:
			case EItemColor.GoldOne:
				MaxSlotCount--;
				break;
			case EItemColor.Purple:
				MaxSlotCount -= 2;
				break;
			default:
				MaxSlotCount -= 3;
				break;
		}

		if((byte)mData.color > (byte)EItemColor.Blue) {
			for(int i = 0; i < data.GemID.Length - 1; ++i) {
				if(data.GemID[i] == 0) {
					iIndex = i;
					break;
				}
			}
		}
		return iIndex;
	}

	public int GetEquipEmptySlot(int iEquipIndex) {
		int iIndex = -1;
		WarriorBagData data = Singleton<Warrior>.Inst.GetWarriorBag(m_RoleIndex, iEquipIndex);
		for(int i = 0; i < data.GemID.Length - 1; ++i) {
			if(data.GemID[i] == 0) {
				iIndex = i;
			}
		}
		return iIndex;
	}

	public void OnClicl_Close() {
		UIs.CloseUI<UIEquipGem>();
	}

	public void OnClick_Equip(GameObject iObj) {
		MEquipGem mEquip = iObj.GetComponent<MEquipGem>();
		m_CurSlotIndex = -1;
		Singleton<EquipGem>.Inst.m_CurClickSlotIndex = -1;
		ShowCurEquipData(mEquip.m_EquipIndex, ESelectSlotMod.AutoSelect);
	}

	public void SetCurEquipGemData(int iEquipIndex) {
	}

	public void OnClick_EquipGem(GameObject iObj) {
	
		MGem mGem = iObj.GetComponent<MGem>();
		SetClickEquipGemData(mGem);
	}

	public void SetClickEquipGemData(MGem _GemData) {
		m_CurClickEquipGemData = _GemData;
		m_CurClickSlotState = _GemData.m_eSlotState;
		m_CurSlotIndex = _GemData.m_SlotIndex;
		Singleton<EquipGem>.Inst.m_CurClickSlotIndex = m_CurSlotIndex;
		Singleton<EquipGem>.Inst.m_eCurClickSlotState = m_CurClickSlotState;
		m_CurTargetEquipGemId = Singleton<Warrior>.Inst.GetWarriorGemID(m_RoleIndex, m_CurEquipIndex, m_CurSlotIndex);
		Singleton<EquipGem>.Inst.m_CurClickInEquipGemId = m_CurTargetEquipGemId;
		switch(_GemData.m_eSlotState) {
			case ESlotState.Empty:
				SetTargetGemIcon(_GemData.m_SlotIndex);
				break;

			case ESlotState.ImIn:
				SetTargetGemIcon(_GemData.m_SlotIndex);
				break;

			case ESlotState.Lock:

				break;

			default:
				break;
		}
	
		UpdateGemList();
	}

	public void SetClickEquipGemDataVer2(MGem _GemData) {
		m_CurClickEquipGemData = _GemData;
		m_CurClickSlotState = _GemData.m_eSlotState;
		m_CurSlotIndex = _GemData.m_SlotIndex;
		Singleton<EquipGem>.Inst.m_eCurClickSlotState = _GemData.m_eSlotState;
		Singleton<EquipGem>.Inst.m_CurClickSlotIndex = _GemData.m_SlotIndex;
		m_CurTargetEquipGemId = Singleton<Warrior>.Inst.GetWarriorGemID(m_RoleIndex, m_CurEquipIndex, m_CurSlotIndex);
		Singleton<EquipGem>.Inst.m_CurClickInEquipGemId = m_CurTargetEquipGemId;
	}

	public void OnClick_ListGem(GameObject iObj) {
	}

	public void OnClick_MergeGem() {
		if(m_CurTargetEquipGemId == 0) {
			UIs.AddCenterMessage(Text.Get(700154));
			return;
		}

		if(m_CurSlotIndex < 0) {
			return;
		}
		int bagCount = 0;
		uint spendMoney = 0;
		bagCount = Singleton<Bag>.Inst.GetItemCount(m_CurTargetEquipGemId);

		ItemData curItemData;
		Singleton<Data>.Inst.itemData.TryGetValue(m_CurTargetEquipGemId, out curItemData);
		ItemData nextItemData;
		Singleton<Data>.Inst.itemData.TryGetValue(curItemData.equipNextLevelItem, out nextItemData);

		if (curItemData.effects[0].refinedID == 1){  //1階寶石
			if(bagCount >= 2) {
				ItemUtil.m_MaterialInfoList.Clear();
				ItemUtil.MaterialInfo tmpMaterial = new ItemUtil.MaterialInfo();
				tmpMaterial.m_Id = curItemData.Id;
				tmpMaterial.m_Count = 2;
				ItemUtil.m_MaterialInfoList.Add(tmpMaterial);
				spendMoney = ItemUtil.ConculateMoney(curItemData, 2) + GetGemMergeMoney(nextItemData.equipMergeID);
				OpenUpgradGemUI(true, spendMoney);
			}
			else {
				UIs.AddCenterMessage("材料不足");
				OpenUpgradGemUI(false, spendMoney);
			}
		}
		else if (curItemData.effects[0].refinedID == 8){  //8階寶石
			UIs.AddCenterMessage("寶石已達最高階級");
		}
		else {
			if(bagCount >= 2) {
				ItemUtil.m_MaterialInfoList.Clear();
				ItemUtil.MaterialInfo tmpMaterial = new ItemUtil.MaterialInfo();
				tmpMaterial.m_Id = curItemData.Id;
				tmpMaterial.m_Count = 2;
				ItemUtil.m_MaterialInfoList.Add(tmpMaterial);
				spendMoney = GetGemMergeMoney(nextItemData.equipMergeID);
				OpenUpgradGemUI(true, spendMoney);
			}
			else {
				if(bagCount > 0) {
					ItemUtil.m_MaterialInfoList.Clear();
					ItemUtil.MaterialInfo tmpMaterial = new ItemUtil.MaterialInfo();
					tmpMaterial.m_Id = curItemData.Id;
					tmpMaterial.m_Count = (byte)bagCount;
					ItemUtil.m_MaterialInfoList.Add(tmpMaterial);
				}
				else {
					ItemUtil.m_MaterialInfoList.Clear();	
				}

				if(ItemUtil.IsItemHaveMaterial(curItemData, (2 - bagCount))) {
					spendMoney = ItemUtil.ConculateMoney(curItemData, (2 - bagCount)) + GetGemMergeMoney(nextItemData.equipMergeID);
					OpenUpgradGemUI(true, spendMoney);
				}
				else {
					spendMoney = ItemUtil.ConculateMoney(curItemData, (2 - bagCount)) + GetGemMergeMoney(nextItemData.equipMergeID);
					OpenUpgradGemUI(false, spendMoney);
				}
			}
		}
	}

	public void OnClick_Insert() {
		if(m_CurTargetGemListId == 0) {
			UIs.AddCenterMessage("未選擇寶石");
			return;
		}
	
		if(m_CurSlotIndex < 0){
			UIs.AddCenterMessage("未選取寶石洞");
			return;
		}

		if(m_CurClickSlotState == ESlotState.Lock){
			UIs.AddCenterMessage("未選取寶石洞");
			return;
		}

		if(m_CurClickSlotState == ESlotState.Empty){
			if(!Singleton<Warrior>.Inst.IsHaveSameGemInOtherEquip(m_RoleId,m_CurTargetGemListId,m_CurEquipIndex,m_CurSlotIndex)){
				UIs.AddCenterMessage("已裝備相同類型寶石");
				return;
			}
		}
			
		if(m_CurClickSlotState == ESlotState.ImIn){
			if(m_CurTargetGemListId == m_CurTargetEquipGemId){
				UIs.AddCenterMessage("一樣的寶石");
				return;
			}

			if(!Singleton<Warrior>.Inst.IsGemBiggrInEquipGem(m_CurTargetGemListId,m_CurTargetEquipGemId)){
				UIs.AddCenterMessage("不可覆蓋");
				return;
			}

			if(!Singleton<Warrior>.Inst.IsHaveSameGemInOtherEquip(m_RoleId,m_CurTargetGemListId,m_CurEquipIndex,m_CurSlotIndex)){
				UIs.AddCenterMessage("已裝備相同類型寶石");
				return;
			}
			UIs.OpenUI<UICheckBox>("裝備寶石", "裝備後於裝備上的寶石將被覆蓋 你當真?", "確定", "取消", string.Empty, new UICheckBox.CheckCallback(CheckEquipCallback));
		} else {
			Send_006_022_EquipGem();
		}	
	}

	private void CheckEquipCallback(UICheckBox.ECheckResult result, object param, bool extraCheck) {
		switch(result) {
			case UICheckBox.ECheckResult.True:
				Send_006_022_EquipGem();
		        break;
			
			case UICheckBox.ECheckResult.False:
				break;
		}

		UIs.CloseUI<UICheckBox>();
	}

	public bool IsInserGemLegal(ushort iInserGemId) {
		bool isLegal = true;
		if(false == Singleton<Warrior>.Inst.IsGemSameType(iInserGemId, m_CurTargetEquipGemId)) {

		}
		return isLegal;
	}
	public void ParticleTest(){
		for(int i = 0; i < m_CurEquipGems.Length; i++) {
			Effect.Play(5018, false, Consts.Unity_Layer_UI, m_CurEquipGems[i].m_ItemFrame.transform);
		}
	}

	public void SetParticle(EParticleType iPartiType){
		
		Audio.PlaySound(30006, null, 0);
		if(m_CurSlotIndex < 0 || m_CurSlotIndex >  m_CurEquipGems.Length -1) {
			return;
		}

		switch(iPartiType) {
			case EParticleType.Instal:
				Effect.Play(5118, false, Consts.Unity_Layer_UI, m_PaticleParenrAry[m_CurSlotIndex].transform , Vector3.zero, 0, true);
				break;
			case EParticleType.Upgrad:

				Effect.Play(5014, false, Consts.Unity_Layer_UI, m_PaticleParenrAry[m_CurSlotIndex].transform, Vector3.zero, 0, true);
				break;
		}
	}


}
