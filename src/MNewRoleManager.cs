/*
 * Shows a hero or NPC model under a given parent transform, either in the UI (layer 5) or in 3D
 * (layer 8). Init compares the requested id and star with what is already shown. If no load is
 * running, it starts the Load3DModel coroutine. If a load is running, it sets a pending flag
 * instead, and Update acts on that flag once the load finishes. Load3DModel either creates or
 * reuses a "UIModel" object with a ModelController, or spawns the role on the Stage, then applies
 * rotation, layer, position and scale. The callback stored by SetFashion fires only when no load
 * is running or pending.
 */
using System.Collections;
using UnityEngine;

public class MNewRoleManager : MonoBehaviour
{
	//Callback时的参数,用object是因为不同的Callback有不同的参数,你甚至也可以object[1]的
	public delegate void CheckCallback(object[] iObject);
	public Appearance m_Appearance;
	public c_AnimatorData m_AnimatorData;
	public Transform m_RoleTraf;
	public Transform _Role;
	public int m_RoleDataInx = 0;
	/// <summary>
	/// Set together with m_FashionData by SetFashion; every invocation passes that stored array
	/// unchanged.
	/// </summary>
	private CheckCallback m_Callback;
	public NpcData[] m_NpcData;
	public HeroData[] m_HeroData;
	private object[] m_FashionData;
	public EModelKind m_ModelKind;
	public int m_RoleID;
	public Vector3 m_MousPos;
	private string _AnimControllerName = string.Empty;
	private float _RoleSize = 1f;
	private Vector3 _RolePos = new Vector3(0, -200, -500);

	private Vector3 _RoleRot = new Vector3(0, 180, 0);

	public byte m_RoleStar = 1;

	public int m_Layer;
	/// <summary>
	/// _IsLoad3DModel is true while Load3DModel runs. _IsUpdateLoad3DModel records a request that
	/// arrived during that load, so Update can serve it afterwards.
	/// </summary>
	public bool _IsLoad3DModel = false;
	public bool _IsUpdateLoad3DModel = false;
	public bool _IsWhoAppearance = false;



	public Transform m_Role
	{

		get
		{
			// On the Stage path no UIModel exists, so the role is looked up by the Appearance id
			// on first access and cached in _Role.
			if (_Role == null && _IsWhoAppearance && m_Appearance != null && Singleton<Stage>.Inst.roles.ContainsKey(m_Appearance.Id))
			{
				_Role = Singleton<Stage>.Inst.roles[m_Appearance.Id].transform;
			}
			return _Role;
		}

		set
		{
			_Role = value;
		}

	}
	/// <summary>
	/// 指定动作
	/// </summary>
	public string m_AnimControllerName
	{
		
		get
		{
			return _AnimControllerName;
		}
		set
		{
			_AnimControllerName = value;
		}
	}
	/// <summary>
	///prefab size * _RoleSize
	/// </summary>
	public float m_RoleSize
	{
		
		get
		{
			return _RoleSize;
		}
		set
		{
			_RoleSize = value;
			if (m_Role != null)
			{
				// Stored size is multiplied by 100, e.g. 1.5 gives localScale (150,150,150). With
				// no role yet, the value is only stored; Load3DModel re-applies it for layer 5.
				float size = _RoleSize * 100;
				m_Role.localScale = new Vector3(size, size, size);
			}
		}
	}

	public Vector3 m_RolePos
	{

		get
		{
			return _RolePos;
		}
		set
		{
			_RolePos = value;
		}
	}

	public Vector3 m_RoleRot
	{

		get
		{
			return _RoleRot;
		}
		set
		{
			_RoleRot = value;
		}
	}
	// 更新时候初始化人物
	void Update()
	{
		// Runs only once the current load has finished. If the loaded controller already holds
		// m_RoleID, the model is shown and the callback fires. Otherwise Init runs again with the
		// stored parameters so the latest request gets loaded.
		if (!_IsLoad3DModel && _IsUpdateLoad3DModel)
		{
			if (m_RoleID == m_Role.GetComponent<ModelController>().ModelDataID)
			{
				_IsUpdateLoad3DModel = false;
				m_Role.gameObject.SetActive(true);
				if (m_Callback != null)
				{
					m_Callback(m_FashionData);
				}
			}
			else
			{
				Init(m_RoleID, m_ModelKind, m_RoleTraf, m_Layer, m_AnimatorData, m_RoleStar, _IsWhoAppearance);
			}
		}
	}

