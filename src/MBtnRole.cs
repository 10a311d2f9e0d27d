/*
 * Controls one hero button on the battle bar: its frame, HP bars, cooldown mask, selection scale
 * and skill hotkey. initBtn and initBtn_PVP attach a hero frame from UIFrame only on the first
 * call, then reset the flags and look up the hero in the stage roles by ID. UpdateHP mirrors the
 * hero's HP, and Check_Die uses the bar's value to mark the button dead. In PVP a dead button
 * shows the frame mask; otherwise, if this button is selected, UIBattle is told to change to the
 * next one. OnBtnClick sends m_TriggerInfo to the player's AI as a hotkey.
 */
using Holoville.HOTween;
using UnityEngine;
using WellFired;

public class MBtnRole : MonoBehaviour {
	Vector3 m_Select = new Vector3( 1f, 1f, 1f );
	Vector3 m_UnSelect = new Vector3( 0.8f, 0.8f, 0.8f );
	UIHeroFrame m_BaseFrame;
	public byte m_TriggerInfo;
	public EffectReferenceHelper m_Eff;
	public ESect m_Sect;
	public bool m_isDead;
	private UISprite RoleCD;
	[SerializeField] UISlider m_HPBar;
	[SerializeField] UISlider m_HPBarUnder;
	RoleController m_Hero = null;
	bool m_PVP;
	bool _m_Selected;
	public bool m_IsLock;
	public void UpdateHP( RoleController iRoleCon ) {
		// A dead button or one with no hero keeps its bar frozen; a null argument counts as a
		// match.
		if( m_Hero != null && !m_isDead ) {
			if( iRoleCon == m_Hero || iRoleCon == null ) {
				m_HPBar.value = m_Hero.hpRate;
				HOTween.To( m_HPBarUnder, 0.5f, new TweenParms().Prop( "value", m_HPBar.value ).Delay( 1 ) );
			}
		}
	}
	public void UpdateHP() {
		// This overload only refills the bar to full and is used when a button is set up.
		m_HPBar.value = 1;
	}
	public void Check_Die() {
		// Death is read from the bar showing exactly 0, so UpdateHP must run first.
		if( m_HPBar.value == 0 ) {
			m_isDead = true;
			m_Hero = null;
			// A full mask covers the dead hero's button.
			RoleCD.fillAmount = 1;
			if( m_PVP ) {
				m_BaseFrame.m_MaskObj.SetActive( true );
				m_Hero = null;
			} else {
				if( this.Select )
					UIs.GetUI<UIBattle>().ChangeToNEXT();
			}
		}
	}
	public bool Select {
		get {
			return _m_Selected;
		}
		set {
			// Locked buttons ignore selection, so neither the scale nor the flag changes; the
			// scale is 1 when selected and 0.8 otherwise.
			if( !m_IsLock ) {
				this.gameObject.LocalScale( value ? m_Select : m_UnSelect );
				_m_Selected = value;
			}
		}
	}
	void Start() {
	}
	public void CreatEff() {
	}

	void EffCallBack() {
		// The search for an effect helper runs only with more than one child, and logs an error if
		// none is found.
		if( transform.childCount > 1 ) {
			m_Eff = GetComponentInChildren<EffectReferenceHelper>();
			if( m_Eff == null ) {
				D.LogError( "Eff = null" );
			}
		}
	}
	public void DestoryEff() {
	}
	public EGender GetHeroGender() {
		// EGender.Max stands for "no hero".
		if( m_Hero != null ) return m_Hero.appearance.gender;
		else return EGender.Max;
	}
	// 召喚視角
	public bool setCamera() {
		// The camera is changed only for a living hero whose force is 1.
		if( m_Hero != null && !m_Hero.isDead && m_Hero.force == 1 ) {
			Singleton<Stage>.Inst.SetCamera( true, m_Hero );
			return true;
		}
		return false;
	}
	public void initBtn_PVP( uint iRoleID, WarriorIconData i_WID = default( WarriorIconData ) ) {
		m_PVP = true;
		// Later calls reuse the frame built here; a m_TriggerInfo of 1 marks it as the leader.
		if( this.m_BaseFrame == null ) {
			GameObject m_FrameObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
			m_FrameObj.name = this.gameObject.name;
			m_BaseFrame = m_FrameObj.GetComponent<UIHeroFrame>();
			Extension.AddChild( this.gameObject, m_FrameObj );
			Extension.LocalPostion( m_FrameObj, Vector3.zero );
			Extension.LocalScale( m_FrameObj, Vector3.one );
			RoleCD = m_BaseFrame.m_MaskObj.GetComponent<UISprite>();
			if( m_TriggerInfo == 1 )
				m_BaseFrame.SetLeader();
		}
		// An Icon of 0 leaves the frame's current head image in place.
		if( i_WID.Icon != 0 )
			m_BaseFrame.SetPVPHeadBTN( i_WID );
		m_BaseFrame.SetActive( true );
		m_IsLock = false;
		m_isDead = false;
		this.gameObject.SetActive( true );
		// An unknown role ID leaves m_Hero with its previous value.
		if( Singleton<Stage>.Inst.roles.ContainsKey( iRoleID ) )
			m_Hero = Singleton<Stage>.Inst.roles[iRoleID];
		m_HPBarUnder.value = 1;
		UpdateHP();
	}
	public void initBtn( uint iRoleID, ESect isect, WarriorSaveData iWD ) {
		m_PVP = false;
		if( this.m_BaseFrame == null ) {
			GameObject m_FrameObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
			m_FrameObj.name = this.gameObject.name;
			m_BaseFrame = m_FrameObj.GetComponent<UIHeroFrame>();
			Extension.AddChild( this.gameObject, m_FrameObj );
			Extension.LocalPostion( m_FrameObj, Vector3.zero );
			Extension.LocalScale( m_FrameObj, Vector3.one );
			RoleCD = m_BaseFrame.m_MaskObj.GetComponent<UISprite>();
			if( m_TriggerInfo == 1 )
				m_BaseFrame.SetLeader();
		}
		m_BaseFrame.SetBattleHeadBTN( iWD );
		m_IsLock = false;
		m_isDead = false;
		this.gameObject.SetActive( true );
		m_Sect = isect;
		if( Singleton<Stage>.Inst.roles.ContainsKey( iRoleID ) )
			m_Hero = Singleton<Stage>.Inst.roles[iRoleID];
		m_HPBarUnder.value = 1;
		UpdateHP();
	}
	public void CloseBtn() {
		m_IsLock = true;
		this.gameObject.SetActive( false );
	}
	// 調整SkillFrame的fillAmount
	public void SetFillAmount( float iFillAmount ) {
		if( m_IsLock || m_isDead || RoleCD == null ) return;
		RoleCD.fillAmount = iFillAmount;
	}
	public void OnBtnClick() {
		if( Singleton<Stage>.Inst.player == null ) return;
		if( Singleton<Stage>.Inst.player.AI == null ) return;
		if( m_isDead ) return;
		D.Log( "Use SKill ID = " + m_TriggerInfo );
		Singleton<Stage>.Inst.player.AI.UseHotKey( m_TriggerInfo, false );
	}
}
