/*
 * Drives a hero or player portrait frame built from child sprites and labels: an icon, a
 * rarity-coloured border, a level badge, a VIP label and frame, a leader or friend badge, a mask,
 * a selection marker and a sticker. Each public Set* entry point usually activates the GameObject,
 * resolves ids through the tables on Singleton<Data> (or the local player's data on
 * Singleton<Role>), and calls private helpers that set a sprite name or label text and switch that
 * child on. The helpers only touch the parts they set, so parts shown by an earlier call stay
 * visible unless a later call hides them. Clicks reach the callback given to SetFashion through
 * OnWarriorHeroClicked, which SetRelationHeroPic registers.
 */
using System;
using UnityEngine;

public class UIHeroFrame : MonoBehaviour 
{
    /// <summary>
    /// Level badge widths: SetLevel clamps the level to LV_MAX, then uses the narrow width for one
    /// or two digits and the wide one for three.
    /// </summary>
    const int LV_BG_TWODIGITS_WIDTH		= 29;
    const int LV_BG_THREEDIGITS_WIDTH	= 37;
    const int LV_MAX					= 999;
    public UISprite			m_Background;
    public UISprite			m_FrameColorSprite;
    public UISprite			m_IconSprite;
    public UILabel			m_NumLabel;
    public UISprite			m_LeaderSprite;
    public GameObject		m_VIPObj;
    public GameObject		m_MaskObj;
    public UILabel			m_VIPLabel;
    public GameObject		m_LVObj;
    public UILabel			m_LVLabel;
    public UISprite			m_LVBGSprite;
    public GameObject		m_SelectObj;
    public UISprite         m_VIPFrameSprite;
    //貼圖
    public UISprite         m_SprStickers;

    public ushort m_HeroID;

    public uint m_RoleId;

    [SerializeField] UILabel m_Label_ID;

    public UIDragScrollView m_DragScrollView;

    private CheckCallback m_Callback = null;

    public delegate void CheckCallback(UIHeroFrame iUIHeroFrame);

    public Vector2 BackgroundSize
    {
        get
        {
            // Reads the child named "Sprite_BG" on every access rather than using m_Background.
            Vector2 ltSize = this.FindChild("Sprite_BG").GetComponent<UISprite>().localSize;
            return ltSize;
        }
    }

