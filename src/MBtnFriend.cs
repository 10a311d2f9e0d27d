/*
 * Drives the button that calls a friend hero into battle, its remaining-use counter, its cooldown
 * mask, its glow effects and its HP bar. init either locks (hides) the button or loads the
 * friend's icon and use count and clears any delay. SetFriendRole spends one use once the friend's
 * role exists. CallFriend gates the next call on uses left, no friend on the field and a finished
 * delay. Each UpdateCD call turns the delay into a mask fill and passes it to SetFillAmount, which
 * derives a phase and toggles the m_Particle objects. ResetHero either starts a new delay or
 * clears it, and always forgets the current hero.
 */
using Holoville.HOTween;
using UnityEngine;
using WellFired;

public class MBtnFriend : MonoBehaviour {
	const float m_FriendCDMAX = 9.5f; //固定CD
	[SerializeField] UISprite m_Icon;               // 攻擊圖
	[SerializeField] UILabel m_CounterLabel;        // 計數文字
	[SerializeField] UISprite m_CD;                 // 技能CD圖
	CastDelay m_Friend_CD;
	bool m_Friendisexist;
	byte m_F_BattleTimes_HIDE;
	// 可使用次數
	byte m_F_BattleTimes {
		get {
			return m_F_BattleTimes_HIDE;
		}
		set {
			m_F_BattleTimes_HIDE = value;
			if( m_F_BattleTimes > 0 ) {
				m_CounterLabel.transform.parent.gameObject.SetActive( true );
				m_CounterLabel.text = m_F_BattleTimes_HIDE.ToString();
			} else {
				m_CounterLabel.transform.parent.gameObject.SetActive( false );
			}
		}
	}
	[SerializeField] UISlider m_HPBar;
	[SerializeField] UISlider m_HPBarUnder;
	RoleController m_Hero;
	[SerializeField] GameObject[] m_Particle;        // 0法陣         1普通亮光         
	public EBtnCDType m_CDphase;
	bool m_IsLock_HIDE;
	// 設置闕還能不能按
	public bool m_IsLock {
		get {
			return m_IsLock_HIDE;
		}
		set {
			this.gameObject.SetActive( !value );
			m_IsLock_HIDE = value;
		}
	}
	void Start() {
	}
	// 隊友
	public void init( byte iFriendBattle ) {
		byte FriendID = BattleManager.GetFriendHeroID();
		// With no friend hero (ID 0) or iFriendBattle equal to 1, the button is locked and none of
		// the setup below runs.
		if( FriendID == 0 || iFriendBattle == 1 ) {
			m_IsLock = true;
			return;
		}
		m_IsLock = false;

		HeroData m_Data = null;

		if( Singleton<Data>.Inst.m_HeroData.TryGetValue( FriendID, out m_Data ) ) {
			m_Icon.spriteName = m_Data.IconIndex.ToString();
		} else {
			D.Log( "HeroData" + FriendID + "Error!!" );
		}
		m_F_BattleTimes = BattleManager.GetFriendHelpMaxTimes();
		if( m_Friend_CD != null ) m_Friend_CD.completeTime = Time.time;
		m_Friendisexist = false;

		m_CDphase = EBtnCDType.Ready;
		// ResetHero(0f) drops any delay and refills the HP bar, so the button starts Ready.
		ResetHero( 0f );
	}
	// 叫出隊友
	public void SetFriendRole() {
		// The friend is looked up as role key 4; if it is not in the roles yet, neither the
		// present flag nor the use count changes.
		if( Singleton<Stage>.Inst.roles.TryGetValue( (uint)4, out m_Hero ) ) {
			m_Friendisexist = true;
			m_F_BattleTimes--;
		}
	}

	// 判斷隊友是否可以出場
	public bool CallFriend() {
		if( m_F_BattleTimes > 0 && !m_Friendisexist ) {
			if( m_Friend_CD == null || m_Friend_CD.complete ) return true;
		}
		return false;
	}
	public void UpdateCD( bool iShiny ) {
		if( m_IsLock ) return;
		// f is the share of the delay already done: 1 with no delay or a finished one, 0 with no
		// uses left. A completeRate of 0.3 gives a fill of 0.7 (Running), and 0 uses give a fill
		// of 1.
		float f = 1f;
		if( m_Friend_CD != null ) {
			if( !m_Friend_CD.complete ) f = m_Friend_CD.completeRate;
		}
		if( m_F_BattleTimes == 0 ) f = 0f;
		SetFillAmount( 1f - f, iShiny );
	}

