/*
 * Runs the battle pause menu. Click_Update, called when the menu opens, copies quality, effect,
 * sound and music settings into the toggles and marks. It also sets a 0.5 lock in real time,
 * during which the leave and continue buttons are ignored. The other click handlers write straight
 * to the Setting singleton.
 */
using UnityEngine;

public class MUIBattlePause : MonoBehaviour {
	[SerializeField] UIToggle[] Quality;
	[SerializeField] UIToggle[] ParticleToggle;
	[SerializeField] UISprite m_soundMark;//音效關閉標記 
	[SerializeField] UISprite m_musicMark;//音樂關閉標記 
	[SerializeField] UIPanel m_PausePanel;
	float m_Pause_Lock_MAX = .5f;
	public float m_Pause_Lock {
		get {
			return m_Pause_Lock_Time;
		}
		set {
			// Negative or zero times are stored as 0.
			if( value <= 0 ) m_Pause_Lock_Time = 0;
			else m_Pause_Lock_Time = value;
		}
	}
	float m_Pause_Lock_Time;
	bool m_Show_Pause_HIDE;
	public bool m_Show_Pause {
		get {
			return m_Show_Pause_HIDE;
		}
		set {
			// The panel is shown or hidden only through its alpha; the object stays active.
			if( value )
				m_PausePanel.alpha = 1;
			else
				m_PausePanel.alpha = 0;
			m_Show_Pause_HIDE = value;
		}
	}
	public void Click_Update() {
		// realtimeSinceStartup is used so the lock still runs out while Time.timeScale is paused.
		m_Pause_Lock = Time.realtimeSinceStartup + m_Pause_Lock_MAX;
		switch( Singleton<Setting>.Inst.quality ) {
		case EQuality.High:
			// Toggle order is 0 Low, 1 Medium, 2 High; any other quality leaves the toggles
			// unchanged.
			Quality[2].value = true;
			break;
		case EQuality.Medium:
			Quality[1].value = true;
			break;
		case EQuality.Low:
			Quality[0].value = true;
			break;
		default:
			break;
		}
		if( Singleton<Setting>.Inst.effectEnable ) {
			ParticleToggle[0].value = true;
		} else {
			ParticleToggle[1].value = true;
		}
		// Each mark is shown when its channel is turned off.
		m_soundMark.enabled = ( Singleton<Setting>.Inst.soundEnable ? false : true );
		m_musicMark.enabled = ( Singleton<Setting>.Inst.musicEnable ? false : true );
	}
	public void PausePanel_Show( bool i_Show ) {
		// Only hiding is handled; passing true changes nothing.
		if( !i_Show ) {
			m_PausePanel.alpha = 0;
		}
	}
	public void OnClick_LevelGame() {
		if( m_Pause_Lock > Time.realtimeSinceStartup ) return;
		// Leaving is allowed only in the Normal stage state, and the battle is unpaused before
		// LeaveStage runs.
		if( Singleton<Stage>.Inst.state != EStageState.Normal ) return;
		m_Show_Pause = false;
		BattleManager.Inst.UnPause();
		BattleManager.Inst.LeaveStage(false);
		Singleton<Role>.Inst.m_IsDialogueSign = true;
	}
	//繼續戰鬥的按鈕
	public void OnClick_Cancle() {
		if( m_Pause_Lock > Time.realtimeSinceStartup ) return;
		m_Show_Pause = false;
		BattleManager.Inst.UnPause();
		UIBattle m_UIBattle = UIs.GetUI<UIBattle>();

		m_UIBattle.ChatBtnShow( true );
	}
	// 音樂的按鈕
	public void OnClick_Music() {
		Singleton<Setting>.Inst.musicEnable = !Singleton<Setting>.Inst.musicEnable;
		m_musicMark.enabled = ( Singleton<Setting>.Inst.musicEnable ? false : true );
	}
	public void OnClick_Sound() {
		Singleton<Setting>.Inst.soundEnable = !Singleton<Setting>.Inst.soundEnable;
		m_soundMark.enabled = ( Singleton<Setting>.Inst.soundEnable ? false : true );
	}
	public void OnClick_Quality_Low() {
		Singleton<Setting>.Inst.quality = EQuality.Low;
	}
	public void OnClick_Quality_Medium() {
		Singleton<Setting>.Inst.quality = EQuality.Medium;
	}
	public void OnClick_Quality_High() {
		Singleton<Setting>.Inst.quality = EQuality.High;
	}
	public void OnClick_ParticleOpen() {
		Singleton<Setting>.Inst.effectEnable = true;
	}
	public void OnClick_ParticleClose() {
		Singleton<Setting>.Inst.effectEnable = false;
	}
}