	/// <param name="iLayer">5 2D , 8 3D</param>
	public void Init(int iID, EModelKind iModelKind, Transform iTransform, int iLayer, byte iStar = 1, bool iIsWhoAppearance = false)
	{
		// This overload always replaces the animator data with a fresh default instance before
		// delegating.
		m_AnimatorData = new c_AnimatorData();
		Init(iID, iModelKind, iTransform, iLayer, m_AnimatorData, iStar, iIsWhoAppearance);
	}

	public void Init(int iID, EModelKind iModelKind, Transform iTransform, int iLayer, c_AnimatorData iAnimatorData, byte iStar = 1, bool iIsWhoAppearance = false)
	{
		// An id of 0 picks a random entry from the hero or NPC tables and uses its id.
		if (iID == 0)
		{
			if (iModelKind == EModelKind.Hero)
			{
				m_HeroData = new HeroData[Singleton<Data>.Inst.m_HeroData.Count];
				Singleton<Data>.Inst.m_HeroData.Values.CopyTo(m_HeroData, 0);
				iID = m_HeroData[UnityEngine.Random.Range(0, m_HeroData.Length - 1)].ID;
			}
			else
			{
				m_NpcData = new NpcData[Singleton<Data>.Inst.npcData.Count];
				Singleton<Data>.Inst.npcData.Values.CopyTo(m_NpcData, 0);
				iID = m_NpcData[UnityEngine.Random.Range(0, m_NpcData.Length - 1)].Id;
			}
		}
		// A new id or star is recorded; if a load is running, the old model is hidden meanwhile.
		// The method then falls through to the load step below.
		if ((m_RoleID != iID) || m_RoleStar != iStar)
		{
			if (m_Role != null)
			{
				if (!_IsLoad3DModel)
				{
				}
				else
				{
					m_Role.gameObject.SetActive(false);
				}
				m_RoleID = iID;
                m_RoleStar = iStar;
            }
			else
			{
                if (m_RoleID != iID || m_RoleStar != iStar)
				{
					m_RoleID = iID;
					m_RoleStar = iStar;
				}
			}
		}
		else
		{
			// Same id and star: the existing model is re-shown and the wait animation replayed
			// unless an update is pending. It returns early when the controller already holds this
			// id, so nothing reloads.
			if (m_Role != null)
			{
				if (!_IsUpdateLoad3DModel)
				{
					m_Role.gameObject.SetActive(true);
					CoroutineMgr.StartCoroutineEx(PlayAnimator((m_AnimatorData.m_Wait)));
				}
				if (m_RoleID == m_Role.GetComponent<ModelController>().ModelDataID)
				{
					return;
				}
			}
		}

		m_ModelKind = iModelKind;
		m_RoleTraf = iTransform;
		m_AnimatorData = iAnimatorData;
		m_Layer = iLayer;
		_IsWhoAppearance = iIsWhoAppearance;
		// Only one Load3DModel runs at a time; a second request just sets the pending flag, which
		// Update handles.
		if (!_IsLoad3DModel)
		{
			CoroutineMgr.StartCoroutineEx(Load3DModel(m_RoleTraf, m_Layer, m_RoleID, m_ModelKind, m_RoleStar, _IsWhoAppearance));
		}
		else
		{
			_IsUpdateLoad3DModel = true;
		}
		m_RoleTraf.gameObject.SetActive(true);
	}

