/*
 * Fills a popup that describes one item equipped by a warrior: its name, rarity, sale status, base
 * strengthen values, foundry refinement rows, gem slots, special weapon effects and enchant stars.
 * SetUpInfo is the entry point. It builds the item icon once, reads the item data and the
 * warrior's bag slot, then runs the section updaters. Those updaters add to m_ContentHigh, so
 * SetScrollView enables scrolling only when the content is taller than the visible frame. Higher
 * item colours unlock more rows in each section. Closing through the background resets the
 * equipment screen's selection, buttons and state.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPropsWarrioHintSet : MonoBehaviour 
{
	//==================================================================
	private const int ITEM_POS_X = -128;
	private const int ITEM_POS_Y = 133;
	private const int ITEM_POS_Z = -20;

	private const int MAX_HERO_NUM = 5;

	private const int HERO_POS_X = -138;
	private const int HERO_POS_Y = -136;
	private const int HERO_POS_Z = -40;
	private const int HERO_GAP   = 68;

	/// <summary>
	/// Frame height used for items below Purple; Purple and above use 175.
	/// </summary>
	private const int SCROLL_VIEW_HEIGHT = 220;
	//==================================================================
	// 偉人集合
	private List<UIHeroFrame> m_HeroScriptList;
	//==================================================================

	//==>UIonly
	public Transform m_WarriorHint ;
	public UIItemFrame m_ItemIconScript;
	
	/// <summary>
	/// A warrior ID of 0 makes SetUpInfo stop after the title, rarity and sale labels.
	/// </summary>
	public ushort m_WarriorID;
	/// <summary>
	/// The slot number counts from 1. It is passed to GetWarriorBag as m_Index - 1.
	/// </summary>
	public int m_Index;

	public WarriorBagData m_BagData;

	public UILabel m_TitleLabel;
	public UILabel[] m_EnchantingLabelValue;
	public Transform m_BaseValue;
	public Transform m_FoundryValue;
	public Transform m_MosaicValue;
	public Transform m_SpecialWeaponsValue;

	public UILabel m_ItemRareLabel;
	public UILabel m_SaleOrNotLabel;
	public UILabel m_CannotSellLabel;

	public GameObject m_WarriorColliderBG;
	public Transform m_FoundryBtn;
	public Transform m_StrengthenBtn;
	public UISprite[] m_EnchantingSpr;
	
	public UIScrollView m_ContentScrollView;
	public TweenPosition m_TweenPosScript;
	
	public ItemData m_ItemData;

	public Transform m_InformationBox;
	public Transform m_InformationBox2;

	/// <summary>
	/// Running height of the shown content. SetUpInfo starts it at 55, then the foundry, gem and
	/// special weapon sections add 25 for each visible section and 30 for each visible row.
	/// </summary>
	private int m_ContentHigh;
	/// <summary>
	/// Height of the visible clip area, chosen by item colour in SetUpInfo and compared with
	/// m_ContentHigh in SetScrollView.
	/// </summary>
	private int m_FrameHigh;

	//==================================================================================
	private void InitItemIcon()
	{
		// The icon and the background click handler are created together only the first time.
		// Later calls only show the sections again and reset the hint panel's alpha to 1.
		if( null == m_ItemIconScript )
		{
			GameObject obj = UIs.GetUI<UIFrame>().GetItemFrameObj( false, false, true, false, false, true, true, false );
			m_ItemIconScript = obj.GetComponent<UIItemFrame>();
			m_ItemIconScript.transform.parent = this.transform;
			m_ItemIconScript.transform.localScale = Vector3.one;
			m_ItemIconScript.transform.localPosition = new Vector3( ITEM_POS_X, ITEM_POS_Y, ITEM_POS_Z );
			
			UIEventListener.Get( m_WarriorColliderBG ).onClick = OnWarriorBGClicked;
		}

		Extension.SetActive( m_ItemIconScript, true );
		m_BaseValue.gameObject.SetActive( true );
		m_FoundryValue.gameObject.SetActive( true );
		m_MosaicValue.gameObject.SetActive( true );
		
		m_WarriorColliderBG.SetActive( true );
		UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_WarriorHint.GetComponent<UIPanel>().alpha = 1f;
	}
	
	//鑄造按鈕
	public void OnClick_FoundryBtn()
	{
		D.Log( "---------鑄造-----------" );
		// Foundry only applies when a next-level item exists. Otherwise a centre message is shown
		// and the popup stays as it is.
		if( m_ItemData.equipNextLevelItem != 0 )
		{
			SetBtnActive(false);
			PlayTween(false);
			m_WarriorColliderBG.SetActive( false);
			// The buttons and background collider are hidden and the position tween plays forward
			// before control passes to the equipment panel's upgrade view.
			UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.ResetUpgradeEquip( false, true );
		}
		else
		{
			UIs.AddCenterMessage( Text.Get( 700069 ), false);
		}
	}
	// FoundryBack()
	public void FoundryBack()
	{
		m_WarriorColliderBG.SetActive( true);
		// Resetting the tween and snapping to its from position undoes the slide started by
		// OnClick_FoundryBtn. The popup is then closed through the hint's background handler,
		// which ignores its argument, so null is accepted.
		m_TweenPosScript.ResetToBeginning();
		this.gameObject.transform.localPosition = m_TweenPosScript.from;
		SetBtnActive(true);

		MEquipment roleEquipment = UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo;
		roleEquipment.m_Hint.OnWarriorBGClicked(null);
	}
	
	
	//強化按鈕
	public void OnClickm_StrengthenBtn()
	{
		//列印偵錯
		D.Log( "---------強化-----------" );

		// The strengthen panel refreshes its values before it is shown.
		UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_Strengthen.UpdateBase();
		UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo.m_Strengthen.gameObject.SetActive(true);
	}
	
	//更新內容
	public void SetUpInfo( ushort iItemID , ushort iWarriorID, int iIndex )
	{
		// Must run first, because m_ItemIconScript is used below.
		InitItemIcon();

		WarriorSaveData warriorSaveData = Singleton< Warrior >.Inst.GetWarrior( Singleton< Warrior >.Inst.GetWarriorIndex( (ushort)UIs.GetUI<UIRoleMoreInfo>().m_RoleID ) );
		MEquipment roleEquipment = UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo;

		m_WarriorID = iWarriorID;
		m_Index = iIndex;
		ItemData tmpItemData;
			
		// If the item ID is not in itemData, every section is left unchanged, but the buttons
		// below are still hidden and the state is still set.
		if( Singleton< Data >.Inst.itemData.TryGetValue( iItemID, out tmpItemData ) == true )
		{
			m_ItemData = tmpItemData;
			
			m_ItemIconScript.SetWarriorEquipInfo( iWarriorID, iItemID, iIndex , false, false, (byte)roleEquipment.m_WarriorHint.GetComponent<UIPanel>().sortingOrder );
			
			ItemUtil.SetItemLabelName( m_TitleLabel, tmpItemData );
			ItemUtil.SetItemLabelColor( m_TitleLabel, tmpItemData );

			ItemUtil.SetItemRareLabel( m_ItemRareLabel, tmpItemData );
			ItemUtil.SetItemLabelColor( m_ItemRareLabel, tmpItemData );
			
			// A non-zero trade type selects text 700000 plus that type. For example, type 3 uses
			// text 700003.
			if( tmpItemData.tradeSearchType != 0 )
			{
				m_SaleOrNotLabel.gameObject.SetActive( true );
				m_SaleOrNotLabel.text = Text.Get ( 700000 + (uint)tmpItemData.tradeSearchType );
			}
			else
			{
				m_SaleOrNotLabel.gameObject.SetActive( false );
			}

			// This return leaves the whole method. The switching buttons, role buttons and
			// equipment state below are not touched in this case.
			if( m_WarriorID == 0 )
				return;
			
			m_BagData = Singleton< Warrior >.Inst.GetWarriorBag( Singleton< Warrior >.Inst.GetWarriorIndex( m_WarriorID ) , m_Index - 1 );
			
			// Purple and higher items get a shorter clip, 180 instead of 215, and a frame height
			// of 175 instead of 220. This leaves room for the enchant area that UpdateEnchanting
			// shows from Purple upward.
			if( EItemColor.Purple <= m_ItemData.color )
			{
				m_ContentScrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4( -10, 18, 368, 180);
				m_InformationBox.localPosition = new Vector3( 12, -70, 50);
				m_FrameHigh = 175;
				
				m_InformationBox2.FindChild( "Sprite_3" ).transform.localPosition = new Vector3( 0, 105, 0);
				m_InformationBox2.FindChild( "Sprite_4" ).transform.localPosition = new Vector3( 0, 105, 0);
			}
			else
			{
				m_ContentScrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4( -10, 18, 368, 215);
				m_InformationBox.localPosition = new Vector3( 12, -50, 50);
				m_FrameHigh = SCROLL_VIEW_HEIGHT;
				
				m_InformationBox2.FindChild( "Sprite_3" ).transform.localPosition = new Vector3( 0, 140, 0);
				m_InformationBox2.FindChild( "Sprite_4" ).transform.localPosition = new Vector3( 0, 140, 0);
			}
			
			// Text 700111 is the default. It is replaced by a colour-specific text only when the
			// next-level item's modelType is no higher than the warrior's level. With no
			// next-level item, 700117 is used instead.
			m_CannotSellLabel.text = Text.Get ( 700111 );
			if( m_ItemData.equipNextLevelItem != 0 )
			{
				ItemData nextItemData = Singleton< Data >.Inst.itemData[ m_ItemData.equipNextLevelItem ];
				
				if( ( warriorSaveData.level >= nextItemData.modelType ) )
				{
					switch( m_ItemData.color )
					{
					case EItemColor.White:
						m_CannotSellLabel.text = Text.Get ( 700112 );
						break;
						
					case EItemColor.Green:
						m_CannotSellLabel.text = Text.Get ( 700113 );
						break;
						
					case EItemColor.Blue:
						m_CannotSellLabel.text = Text.Get ( 700114 );
						break;
						
					case EItemColor.Purple:
						m_CannotSellLabel.text = Text.Get ( 700115 );
						break;
						
					case EItemColor.Gold:
						m_CannotSellLabel.text = Text.Get ( 700116 );
						break;
					}
				}
			}
			else
			{
				m_CannotSellLabel.text = Text.Get ( 700117 );
			}
			
			// UpdateBase and the foundry and gem rows read m_BagData, so they must follow the bag
			// lookup. The height is reset before the three updaters that add to it.
			UpdateBase();

			m_ContentHigh = 55;
			UpdateFoundry();
			UpdateMosaic();
			UpdateSpecialWeapons();

			UpdateEnchanting();

			SetScrollView();
		}
		for( int k = 0; k < UIs.GetUI<UIRoleMoreInfo>().m_SwitchingBtn.Length; ++k )
		{
			UIs.GetUI<UIRoleMoreInfo>().m_SwitchingBtn[k].gameObject.SetActive( false );
		}
		
		Extension.SetActive( roleEquipment.m_Btn[ 0 ], false );
		Extension.SetActive( roleEquipment.m_Btn[ 1 ], false );
		
		roleEquipment.m_State = EEquipmentState.PropsWarrioHintSet;
	}
	
	/// <summary>
	/// Both the outer and inner strengthen rows index eachLvValue by the bag's IntensifyVal1 level.
	/// </summary>
	private void UpdateBase()
	{	
		IntensifyData valuedata = Singleton< Data >.Inst.m_IntensifyData[ m_ItemData.outValueStrengthenID ];
		m_BaseValue.GetComponent<UILabel>( "G01/Lab_1" ).text = Function.GetAttributeText( valuedata.valueType, "[422c1b]", "[23582d]", "[23582d]", new int[]{ valuedata.eachLvValue[ m_BagData.IntensifyVal1 ] } );
		m_BaseValue.GetComponent<UILabel>( "G01/Lab_2" ).text = string.Empty;
		
		valuedata = Singleton< Data >.Inst.m_IntensifyData[ m_ItemData.inValueStrengthenID ];
		m_BaseValue.GetComponent<UILabel>( "G02/Lab_1" ).text = Function.GetAttributeText( valuedata.valueType, "[422c1b]", "[23582d]", "[23582d]", new int[]{ valuedata.eachLvValue[ m_BagData.IntensifyVal1 ] } );
		m_BaseValue.GetComponent<UILabel>( "G02/Lab_2" ).text = string.Empty;
	}
	
	private void UpdateFoundry()
	{
		if( m_ItemData.color < EItemColor.Blue )
		{	
			m_FoundryValue.SetActive( false);
		}
		else
		{
			m_FoundryValue.SetActive( true );
			// Each foundry row is shown when the item colour is at least i steps above Blue, or
			// i-1 steps for Purple. Gold and above show every row. For example, a Blue item shows
			// only row 1, which gives 55+25+30=110 against a frame of 220, so scrolling stays off.
			m_ContentHigh += 25;
			
			int anotherColorSub = 0;
			for( int i = 0; i < m_BagData.EffectIdx.Length; ++i )
			{
				if( m_ItemData.color == EItemColor.Purple )
				{
					anotherColorSub = 1;
				}

				if( EItemColor.Gold <= m_ItemData.color )
				{
					m_FoundryValue.FindChild( "Object/G0" + ( i + 1 ) ).SetActive( true );
					m_ContentHigh += 30;
				}
				else if( (int)EItemColor.Blue + i - anotherColorSub <= (int)m_ItemData.color )
				{
					m_FoundryValue.FindChild( "Object/G0" + ( i + 1 ) ).SetActive( true );
					m_ContentHigh += 30;
				}
				else
				{
					m_FoundryValue.FindChild( "Object/G0" + ( i + 1 ) ).SetActive( false );
				}

				// A row's visibility is already set, but without a purify entry its labels are
				// left as they were.
				if( !Singleton< Data >.Inst.m_PurifyValue.ContainsKey( m_ItemData.effects[ i ].refinedID ) )
					continue;
				
				PurifyValue tmpValue = Singleton< Data >.Inst.m_PurifyValue[ m_ItemData.effects[ i ].refinedID ];
				// tmpValue2 is the refined value minus the basis value. diff is the highest group
				// value minus that same basis, which is the most the refinement can add.
				float tmpValue2 = (float)tmpValue.Value[ m_BagData.EffectIdx[ i ] ] - (float)tmpValue.Value[ tmpValue.BasisValue ];
				ushort diff = tmpValue.Group[ tmpValue.MaxValue - 1 ];
				diff -= tmpValue.Value[ tmpValue.BasisValue ];
				
				m_FoundryValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) +"/Lab_1" ).text = Function.GetAttributeText( (EAttributeEffect)( byte )m_ItemData.effects[ i ].kind, "[422c1b]", "[23582d]", "[23582d]", new int[]{ m_ItemData.effects[ i ].value } );
				m_FoundryValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_2" ).text = string.Empty;
				// When nothing has been gained yet, Lab_3 is shown and the possible gain appears
				// in black. Otherwise the current gain appears in green. Rate kinds are divided by
				// 100, so 250 shows as +2.5%.
				if( 0 == tmpValue2 )
				{
					m_FoundryValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_3" ).SetActive( true );
					if( Extension.IsShowRate( (EAttributeEffect) ( byte )m_ItemData.effects[ i ].kind ) )
					{
						m_FoundryValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_4" ).text = "[000000]+" + ( diff * 0.01 ).ToString() + "%";
					}
					else
					{
						m_FoundryValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_4" ).text = "[000000]+" + diff.ToString();
					}

				}
				else
				{
					m_FoundryValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_3" ).SetActive( false );
					if( Extension.IsShowRate( (EAttributeEffect) ( byte )m_ItemData.effects[ i ].kind ) )
					{
						m_FoundryValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_4" ).text = "[23582d]+" + ( tmpValue2 * 0.01 ).ToString() + "%";
					}
					else
					{
						m_FoundryValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_4" ).text = "[23582d]+" + tmpValue2.ToString();
					}
				}
			}
		}	
	}
	
	private void UpdateMosaic()
	{
		if( m_ItemData.color < EItemColor.Purple )
		{
			m_MosaicValue.SetActive( false );
		}
		else
		{
			m_MosaicValue.SetActive( true );
			
			// Gold items place the gem block lower, at -200, because the foundry section above it
			// shows every row.
			if( EItemColor.Gold <= m_ItemData.color )
			{
				m_MosaicValue.localPosition = new Vector3( -3, -200, 0 );
			}
			else
			{
				m_MosaicValue.localPosition = new Vector3( -3, -140, 0 );
			}
			
			m_ContentHigh += 25;
			
			UISprite[] tmpSpr = new UISprite[m_BagData.GemID.Length];
			for( int i = 0; i < m_BagData.GemID.Length; ++i )
			{
				// Gem slot i opens at Purple plus i colour steps, so Purple opens only the first
				// slot. An empty or unknown gem ID shows text 700126 with no effect line.
				if( (int)m_ItemData.color >= (int)EItemColor.Purple + i )
				{
					m_MosaicValue.FindChild( "Object/G0" + ( i + 1 ) ).gameObject.SetActive( true );
					
					ItemData tmpItemData;
					if( Singleton< Data >.Inst.itemData.TryGetValue( m_BagData.GemID[i], out tmpItemData ) )
					{
						m_MosaicValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_1" ).text = Text.Get( tmpItemData.name );
						m_MosaicValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_2" ).text = Function.GetAttributeText( ( EAttributeEffect )( byte )tmpItemData.effects[ 0 ].kind, "[422c1b]", "[23582d]", "[23582d]", new int[]{ tmpItemData.effects[ 0 ].value } );
					}
					else
					{
						m_MosaicValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_1" ).text = Text.Get( 700126 );
						m_MosaicValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_2" ).text = string.Empty;
					}
					
					m_ContentHigh += 30;
				}
				else
				{
					m_MosaicValue.FindChild( "Object/G0" + ( i + 1 ) ).gameObject.SetActive( false );
				}

				m_MosaicValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_3" ).SetActive( false );
				m_MosaicValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_4" ).SetActive( false );
				
				tmpSpr[ i ] = m_MosaicValue.GetComponent<UISprite>( "Object/G0" + ( i + 1 ) + "/ICON" );
			}
		}
	}

	private void UpdateSpecialWeapons()
	{
		string tmpStr =  string.Empty;
		ushort tmpkind  = 0;
		ushort tmpValue = 0;
		// The section is shown only for Gold or higher special weapons that have a non-zero
		// SpecialWeaponsID.
		if( m_ItemData.color < EItemColor.Gold || m_ItemData.kind != EItem.SpecialWeapon || m_ItemData.SpecialWeaponsID == 0 )
		{		
			m_SpecialWeaponsValue.SetActive( false );
			return;
		}
		else
		{
			m_SpecialWeaponsValue.SetActive( true );
			
			if( EItemColor.Gold <= m_ItemData.color )
			{
				m_SpecialWeaponsValue.localPosition = new Vector3( -3, -310, 0 );
			}
			else
			{
				m_SpecialWeaponsValue.localPosition = new Vector3( -3, -340, 0 );
			}
			
			m_ContentHigh += 25;

			// Eight effect slots are read. A slot with kind 0 is hidden. Otherwise it shows text
			// 5000 plus kind with its value, and rate kinds are divided by 100, so 150 shows as
			// 1.5%.
			for( int i = 0; i < 8; i++ )
			{
				if( m_ItemData.color >= EItemColor.Gold )
				{
					tmpkind = Singleton< Data >.Inst.m_SpecialattrData[ m_ItemData.SpecialWeaponsID ].SpecialWeaponsEffect[ i ].kind;
					if( tmpkind != 0 )
					{
						tmpStr  = Text.Get( 5000u + tmpkind );
						tmpValue = Singleton< Data >.Inst.m_SpecialattrData[ m_ItemData.SpecialWeaponsID ].SpecialWeaponsEffect[ i ].value;
						
						m_SpecialWeaponsValue.FindChild( "Object/G0" + ( i + 1 ) ).gameObject.SetActive( true );
						m_SpecialWeaponsValue.GetComponent<UILabel>( "Object/G0" + ( i + 1 ) + "/Lab_1" ).text = tmpStr + "[23582d]" + ( Extension.IsShowRate( ( EAttributeEffect )( byte )tmpkind ) ? ( tmpValue * 0.01 ).ToString() + "%" : tmpValue.ToString() );
						m_ContentHigh += 30;
					}
					else
					{
						m_SpecialWeaponsValue.FindChild( "Object/G0" + ( i + 1 ) ).gameObject.SetActive( false );
					}
				}
				else
				{
					m_SpecialWeaponsValue.FindChild( "Object/G0" + ( i + 1 ) ).gameObject.SetActive( false );
				}
								
			}
		}
	}
	private void UpdateEnchanting()
	{
		ItemData tmpItemData;
		// Enchant data comes from the item in the bag slot, m_BagData.Id, not from m_ItemData.
		Singleton< Data >.Inst.itemData.TryGetValue( (ushort)m_BagData.Id, out tmpItemData );
		
		EnchantingData tmpData = Singleton< Data >.Inst.m_EnchantingData[( byte )tmpItemData.enchantValueID ];

		float tmpFloat = 1f;
		int tmpIndex = 0;
		// Gold items enable every star and Purple items enable the first three. A star's bright
		// layer shows when the star is enabled and its index is below EnchantLv.
		for( int i = 0; i < m_EnchantingSpr.Length; i++ )
		{
			if( tmpItemData.color >= EItemColor.Gold )
			{
				m_EnchantingSpr[ i ].enabled = true;
			}
			else if( tmpItemData.color >= EItemColor.Purple && tmpItemData.color < EItemColor.Gold && i < 3 )
			{
				m_EnchantingSpr[ i ].enabled = true;
			}
			else
			{
				m_EnchantingSpr[ i ].enabled = false;
			}
			
			
			if( m_EnchantingSpr[ i ].enabled && i < m_BagData.EnchantLv )
			{
				m_EnchantingSpr[ i ].GetComponent<UISprite>( "bright" ).enabled = true;
			}
			else
			{
				m_EnchantingSpr[ i ].GetComponent<UISprite>( "bright" ).enabled = false;
			}
		}
		
		for( int i = 0; i < m_EnchantingLabelValue.Length; i++ )
		{
			// Label 0 takes its kind from Effect[0] and its value from Effect[1]. Label 1 uses
			// Effect[2] and Effect[3]. The kind always comes from group 0, and the value from
			// group EnchantLv-1. For example, EnchantLv 3 reads Groups[2].
			tmpIndex = ( i == 1 ) ? 2 : 0;

			if( tmpItemData.color >= EItemColor.Purple )
			{
				m_EnchantingLabelValue[ i ].SetActive( true );
				if( tmpData.Groups[ 0 ].Effect[ tmpIndex ] != 0 )
				{
					// tmpFloat is reset to 1 for each label, so only a rate kind scales its own
					// label by 0.01.
					tmpFloat = 1f;
					if( Extension.IsShowRate( ( EAttributeEffect )( byte )tmpData.Groups[ 0 ].Effect[ tmpIndex ] ) )
						tmpFloat = 0.01f;
					
					m_EnchantingLabelValue[ i ].text = "[422c1b]" + Text.Get ( 5000u + tmpData.Groups[ 0 ].Effect[ tmpIndex ] ) + "[-][23582d]" 
						+ ( ( m_BagData.EnchantLv == 0 ) ? 0 : tmpData.Groups[ m_BagData.EnchantLv - 1 ].Effect[ tmpIndex + 1 ] * tmpFloat ) 
							+ ( ( tmpFloat == 1 ) ? "" : "%" );
				}
				else
				{
					m_EnchantingLabelValue[ i ].text = string.Empty;
				}
			}
			else
			{
				m_EnchantingLabelValue[ i ].SetActive( false );
			}
		}
	}
	
	private void SetScrollView()
	{
		// Scrolling is on only when the content is taller than the frame, for example 110 against
		// 220 leaves it off.
		m_ContentScrollView.enabled = ( m_FrameHigh < m_ContentHigh );
		
		if( m_ItemData.color >= EItemColor.Purple )
		{
			// The spring pulls the content back to its start position, -18 for Purple and higher
			// and 0 otherwise, so each opening shows the top of the content.
			SpringPanel.Begin( m_ContentScrollView.gameObject, new Vector3( 0, -18, 0 ), 13f ).strength = 8f;
			
		}
		else
		{
			SpringPanel.Begin( m_ContentScrollView.gameObject, new Vector3( 0, 0, 0 ), 13f ).strength = 8f;			
		}
	}
	
	public void OnWarriorBGClicked( GameObject iObj )
	{
		m_WarriorHint.gameObject.SetActive( false );

		MEquipment roleEquipment = UIs.GetUI<UIRoleMoreInfo>().m_UIEquipmentInfo;
		
		// The equipment index counts from 1, and 0 means nothing is selected, so the frame at
		// index-1 is deselected before the index is cleared.
		if( roleEquipment.m_EquipmentIndex != 0 )
		{
			roleEquipment.m_Equipment[ roleEquipment.m_EquipmentIndex - 1 ].GetComponent<UIItemFrame>( "ItemFrameObj" ).SetSelect( false );
		}
		roleEquipment.m_EquipmentIndex = 0;
		
		for( int i = 0; i < UIs.GetUI<UIRoleMoreInfo>().m_SwitchingBtn.Length; ++i )
		{
			UIs.GetUI<UIRoleMoreInfo>().m_SwitchingBtn[i].gameObject.SetActive( true );
		}
		
		Extension.SetActive( roleEquipment.m_Btn[ 0 ], false );
		Extension.SetActive( roleEquipment.m_Btn[ 1 ], false );

		// Role buttons are shown by player level: level 8 or more shows both, level 6 or 7 shows
		// only the first, and lower levels show neither.
		if( Singleton< Role >.Inst.roleData.level >= 8 )
		{
			Extension.SetActive( roleEquipment.m_Btn[ 0 ], true );
			Extension.SetActive( roleEquipment.m_Btn[ 1 ], true );
		}
		else if( Singleton< Role >.Inst.roleData.level >= 6 )
		{
			Extension.SetActive( roleEquipment.m_Btn[ 0 ], true );
		}
		
		m_WarriorColliderBG.SetActive( false );
		
		roleEquipment.m_State = EEquipmentState.Zero;
	}
	
	public void SetBtnActive(bool iActive)
	{
		Extension.SetActive( m_FoundryBtn, iActive );
		Extension.SetActive( m_StrengthenBtn, iActive );
	}

	public void PlayTween(bool IsReverse)
	{
		m_TweenPosScript.enabled = true;
		if(IsReverse)
		{
			m_TweenPosScript.PlayReverse();
		}
		else
		{
			m_TweenPosScript.Play();
		}
	}
}
