/*
 * Drives one character's 3D or UI model: it loads a combined body, finds its bones, adds shadow,
 * dust and direction effects, and turns gameplay events into Animator parameters and triggers.
 * UpdateBody is a coroutine that swaps in a new model and then calls the owning role's end step or
 * a one-shot callback. Attack, Hit, Dead, Break and SetModelMotion write Animator parameters.
 * Skill particles and sounds are queued by timing in skillParticleEffects and played by
 * PlayEffect. Update runs each frame to manage the attack timers, the running flag and the end of
 * the role-creation animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class ModelController : MonoBehaviourEx
{
	/// <summary>
	/// One-shot callback for UI-model loads: UpdateBodyEnd invokes it once and then clears it.
	/// </summary>
	public ModelController.UpdateBodyEndCall m_ModelEndCallBack;

	public RoleController m_RoleController;

	public AttachedEffects effAttach;

	public GameObject m_Model;

	private GameObject Effect_MoveDust;

	private GameObject Effect_Shadow;

	private GameObject Effect_Direction;

	private EModelMotionKind m_IdleKind;

	private float MotionID;

	public Animator Animator;

	public SkinnedMeshRenderer renderer;

	public HUDController m_HUDController;

	/// <summary>
	/// Combined name from the most recent UpdateBody call; a load that finishes after a newer
	/// request has changed it is dropped.
	/// </summary>
	private string currentName = string.Empty;

	/// <summary>
	/// Model and material names of the loaded body; UpdateBody reloads only when either differs,
	/// and Clear empties both to force the next reload.
	/// </summary>
	private string m_CurrentPrefab = string.Empty;

	private string m_CurrentAvatar = string.Empty;

	private Appearance appearance;

	public Transform bone_Body;

	public Transform bone_Head;

	public Transform bone_MainHandWeapon;

	public Transform bone_Floor;

	public Transform bone_LeftHand;

	public Transform bone_RightHand;

	public Transform bone_LeftFoot;

	public Transform bone_RightFoot;

	public Transform bone_FootStep;

	public Transform bone_CamerTarget;

	public byte m_Skeleton;

	/// <summary>
	/// Makes sure the creation UI is told only once that the CREATE_END state was reached.
	/// </summary>
	private bool m_CreateEnd;

	/// <summary>
	/// Absolute Time.time at which the animator speed goes back to 1; zero means no pending reset.
	/// </summary>
	private float m_AttackTotalEndTime;

	/// <summary>
	/// Countdown in seconds to the SpellEnd trigger, decreased in Update; zero means inactive.
	/// </summary>
	private float m_AttackFrontEndTime;

	/// <summary>
	/// Per-timing queues of skill effects waiting for PlayEffect.
	/// </summary>
	private ModelController.SkillParticleEffects skillParticleEffects = new ModelController.SkillParticleEffects();

	/// <summary>
	/// Does nothing until an Animator with a controller is present, as do the other Animator
	/// setters in this class.
	/// </summary>
	public float Weapon
	{
		set
		{
			if (Animator == null || Animator.runtimeAnimatorController == null)
			{
				return;
			}
			Animator.SetFloat(Consts.MecanimF_WeaponKind, value);
		}
	}

	public float Speed
	{
		set
		{
			if (Animator == null || Animator.runtimeAnimatorController == null)
			{
				return;
			}
			// Each speed change snaps the Animator's transform back to its parent's origin and
			// rotation before the speed parameter is written.
			Animator.transform.localPosition = Vector3.zero;
			Animator.transform.localRotation = Quaternion.identity;
			Animator.SetFloat(Consts.MecanimF_Speed, value);
			if (Effect_MoveDust && Effect_MoveDust.activeInHierarchy)
			{
				// Dust emits 15 particles per second while the speed is non-zero and none while
				// standing still.
				Effect_MoveDust.GetComponentInChildren<ParticleSystem>().emissionRate = ((value != 0f) ? 15f : 0f);
			}
		}
	}

	public bool ShowDirection
	{
		set
		{
			// Unity's null check is also true after the indicator was destroyed with an old model,
			// so it is rebuilt under the current m_Model, which must exist.
			if (Effect_Direction == null)
			{
				Effect_Direction = UnityEngine.Object.Instantiate(CombineManager.Effect_Direction) as GameObject;
				Effect_Direction.name = "Direction";
				Effect_Direction.transform.parent = m_Model.transform;
				Effect_Direction.transform.localPosition = new Vector3(0f, 0.1f, 0f);
				Effect_Direction.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				Effect_Direction.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			Effect_Direction.SetActive(value);
		}
	}

	public bool ShowShadow
	{
		set
		{
			// Until CreateShadow has run, there is no shadow and this setter does nothing.
			if (!Effect_Shadow)
			{
				return;
			}
			Effect_Shadow.SetActive(value);
		}
	}

	public ushort ModelDataID
	{
		// Returns 0 before any appearance has been applied.
		get
		{
			if (appearance == null)
			{
				return 0;
			}
			return appearance.m_DataIndex;
		}
	}

	private void OnEnable()
	{
		// Re-applies weapon and idle motion so the Animator parameters match the appearance again
		// after the object is re-enabled.
		UpdateAnimatorValue();
		// The effAttach null check matters because the first OnEnable runs before Start adds the
		// component.
		if (base.gameObject.activeInHierarchy && effAttach != null && effAttach.attaches.Count > 0)
		{
			for (int i = 0; i < effAttach.attaches.Count; i++)
			{
				// Only looping attachments restart; one-shot effects are not replayed on
				// re-enable.
				if (effAttach.attaches[i].IsLoop)
				{
					effAttach.attaches[i].Play();
				}
			}
		}
	}

	private void Start()
	{
		m_RoleController = base.GetComponent<RoleController>();
		effAttach = base.gameObject.AddComponent<AttachedEffects>();
	}

	private void Update()
	{
		// Nothing below runs during a transition on layer 0, so the timers pause while a blend is
		// in progress.
		if (Animator && !Animator.IsInTransition(0))
		{
			if (Animator.GetCurrentAnimatorStateInfo(0).IsName("CREATE_END") && !m_CreateEnd)
			{
				UIs.GetUI<UICreateRole>().AnimEnd();
				m_CreateEnd = true;
			}
			// In the role-creation scene, only the CREATE_END check runs.
			if (Main.state == EScene.CreateRole)
			{
				return;
			}
			// Example: TotalTime 2 set at Time.time 10 gives an end time of 12; the first frame
			// after that resets the speed to 1.
			if (m_AttackTotalEndTime != 0f && Time.time > m_AttackTotalEndTime)
			{
				Animator.speed = 1f;
				m_AttackTotalEndTime = 0f;
			}
			if (Animator.GetFloat(Consts.MecanimF_Speed) > 0f)
			{
				Animator.SetBool(Consts.MecanimB_Run, true);
				// A pending Hit trigger is thrown away once the character runs, so it cannot fire
				// later.
				if (Animator.GetBool(Consts.MecanimT_Hit))
				{
					Animator.ResetTrigger(Consts.MecanimT_Hit);
				}
			}
			else
			{
				Animator.SetBool(Consts.MecanimB_Run, false);
			}
			if (m_AttackFrontEndTime != 0f)
			{
				// Example: GetFrontTime 500 becomes 0.5, so SpellEnd fires on the first frame
				// after half a second has passed outside transitions.
				m_AttackFrontEndTime -= Time.deltaTime;
				if (m_AttackFrontEndTime <= 0f)
				{
					m_AttackFrontEndTime = 0f;
					Animator.SetTrigger(Consts.MecanimT_SpellEnd);
				}
			}
		}
	}

	/// <summary>
	/// Destroys the model and drops the cached renderer and Animator, so later calls hit the null
	/// guards until UpdateBody loads a new body.
	/// </summary>
	public void Clear()
	{
		if (renderer)
		{
			this.renderer = null;
		}
		if (m_Model)
		{
			UnityEngine.Object.Destroy(m_Model);
		}
		if (Animator)
		{
			this.Animator = null;
		}
		if (m_HUDController)
		{
			m_HUDController.gameObject.SetActive(false);
		}
		m_CurrentPrefab = string.Empty;
		m_CurrentAvatar = string.Empty;
	}

	/// <summary>
	/// Coroutine: a new prefab is loaded only when model or material name changes; otherwise the
	/// existing model is reused. The end notification then goes to RoleController.UpdateBodyEnd
	/// when a role controller exists, and for 2D use also to this class's own UpdateBodyEnd.
	/// </summary>
	public IEnumerator UpdateBody(Transform parent, Appearance iAppearance, EModelUseKind iModelUseKind = EModelUseKind.User3D, EModelMotionKind iMotion = default(EModelMotionKind), float iMotionID = 1f)
	{
		string _CombinedName = CombineManager.GetCombineName(iAppearance);
		// Stored before the load yields, so a later call can supersede this one while the load is
		// still running.
		this.currentName = _CombinedName;
		this.m_IdleKind = iMotion;
		this.MotionID = iMotionID;
		this.appearance = iAppearance;
		CombineModelParas _ModelParas = iAppearance.m_CombineModelParas;
		if (m_CurrentPrefab != _ModelParas.ModelName || m_CurrentAvatar != _ModelParas.MaterialName)
		{
			this.m_Skeleton = (byte)_ModelParas.m_Skeleton;
			this.m_CurrentPrefab = _ModelParas.ModelName;
			this.m_CurrentAvatar = _ModelParas.MaterialName;
			RMSUnityObject _RmsObj = new RMSUnityObject();
			yield return CoroutineMgr.StartCoroutineEx(CombineManager.GetCombineModel(_CombinedName, iAppearance, _RmsObj)).coroutine;
			// A newer request changed currentName during the load, so this result is abandoned and
			// only the 3D role end step runs.
			if (!this.currentName.Equals(_CombinedName))
			{
				if (iModelUseKind == EModelUseKind.User3D)
				{
					CoroutineMgr.StartCoroutineEx(this.m_RoleController.UpdateBodyEnd());
				}
				yield break;
			}
			// Load failed: the end steps still run so callers waiting on them are not left
			// hanging.
			if (_RmsObj.data == null)
			{
				if (iModelUseKind == EModelUseKind.User3D)
				{
					CoroutineMgr.StartCoroutineEx(this.m_RoleController.UpdateBodyEnd());
				}
				if (iModelUseKind == EModelUseKind.User2D)
				{
					CoroutineMgr.StartCoroutineEx(this.UpdateBodyEnd());
				}
				yield break;
			}
			if (this.m_Model)
			{
				UnityEngine.Object.Destroy(this.m_Model);
			}
			if (this.Animator)
			{
				this.Animator = null;
			}
			Vector3 _Scale = default(Vector3);
			this.m_Model = (GameObject)_RmsObj.data;
			this.m_Model.name = _CombinedName;
			// The prefab's own scale is saved because re-parenting would otherwise disturb it.
			_Scale = this.m_Model.transform.localScale;
			this.m_Model.transform.parent = parent;
			this.m_Model.transform.localPosition = Vector3.zero;
			this.m_Model.transform.localRotation = Quaternion.identity;
			this.m_Model.transform.localScale = _Scale;
			// 2D models keep the prefab scale, take layer 5 and turn off root motion.
			// Animation-only models keep the prefab scale. Other kinds multiply by the appearance
			// scale, e.g. (1,1,1) × 1.2 gives (1.2,1.2,1.2).
			if (iModelUseKind == EModelUseKind.User2D)
			{
				this.m_Model.transform.localScale = _Scale;
				Function.SetLayer(this.m_Model.transform, 5);
				this.m_Model.GetComponent<Animator>().applyRootMotion = false;
			}
			else if (iModelUseKind == EModelUseKind.UserAnimation)
			{
				this.m_Model.transform.localScale = _Scale;
			}
			else
			{
				this.m_Model.transform.localScale *= iAppearance.scale;
			}
			this.m_Model.SetActive(true);
			// Inactive children are included, and the first skinned renderer found is treated as
			// the body renderer.
			SkinnedMeshRenderer[] renderers = this.m_Model.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			this.renderer = ((renderers != null && renderers.Length > 0) ? renderers[0] : null);
			// Bones must be looked up again because the old model, along with its transforms, was
			// just destroyed.
			this.GetBone();
		}
		else
		{
			// Same body as before but nothing is loaded yet: exits without any end notification.
			if (this.m_Model == null)
			{
				yield break;
			}
			if (iModelUseKind == EModelUseKind.User2D)
			{
				this.m_Model.SetActive(true);
			}
		}

		// Only reachable after a reuse with a model present or a fresh load, so this branch mainly
		// covers a null model with a role attached.
		if (this.m_RoleController && this.m_Model == null)
		{
			CoroutineMgr.StartCoroutineEx(this.m_RoleController.UpdateBodyEnd());
		}
		else
		{
			if (iModelUseKind == EModelUseKind.User3D)
			{
				if (this.m_RoleController)
				{
					// Role id 4 gets the direction indicator tinted pure green.
					if (this.m_RoleController.roleId == 4u)
					{
						this.ShowDirection = true;
						Effect_Direction.GetComponentInChildren<ParticleSystem>().startColor = new Color32(0, 255, 0, 255);
					}
					this.CreateMoveDust();
				}
			}
			if (!this.Animator && this.m_Model)
			{
				// The Animator is taken from the model root, and UpdateAnimatorValue right after
				// depends on it.
				this.Animator = this.m_Model.GetComponent<Animator>();
			}
			this.UpdateAnimatorValue();
			if (iModelUseKind == EModelUseKind.User3D || iModelUseKind == EModelUseKind.UserAnimation)
			{
				this.CreateShadow((ESkeleton)_ModelParas.m_Skeleton);
				// A MecanimController is attached to the Animator's object if missing and is given
				// a reference back to this controller.
				MecanimController _Mecanim = this.Animator.gameObject.GetComponent<MecanimController>();
				if (_Mecanim == null)
				{
					_Mecanim = this.Animator.gameObject.AddComponent<MecanimController>();
				}
				_Mecanim.m_ModelController = this;
			}
			if (this.renderer)
			{
				this.renderer.enabled = true;
			}
			if (this.m_RoleController)
			{
				CoroutineMgr.StartCoroutineEx(this.m_RoleController.UpdateBodyEnd());
				yield return null;
			}
			if (this.m_Model && iModelUseKind == EModelUseKind.User2D)
			{
				CoroutineMgr.StartCoroutineEx(this.UpdateBodyEnd());
				yield return null;
			}
		}
		yield break;
	}

	public IEnumerator UpdateBodyEnd()
	{
		// Without a model the callback is kept for a later load.
		if (!this.m_Model)
		{
			yield break;
		}
		if (this.m_ModelEndCallBack != null)
		{
			this.m_ModelEndCallBack();
			this.m_ModelEndCallBack = null;
		}
		yield break;
	}

	private void GetBone()
	{
		// Collects every descendant transform once; each bone name is then matched against this
		// list.
		Transform[] _ModelTransform = this.m_Model.transform.GetComponentsInChildren<Transform>();
		// The model root stands in as the floor bone.
		this.bone_Floor = this.m_Model.transform;
		// A new camera target child is created at 1.7 units up for each loaded model; it goes away
		// with that model.
		GameObject _EmptyObject = new GameObject("CamerTarget");
		_EmptyObject.transform.parent = this.m_Model.transform;
		_EmptyObject.transform.localPosition = new Vector3(0.05f, 1.7f, 0f);
		this.bone_CamerTarget = _EmptyObject.transform;
		string[] boneNames = new string[]
		{
			"Bip01 Spine",
			"Bip01 Head",
			"BW_01",
			"Bip01 Footsteps",
			"Bip01 L Hand",
			"Bip01 R Hand",
			"Bip01 L Foot",
			"Bip01 R Foot"
		};
		// The array position selects the field in the switch, so the names and cases must stay in
		// the same order. The first transform with an exact name match wins, and a name with no
		// match leaves its field at the previous value.
		for (int i = 0; i < boneNames.Length; i++)
		{
			string _BoneName = boneNames[i];
			for (int j = 0; j < _ModelTransform.Length; j++)
			{
				if (_BoneName == _ModelTransform[j].name)
				{
					switch (i)
					{
					case 0:
						this.bone_Body = _ModelTransform[j];
						break;
					case 1:
						this.bone_Head = _ModelTransform[j];
						break;
					case 2:
						this.bone_MainHandWeapon = _ModelTransform[j];
						break;
					case 3:
						this.bone_FootStep = _ModelTransform[j];
						break;
					case 4:
						this.bone_LeftHand = _ModelTransform[j];
						break;
					case 5:
						this.bone_RightHand = _ModelTransform[j];
						break;
					case 6:
						this.bone_LeftFoot = _ModelTransform[j];
						break;
					case 7:
						this.bone_RightFoot = _ModelTransform[j];
						break;
					}
					break;
				}
			}
		}
	}

	public void UpdateHUD()
	{
		// Created only once; later calls return at once.
		if (this.m_HUDController)
		{
			return;
		}
		UIHUD _UiHUD = UIs.GetUI<UIHUD>();
		if (_UiHUD != null)
		{
			GameObject _UnitStatesObj = UnityEngine.Object.Instantiate(_UiHUD.hudObject) as GameObject;
			_UnitStatesObj.transform.parent = _UiHUD.transform;
			// The HUD instance is placed under the HUD UI and left hidden.
			_UnitStatesObj.SetActive(false);
			this.m_HUDController = _UnitStatesObj.GetComponent<HUDController>();
		}
	}

	private void CreateShadow(ESkeleton iSkeleton)
	{
		// Built only once per model; after the model is destroyed, Unity's null check lets it be
		// rebuilt.
		if (!this.Effect_Shadow && CombineManager.Effect_Shadow)
		{
			this.Effect_Shadow = (UnityEngine.Object.Instantiate(CombineManager.Effect_Shadow) as GameObject);
			this.Effect_Shadow.layer = 8;
			this.Effect_Shadow.name = "Shadow";
			this.Effect_Shadow.transform.parent = this.m_Model.transform;
			this.Effect_Shadow.transform.localPosition = new Vector3(0f, 3f, 0f);
			this.Effect_Shadow.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
			this.Effect_Shadow.transform.localScale = new Vector3(1f, 1f, 1f);
			// The shadow is shown only when the quality level equals 6.
			this.Effect_Shadow.SetActive((QualitySettings.GetQualityLevel() == 6) ? true : false);
			Projector shadowProjector = this.Effect_Shadow.GetComponent<Projector>();
			ESkeleton _Skeleton = iSkeleton;
			// Projector field of view depends on skeleton: Big 60, Man 50, Woman 40; other
			// skeletons keep the prefab's value.
			if (_Skeleton != ESkeleton.Big)
			{
				if (_Skeleton != ESkeleton.Man)
				{
					if (_Skeleton == ESkeleton.Woman)
					{
						shadowProjector.fieldOfView = 40f;
					}
				}
				else
				{
					shadowProjector.fieldOfView = 50f;
				}
			}
			else
			{
				shadowProjector.fieldOfView = 60f;
			}
		}
	}

	private void CreateMoveDust()
	{
		// Only roles owned by the player get movement dust.
		if (!this.m_RoleController.ownerIsPlayer)
		{
			return;
		}
		if (!this.Effect_MoveDust && CombineManager.Effect_MoveDust)
		{
			this.Effect_MoveDust = (UnityEngine.Object.Instantiate(CombineManager.Effect_MoveDust) as GameObject);
			this.Effect_MoveDust.name = "MoveDust";
			this.Effect_MoveDust.transform.parent = this.m_Model.transform;
			this.Effect_MoveDust.transform.localPosition = Vector3.zero;
			this.Effect_MoveDust.transform.localEulerAngles = Vector3.zero;
			this.Effect_MoveDust.transform.localScale = Vector3.one;
			this.Effect_MoveDust.SetActive(true);
		}
	}

	/// <summary>
	/// Pushes the appearance weapon (narrowed to byte, then float) and replays the stored idle
	/// motion; does nothing before an appearance is set.
	/// </summary>
	public void UpdateAnimatorValue()
	{
		if (this.appearance != null)
		{
			this.Weapon = (float)((byte)this.appearance.weapon);
			this.SetModelMotion(this.m_IdleKind, this.MotionID, false);
		}
	}

	/// <summary>
	/// Called by name through Invoke in InterludeStart, so renaming it breaks the fly-in roll.
	/// </summary>
	private void JumpRoll()
	{
		this.Animator.SetTrigger(Consts.MecanimT_JumpRoll);
	}

	public void InterludeStart(EInterlude iInterlude, Vector3 iPosition = default(Vector3))
	{
		// Gravity is turned off before the Animator guard, so an early return leaves it off; only
		// the FlyIn end restores it.
		this.m_RoleController.gravityActive = false;
		if (this.Animator == null || this.Animator.runtimeAnimatorController == null)
		{
			return;
		}
		ParticlePart _EffectPart = new ParticlePart();
		Vector3[] _Path = new Vector3[2];
		switch (iInterlude)
		{
		case EInterlude.FlyIn:
			this.m_RoleController.FaceTo(this.m_RoleController.m_StartPosition, true);
			this.Invoke("JumpRoll", 0.85f);
			_EffectPart.flag = 8;
			Effect.Play(10001, false, this, _EffectPart, 1f, 1f, 1.7f, 0f, null, 0u);
			_EffectPart.flag = 8;
			Effect.Play(10004, false, this, _EffectPart, 1f, 1f, 0f, 1.6f, null, 0u);
			Audio.PlaySound(3028, this.transform, 1.4f);
			// The object array is passed back to InterludeEndByParms when the path finishes,
			// carrying the interlude kind and destination.
			this.AddComponent<MPathMove>().Play(MPathMove.EMoveType.BezierCurve, base.transform.localPosition, this.m_RoleController.m_StartPosition, iPosition, 0f, 1.7f, 0f, new object[]
			{
				EInterlude.FlyIn,
				this.m_RoleController.m_StartPosition
			}, new MPathMove.CallBack(this.InterludeEndByParms));
			break;
		case EInterlude.FlyOut:
			this.m_RoleController.FaceTo(iPosition, true);
			this.Animator.SetTrigger(Consts.MecanimT_JumpRoll);
			_EffectPart.flag = 0;
			Effect.Play(10003, false, this, _EffectPart, 1f, 1f, 0f, 0.05f, null, 0u);
			_EffectPart.flag = 8;
			Effect.Play(10001, false, this, _EffectPart, 1f, 1f, 1.4f, 0f, null, 0u);
			Audio.PlaySound(3031, this.transform, 0.04f);
			// Both path points lie on the side of iPosition. Example: x 0, target x 5 gives (2,
			// y+7, z) and (7, y, z); a target to the left mirrors these to −2 and −7.
			_Path[0] = new Vector3((base.transform.position.x <= iPosition.x) ? (base.transform.position.x + 2f) : (base.transform.position.x - 2f), base.transform.position.y + 7f, base.transform.position.z);
			_Path[1] = new Vector3((base.transform.position.x <= iPosition.x) ? (base.transform.position.x + 7f) : (base.transform.position.x - 7f), base.transform.position.y, base.transform.position.z);
			this.AddComponent<MPathMove>().Play(MPathMove.EMoveType.BezierCurve, base.transform.localPosition, _Path[1], _Path[0], 0.15f, 0.8f, 0.6f, new object[]
			{
				EInterlude.FlyOut,
				iPosition
			}, new MPathMove.CallBack(this.InterludeEndByParms));
			break;
		default:
			D.LogError("###甚麼都不做就想過場就對了，沒那麼簡單！", new object[0]);
			break;
		}
	}

	private void InterludeEnd(TweenEvent iEvent)
	{
		EInterlude _Interlude = (EInterlude)((byte)(((object[])iEvent.parms)[0]));
		Vector3 _Position = (Vector3)((object[])iEvent.parms)[1];
		this.InterludeEndMethod(_Interlude, _Position);
	}

	private void InterludeEndByParms(object[] iParms)
	{
		// The cast unboxes through byte, so EInterlude's underlying type must be byte.
		EInterlude _Interlude = (EInterlude)((byte)iParms[0]);
		Vector3 _Position = (Vector3)iParms[1];
		this.InterludeEndMethod(_Interlude, _Position);
	}

	private void InterludeEndMethod(EInterlude iInterlude, Vector3 iPos)
	{
		ParticlePart _EffectPart = new ParticlePart();
		switch (iInterlude)
		{
		case EInterlude.FlyIn:
			this.m_RoleController.gravityActive = true;
			break;
		case EInterlude.FlyOut:
			_EffectPart.flag = 0;
			Effect.Play(10003, false, this, _EffectPart, 1f, 1f, 0f, 0.23f, null, 0u);
			Audio.PlaySound(3031, this.transform, 0.4f);
			// After a 0.2 s delay, the character flies 2 right and 20 up over 0.6 s, taking z from
			// the stored position.
			HOTween.To(this.transform, 0.6f, new TweenParms().Prop("position", new Vector3(this.transform.position.x + 2f, this.transform.position.y + 20f, iPos.z)).Ease(EaseType.Linear).Delay(0.2f));
			break;
		}
	}

	public void Attack(RoleAttackParas iAttackParas, ESkillCameraEffect iCameraEffect = default(ESkillCameraEffect), ushort iSoundID = 0, float iSoundDelay = 0f)
	{
		// A positive Accelerate plays the animated attack; zero or less only fires ActionStart
		// particles and sounds at once, with no Animator change.
		if (iAttackParas.Accelerate > 0f)
		{
			if (this.Animator == null || this.Animator.runtimeAnimatorController == null)
			{
				return;
			}
			// Spell, cast and hit queues are emptied first, so effects left from the previous
			// attack do not pile up.
			this.ClearEffect(true, true, true, false, false);
			if (iAttackParas.GetEffects != null)
			{
				for (int i = 0; i < iAttackParas.GetEffects.Length; i++)
				{
					// Player-controlled roles and generals use the Main timings, all others the
					// Minor ones.
					if (this.m_RoleController.isPlayerControl || this.m_RoleController.m_IsGeneral)
					{
						if (iAttackParas.GetEffects[i].timing == ESkillEffectTiming.Spell_Main)
						{
							this.skillParticleEffects[iAttackParas.GetEffects[i].timing].Add(new SimpleSkillEffect(iAttackParas.GetEffects[i], true));
						}
						if (iAttackParas.GetEffects[i].timing == ESkillEffectTiming.ActionStart_Main)
						{
							// Inside this branch Accelerate is positive, so this flag is false:
							// ActionStart and ActionHit entries stay queued after playing until
							// the next ClearEffect.
							this.skillParticleEffects[iAttackParas.GetEffects[i].timing].Add(new SimpleSkillEffect(iAttackParas.GetEffects[i], iAttackParas.Accelerate <= 0f));
						}
					}
					else
					{
						if (iAttackParas.GetEffects[i].timing == ESkillEffectTiming.Spell_Minor)
						{
							this.skillParticleEffects[iAttackParas.GetEffects[i].timing].Add(new SimpleSkillEffect(iAttackParas.GetEffects[i], true));
						}
						if (iAttackParas.GetEffects[i].timing == ESkillEffectTiming.ActionStart_Minor)
						{
							this.skillParticleEffects[iAttackParas.GetEffects[i].timing].Add(new SimpleSkillEffect(iAttackParas.GetEffects[i], iAttackParas.Accelerate <= 0f));
						}
					}
					if (iAttackParas.GetEffects[i].timing == ESkillEffectTiming.ActionHit)
					{
						this.skillParticleEffects[iAttackParas.GetEffects[i].timing].Add(new SimpleSkillEffect(iAttackParas.GetEffects[i], iAttackParas.Accelerate <= 0f));
					}
				}
			}
			if (iAttackParas.TotalTime > 0f)
			{
				// Front time is given in milliseconds and converted to the seconds countdown that
				// Update uses.
				this.m_AttackFrontEndTime = iAttackParas.GetFrontTime / 1000f;
				this.m_AttackTotalEndTime = Time.time + iAttackParas.TotalTime;
			}
			// Example: Accelerate 1.5 plays 50% faster until the TotalTime reset in Update; with
			// TotalTime 0 no reset is set.
			this.Animator.speed = iAttackParas.Accelerate;
			this.Animator.SetFloat(Consts.MecanimF_AttackFront, (float)iAttackParas.GetFrontID);
			this.Animator.SetFloat(Consts.MecanimF_AttackBehind, (float)iAttackParas.GetBehindID);
			this.Animator.SetTrigger(Consts.MecanimT_Attack);
			// Without a role controller, the queued spell and start effects are not played here.
			if (!this.m_RoleController)
			{
				return;
			}
			if (Singleton<Stage>.Inst.state != EStageState.ChangeScene && this.m_RoleController.isPlayerControl)
			{
				if (iCameraEffect == ESkillCameraEffect.FollowAnimator || iCameraEffect == ESkillCameraEffect.FollowAnimatorHalf)
				{
					// The camera follows the body bone only for player-controlled roles when the
					// stage is not changing scene.
					CameraController.Inst.ReplaceCameraTransform(this.bone_Body);
				}
			}
			if (this.m_RoleController.isPlayerControl || this.m_RoleController.m_IsGeneral)
			{
				this.PlayEffect(ESkillEffectTiming.Spell_Main, this.Animator.speed);
				this.PlayEffect(ESkillEffectTiming.ActionStart_Main, this.Animator.speed);
			}
			else
			{
				this.PlayEffect(ESkillEffectTiming.Spell_Minor, this.Animator.speed);
				this.PlayEffect(ESkillEffectTiming.ActionStart_Minor, this.Animator.speed);
			}
		}
		else
		{
			if (iAttackParas.GetEffects != null)
			{
				for (int j = 0; j < iAttackParas.GetEffects.Length; j++)
				{
					if (iAttackParas.GetEffects[j].timing == ESkillEffectTiming.ActionStart_Main || iAttackParas.GetEffects[j].timing == ESkillEffectTiming.ActionStart_Minor)
					{
						if (iAttackParas.GetEffects[j].particleId != 0 && Singleton<Setting>.Inst.effectEnable)
						{
							Effect.Play(iAttackParas.GetEffects[j].particleId, false, this, iAttackParas.GetEffects[j].particlePart, 1f, 1f, 0f, 0f, null, (!this.m_RoleController) ? 0u : this.m_RoleController.roleId);
						}
						if (iAttackParas.GetEffects[j].soundId != 0)
						{
							Audio.PlaySound(iAttackParas.GetEffects[j].soundId, this.transform, 0f);
						}
					}
				}
			}
		}
		// Both branches end here, but the early returns above skip it.
		if (iSoundID > 0)
		{
			Audio.PlaySound(iSoundID, this.transform, iSoundDelay);
		}
	}

	public void Hit(SkillEffect[] iEffects, ESkillEffectTiming iEffectTiming, bool iShowMotion)
	{
		if (this.Animator == null || this.Animator.runtimeAnimatorController == null)
		{
			return;
		}
		for (int i = 0; i < iEffects.Length; i++)
		{
			// Matching effects are queued as play-once, so PlayEffect plays and then removes them.
			if (iEffects[i].timing == iEffectTiming)
			{
				this.skillParticleEffects[iEffects[i].timing].Add(new SimpleSkillEffect(iEffects[i], true));
			}
		}
		if (iShowMotion)
		{
			AnimatorStateInfo _AnimatorState = this.Animator.GetCurrentAnimatorStateInfo(0);
			// GetBool reads whether the AttackStop trigger is still pending; while it is, no hit
			// motion is shown.
			if (!this.Animator.GetBool(Consts.MecanimT_AttackStop))
			{
				if (_AnimatorState.IsName("IDLE"))
				{
					if (this.Animator.IsInTransition(0))
					{
						this.Animator.ResetTrigger(Consts.MecanimT_Hit);
					}
					this.Animator.SetTrigger(Consts.MecanimT_Hit);
				}
				else if (_AnimatorState.IsName("HIT"))
				{
					// Already in HIT: the state jumps instantly to IDLE and the trigger restarts
					// the hit.
					this.Animator.CrossFade("IDLE", 0f);
					this.Animator.SetTrigger(Consts.MecanimT_Hit);
				}
			}
		}
		this.PlayEffect(iEffectTiming, 1f);
	}

	public void StopAttack()
	{
		this.Break();
		this.ClearEffect(true, true, true, false, false);
	}

	public void Dead(EDeadKind iDeadKind, RoleController iAttacker, ushort iAttackID = 0)
	{
		if (this.Animator == null || this.Animator.runtimeAnimatorController == null)
		{
			return;
		}
		this.Animator.ResetTrigger(Consts.MecanimT_Attack);
		this.Animator.ResetTrigger(Consts.MecanimT_AttackStop);
		// Without an attacker, any attack ID outside 361–384 forces a normal death, so a Roll
		// death with no attacker only happens for IDs in that range.
		if (!iAttacker && (iAttackID < 361 || iAttackID > 384))
		{
			iDeadKind = EDeadKind.Normal;
		}
		float _Back = 0f;
		switch (iDeadKind)
		{
		case EDeadKind.Normal:
			if (iAttacker)
			{
				this.m_RoleController.FaceTo(iAttacker.transform.localPosition, true);
			}
			this.Animator.SetBool(Consts.MecanimB_DeadNormal, true);
			break;
		case EDeadKind.Roll:
			// Push-back distance: mob 10, captain 8, general 6, player-controlled 6; other roles
			// get 0 and roll in place.
			if (this.m_RoleController.m_IsMob)
			{
				_Back = 10f;
			}
			else if (this.m_RoleController.m_IsCaptain)
			{
				_Back = 8f;
			}
			else if (this.m_RoleController.m_IsGeneral)
			{
				_Back = 6f;
				if (iAttacker)
				{
					this.m_RoleController.FaceTo(iAttacker.transform.localPosition, true);
				}
			}
			else if (this.m_RoleController.isPlayerControl)
			{
				_Back = 6f;
			}

			Vector3 _Position = Vector3.zero;
			if (!iAttacker && iAttackID >= 361 && iAttackID <= 384)
			{
				// With no attacker, the body slides backward along its own facing.
				_Position = this.transform.position + this.transform.rotation * Vector3.back * _Back;
			}
			else
			{
				// Example: attacker at the origin facing +z and a mob victim give (0,0,10),
				// reached by a one-second tween.
				_Position = iAttacker.transform.position + iAttacker.transform.rotation * Vector3.forward * _Back;
			}
			this.Animator.SetBool(Consts.MecanimB_DeadRoll, true);
			HOTween.To(this.transform, 1f, new TweenParms().Prop("position", _Position));
			break;
		}

		// The death sound is chosen by gender: male uses one ID, every other gender the other.
		Audio.PlaySound((this.m_RoleController.gender != ERoleGender.Male) ? (ushort)40001 : (ushort)40002, this.transform, 0f);
		if (this.m_RoleController.isPlayerControl || this.m_RoleController.ownerIsPlayer)
		{
			Singleton<Stage>.Inst.CheckRoleDead(this.m_RoleController.isPlayerControl, 2f);
		}
	}

	public void Break()
	{
		if (this.Animator == null || this.Animator.runtimeAnimatorController == null)
		{
			return;
		}
		// The trigger is set even in IDLE; a crossfade of 0.1 s runs only from other states.
		this.Animator.SetTrigger(Consts.MecanimT_AttackStop);
		if (this.Animator.GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
		{
			return;
		}
		this.Animator.CrossFade("IDLE", 0.1f);
	}

	/// <summary>
	/// iClearAll empties every queue and ignores the other flags; otherwise each flag clears both
	/// the Main and Minor lists of its kind.
	/// </summary>
	public void ClearEffect(bool iClearSpell = false, bool iClearCast = false, bool iClearSkill = false, bool iClearHurt = false, bool iClearAll = false)
	{
		if (iClearAll)
		{
			this.skillParticleEffects.ClearAll();
			return;
		}
		if (iClearHurt)
		{
			this.skillParticleEffects[ESkillEffectTiming.Hurt_Main].Clear();
			this.skillParticleEffects[ESkillEffectTiming.Hurt_Minor].Clear();
		}
		if (iClearSpell)
		{
			this.skillParticleEffects[ESkillEffectTiming.Spell_Main].Clear();
			this.skillParticleEffects[ESkillEffectTiming.Spell_Minor].Clear();
		}
		if (iClearCast)
		{
			this.skillParticleEffects[ESkillEffectTiming.ActionStart_Main].Clear();
			this.skillParticleEffects[ESkillEffectTiming.ActionStart_Minor].Clear();
		}
		if (iClearSkill)
		{
			this.skillParticleEffects[ESkillEffectTiming.ActionHit].Clear();
		}
	}

	private void PlayEffect(ESkillEffectTiming iTiming, float iSpeed = 1f)
	{
		// The loop runs backward so RemoveAt on play-once entries does not skip the next element.
		for (int i = this.skillParticleEffects[iTiming].Count - 1; i >= 0; i--)
		{
			SimpleSkillEffect _Effect = this.skillParticleEffects[iTiming][i];
			float _FrontNormalizedTime = 0f;
			float _BackNormalizedTime = 0f;
			if (_Effect.particleId != 0 && Singleton<Setting>.Inst.effectEnable)
			{
				switch (iTiming)
				{
				case ESkillEffectTiming.Spell_Main:
				case ESkillEffectTiming.Spell_Minor:
					// Spell timings pass the remaining front countdown as the first timing
					// argument, and ActionStart timings as the second.
					_FrontNormalizedTime = this.m_AttackFrontEndTime;
					break;
				case ESkillEffectTiming.ActionStart_Main:
				case ESkillEffectTiming.ActionStart_Minor:
					_BackNormalizedTime = this.m_AttackFrontEndTime;
					break;
				}
				// A speed of zero or less is replaced by 1.
				Effect.Play(_Effect.particleId, false, this, _Effect.particlePart, 1f, (iSpeed <= 0f) ? 1f : iSpeed, _FrontNormalizedTime, _BackNormalizedTime, null, (!this.m_RoleController) ? 0u : this.m_RoleController.roleId);
			}
			// The sound plays even when particle effects are turned off in settings.
			if (_Effect.soundId != 0)
			{
				Audio.PlaySound(_Effect.soundId, this.transform, 0f);
			}
			if (_Effect.playOnce)
			{
				this.skillParticleEffects[iTiming].RemoveAt(i);
			}
		}
	}

	public void SetModelMotion(EModelMotionKind iMotionKind, float iFloat = 1f, bool iBoolean = false)
	{
		if (this.Animator == null || this.Animator.runtimeAnimatorController == null)
		{
			return;
		}
		switch (iMotionKind)
		{
		case EModelMotionKind.Idle:
			this.Animator.SetFloat(Consts.MecanimF_IdleKind, iFloat);
			break;
		case EModelMotionKind.Show:
			// Show starts a 3-second countdown, so Update fires SpellEnd three seconds later.
			this.m_AttackFrontEndTime = 3f;
			this.Animator.SetFloat(Consts.MecanimF_AttackBehind, iFloat);
			this.Animator.SetTrigger(Consts.MecanimT_Show);
			break;
		case EModelMotionKind.Pose:
			this.Animator.SetFloat(Consts.MecanimF_PoseIndex, iFloat);
			break;
		case EModelMotionKind.Attack:
			this.Animator.SetFloat(Consts.MecanimF_AttackBehind, iFloat);
			this.Animator.SetTrigger(Consts.MecanimT_Attack);
			break;
		case EModelMotionKind.Indiana:
			this.Animator.SetFloat(Consts.MecanimF_IndianaID, iFloat);
			this.Animator.SetTrigger(Consts.MecanimT_Indiana);
			break;
		case EModelMotionKind.RookieGuide:
			this.Animator.SetFloat(Consts.MecanimF_RookieID, iFloat);
			this.Animator.SetTrigger(Consts.MecanimT_Rookie);
			break;
		case EModelMotionKind.Walk:
			this.Animator.SetTrigger(Consts.MecanimT_Walk);
			break;
		}
	}

	public delegate void UpdateBodyEndCall();

	internal class SkillParticleEffects
	{
		private static int arycnt;

		internal List<SimpleSkillEffect>[] effects;

		static SkillParticleEffects()
		{
			// One slot fewer than the enum has members.
			arycnt = Enum.GetValues(typeof(ESkillEffectTiming)).Length - 1;
		}

		internal SkillParticleEffects()
		{
			this.effects = new List<SimpleSkillEffect>[arycnt];
			for (int i = 0; i < arycnt; i++)
			{
				this.effects[i] = new List<SimpleSkillEffect>();
			}
		}

		internal List<SimpleSkillEffect> this[ESkillEffectTiming etm]
		{
			get
			{
				// The timing's value minus 1 picks the slot, so a value of 1 maps to slot 0; a
				// value of 0 would wrap to 255 in the byte cast and fall outside the array.
				return this.effects[(byte)(etm - 1)];
			}
		}

		internal void ClearAll()
		{
			for (int i = 0; i < this.effects.Length; i++)
			{
				this.effects[i].Clear();
			}
		}
	}
}