	IEnumerator Load3DModel(Transform iTransform, int iLayer, int iID, EModelKind iModelKind, byte iStar, bool iIsWhoAppearance)
	{
		// Set before the first yield so any Init in the same frame sees a load in progress and
		// defers.
		_IsLoad3DModel = true;
		yield return null;

		//默认的Ctrl
		ModelController _ModelController= null;
		EModelUseKind _3DUse = EModelUseKind.User2D;
		NpcData _NPCData = new NpcData();
		// Appearance gets a free Stage role id. NPC height comes from the data table divided by
		// 100, e.g. 180 gives 1.8.
		Appearance _Appearance = new Appearance(Singleton<Stage>.Inst.GetFreeRoleId(), iModelKind, (ushort)iID);
		_Appearance.AnimControllerName = this.m_AnimControllerName;
		m_Appearance = _Appearance;
		if (iModelKind == EModelKind.Npc)
		{
			_NPCData = Singleton<Data>.Inst.npcData[(ushort)iID];
			_Appearance.height = _NPCData.height / 100.0f;
		}
		_Appearance.star = iStar;
		GameObject _UIModel = null;
		if (!iIsWhoAppearance)
		{

			// First load: a new UIModel is parked at y -1000 under the parent. Layer 8 selects 3D
			// use, and any other layer keeps 2D.
			if (m_Role == null)
			{
				_UIModel = new GameObject("UIModel");
				_UIModel.transform.parent = iTransform;
				_UIModel.transform.localPosition = new Vector3(0, -1000, 0);
				_UIModel.transform.localScale = Vector3.one;
				if (_UIModel.GetComponent<ModelController>() == null)
				{
					_ModelController = _UIModel.AddComponent<ModelController>();
				}
				else
				{
					_ModelController = _UIModel.GetComponent<ModelController>();
				}

				if (iLayer == 8)
				{
					_3DUse = EModelUseKind.User3D;
				}

				if (m_Callback != null)
				{
					// With a callback set, m_Role is assigned before the body loads; without one,
					// it is assigned only after UpdateBody finishes.
					_ModelController.m_ModelEndCallBack = ModelEndCallBack;
					m_Role = _UIModel.transform;
				}

				// An idle type of 1 passes 1; any other value passes 2.
				yield return CoroutineMgr.StartCoroutineEx(_ModelController.UpdateBody(_ModelController.transform, _Appearance, _3DUse, EModelMotionKind.Idle, m_AnimatorData.m_IdleType == 1 ? 1 : 2)).coroutine;

                yield return null;

                m_Role = _UIModel.transform;

				if (iModelKind == EModelKind.Hero)
				{
					_UIModel.name = "Hero";
				}
				else
				{
					_UIModel.name = "Npc";
				}
			}
			else
			{
				// Reuses the existing controller and hides its current model while the new body
				// loads into it.
				_ModelController = m_Role.GetComponent<ModelController>();
				_ModelController.m_Model.SetActive(false);
				if (m_Callback != null)
				{
					_ModelController.m_ModelEndCallBack = ModelEndCallBack;
				}

				yield return CoroutineMgr.StartCoroutineEx(_ModelController.UpdateBody(_ModelController.transform, _Appearance, _3DUse, EModelMotionKind.Idle,  m_AnimatorData.m_IdleType == 1 ? 1 : 2)).coroutine;
				yield return null;
			}
		}
		else
		{
			// The role spawns on the Stage at the parent's local position and rotation. Its end
			// callback is hooked only if the role was registered.
			Singleton<Stage>.Inst.RoleAppear(EObject.Hero, _Appearance, iTransform.localPosition, iTransform.localRotation, true, true);
			if(Singleton<Stage>.Inst.roles.ContainsKey(_Appearance.Id) && m_Callback != null)
			Singleton<Stage>.Inst.roles[_Appearance.Id].m_ModelEndCallBack = RoleEndCallBack;
		}
		if (!iIsWhoAppearance)
		{
			// Position is reset to zero, but for layer 5 the size setter is re-run and m_RolePos
			// is applied; its default is (0,-200,-500).
			m_Role.transform.localEulerAngles = m_RoleRot;
			Function.SetLayer(m_Role.transform, iLayer);
			m_Role.transform.localPosition = Vector3.zero;
			if (iLayer == 5)
			{
				m_RoleSize = _RoleSize;
				m_Role.transform.localPosition = m_RolePos;
			}
            if (!_IsUpdateLoad3DModel)
			{
				m_Role.SetActive(true);
			}
			CoroutineMgr.StartCoroutineEx(PlayAnimator((m_AnimatorData.m_Wait)));
		}

		yield return null;
		// Cleared after the last yield. ModelEndCallBack checks both flags, so a request that
		// arrived meanwhile suppresses the callback and Update fires it later.
		_IsLoad3DModel = false;
		if (m_Callback != null)
		{
			if (!iIsWhoAppearance)
			{
				ModelEndCallBack();
			}
			else
			{
				// On the Stage path _ModelController stays null, so RoleEndCallBack receives null
				// there.
				RoleEndCallBack(_ModelController != null ? _ModelController.m_RoleController : null);
			}
		}
	}

