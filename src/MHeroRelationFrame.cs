/*
 * Shows one hero relation: its name, up to three member heroes, its attribute buffs and whether it
 * is active. SetHeroRelationDisplay is the entry point. On first use it builds three hero frames
 * over placeholder sprites, then sets the name, the heroes and the effects in that order. Each
 * hero frame's object name carries the hero ID. The click handler reads that ID back to open the
 * hero's info view, or shows a message if the hero is not open.
 */
using System;

using UnityEngine;

public class MHeroRelationFrame : MonoBehaviour
{
    #region Member Variable Declaration
    /// <summary>
    /// Number of hero slots. HeroIDs must hold at least this many entries, because
    /// SetRelationHeroes indexes it directly up to this count.
    /// </summary>
    private const int m_MaxRelationHeroNum = 3;
    /// <summary>
    /// Prefix of each hero frame's object name. OnClick_RelationHero strips it to recover the hero
    /// ID, so names must stay prefix plus a number.
    /// </summary>
    private const string Relation_HeroFrame_Prefix = "Hero_";
	#endregion
	
    #region Member Variable Declaration
    // 出場人物緣分
    public UILabel m_LabelRelationName;
    public UILabel m_LabelRelationActive;
    public TweenScale m_LabelRelationTweenScale;
    public TweenColor m_LabelRelationTweenColor;
    public UILabel[] m_LabelRelationBuffEffect;

    // 產生出來的 Hero
    public UILabel[] m_LabelHeroName;
    public UISprite[] m_SpriteHeroIcon;
    #endregion

    #region Member Variable Declaration
    private UIHeroFrame[] m_UIHeroFrame;
    /// <summary>
    /// Set once the frames exist, so each instance builds them only once.
    /// </summary>
    private bool m_IsIniHeroFrame;
    #endregion
    
    #region Function - SetHeroRelationDisplay
    /// <summary>
    /// Null input only logs and leaves the previous display as it was. The frames must be built
    /// before the three setters run, because SetRelationHeroes and the click handler use
    /// m_UIHeroFrame.
    /// </summary>
    public void SetHeroRelationDisplay( HeroRelation iHeroRelation )
    {
        if ( iHeroRelation == null ) 
        {
            D.Log("Error : 傳入的緣分是 Null.");
            return;
        } // Skip If

        if ( m_IsIniHeroFrame == false )
        {
            IniHeroFrameObj();
            m_IsIniHeroFrame = true;
        } // Skip If

        // The log block always runs. Slots holding ID 0 are left out of the logged ID list.
        bool IsWriteLog = true;
        if ( IsWriteLog == true )
        {
            D.Log("------");
            D.Log("處理緣分 iHeroRelation.DescriptionStrIndex : " + iHeroRelation.DescriptionStrIndex );
            string tHeroIDString = "緣分英雄ID : ";
            foreach ( byte HeroID in iHeroRelation.HeroIDs )
            {
                if ( HeroID == 0 ) continue;
                tHeroIDString += HeroID.ToString() + ", ";
            } // Foreach
            D.Log( tHeroIDString );
        } // Skip If

        SetRelationName( iHeroRelation );
        SetRelationHeroes( iHeroRelation );
        SetRelationEffect( iHeroRelation );
    }
    #endregion

    #region Function - Instant Related
    /// <summary>
    /// Each new frame takes one placeholder sprite's parent and local position, and then that
    /// placeholder is hidden. This keeps slot i of m_SpriteHeroIcon and m_UIHeroFrame matched. Once
    /// the flag is set, later calls do nothing.
    /// </summary>
    public void IniHeroFrameObj()
    {
        if ( m_IsIniHeroFrame == false )
        {
            m_UIHeroFrame = new UIHeroFrame[m_MaxRelationHeroNum];

            for ( int i = 0; i < m_MaxRelationHeroNum; ++i )
            {
                GameObject HeroIconObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
                
                HeroIconObj.transform.parent = m_SpriteHeroIcon[i].transform.parent;
                HeroIconObj.transform.localPosition = m_SpriteHeroIcon[i].transform.localPosition;
                HeroIconObj.transform.localScale = Vector3.one;
                // Frames start as Hero_1 to Hero_3. SetRelationHeroes renames each shown frame
                // with its hero ID.
                HeroIconObj.name = string.Format("{0}{1}", Relation_HeroFrame_Prefix, i + 1);
                
                m_UIHeroFrame[i] = HeroIconObj.GetComponent<UIHeroFrame>();
                                
                m_SpriteHeroIcon[i].gameObject.SetActive( false );
                UIEventListener.Get( m_UIHeroFrame[i].gameObject ).onClick = this.OnClick_RelationHero;
            } // For
            m_IsIniHeroFrame = true;
        } // Skip If
    }
    #endregion
    
    #region Function - Instant Related - Relation Name, Relation Heroes, Relation Effect
    private void SetRelationName( HeroRelation iHeroRelation )
    {
        m_LabelRelationName.text = Text.Get( iHeroRelation.DescriptionStrIndex );
    }

