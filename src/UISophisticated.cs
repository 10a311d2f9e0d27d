/*
 * Runs an equipment refining screen for one hero. OnLoadComplete builds the frame objects and the
 * scroll view once. OnOpenUI and SwitchingItem fill the six equipment tabs, and UpdateBase draws
 * the selected item's effect rows against the locked snapshot m_EffectIdx. EquipmentSophisticated
 * buys refines through Mall.Send_UIConsume, priced by m_Consume and m_SophisticatedNumber.
 * EspeciallySophisticated takes the resulting bag data, which OnDownDragUI shows row by row.
 * ParticleShow plays row effects and schedules ParticleShowUpdate, which re-snapshots and redraws.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISophisticated : UIController
{
	//================================================================================
	public Transform	m_HeroItemFrame;
	public Transform	m_Drag;
	public Transform[]	m_SophisticatedInfo;
	public Transform[]	m_Equipment;
	public Transform[]	m_BtnLock;
	public Transform	m_CurrentlyEquipment;
	public ushort		m_RoleID;
	/// <summary>
	/// A 1-based equipment slot; every bag lookup subtracts one from it.
	/// </summary>
	public int			m_EquipmentIndex;
	public Transform[]	m_CurrentlyBase;
	public Transform[]	m_DetailedBase;
	public ItemData		m_ItemData;
	public Transform[]	m_BtnSophisticated;
	public Transform[]	m_SophisticatedSpend;
	/// <summary>
	/// 0 is the base state, 1 follows Btn_YES1 (money, formula 270) and 2 follows Btn_YES2 (cash,
	/// formula 281); UpdateSpend and EquipmentSophisticated branch on it.
	/// </summary>
	public byte			m_Consume;
	/// <summary>
	/// The number of refines one request buys, 1 or 10; it also sets the length of the params array
	/// that is sent.
	/// </summary>
	public byte			m_SophisticatedNumber;
	public Transform	m_EspeciallyInfo;
	/// <summary>
	/// Set by EspeciallySophisticated; while it is null, OnDownDragUI returns without touching any
	/// row.
	/// </summary>
	private WarriorBagData[]	m_EspeciallyBagData;
	
	public ushort[]		m_EffectIdx = new ushort[5];		//介面消耗用，鎖定當前裝備洗練數值
	public ushort		m_ScratchNo;						//介面消耗用，剝除特定洗練次數的洗練值
	
	public Transform	m_BtnCancel;
	private List<eSophisticatedData> m_DragUIData = new List<eSophisticatedData>();		//迴圈UI的儲存
	private int m_ShowNumber = 3;														//迴圈UI顯示項目的總數 需要小於static int m_Number
	public static int m_Number = 10;													//最大迴圈數
	public UIScrollViewEx	m_ScrollView;
	public bool		m_IsFirstOpening = true;											//是否為開啟UI後初次洗練
	
	//================================================================================
	/// <summary>
	/// 初始化設定
	/// </summary>
	public void InitSet()
	{
		// Stops a pending re-render and destroys the Effects child of each of the five detailed
		// rows, so ParticleShow builds them again.
		CancelInvoke("ParticleShowUpdate");
		
		for (byte i = 0; i < 5; ++i)
		{
			Transform Base = m_DetailedBase[i].FindChild("Effects");
			if (Base != null)
			{
				Destroy(Base.gameObject);
			}
		}
	}
	
	#region UIController
	//================================================================================
	protected override void OnLoadComplete()
	{
		//英杰頭圖
		GameObject frameObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
		{
			frameObj.transform.parent = m_HeroItemFrame;
			frameObj.transform.localScale = Vector3.one;
			frameObj.transform.localPosition = Vector3.zero;
			frameObj.name = "HeroFrameObj";
			frameObj.SetActive(true);
		}
		// Seven item frames: indexes 0–5 go to the six equipment tabs and index 6 goes to the
		// current-equipment slot.
		for(int i = 0; i < 7; ++i)
		{
			//道具頭圖
			frameObj = UIs.GetUI<UIFrame>().GetItemFrameObj(false, false, false, false, false, true, true);
			if (i < 6)
			{
				frameObj.transform.parent = m_Equipment[i].FindChild("Animation/ICON").transform;
			}
			else
			{
				frameObj.transform.parent = m_CurrentlyEquipment.FindChild("ICON").transform;
			}
			frameObj.transform.localScale = Vector3.one;
			frameObj.transform.localPosition = Vector3.zero;
			frameObj.name = "ItemFrameObj";
			frameObj.SetActive(true);


			// Every frame, the tab frames included, scales its particles by the current slot's
			// ICON scale.
			float valueScale = m_CurrentlyEquipment.FindChild("ICON").transform.localScale.x;
			string[] effectNameList = new string[5]{"Light13a", "Light13b", "Light13c", "Light13d", "Light33"};
			for (int j = 0; j < 2; ++j)
			{
				for (int n = 0; n < 5; ++n)
				{
					// Two particle groups (suffix 4 and 5) times five effect names give ten
					// ParticleSystems per frame, each with startSize multiplied once.
					ParticleSystem partSys = frameObj.GetComponent<UIItemFrame>().m_EquipmentIconSprite.FindChild("PARTICLE_0503" + (4 + j).ToString() + "/" + effectNameList[n]).GetComponent<ParticleSystem>();
					partSys.startSize *= valueScale;
				}
			}

		}
		
		Transform scrollViewTable = m_Drag.FindChild("Panel/Table").transform;
		m_ScrollView = m_Drag.FindChild("Panel").AddComponent<UIScrollViewEx>();
		{
			// Passes m_ShowNumber + 2 pooled rows (5 with the default of 3) over m_Number entries;
			// OnDownDragUI fills a row given its data index and pooled object index.
			m_ScrollView.Init<eSophisticatedData>(1, m_ShowNumber + 2, new Vector2(0f, 122.28f), scrollViewTable.localPosition, m_Number, scrollViewTable, new UIScrollViewEx.onSetData(this.OnDownDragUI), ref m_DragUIData, UIScrollViewEx.eScrollType.Forward);
		}
	}
	
	//================================================================================
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // paramList[0] must be a boxed ushort, since unboxing any other type throws.
        m_RoleID = (ushort)paramList[0];
		// FirstEquipment gives a 1-based slot, which the lines below use minus one.
		m_EquipmentIndex = Function.FirstEquipment(m_RoleID, 0, true);		//預設為武器
		m_Consume = 0;
		m_SophisticatedNumber = 0;
		
		// Locks the selected slot's current refine indexes as the base that UpdateBase measures
		// changes against.
		m_EffectIdx = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1).EffectIdx;
		
        m_IsFirstOpening = true;
		// Fills the six tabs with slot i+1 each, showing a tab's lock button when FirstEquipment
		// returns 0 for it.
		for (byte i = 0; i < 6; ++i)
		{
			UIItemFrame uifBase = m_Equipment[i].GetComponent<UIItemFrame>("Animation/ICON/ItemFrameObj");
			uifBase.SetWarriorEquipInfo(m_RoleID, 0, i + 1, false, false);
			WarriorBagData warirorBagData = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID), i);
            ItemUtil.SetItemLabelName(m_Equipment[i].GetComponent<UILabel>("Animation/Label2"), (ushort)warirorBagData.Id);

			ItemData itemData;
			// A missing item id, as for an empty slot, skips the switch on kind and leaves iIndex
			// at 0.
			bool hasItemData = Singleton<Data>.Inst.itemData.TryGetValue((ushort)warirorBagData.Id, out itemData);
			uint iIndex = 0;
			if (hasItemData) switch (itemData.kind)
			{
			case EItem.SpecialWeapon:
				iIndex = 700072; break;
			case EItem.HeavyWeapon:
				iIndex = 700074; break;
			case EItem.Necklace:
				iIndex = 700077; break;
			case EItem.Accessory:
				iIndex = 700073; break;
			case EItem.Clothes:
				iIndex = 700076; break;
			case EItem.Ring:
				iIndex = 700075; break;
			}
            // With no item data, iIndex stays 0 and Text.Get(0) is shown.
            m_Equipment[i].GetComponent<UILabel>("Animation/Label1").text = Text.Get(iIndex);
			UISprite LockIcon = m_BtnLock[i].GetComponent<UISprite>();
			if (Function.FirstEquipment(m_RoleID, i + 1, false) == 0)
			{
				m_BtnLock[i].SetActive(true);
			}
			else
			{
				m_BtnLock[i].SetActive(false);
			}
		}
		
		// These calls need m_EquipmentIndex to be at least 1, because they index with it minus
		// one.
		UpdateTabBanner(m_Equipment[m_EquipmentIndex - 1]);
		UpdateBase(m_Equipment[m_EquipmentIndex - 1].GetComponent<UIItemFrame>("Animation/ICON/ItemFrameObj").m_Index);
		// UpdateSpend reads m_ItemData, which UpdateBase sets, so it must run after UpdateBase.
		UpdateSpend();
		
		m_BtnSophisticated[0].SetActive(true);
		m_BtnSophisticated[1].SetActive(false);
		m_BtnSophisticated[2].SetActive(false);
		m_BtnCancel.SetActive(false);
		
		base.OnOpenUI(callByPrevius, paramList);
    }
    protected override bool OnCloseUI(object[] paramList)
    {
       
	   // Cancels a pending ParticleShowUpdate so it cannot redraw after the screen closes.
	   CancelInvoke("ParticleShowUpdate");
        
        return base.OnCloseUI(paramList);

    }
	#endregion
	
	//================================================================================
	/// <summary>
	/// 更新道具基本
	/// </summary>
	public void UpdateBase(int iInt)
	{
		// Cancels a scheduled redraw and hides any Effects children; ParticleShow turns them back
		// on.
		CancelInvoke("ParticleShowUpdate");
		for (byte i = 0; i < 5; ++i)
		{
			Transform Base = m_DetailedBase[i].FindChild("Effects");
			if (Base != null)
			{
				m_DetailedBase[i].FindChild("Effects").SetActive(false);
			}
		}
		
		// Slot iInt becomes the selection that other methods read as m_EquipmentIndex - 1.
		m_EquipmentIndex = iInt;
		
		UIItemFrame uifBase = m_CurrentlyEquipment.GetComponent<UIItemFrame>("ICON/ItemFrameObj");
		uifBase.SetWarriorEquipInfo(m_RoleID, 0, iInt, false, false);
		WarriorBagData warirorBagData = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID), iInt - 1);
		WarriorSaveData warirorSaveData = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID));
		int iValue_1 = 0;
		int iValue_2 = 0;
		bool isPlayEffect = false;	//任何一條洗練多出來的數值
		
		// m_ItemData is shared state: UpdateSpend, EspeciallySophisticated, OnDownDragUI,
		// OnClickCancel and EquipmentSophisticated read the item set here.
		Singleton<Data>.Inst.itemData.TryGetValue((ushort)warirorBagData.Id, out m_ItemData);
		m_HeroItemFrame.GetComponent<UIHeroFrame>("HeroFrameObj").SetRelationHeroPic((byte)m_RoleID, true, false);
        m_CurrentlyEquipment.GetComponent<UILabel>("Label2").text = WarriorUtil.NpcName(warirorSaveData, false);
        ItemUtil.SetItemLabelName(m_CurrentlyEquipment.GetComponent<UILabel>("Label3"), (ushort)warirorBagData.Id);
		
		// One pass per effect slot; m_CurrentlyBase, m_DetailedBase and m_ItemData.effects share
		// the index i.
		for (byte i = 0; i < warirorBagData.EffectIdx.Length; ++i)
		{
			if (m_ItemData.effects[i].refinedID != 0)
			{
				m_CurrentlyBase[i].SetActive(true);
				m_DetailedBase[i].SetActive(true);
				PurifyValue pv;
		        // If m_PurifyValue has no entry for the refinedID, the rest of the row is skipped
		        // but the row stays active.
		        if (!Singleton<Data>.Inst.m_PurifyValue.ContainsKey(m_ItemData.effects[i].refinedID)) continue;
		        pv = Singleton<Data>.Inst.m_PurifyValue[m_ItemData.effects[i].refinedID];
                
                // iData1 is the current bonus over the basis. For example, Value 120 at the bag's
                // index with a basis of 100 gives 20.
                float iData1 = pv.Value[warirorBagData.EffectIdx[i]] - pv.Value[pv.BasisValue];
                // iData2 is the largest bonus: Group at MaxValue - 1 minus the basis value.
                ushort iData2 = pv.Group[pv.MaxValue - 1];
                iData2 -= pv.Value[pv.BasisValue];
				
				// iValue_1 is the change against the snapshot m_EffectIdx: a current bonus of 20
				// against a locked 15 gives +5. It is 0 when nothing changed.
				iValue_1 = (ushort)iData1 - (pv.Value[m_EffectIdx[i]] - pv.Value[pv.BasisValue]);
				
				int iLevelCount = 0;
		        // Each nonzero weight j lights Star(j+1) when the bonus reaches
		        // Group[Weights[j]-1] minus the basis; iLevelCount counts the lit stars.
		        for (int j = 0; j < pv.Weights.Length; ++j)
		        {
		            if (pv.Weights[j] != 0)
		            {

						if(iData1 >= (pv.Group[pv.Weights[j]-1] - pv.Value[pv.BasisValue]))
						{

                            m_CurrentlyBase[i].GetComponent<UISprite>("Star" + (j + 1)).SetActive(true);
							iLevelCount++;
						}
						else
						{
                            m_CurrentlyBase[i].GetComponent<UISprite>("Star" + (j + 1)).SetActive(false);
						}
		            }
		        }
				
				UILabel ITname5 = m_CurrentlyBase[i].GetComponent<UILabel>("Label1");
				// The text color follows the number of lit stars; four or more lit stars start the
				// text empty before the name is added.
				switch (iLevelCount)
				{
				case 0:
					ITname5.text = "[fcfad2]";break;
				case 1:
					ITname5.text = "[6cff00]";break;
				case 2:
					ITname5.text = "[00fffd]";break;
				case 3:
					ITname5.text = "[a864ff]";break;
				default:
					ITname5.text = string.Empty;break;
				}
				
				// The shown value is iData1 - iValue_1, the locked bonus. Rate effects are in
				// hundredths, so 250 shows as 2.5%.
				if (Extension.IsShowRate((EAttributeEffect)m_ItemData.effects[i].kind))
				{
                    ITname5.text += Text.Get(5000u + m_ItemData.effects[i].kind) + (((float)iData1 - (float)iValue_1) * 0.01).ToString() + "%";
				}
				else
				{
                    ITname5.text += Text.Get(5000u + m_ItemData.effects[i].kind) + (iData1 - iValue_1).ToString();
				}
				
				if (Extension.IsShowRate((EAttributeEffect)m_ItemData.effects[i].kind))
				{
                    // Label2 shows the change. It is light when zero with m_Consume 0, green with
                    // "+" when zero or positive otherwise, and red when negative.
                    m_DetailedBase[i].GetComponent<UILabel>("Label2").text = (iValue_1 == 0 && m_Consume == 0 ? "[fcfad2](" : iValue_1 >= 0 ? "[6cff00](+" : "[ff5555](") + ((float)iValue_1 * 0.01).ToString() + "%)";
                    m_DetailedBase[i].GetComponent<UILabel>("Label3").text = "[ff9600](MAX+" + ((float)iData2 * 0.01).ToString() + "%)";
				}
				else
				{
                    m_DetailedBase[i].GetComponent<UILabel>("Label2").text = (iValue_1 == 0 && m_Consume == 0 ? "[fcfad2](" : iValue_1 >= 0 ? "[6cff00](+" : "[ff5555](") + iValue_1.ToString() + ")";
                    m_DetailedBase[i].GetComponent<UILabel>("Label3").text = "[ff9600](MAX+" + iData2.ToString() + ")";
				}
				
				// Any nonzero change plays an effect on that row's Label2 and sets the flag for
				// one sound after the loop.
				if (iValue_1 != 0)
				{
					isPlayEffect = true;
					//特效
					Effect.Play(5133, false, 5, m_DetailedBase[i].GetComponent<UILabel>("Label2").transform, new Vector3(-30, 0, 0), Vector3.zero, 1.0f, 1, 0f, 0f, null,5135);
				}
				
                // Reaching the maximum replaces the MAX text and counts the row as done, like a
                // row with no refinedID.
                if (iData1 >= iData2)
                {
                    m_DetailedBase[i].GetComponent<UILabel>("Label3").text = "[6cff00]" + Text.Get(700177);
                    iValue_2++;
                }
			}
			else
			{
				m_CurrentlyBase[i].SetActive(false);
				m_DetailedBase[i].SetActive(false);
				iValue_2++;
			}
		}
		
		if (isPlayEffect)
		{
			Audio.PlaySound(5);
		}
		
		// When every effect row is done, both refine buttons are disabled; otherwise both are
		// enabled with style 5.
		if (iValue_2 >= m_ItemData.effects.Length)
		{
            this.BtnReset(m_BtnSophisticated[0].FindChild("Btn_YES1").gameObject, false, 5);
            this.BtnReset(m_BtnSophisticated[0].FindChild("Btn_YES2").gameObject, false, 5);
        }
		else
		{
            this.BtnReset(m_BtnSophisticated[0].FindChild("Btn_YES1").gameObject, true, 5);
            this.BtnReset(m_BtnSophisticated[0].FindChild("Btn_YES2").gameObject, true, 5);
		}
	}
	
	//================================================================================
	#region EspeciallySophisticated
	/// <summary>
	/// 洗練結果提示，依次數不同做排列
	/// </summary>
	public void EspeciallySophisticated(WarriorBagData[] iWarriorBagData)
	{
		// Switches from the base panel (info 0) to the result panel (info 1), stores the results
		// and resets the scroll view so OnDownDragUI redraws its rows.
		WarriorBagData warirorBagData = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1);
		
		m_SophisticatedInfo[0].SetActive(false);
		m_SophisticatedInfo[1].SetActive(true);

		m_EspeciallyBagData = iWarriorBagData;
		m_ScrollView.RsInit(m_Number);
		
		for (byte i = 0; i < warirorBagData.EffectIdx.Length; ++i)
		{
			if (m_ItemData.effects[i].refinedID != 0)
			{
				// Each active label shows the item's own attribute value, not a rolled one.
				m_EspeciallyInfo.GetComponent<UILabel>("Label_" + (i + 1)).text = Function.GetAttributeText((EAttributeEffect)m_ItemData.effects[i].kind, new int[] { m_ItemData.effects[i].value });
				m_EspeciallyInfo.GetComponent<UILabel>("Label_" + (i + 1)).SetActive(true);
			}
			else
			{
				m_EspeciallyInfo.GetComponent<UILabel>("Label_" + (i + 1)).SetActive(false);
			}
		}
		
		// Money mode shows formulas 271 and 270 times ten; any other mode shows formula 281 with
		// argument 10.
		if (m_Consume == 1)
		{
			m_EspeciallyInfo.FindChild("Spend1").SetActive(true);
			m_EspeciallyInfo.FindChild("Spend2").SetActive(false);
			m_EspeciallyInfo.GetComponent<UILabel>("Spend1/Label1_2").text = (Function.GetFormulaResult(271, new int[] { (byte)m_ItemData.color }) * 10).ToString();
			m_EspeciallyInfo.GetComponent<UILabel>("Spend1/Label1_3").text = (Function.GetFormulaResult(270, new int[] { (byte)m_ItemData.color }) * 10).ToString();
		}
		else
		{
			m_EspeciallyInfo.FindChild("Spend1").SetActive(false);
			m_EspeciallyInfo.FindChild("Spend2").SetActive(true);
			m_EspeciallyInfo.GetComponent<UILabel>("Spend2/Label2_2").text = Function.GetFormulaResult(281, new int[] { 10 }).ToString();
		}
		
	}
	#endregion
	
	//================================================================================
	/// <summary>
	/// 取消洗練
	/// </summary>
	public void OnClickCancel()
	{
		//取消洗練時，需鎖定當前的數值
		m_EffectIdx = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1).EffectIdx;
		
		D.Log("-------送6_65取消裝備洗練--------");
		// Packet body: hero id as a byte, item kind as a byte, then m_ScratchNo, sent as 6, 65.
		Packet snetPacket = new Packet();
		
		byte iRoleID = (byte)m_RoleID;
		snetPacket.Add(iRoleID);
		byte iKind = (byte)m_ItemData.kind;
		snetPacket.Add(iKind);
		snetPacket.Add(m_ScratchNo);
		
		ClientSocket.Send((byte)6, (byte)65, snetPacket, true);
	}
	//================================================================================
	/// <summary>
	/// 迴圈UI
	/// </summary>
	public void OnDownDragUI(int iDataIndex, int iObjIndex)
    {
		
		// The rows are left unchanged while the base panel is active or before any results exist.
		if (m_SophisticatedInfo[0].gameObject.activeSelf || m_EspeciallyBagData == null)
		{
			return;
		}
		
		// A data index at or past ten or past the result count hides the pooled row. With 3
		// results, the rows for indexes 3–9 are hidden.
		if (iDataIndex < m_Number && iDataIndex < m_EspeciallyBagData.Length)
		{
			//啟動要顯示的內容
			WarriorBagData warawarod = m_EspeciallyBagData[iDataIndex];
			
			m_DragUIData[iObjIndex].m_Number = m_DragUIData[iObjIndex].GetComponent<UILabel>("Label");
			// The row title shows a 1-based count.
			m_DragUIData[iObjIndex].m_Number.text = "第" + (iDataIndex + 1) + "次";
			// Each fill binds m_Effect[i] to the row's Label_(i+1) before writing, since pooled
			// rows serve changing data indexes.
			for (byte i = 0; i < warawarod.EffectIdx.Length; ++i)
			{
				m_DragUIData[iObjIndex].m_Effect[i] = m_DragUIData[iObjIndex].GetComponent<UILabel>("Label_" + (i + 1));
				if (m_ItemData.effects[i].refinedID != 0)
				{
					m_DragUIData[iObjIndex].m_Effect[i].SetActive(true);
					m_DragUIData[iObjIndex].m_Effect[i].text = Function.GetAttributeText((EAttributeEffect)m_ItemData.effects[i].kind);
					// The row reads: the attribute, the item's base value, then this roll's bonus above the purify basis.
					PurifyValue pv = Singleton<Data>.Inst.m_PurifyValue[m_ItemData.effects[i].refinedID];
					if (Extension.IsShowRate((EAttributeEffect)m_ItemData.effects[i].kind))
					{
                        m_DragUIData[iObjIndex].m_Effect[i].text += ((float)m_ItemData.effects[i].value * 0.01).ToString() + "%";
                        m_DragUIData[iObjIndex].m_Effect[i].text += "(" + ((float)(pv.Value[warawarod.EffectIdx[i]] - pv.Value[pv.BasisValue]) * 0.01).ToString() + "%)";
					}
					else
					{
                        m_DragUIData[iObjIndex].m_Effect[i].text += m_ItemData.effects[i].value.ToString();
                        m_DragUIData[iObjIndex].m_Effect[i].text += "(" + (pv.Value[warawarod.EffectIdx[i]] - pv.Value[pv.BasisValue]).ToString() + ")";
					}
				}
				else
				{
					m_DragUIData[iObjIndex].m_Effect[i].SetActive(false);
				}
			}
			m_DragUIData[iObjIndex].gameObject.SetActive(true);
		}
		else
		{
			m_DragUIData[iObjIndex].gameObject.SetActive(false);
		}
    }
	#region SwitchingModule
	/// <summary>
	/// 裝備切換
	/// </summary>
	public void SwitchingItem(Transform iTraf)
	{
		// A slot with no equipment (FirstEquipment returns 0) ignores the click.
		if (Function.FirstEquipment(m_RoleID, iTraf.GetComponent<UIItemFrame>("ItemFrameObj").m_Index, true) == 0)
		{
			return;
		}
		
		UpdateTabBanner(m_Equipment[iTraf.GetComponent<UIItemFrame>("ItemFrameObj").m_Index - 1]);
		// Returns to the first-refine state and snapshots the new slot. UpdateBase then runs
		// before UpdateSpend, which reads m_ItemData.
		m_IsFirstOpening = true;
		
		m_BtnCancel.SetActive(false);
		m_Consume = 0;
		m_SophisticatedNumber = 0;
		m_EffectIdx = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID), iTraf.GetComponent<UIItemFrame>("ItemFrameObj").m_Index - 1).EffectIdx;
		UpdateBase(iTraf.GetComponent<UIItemFrame>("ItemFrameObj").m_Index);
		UpdateSpend();

		m_BtnSophisticated[0].SetActive(true);
		m_BtnSophisticated[1].SetActive(false);
		m_BtnSophisticated[2].SetActive(false);
		
	}
	
	//================================================================================
	/// <summary>
	/// 將道具切換到特定UI
	/// </summary>
	public void ReturnUI(Transform iTraf)
	{
		if (iTraf.name == "Btn_Previous")
		{
			// 檢查是否關閉UI
			if (m_SophisticatedInfo[0].gameObject.activeSelf && m_BtnSophisticated[0].gameObject.activeSelf)
			{
				UIs.CloseUI<UISophisticated>();
				// This branch runs only when both the base panel and the base buttons are showing;
				// otherwise the button steps back to the base panel and redraws.
				m_EquipmentIndex = 0;
			}
			else
			{
				m_SophisticatedInfo[0].SetActive(true);
				m_SophisticatedInfo[1].SetActive(false);
				m_BtnSophisticated[0].SetActive(true);
				m_BtnSophisticated[1].SetActive(false);
				m_BtnSophisticated[2].SetActive(false);
				m_BtnCancel.SetActive(false);

				m_IsFirstOpening = true;
				m_EffectIdx = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1).EffectIdx;
				UpdateBase(m_EquipmentIndex);
				UpdateSpend();
			}
		}
		
		// Every call, including one for a name other than Btn_Previous, clears the consume mode
		// and count.
		m_Consume = 0;
		m_SophisticatedNumber = 0;
	}
	#endregion
	
	//================================================================================
	public void UpdateSpend()
	{
		// Mode 0 fills the base buttons with the bag count of item 33015 and formulas 271, 270 and
		// 281. Modes 1 and 2 fill costs for one and for ten refines.
		switch (m_Consume)
		{
		case 0:
			m_BtnSophisticated[0].GetComponent<UILabel>("Label1_2").text = Singleton<Bag>.Inst.GetItemCount(33015) + "/" + Function.GetFormulaResult(271, new int[] { (byte)m_ItemData.color });
			m_BtnSophisticated[0].GetComponent<UILabel>("Label1_3").text = Function.GetFormulaResult(270, new int[] { (byte)m_ItemData.color }).ToString();
			m_BtnSophisticated[0].GetComponent<UILabel>("Label2_2").text = Function.GetFormulaResult(281, new int[] { (byte)m_ItemData.color }).ToString();
			break;
		case 1:
			for (int i = 0; i < 2; ++i)
			{
                m_SophisticatedSpend[0].GetComponent<UILabel>("Label" + (i + 1) + "_2").text = Singleton<Bag>.Inst.GetItemCount(33015) + "/" + (Function.GetFormulaResult(271, new int[] { (byte)m_ItemData.color }) * (i == 0 ? 1 : 10));
                // Formula 270 is always used here because m_Consume is 1. The first label costs once;
                // the second costs ten times.
                m_SophisticatedSpend[0].GetComponent<UILabel>("Label" + (i + 1) + "_3").text = ((uint)(Function.GetFormulaResult((ushort)(m_Consume == 1 ? 270 : 281), new int[] { (byte)m_ItemData.color }) * (i == 0 ? 1 : 10))).ToString();
			}
			break;
		case 2:
			for (int i = 0; i < 2; ++i)
			{
                // For example, a formula 281 result of 50 gives labels 50 and 500.
                m_SophisticatedSpend[1].GetComponent<UILabel>("Label" + (i + 1) + "_2").text = (Function.GetFormulaResult(281, new int[] { (byte)m_ItemData.color }) * (i == 0 ? 1 : 10)).ToString();
			}
			break;
		}
	}
	
	public void SetEAttributeEffect(WarriorBagData iBagData, IntensifyData iIntensifyData, UILabel iText, UILabel iValue, int iLV = 0)
	{
		// Writes the attribute name and its value at level IntensifyVal1 + iLV. Rate types are in
		// hundredths, so 1500 shows as 15%.
		EAttributeEffect IntensifyName = (EAttributeEffect)iIntensifyData.valueType;
		iText.text = Extension.GetAttributeText(IntensifyName) + ":";
		if (Extension.IsShowRate(IntensifyName))
		{
			iValue.text = (iIntensifyData.eachLvValue[iBagData.IntensifyVal1 + iLV] * 0.01).ToString() + "%";
		}
		else
		{
			iValue.text = iIntensifyData.eachLvValue[iBagData.IntensifyVal1 + iLV].ToString();
		}
	}
	
	//================================================================================
	public void SwitchingBtn(Transform iTraf)
	{
		// Btn_YES1 picks money mode and Btn_YES2 cash mode, and each buys a single refine. Any
		// other name returns to the base panel and replays the row effects.
		if (iTraf.name == "Btn_YES1")
		{
			m_Consume = 1;
		}
		else if (iTraf.name == "Btn_YES2")
		{
			m_Consume = 2;
		}
		else
		{
			m_Consume = 0;
			m_SophisticatedNumber = 0;

			m_SophisticatedInfo[0].SetActive(true);
			m_SophisticatedInfo[1].SetActive(false);
			m_BtnSophisticated[0].SetActive(true);
			m_BtnSophisticated[1].SetActive(false);
			m_BtnSophisticated[2].SetActive(false);
			m_BtnCancel.SetActive(false);
			
			m_IsFirstOpening = true;
			ParticleShow();
			return;
		}
	
		m_SophisticatedNumber = 1;
		EquipmentSophisticated();
	}
	
	//================================================================================
	/// <summary>
	/// 裝備洗練
	/// </summary>
	public void SophisticatedBtn(Transform iTraf)
	{
		// Keeps the current m_Consume and buys one refine for Btn_YES1 or ten for any other name.
		if (iTraf.name == "Btn_YES1")
		{
			m_SophisticatedNumber = 1;
		}
		else
		{
			m_SophisticatedNumber = 10;
		}
		
		EquipmentSophisticated();
	}
	
	//================================================================================
	public void EquipmentSophisticated()
	{
		// The price is formula 270 in money when m_Consume is 1, else formula 281 in cash. The
		// multiplier is 1 when m_Consume is 2, else 1 or 10. For example, ten money refines at 200
		// cost 2000.
		if(!Singleton<Role>.Inst.CheckPrice(m_Consume == 1 ? ECurrency.Money : ECurrency.Cash, (uint)(Function.GetFormulaResult((ushort)(m_Consume == 1 ? 270 : 281), new int[] { (byte)m_ItemData.color }) * (m_Consume == 2 ? 1 : m_SophisticatedNumber == 1 ? 1 : 10)), true))
		{
			// A failed price check sends nothing and leaves the snapshot unchanged.
			return;
		}
		
		//浣洗練時，需鎖定當前的數值
		m_EffectIdx = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1).EffectIdx;
		
		D.Log("-------送介面消費裝備洗練--------");
		
		// Send_UIConsume writes one entry a time.
		UIConsumerParams[] _params = new UIConsumerParams[m_SophisticatedNumber];
		for (int i = 0; i < _params.Length; ++i)
		{
			_params[i] = new UIConsumerParams((byte)m_RoleID, (byte)m_ItemData.kind);
		}
		// Sends the same price that was checked, with SOPHISTICATED_FREE for money mode and
		// SOPHISTICATED otherwise.
		Singleton<Mall>.Inst.Send_UIConsume(m_Consume == 1 ? EUISell.SOPHISTICATED_FREE : EUISell.SOPHISTICATED, m_SophisticatedNumber, (uint)(Function.GetFormulaResult((ushort)(m_Consume == 1 ? 270 : 281), new int[] { (byte)m_ItemData.color }) * (m_Consume == 2 ? 1 : m_SophisticatedNumber == 1?1:10)), _params);
        D.Log("俠客ID: " + m_RoleID + " ; 裝備種類: " + m_ItemData.kind + " ; 介消編號: " + (byte)(m_Consume == 1 ? EUISell.SOPHISTICATED_FREE : EUISell.SOPHISTICATED) + " ; 消費次數: " + m_SophisticatedNumber + " ; 消費金額: " + (uint)(Function.GetFormulaResult((ushort)(m_Consume == 1 ? 270 : 281), new int[] { (byte)m_ItemData.color }) * (m_Consume == 2?1:m_SophisticatedNumber == 1 ? 1 : 10)));
	}
	
	//================================================================================
	/// <summary>
	/// 更新頁籤圖片
	/// </summary>
	private void UpdateTabBanner(Transform iTraf)
	{
		for (int i = 0; i < m_Equipment.Length; ++i)
		{
			UIButton Base = m_Equipment[i].GetComponent<UIButton>();
			// Tabs are matched by instance ID: the selected tab gets the D sprite and every other
			// tab the N sprite.
			if (m_Equipment[i].GetInstanceID() == iTraf.GetInstanceID())
			{
				iTraf.GetComponent<UIButton>().normalSprite = "button_001_D";
				iTraf.GetComponent<UIButton>().hoverSprite = "button_001_D";
			}
			else
			{
				Base.normalSprite = "button_001_N";
				Base.hoverSprite = "button_001_N";
			}
		}
	}
	#region DEL
	/// <summary>
	/// 設定按鈕時，是否能使用
	/// </summary>
	public void BtnReset(GameObject iObg, bool iBool, int iID)
	{
		// When enabled, the collider is on and the sprites are button_NNN_N with iID zero-padded,
		// so 5 gives button_005_N. When disabled, the collider is off and all three sprites use
		// button_4or5_D.
		UIButton Base = iObg.GetComponent<UIButton>();
		if (iBool)
		{
			iObg.GetComponent<BoxCollider>().enabled = true;
			Base.normalSprite = "button_" + iID.ToString("000") + "_N";
			Base.hoverSprite = "button_" + iID.ToString("000") + "_N";
			Base.disabledSprite = "button_" + iID.ToString("000") + "_N";
		}
		else
		{
			iObg.GetComponent<BoxCollider>().enabled = false;
			Base.normalSprite = "button_4or5_D";
			Base.hoverSprite = "button_4or5_D";
			Base.disabledSprite = "button_4or5_D";
		}
	}
	#endregion
	/// <summary>
	/// 按下問號顯示內容
	/// </summary>
	public void OnClick_QuestionMark()
	{
		UIs.OpenUI<UITutorial>(new object[] { (byte)ETutorial.UI_EQUIPMENT_WASH});
	}
	
	//================================================================================
	/// <summary>
	/// 洗練的表現效果
	/// </summary>
	public void ParticleShow()
	{
		CancelInvoke("ParticleShowUpdate");
		WarriorBagData warirorBagData = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1);
		// For each row, this creates an Effects child and plays effect 5144 in it, replays the
		// effect if the child is empty, or only reactivates the child.
		for (byte i = 0; i < warirorBagData.EffectIdx.Length; ++i)
		{
			Transform Base = m_DetailedBase[i].FindChild("Effects");
			if (Base == null)
			{
				GameObject Base_1 = new GameObject();
				Base_1.transform.parent = m_DetailedBase[i];
				Base_1.transform.localPosition = Vector3.zero;
				Base_1.transform.localScale = Vector3.one;
				Base_1.name = "Effects";
				Effect.Play(5144, false, 5, Base_1.transform, new Vector3(-320, 10, 0), Vector3.zero, 1.0f, 1, 0f, 0f, null,5144, true, 1);
			}
			else if (Base.childCount == 0)
			{
				m_DetailedBase[i].FindChild("Effects").SetActive(true);
				Effect.Play(5144, false, 5, Base, new Vector3(-320, 10, 0), Vector3.zero, 1.0f, 1, 0f, 0f, null,5144, true, 1);
			}
			else
			{
				m_DetailedBase[i].FindChild("Effects").SetActive(true);
			}
		}
		
		Audio.PlaySound(5);
		
		// ParticleShowUpdate runs after 4 s and cancels its own repeat, so it fires once unless
		// ParticleShow is called again.
		InvokeRepeating("ParticleShowUpdate", 4f, 1f);
		UpdateSpend();
	}
	//================================================================================
	/// <summary>
	/// 表現效果反向更新
	/// </summary>
	public void ParticleShowUpdate()
	{
		CancelInvoke("ParticleShowUpdate");
		// Re-snapshots the slot before UpdateBase, so every change computed there is zero.
		m_EffectIdx = Singleton<Warrior>.Inst.GetWarriorBag(Singleton<Warrior>.Inst.GetWarriorIndex(m_RoleID), m_EquipmentIndex - 1).EffectIdx;
		UpdateBase(m_EquipmentIndex);
	}
	
	//================================================================================
	/// <summary>
	/// 銅錢不足時的回傳
	/// </summary>
    public void MallCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        // Closes the check box first; True opens the mall and False does nothing more.
        UIs.CloseUI<UICheckBox>();

        switch (result)
        {
        case UICheckBox.ECheckResult.True:
            UIs.OpenUI<UIMall>();
			break;
		case UICheckBox.ECheckResult.False:
			break;
        }
    }
	//================================================================================
}