	/// <summary>
	/// Waits one frame first. The idle-kind id sets the idle float from m_IdleType, and the attack
	/// id sets the front and behind floats and then the trigger. Any other id does nothing.
	/// </summary>
	public IEnumerator PlayAnimator(int iTrigger)
	{
		yield return null;
		if (m_Role != null && iTrigger == Consts.MecanimF_IdleKind)
		{
			m_Role.GetComponent<ModelController>().Animator.SetFloat(iTrigger, m_AnimatorData.m_IdleType);
		}
		else
		{
			if (iTrigger == Consts.MecanimT_Attack)
			{
				m_Role.GetComponent<ModelController>().Animator.SetFloat(Consts.MecanimF_AttackFront, m_AnimatorData.m_AttackFront);
				m_Role.GetComponent<ModelController>().Animator.SetFloat(Consts.MecanimF_AttackBehind, m_AnimatorData.m_AttackBehind);
				m_Role.GetComponent<ModelController>().Animator.SetTrigger(iTrigger);
			}
		}
	}

	public void OnPressNPC(GameObject iObg)
	{
		if (m_Role != null)
		{
			// Stores the press point as the drag origin for NPCRotation.
			m_MousPos = Input.mousePosition;
		}
	}

	public void NPCRotation(GameObject iObg)
	{
		if (m_Role != null && !_IsLoad3DModel)
		{
			// Yaw drops by the horizontal mouse delta, e.g. a 20-pixel move right turns the model
			// -20 degrees. Pitch and roll are forced to 0, and the origin moves to the current
			// point.
			m_Role.localEulerAngles = new Vector3(0, (m_Role.localEulerAngles.y - (Input.mousePosition.x - m_MousPos.x)), 0);
			m_MousPos = Input.mousePosition;
		}
	}

	public void OnClickNPC(GameObject iObg)
	{
		if (m_Role != null && !_IsLoad3DModel)
		{
			AnimatorStateInfo _AnimatorStateInfo = m_Role.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0);
			// The click animation plays only when it differs from the wait animation and base
			// layer 0 is in the state named IDLE.
			if ((this.m_AnimatorData.m_Wait != this.m_AnimatorData.m_Click) && _AnimatorStateInfo.IsName("IDLE"))
			{
				CoroutineMgr.StartCoroutineEx(PlayAnimator(m_AnimatorData.m_Click));
			}
		}
	}
	//Set Callback
	public void SetFashion(CheckCallback iFashion, params object[] iObject)
	{
		// Must be called before Init, because Load3DModel hooks end callbacks only when m_Callback
		// is non-null.
		m_Callback = iFashion;
		m_FashionData = iObject;
	}

	public void RoleEndCallBack(RoleController iRole)
	{
		// Fires only when no load is running or pending, so an intermediate model does not trigger
		// the callback.
		if (!_IsLoad3DModel && !_IsUpdateLoad3DModel)
		{
			m_Callback(m_FashionData);
		}
	}

	public void ModelEndCallBack()
	{
		if (!_IsLoad3DModel && !_IsUpdateLoad3DModel)
		{
			m_Callback(m_FashionData);
		}
	}
}