    /// <summary> Scales the frame so its background covers the sprite that marks its place. </summary>
    public void AdjustToSize(UISprite iSprite)
    {
        // The sprite's local size is unaffected by this transform's scale, so each call multiplies
        // the current scale by the ratio again; e.g. scale 1, background 100x100 and target 80x120
        // give (0.8, 1.2, z), and a second identical call gives (0.64, 1.44, z).
        Vector2 bgSize = BackgroundSize;
        Vector2 size = iSprite.localSize;
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x * size.x / bgSize.x, scale.y * size.y / bgSize.y, scale.z);
    }

    public void SetEmpty()
    {
        // The child count is read once and only direct children are hidden; the background child
        // is switched back on afterwards, so only it stays visible.
        int ltCount = transform.childCount;
        Transform ltFrameTran = transform;
        for (int ltInd = 0; ltInd < ltCount; ltInd++)
        {
            ltFrameTran.GetChild(ltInd).gameObject.SetActive(false);
        }
        ltFrameTran.Find("Sprite_BG").SetActive(true);
    }

    void ResetAllInfo()
    {
        // Restores the default look: background on, every optional part off; the VIP frame sprite
        // and the drag-scroll binding are left as they are.
        m_Background.SetActive(true);
        m_FrameColorSprite.gameObject.SetActive(false);
        m_IconSprite.gameObject.SetActive(false);
        m_NumLabel.gameObject.SetActive(false);
        m_LeaderSprite.gameObject.SetActive(false);
        m_VIPObj.SetActive(false);
        m_LVObj.SetActive(false);
        m_MaskObj.SetActive(false);
        m_SelectObj.SetActive(false);
        m_SprStickers.gameObject.SetActive(false);
    }

    void SetFrameColor(EItemColor iColor)
    {
        m_FrameColorSprite.gameObject.SetActive(true);
        // White is fixed; every other value indexes Consts.Unity_Rare_ColorAy by the enum's
        // numeric value, and callers cast star, grade or rank numbers straight to EItemColor, so
        // those numbers must be valid indices.
        if( iColor == EItemColor.White )
        {
            m_FrameColorSprite.color = Color.white;
        }
        else
        {
            m_FrameColorSprite.color = Consts.Unity_Rare_ColorAy[(byte)iColor];
        }
    }

    void SetPlayerIcon(byte iPlayerIconID)
    {
        // Pads the id to five digits, e.g. 7 becomes "00007".
        m_IconSprite.spriteName = string.Format("{0:00000}", iPlayerIconID);
        m_IconSprite.gameObject.SetActive(true);        
    }

    void SetHeroIcon(ushort iIconID)
    {
        // An id of 0 hides the icon; otherwise the sprite name is the decimal id, e.g. 1203 gives
        // "1203" and 0xffff gives "65535".
        if( iIconID == 0 )
        {
            m_IconSprite.gameObject.SetActive(false);
            return;
        }
        m_IconSprite.spriteName = iIconID.ToString();
        m_IconSprite.gameObject.SetActive(true);
    }

    void SetHeroIcon( byte iHeroId )
    {
        // A byte argument selects this overload over the ushort one, so a byte id goes through the
        // hero table while a ushort id is used directly as the sprite name; the TryGetValue result
        // is not checked.
        HeroData ltData ;
        Singleton<Data>.Inst.m_HeroData.TryGetValue( iHeroId, out ltData );
        SetHeroIcon(ltData.IconIndex); 
    }

    void SetRoleIcon() 
    {
        HeadIconDataType ltHeadIcondata;
        // Maps the local player's head icon id through the head icon table to the icon number used
        // as the sprite name.
        Singleton<Data>.Inst.m_HeadIconData.TryGetValue( Singleton<Role>.Inst.roleData.iconID, out ltHeadIcondata );            
        SetHeroIcon( ltHeadIcondata.IconNo );
    }

    void SetPlayerHeadIcon( byte iId )
    {
        HeadIconDataType ltHeadIcondata;
        Singleton<Data>.Inst.m_HeadIconData.TryGetValue( iId, out ltHeadIcondata);
        SetHeroIcon(ltHeadIcondata.IconNo);
    }

    void SetNum(uint iNum)
    {
        m_NumLabel.text = iNum.ToString();
        m_NumLabel.gameObject.SetActive(true);
    }

    void SetVIP(byte iVIP)
    {
        // Shows e.g. "VIP 3" for a value of 3.
        m_VIPLabel.text = "VIP "+iVIP;
        m_VIPObj.SetActive(true);
    }

    void SetMask(bool iIsMask)
    {
        m_MaskObj.SetActive(iIsMask);
    }

    void SetLevel(ushort iLV)
    {
        // Example: 1000 is clamped to 999, has three digits and gets width 37; 85 and 5 get width
        // 29.
        if( iLV > LV_MAX )
        {
            iLV = LV_MAX;
        }

        if( iLV.ToString().Length > 2 )
        {
            m_LVBGSprite.width = LV_BG_THREEDIGITS_WIDTH;
        }
        else
        {
            m_LVBGSprite.width = LV_BG_TWODIGITS_WIDTH;
        }
        m_LVLabel.text = iLV.ToString();
        m_LVObj.SetActive(true);
    }

    void SetVIPFrame(ushort iVIPFrameIconID = 0)
    {
        // 0 hides the VIP frame; a nonzero id is cast to byte before the table lookup, so 300
        // looks up 44, and an unknown id leaves the sprite unchanged.
        if( iVIPFrameIconID == 0 )
        {
            m_VIPFrameSprite.SetActive(false);
        }
        else
        {
            HeadIconDataType ltData;
            if( Singleton<Data>.Inst.m_HeadIconData.TryGetValue( (byte)iVIPFrameIconID, out ltData))
            {
                m_VIPFrameSprite.spriteName = ltData.IconNo.ToString();
                m_VIPFrameSprite.SetActive(true);
            }
        }
    }

    void SetDragScrollView(UIScrollView iScrollView)
    {
        // Binds only when no scroll view is set yet, so the first one assigned stays.
        if( m_DragScrollView.scrollView == null )
        {
            m_DragScrollView.scrollView = iScrollView;
        }
    }

    public void CloseLeaderPic()
    {
        m_LeaderSprite.gameObject.SetActive(false);
    }

    //玩家是隊長
    public void SetLeader()
    {
        // Leader, enemy leader and friend badges all share m_LeaderSprite, so the last of these
        // calls decides which badge shows.
        m_LeaderSprite.spriteName = "ICON_019";
        m_LeaderSprite.gameObject.SetActive(true);
    }

    //設定NPC是隊長
    public void SetEnemyLeader()
    {
        m_LeaderSprite.spriteName = "ICON_019A";
        m_LeaderSprite.gameObject.SetActive(true);
    }

    public void SetFriend()
    {
        m_LeaderSprite.spriteName = "ICON_031_N";
        m_LeaderSprite.gameObject.SetActive(true);
    }

    public void SetSelect(bool iIsSelect)
    {
        m_SelectObj.SetActive(iIsSelect);
    }

    public void SetStickersIcon( ushort iIconID )
    {
        if( iIconID == 0 )
        {
            m_SprStickers.gameObject.SetActive(false);
            return;
        }

        // Pads the id to three digits, e.g. 7 gives "ICON_007"; 0 hides the sticker.
        m_SprStickers.spriteName = "ICON_" + iIconID.ToString("000");
        m_SprStickers.gameObject.SetActive(true);
    }

    //設定關卡英雄
    public void SetStageTeamInfo( byte iIndex )
    {
        SetHeroIcon(iIndex);
    }

    //設定戰線成員
    public void SetStageFrinedOfWar( uint iID, bool iIsMask = false, ushort iLv = 0, byte iStar = 0 ,bool iIsColor = true)
    {
        // An id of 0 only hides the colour border and returns without activating the frame or
        // touching the icon.
        if( iID == 0 )
        {
            m_FrameColorSprite.gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        m_FrameColorSprite.gameObject.SetActive(true);
        // The id is cast to byte for the hero table; the level is shown only when the hero exists
        // and iLv is above 0.
        if( Singleton<Data>.Inst.m_HeroData.ContainsKey((byte)iID) )
        {
            HeroData ltData = Singleton<Data>.Inst.m_HeroData[(byte)iID];
            SetHeroIcon(ltData.IconIndex);
            if (iLv > 0)
            {
                SetLevel(iLv);
            }
        }

        if (iIsColor)
        {
            // iStar is used directly as the colour index.
            SetFrameColor((EItemColor)iStar);
        }
        m_VIPFrameSprite.SetActive(false);
        SetMask(iIsMask);
    }

    //設定戰線NPC
    public void SetStageNPC( uint iID, bool iIsMask = false )
    {
        // An id of 0 changes nothing; otherwise the id is cast to ushort for the NPC table and a
        // missing NPC leaves the previous icon.
        if( iID == 0 )
        {
            return;
        }
        gameObject.SetActive(true);        
        NpcData ltNPCData ;
        if( Singleton<Data>.Inst.npcData.TryGetValue((ushort)iID, out ltNPCData ) )
        {
            SetHeroIcon(ltNPCData.icon);
        }
        m_VIPFrameSprite.SetActive(false);
        SetMask(iIsMask);
    }


    //設定玩家大頭照
    public void SetHeroIconByIconIndex( byte iCon, ushort iLv, byte iVip = 255 )
    {    
        SetPlayerHeadIcon(iCon);
        SetLevel(iLv);
        // 255 means no VIP value, so the VIP label keeps its previous state.
        if( iVip != 255 )
        {
            SetVIP(iVip);
        }
    }
    //設定玩家排隊
    public void SetPlayRoleInfo()
    {
        gameObject.SetActive(true);
        // The border is coloured white and then switched off again at the end, so the player's own
        // entry ends without a colour border.
        SetFrameColor(EItemColor.White);
        SetRoleIcon();
        SetVIP(Singleton<Role>.Inst.roleData.vip);
        SetLevel(Singleton<Role>.Inst.roleData.level);
        SetVIPFrame( Singleton<Role>.Inst.roleData.frameID);
        m_FrameColorSprite.SetActive(false);
    }

    //設定玩家朋友
    public void SetFriendIcon( ushort iLv, byte iHeadId, byte iBoxId)
    {
        gameObject.SetActive(true);
        SetPlayerHeadIcon(iHeadId);
        SetVIPFrame( iBoxId );
        SetLevel(iLv);
    }

    //設定玩家英雄
    public void SetHeroIcon( ushort iLv, byte iHeadId )
    {
        gameObject.SetActive(true);
        SetFrameColor(EItemColor.White);
        SetHeroIcon(iHeadId);
        SetLevel(iLv);
    }

    public void SetHeroIcon(ushort iLv, byte iHeadId, byte iGrade)
    {
        gameObject.SetActive(true);
        SetFrameColor((EItemColor)iGrade);
        SetHeroIcon(iHeadId);
        SetLevel(iLv);
    }

    public void SetGuildChallengeLeaderIcon( ushort iIconID )
    {
        gameObject.SetActive( true );
        m_IconSprite.spriteName = iIconID.ToString();
        // Uses the id directly as the sprite name and also re-centres the icon on the frame.
        m_IconSprite.transform.localPosition = Vector3.zero;
        m_IconSprite.gameObject.SetActive( true );
    }

    //設定聊天角色大頭照
    public void SetChatRoleInfo( byte iIcon, byte iVIP, ushort iLV,byte iBoxId )
    {
        gameObject.SetActive(true);
        SetPlayerHeadIcon(iIcon);
        SetVIPFrame(iBoxId);
        SetVIP(iVIP);
        SetLevel(iLV);
    }

    //設定密語角色大頭照
    public void SetWhisperRoleInfo(ushort iIcon, byte iVIP, ushort iLV, byte iBoxId)
    {
        gameObject.SetActive(true);
        SetHeroIcon(iIcon);
        SetVIPFrame(iBoxId);
        SetVIP(iVIP);
        SetLevel(iLV);
    }

    //設定Paging角色大頭照
    public void SetPagingRoleInfo( byte iIcon, byte iVIP, ushort iLV ,byte VipFrameId )
    {
        gameObject.SetActive(true);
        SetPlayerHeadIcon(iIcon);
        SetVIP(iVIP);
        SetLevel(iLV);
	    SetVIPFrame( VipFrameId );
    }

    //設定Leaderboard NPC大頭照
    public void SetLeaderNPCIcon( ushort iLv, ushort iHeadId )
    {
        gameObject.SetActive(true);
        SetHeroIcon(iHeadId);
        SetLevel(iLv);
    }

    public void SetLeaderBoardRoleInfo()
    {
        gameObject.SetActive(true);
        SetLevel(Singleton<Role>.Inst.roleData.level);
        SetVIPFrame( Singleton<Role>.Inst.roleData.frameID);
        SetRoleIcon();
    }

    public void SetLeaderBoardHeroInfo( ushort iLV, byte iIcon, byte iGrade )
    {
        gameObject.SetActive(true);
        SetLevel(iLV);
        SetFrameColor((EItemColor)iGrade);
        SetHeroIcon(iIcon);
    }

    public void SetGuildActivityGiveOtherMoney( int iId )
    {
        // iId is 1-based: the reward row is iId-1. The tier (iId-2)/5 truncates toward zero, so
        // ids 1 to 6 give 0 (purple), 7 to 11 give 1 (blue), 12 to 16 give 2 (green) and 17 to 21
        // give 3 (white); the particle shows only for tiers below 3, and higher tiers keep the
        // border's previous colour.
        if( iId == 0 )
        {
            return;
        }

        m_FrameColorSprite.gameObject.SetActive(true);
        SetHeroIcon( (ushort)Singleton<Data>.Inst.guildActivityRewardData[iId-1].icon );
        int ltTableIndex = (iId-2) / 5;
        bool ltIsShow = (ltTableIndex < 3)?true:false; 
        this.FindChild("PARTICLE_05031").gameObject.SetActive( ltIsShow );
        switch( ltTableIndex )
        {
            case 0:
                SetFrameColor(EItemColor.Purple);
                break;
            case 1:
                SetFrameColor(EItemColor.Blue);
                break;
            case 2:
                SetFrameColor(EItemColor.Green);
                break;
            case 3:
                SetFrameColor(EItemColor.White);
                break;
        }
    }

    public void SetGuiladActivityMasterTeachMe()
    {
        // Both lookups use indexers, so a missing icon index throws; the frame index is converted
        // to EItemColor through Enum.ToObject.
        SetHeroIcon( Singleton<Data>.Inst.m_HeadIconData[ Singleton<Society>.Inst.m_MasterTeachMe.m_IconIndex ].IconNo );
        SetFrameColor( (EItemColor)Enum.ToObject( typeof(EItemColor),Singleton<Society>.Inst.m_MasterTeachMe.m_FrameIndex ) );
    }

    //設定角色卡牌
    public void SetRelationHeroPic( byte iHeroID, bool iBackground = true ,bool iClickEvent = false )
    {        
        // The id is stored before the zero check, so a cleared frame keeps 0 and
        // OnWarriorHeroClicked ignores clicks on it.
        m_HeroID = iHeroID;
        if( iHeroID == 0 )
        {
            m_FrameColorSprite.gameObject.SetActive(false);
            SetHeroIcon((ushort)iHeroID);
            return ;
        }      
        
        // A nonzero warrior index means the player owns the hero: owned heroes take their star as
        // the colour, unowned ones take the table's LowestRank and are masked.
        bool ltIsGetHero = (Singleton<Warrior>.Inst.GetWarriorIndex(iHeroID) !=0)?true:false;
        if (iBackground)
        {
            m_Background.SetActive(true);
            if( ltIsGetHero ==true)
            {
                SetFrameColor( (EItemColor)Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(iHeroID)).star  );
            }
            else
            {
                SetFrameColor( (EItemColor)Singleton<Data>.Inst.m_HeroData[iHeroID].LowestRank  );
            }
            SetMask(!ltIsGetHero);
        }
        else
        {
            m_Background.SetActive(false);
        }

        // Heroes not marked open get the sprite name "65535" instead of their own icon.
        if( Singleton<Data>.Inst.m_HeroData[iHeroID].IsOpen ==true)
        {
            SetHeroIcon( Singleton<Data>.Inst.m_HeroData[iHeroID].IconIndex );
        }
        else
        {
            SetHeroIcon( (ushort)0xffff );
        }
          
        if( iClickEvent == true )
        {
            // The handler is added only when onClick is empty, so repeated calls do not stack it.
            if (UIEventListener.Get(gameObject).onClick == null)
                UIEventListener.Get(gameObject).onClick += OnWarriorHeroClicked;
        }
    }

    public void SetRandomEventStageHero( uint iHeroID )
    {
        // An id of 0 hides the whole frame; otherwise the hero table is indexed by the id cast to
        // byte and the warrior lookup by the id cast to ushort.
        bool ltIsEnable =  (iHeroID != 0);
        gameObject.SetActive( ltIsEnable );
        if( ltIsEnable == false )
        {
            return ;
        }
        
        HeroData ltHeroData = Singleton<Data>.Inst.m_HeroData[(byte)iHeroID];

        WarriorSaveData ltWarriorSaveData = Singleton<Warrior>.Inst.GetWarriorByID((ushort)iHeroID);

        SetHeroIcon( ltHeroData.IconIndex );
        SetLevel( ltWarriorSaveData.level );
        SetFrameColor( (EItemColor)ltWarriorSaveData.star );
    }

    public void SetRandomEventStageHelper( FriendSaveData iData ,bool iIsFriend = true )
    {
        gameObject.SetActive(true);
        // A missing helper leaves only the background and then shows the friend badge, since
        // SetFriend reactivates the leader sprite that SetEmpty hid.
        if( iData == null )
        {   
            SetEmpty();
            SetFriend();
            return;
        }

        if( iData != null)
        {
            // Only the first leader hero is shown; if its id is 0 the method returns and leaves
            // whatever was shown before.
            bool ltIsEnable =  (iData.LeaderHero[0].HeroID != 0);
            if( ltIsEnable == false )
            {
                return ;
            }
            HeroData ltHeroData = Singleton<Data>.Inst.m_HeroData[iData.LeaderHero[0].HeroID];
            SetHeroIcon( ltHeroData.IconIndex );
            SetLevel(iData.LeaderHero[0].HeroLv);
            SetFrameColor((EItemColor)iData.LeaderHero[0].HeroGrade);
            if( iIsFriend )
            {
                SetFriend();
            }
        }
    }


    public void SetTransportPointHero( byte iHeroID, bool iBackground = true)
    {
        if (iHeroID == 0)
        {
            return;
        }

        // Unowned heroes are masked only when the background is shown; the icon is set in both
        // cases.
        bool ltIsGetHero = (Singleton<Warrior>.Inst.GetWarriorIndex(iHeroID) != 0) ? true : false;
        if (iBackground)
        {
            m_Background.SetActive(true);
            SetMask(!ltIsGetHero);
        }
        else
        {
            m_Background.SetActive(false);
        }
        SetHeroIcon(Singleton<Data>.Inst.m_HeroData[iHeroID].IconIndex);
    }

    public void SetPropsEquipHeroPic(HeroEquipData iData)
    {
        // Does nothing for a hero id missing from the table.
        if( Singleton<Data>.Inst.m_HeroData.ContainsKey(iData.heroID) )
        {
            SetHeroIcon(Singleton<Data>.Inst.m_HeroData[iData.heroID].IconIndex);
            SetFrameColor((EItemColor)iData.heroRare);
        }
    }

    public void SetBattleHeadBTN( WarriorSaveData iWD)
    {
        SetMask(true);

        // Switches the mask sprite to Filled and disables the collider so the frame takes no
        // clicks.
        m_MaskObj.GetComponent<UISprite>().type = UIBasicSprite.Type.Filled;
        GetComponent<BoxCollider>().enabled = false;
        // This public overload colours the border white, and the next line then recolours it by
        // star.
        SetHeroIcon( iWD.level, (byte)iWD.npcId);
        SetFrameColor( (EItemColor)iWD.star );
    }


    public void SetPVPHeadBTN( WarriorIconData i_WID )
    {
        SetHeroIcon(i_WID.Icon);
        SetLevel(i_WID.Level);
        SetFrameColor( (EItemColor)i_WID.Rank ); 
        m_MaskObj.SetActive( i_WID.Death ); 
    }

    public void SetTransportHeroIcon(WarriorSaveData iHeroData, int iTeamIndex)
    {
        // An empty slot (npc id 0) hides everything but the background; the leader badge is then
        // shown for team index 0 and hidden otherwise.
        if (iHeroData.npcId == 0)
        {
            SetEmpty();
        }
        else
        {
            // The level is set twice, once inside the overload and once here.
            SetHeroIcon( iHeroData.level, (byte)iHeroData.npcId );
            SetLevel(iHeroData.level);
            SetFrameColor( (EItemColor)iHeroData.star) ;
        }
        if (iTeamIndex == 0)
        {
            SetLeader();
        }
        else
        {
            CloseLeaderPic();
        }
    }

    public void SetTransportEmeptIcon(ushort iIcon, int iTeamIndex)
    {        
        // The ushort id is used directly as the sprite name; team index 0 shows the enemy leader
        // badge.
        SetHeroIcon( iIcon );
        if ( iTeamIndex == 0)
        {
            SetEnemyLeader();
        }
        else
        {
            CloseLeaderPic();
        }
    }

    void OnWarriorHeroClicked(GameObject iObj)
    {
        // Ignores clicks on a frame without a hero, marks the frame selected and passes its
        // UIHeroFrame component to the stored callback if one is set.
        if( m_HeroID == 0 )
        {
            return ;
        }

        SetSelect(true);
        if( m_Callback != null )
        {
            m_Callback(GetComponent<UIHeroFrame>());
        }
    }

    public void SetFashion( CheckCallback iFashion )
    {
        // Replaces any earlier callback; it is invoked only from OnWarriorHeroClicked.
        m_Callback = iFashion;
    }
}