	// 調整SkillFrame的fillAmount跟特效
	void SetFillAmount( float iFillAmount, bool iParticlePlay ) {
		if( m_IsLock ) return;
		m_CD.fillAmount = iFillAmount;
		// A friend on the field outranks the fill. Otherwise a fill of 0 is Ready, 1 is Start and
		// anything between is Running; a false iParticlePlay then replaces the phase with
		// StopPartical.
		m_CDphase = ( m_Friendisexist ? EBtnCDType.FriendExsit : m_CD.fillAmount == 0 ? EBtnCDType.Ready : m_CD.fillAmount == 1 ? EBtnCDType.Start : EBtnCDType.Running );
		if( !iParticlePlay ) m_CDphase = EBtnCDType.StopPartical;
		ParticleSystem m_ParticalSystem = null;
		if( m_Particle[0] != null )
			m_ParticalSystem = m_Particle[0].GetComponent<ParticleSystem>();
		switch( m_CDphase ) {
		case EBtnCDType.FriendExsit:
			m_CD.gameObject.SetActive( false );
			m_Particle[1].SetActive( true );
			m_Particle[2].SetActive( false );
			break;
			// 隊友準備好可以出場了
		case EBtnCDType.Ready:
			// In Ready, ResetHero() clears the delay and refills the HP bar each time this phase
			// is reached.
			ResetHero();
			if( iParticlePlay ) {
				m_Particle[0].SetActive( true );
				if( m_Particle.Length > 1 ) {
					m_Particle[1].SetActive( false );
					m_Particle[2].SetActive( true );
					m_Particle[2].GetComponent<Animation>().Play();
				}
			}
			break;
			// 隊友按下了
		case EBtnCDType.Start:
			// Start with no uses left shows the full mask and turns off all three effects;
			// otherwise it plays the particle system on m_Particle[0] and hides the mask.
			if( m_F_BattleTimes == 0 ) {
				m_CD.gameObject.SetActive( true );
				m_Particle[0].SetActive( false );
				m_Particle[1].SetActive( false );
				m_Particle[2].SetActive( false );
			} else {
				if( !m_ParticalSystem.isPlaying )
					m_ParticalSystem.Play();
				m_CD.gameObject.SetActive( false );
			}
			ResetHero();
			break;
			// 隊友CD執行中
		case EBtnCDType.Running:
			m_CD.gameObject.SetActive( true );
			m_Particle[0].SetActive( false );
			if( m_Particle.Length > 1 ) {
				m_Particle[1].SetActive( false );
			}
			break;
			// 停止發亮
		case EBtnCDType.StopPartical:
			m_Particle[1].SetActive( false );
			m_Particle[2].SetActive( false );
			break;
		default:
			if( m_Particle != null && !m_ParticalSystem.isStopped ) {
				m_Particle[0].SetActive( false );
			}
			break;
		}
	}
	public void ResetHero( float i_completeTime = 0 ) {
		// A nonzero time starts a new delay with that completion time, and zero clears it. Either
		// way the friend is marked absent, so CallFriend can pass again once the delay is done.
		if( i_completeTime != 0 ) {
			m_Friend_CD = new CastDelay( m_FriendCDMAX );
			m_Friend_CD.completeTime = i_completeTime;
		} else {
			m_Friend_CD = null;
			m_CDphase = EBtnCDType.Ready;
			m_HPBar.value = 1;
		}
		m_Hero = null;
		m_Friendisexist = false;
	}
	public void UpdateHP( RoleController iRoleCon = null ) {
		if( m_IsLock ) return;
		if( m_Hero != null ) {
			// A null argument refreshes from the stored hero. The under bar follows the main bar
			// with a 0.5 tween after a delay of 1.
			if( iRoleCon == m_Hero || iRoleCon == null ) {
				m_HPBar.value = m_Hero.hpRate;
				HOTween.To( m_HPBarUnder, 0.5f, new TweenParms().Prop( "value", m_HPBar.value ).Delay( 1 ) );
			}
		}
	}


	void Update() {
	}
}