    private void SetRelationHeroes( HeroRelation iHeroRelation )
    {
        for ( int i = 0; i < m_MaxRelationHeroNum; ++i )
        {
            // ID 0 marks an empty slot. Its frame and name label are hidden and nothing else is
            // written for it.
            if ( iHeroRelation.HeroIDs[i] == 0 ) 
            {
                m_UIHeroFrame[i].gameObject.SetActive( false );
                m_LabelHeroName[i].gameObject.SetActive( false );
                continue;
            } // Skip If 
            else
            {
                m_UIHeroFrame[i].gameObject.SetActive( true );
                m_LabelHeroName[i].gameObject.SetActive( true );
            } // Skip If

            byte HeroID = iHeroRelation.HeroIDs[i];
            m_LabelHeroName[i].text = Text.Get( Singleton< Data >.Inst.m_HeroData[HeroID].NameStrIndex );
            m_UIHeroFrame[i].SetRelationHeroPic( HeroID, true , false );
            // For example, hero ID 12 gives the name Hero_12, which the click handler parses back
            // to 12.
            m_UIHeroFrame[i].gameObject.name = string.Format("{0}{1}", Relation_HeroFrame_Prefix, iHeroRelation.HeroIDs[i] );
        } // For
    }

    private void SetRelationEffect( HeroRelation iHeroRelation )
    {
        // The relation counts as active only if GetWarriorIndex gives a non-zero result for every
        // non-zero hero ID. The first 0 result ends the scan.
        bool IsActive = true;
        
        for ( int i = 0; i < iHeroRelation.HeroIDs.Length; ++i )
        {   
	        ushort tWarriorID = iHeroRelation.HeroIDs[i];
	
	        if( tWarriorID == 0 ) 
		        continue;

	        
	        if( Singleton< Warrior >.Inst.GetWarriorIndex( tWarriorID ) == 0 )
	        {
		        IsActive = false;
		        break;				
	        } // Skip If
        } // For 

        D.LogWarning("_IsActive : " + IsActive );

        // Playing forward and then resetting restarts each tween from its start. The tweens stay
        // enabled, and so animate, only when the relation is active.
        m_LabelRelationTweenScale.PlayForward();
        m_LabelRelationTweenScale.ResetToBeginning();
        m_LabelRelationTweenScale.enabled = IsActive;

        m_LabelRelationTweenColor.PlayForward();
        m_LabelRelationTweenColor.ResetToBeginning();
        m_LabelRelationTweenColor.enabled = IsActive;
        if ( IsActive == true )
        {
            m_LabelRelationActive.text = Text.Get( 20454 );
        }
        else
        {
            m_LabelRelationActive.text = Text.Get( 20455 );
        } // Skip If

        // Labels are filled from AttrEffects in order, and any labels left over are cleared. For
        // example, two effects and three labels leave the third label empty.
        for ( int i = 0; i < m_LabelRelationBuffEffect.Length; ++i )
        {
            if ( i < iHeroRelation.AttrEffects.Length )
            {
                string EffectString = Function.GetAttributeText( ( EAttributeEffect )( byte )iHeroRelation.AttrEffects[ i ].kind, "[FCFAD2]", "[FBEF66]", "[E52727]", new int[] { iHeroRelation.AttrEffects[ i ].value } );
                m_LabelRelationBuffEffect[i].text = EffectString;
            } //Skip If
            else
            {
                m_LabelRelationBuffEffect[i].text = string.Empty;
            } // Skip If
        } // For
    }
    #endregion

    #region Function - 點下偉人之後，會跳出那個偉人的資訊
    public void OnClick_RelationHero( GameObject iClickedHero )
    {
        // Turns the name back into an ID, so Hero_12 becomes 12. Convert.ToByte throws if what
        // remains is not a number in byte range.
        string tClickedHeroString = iClickedHero.name.Replace( Relation_HeroFrame_Prefix, string.Empty );
        byte _ClickedHeroID = System.Convert.ToByte( tClickedHeroString );

        D.Log( "_ClickedHeroID : " + _ClickedHeroID );

        bool _IsOpen = Singleton< Data >.Inst.m_HeroData[ _ClickedHeroID ].IsOpen;
        // For a hero whose data is not open, only a centre message is shown and the info panel is
        // not switched.
        if ( _IsOpen == false )
        {
            UIs.AddCenterMessage( Text.Get( 2322 ), false );
            return;
        } // Skip If

        int InformationHeroIndex    = 0;
		int InformationHeroKind     = 0;
		
        // HeroInquire fills the index and kind through the ref arguments. Both start at 0 and are
        // passed on to the panel switch.
        UIs.GetUI<UIRoleMoreInfo>().m_UIOverviewInfo.HeroInquire( _ClickedHeroID, ref InformationHeroIndex, ref InformationHeroKind );

        UIs.GetUI<UIRoleMoreInfo>().m_UIMoreInfo.SwitchingDesignationWarrior( true, ERoleMoreInfo.UIMoreInfo, _ClickedHeroID, InformationHeroIndex, InformationHeroKind );
    }
    #endregion

}
