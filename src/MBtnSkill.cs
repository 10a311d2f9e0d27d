/*
 * Shows one skill or attack button: a lock sprite, a cooldown mask and up to two effect objects.
 * The m_IsLock setter updates the lock sprite and the first effect. Each SetFillAmount call sets
 * the mask fill, derives a phase from it and switches the effects, unless the button is locked.
 */
using Holoville.HOTween;
using UnityEngine;

public class MBtnSkill : MonoBehaviour {
	const ushort PalticleID = 5014;
	/// <summary>
	/// Attack is 0 and the others are 20001 to 20003.
	/// </summary>
	public enum EBtnSkillType {
		Attack = 0,
		Skill = 20001,
		ScrollSkill = 20002,
		Max = 20003,
	}
	public EBtnSkillType m_Type;
	public byte m_TriggerInfo;
	[SerializeField] UISprite m_Sprite_Skill = null;                   // 技能圖
	[SerializeField] UISprite m_Sprite_SkillCD = null;                 // 技能CD圖
	[SerializeField] UISprite m_Sprite_Lock = null;                    // 技能未解鎖
	public bool m_ShowEmpty;
	public EffectReferenceHelper m_Eff;
	[SerializeField] GameObject[] m_Particle; 		 // 0法陣         1普通亮光         
	public ushort m_SKillID;
	bool IsLock;
	public EBtnCDType _CD;
	/// <summary>
	/// Shiny always reads false, and setting it does nothing.
	/// </summary>
	public bool Shiny {
		get {
			return false;
		}
		set {
		}
	}

	// 設置技能有不有解鎖
	public bool m_IsLock {
		get {
			return IsLock;
		}
		set {
			IsLock = value;
			if( m_Sprite_Lock != null ) {
				// With m_ShowEmpty set, the lock sprite stays hidden whatever the lock state. A
				// locked button also turns off m_Particle[0], but only when m_Sprite_Lock exists.
				if( !m_ShowEmpty ) {
					m_Sprite_Lock.gameObject.SetActive( IsLock );
				} else if( m_ShowEmpty ) {
					m_Sprite_Lock.gameObject.SetActive( false );
				}
				if( IsLock ) m_Particle[0].SetActive( false );
			}
		}
	}
	void Start() {
		m_IsLock = false;
	}
	public void CreatEff() {
	}

	void EffCallBack() {
		if( transform.childCount > 1 ) {
			m_Eff = GetComponentInChildren<EffectReferenceHelper>();
			if( m_Eff == null ) {
				D.LogError( "Eff = null" );
			}
		}
	}
	public void DestoryEff() {
	}
	public void StopPartical() {
		if( m_Particle.Length > 1 ) {
			m_Particle[1].SetActive( false );
		}
	}
	// 調整SkillFrame的fillAmount跟特效
	public void SetFillAmount( float iFillAmount, bool iParticlePlay ) {
		if( IsLock ) return;
		m_Sprite_SkillCD.fillAmount = iFillAmount;
		// A fill of 0 is Ready, 1 is Start, and anything between is Running.
		_CD = ( m_Sprite_SkillCD.fillAmount == 0 ? EBtnCDType.Ready : m_Sprite_SkillCD.fillAmount == 1 ? EBtnCDType.Start : EBtnCDType.Running );
		// With an empty effect array, the fill and phase still update but no effect is touched.
		if( m_Particle.Length == 0 ) return;
		ParticleSystem m_ParticalSystem = null;
		if( m_Particle[0] != null )
			m_ParticalSystem = m_Particle[0].GetComponent<ParticleSystem>();
		// A false iParticlePlay always wins and only turns off the second effect.
		if( !iParticlePlay ) _CD = EBtnCDType.StopPartical;
		switch( _CD ) {
		case EBtnCDType.Ready:
			if( iParticlePlay ) {
				m_Particle[0].SetActive( true );
				if( m_Particle.Length > 1 ) {
					m_Particle[1].SetActive( true );
					if( !m_Particle[1].GetComponent<ParticleSystem>().isPlaying )
						m_Particle[1].GetComponent<ParticleSystem>().Play();
				}
			}
			break;
		case EBtnCDType.Start:
			m_Sprite_SkillCD.gameObject.SetActive( false );
			// In Start the mask is hidden and the particle system on m_Particle[0] is played.
			m_ParticalSystem.Play();
			break;
		case EBtnCDType.Running:
			m_Sprite_SkillCD.gameObject.SetActive( true );
			m_Particle[0].SetActive( false );
			if( m_Particle.Length > 1 ) {
				m_Particle[1].SetActive( false );
			}
			break;
		case EBtnCDType.StopPartical:
			if( m_Particle.Length > 1 ) {
				m_Particle[1].SetActive( false );
			}
			break;
		default:
			if( m_Particle != null && !m_ParticalSystem.isStopped ) {
				m_Particle[0].SetActive( false );
			}
			break;
		}
	}

}
