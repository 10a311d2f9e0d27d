/*
 * A numbered block on a grid board, drawn with a label and a sprite. It casts rays from four edge
 * marker objects to find neighbouring blocks, and from those hits it works out how far it may
 * slide in each direction and whether something holds it up from below. While it overlaps a block
 * with the same number, its state decides whether a merge is sent to the shared Twenty instance.
 * Upgrade raises the number and updates the shared score and record. A block that reaches MAX_NUM
 * loses its collider and is moved off toward the centre or the left.
 */
using System;
using UnityEngine;

public class MSteel : MonoBehaviourEx
{
	public bool m_IsInDown;

	public bool m_IsUp;

	public GameObject m_SpFrame;

	public bool m_ShowIsSepcial;

	private bool IsSpecial;

	public BoxCollider m_BoxCollider;

	public eCubeState m_State;

	public GameObject m_RayRightObj;

	public GameObject m_RayLeftObj;

	public GameObject m_RayUpObj;

	public GameObject m_RayDownObj;

	public GameObject m_LeftUp;

	public GameObject m_LeftDown;

	public GameObject m_RightUp;

	public GameObject m_RightDown;

	public UILabel m_LabCount;

	public UILabel m_LabNum;

	public UISprite m_SpritePic;

	public UISprite m_SpriteBackPic;

	private float m_Speed = 300f;

	private byte Num;

	public int m_IndexH;

	public int m_IndexW;

	private Vector2 IndexPos;

	private Vector3 m_RcordPos;

	private uint m_OtherScore;

	private bool m_IsWaitTimeUp;

	private Vector3 m_FinishTarget = new Vector3(188f, 0f, 0f);

	private Vector3 m_FinishLeft = new Vector3(-356f, 0f, 0f);

	/// <summary>
	/// Countdown in seconds used by Decreasing; it is reset to 3 each time it runs out.
	/// </summary>
	private float TRANSFORM_TIME = 3f;

	public bool m_IsSpecial
	{
		get
		{
			return this.IsSpecial;
		}
		set
		{
			// The public mirror field follows the private flag on every set, and the frame object
			// is shown only while the block is special.
			this.IsSpecial = value;
			this.m_ShowIsSepcial = this.IsSpecial;
			if (this.IsSpecial)
			{
				this.m_SpFrame.SetActive(true);
			}
			else
			{
				this.m_SpFrame.SetActive(false);
			}
		}
	}

	/// <summary>
	/// True only when the ray from the given marker hits an MSteel in row _NeedIndexH whose number
	/// differs from this one. Equal numbers, another row, or no hit all give false.
	/// </summary>
	public bool IsHaveMatch(int _NeedIndexH, GameObject iRayStartObj)
	{
		RaycastHit raycastHit;
		if (Physics.Raycast(iRayStartObj.transform.position, Vector3.down, out raycastHit))
		{
			// A hit without an MSteel makes component null, which counts as no match.
			MSteel component = raycastHit.transform.GetComponent<MSteel>();
			if (component != null && component.m_IndexH == _NeedIndexH)
			{
				if (component.m_Num == this.m_Num)
				{
					return false;
				}
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Returns the lowest local y this block may reach when moving down. With no hit, or a hit that
	/// is not a block, it is the board's bottom edge plus half of DIFF_NUM. For example, with a
	/// block below at y 100 and GAME_VIEW_GRID 80, an equal number gives 140, so the two may
	/// overlap by half a cell, while a different number gives 180.
	/// </summary>
	public float ForCubeDownShootGetBorder(GameObject iRayStartObj)
	{
		RaycastHit raycastHit;

		float pGetFlot = Singleton<Twenty>.Inst.BASE_BORDER_DOWN + Singleton<Twenty>.Inst.DIFF_NUM / 2f;

		if (Physics.Raycast(iRayStartObj.transform.position, Vector3.down, out raycastHit))
		{
			MSteel component = raycastHit.transform.GetComponent<MSteel>();

			if (component == null)
			{
				pGetFlot = Singleton<Twenty>.Inst.BASE_BORDER_DOWN + Singleton<Twenty>.Inst.DIFF_NUM / 2f;
			}
			else
			{
				if (component.m_Num == this.m_Num)
				{
					pGetFlot = component.transform.localPosition.y + Singleton<Twenty>.Inst.GAME_VIEW_GRID / 2f;
				}
				else
				{
					pGetFlot = component.transform.localPosition.y + Singleton<Twenty>.Inst.GAME_VIEW_GRID;
				}
			}
		}
		else
		{
			pGetFlot = Singleton<Twenty>.Inst.BASE_BORDER_DOWN + Singleton<Twenty>.Inst.DIFF_NUM / 2f;
		}
		return pGetFlot;
	}

	/// <summary>
	/// Mirror of the downward case: the limit is below the hit block, half a cell below for an
	/// equal number and a full cell for a different one, or the top edge minus half of DIFF_NUM.
	/// </summary>
	public float ForCubeUpShootGetBorder(GameObject iRayStartObj)
	{
		RaycastHit raycastHit;
		if (Physics.Raycast(iRayStartObj.transform.position, Vector3.up, out raycastHit))
		{
			MSteel component = raycastHit.transform.GetComponent<MSteel>();
			if (component == null)
			{
				return Singleton<Twenty>.Inst.BASE_BORDER_UP - Singleton<Twenty>.Inst.DIFF_NUM / 2f;
			}
			if (component.m_Num == this.m_Num)
			{
				return component.transform.localPosition.y - Singleton<Twenty>.Inst.GAME_VIEW_GRID / 2f;
			}
			else
			{
				return component.transform.localPosition.y - Singleton<Twenty>.Inst.GAME_VIEW_GRID;
			}
		}
		else
		{
			return Singleton<Twenty>.Inst.BASE_BORDER_UP - Singleton<Twenty>.Inst.DIFF_NUM / 2f;
		}
	}

	/// <summary>
	/// Same rule along x to the left, measured up from the hit block's x.
	/// </summary>
	public float ForCubeLeftShootGetBorder(GameObject iRayStartObj)
	{
		RaycastHit raycastHit;
		if (Physics.Raycast(iRayStartObj.transform.position, Vector3.left, out raycastHit))
		{
			MSteel component = raycastHit.transform.GetComponent<MSteel>();
			if (component == null)
			{
				return Singleton<Twenty>.Inst.BASE_BORDER_LEFT + Singleton<Twenty>.Inst.DIFF_NUM / 2f;
			}
			if (component.m_Num == this.m_Num)
			{
				return component.transform.localPosition.x + Singleton<Twenty>.Inst.GAME_VIEW_GRID / 2f;
			}
			else
			{
				return component.transform.localPosition.x + Singleton<Twenty>.Inst.GAME_VIEW_GRID;
			}
		}
		else
		{
			return Singleton<Twenty>.Inst.BASE_BORDER_LEFT + Singleton<Twenty>.Inst.DIFF_NUM / 2f;
		}
	}

	/// <summary>
	/// Same rule along x to the right, measured down from the hit block's x.
	/// </summary>
	public float ForCubeRightShootGetBorder(GameObject iRayStartObj)
	{
		RaycastHit raycastHit;
		if (Physics.Raycast(iRayStartObj.transform.position, Vector3.right, out raycastHit))
		{
			MSteel component = raycastHit.transform.GetComponent<MSteel>();
			if (component == null)
			{
				return Singleton<Twenty>.Inst.BASE_BORDER_RIGHT - Singleton<Twenty>.Inst.DIFF_NUM / 2f;
			}
			if (component.m_Num == this.m_Num)
			{
				return component.transform.localPosition.x - Singleton<Twenty>.Inst.GAME_VIEW_GRID / 2f;
			}
			else
			{
				return component.transform.localPosition.x - Singleton<Twenty>.Inst.GAME_VIEW_GRID;
			}
		}
		else
		{
			return Singleton<Twenty>.Inst.BASE_BORDER_RIGHT - Singleton<Twenty>.Inst.DIFF_NUM / 2f;
		}
	}

	/// <summary>
	/// Casts straight down from the marker, draws the ray in the Scene view, and returns the MSteel
	/// that was hit, or null.
	/// </summary>
	public MSteel GetShootToCube(GameObject iRayStartObj)
	{
		RaycastHit raycastHit;
		MSteel component;
		if (Physics.Raycast(iRayStartObj.transform.position, Vector3.down, out raycastHit))
		{
			Debug.DrawLine(iRayStartObj.transform.position, raycastHit.point, Color.red, 0f);
			component = raycastHit.transform.GetComponent<MSteel>();
		}
		else
		{
			component = null;
		}
		return component;
	}

	public MSteel GetThisCubeDownCube()
	{
		MSteel shootToCube = this.GetShootToCube(this.m_RayLeftObj);
		MSteel shootToCube2 = this.GetShootToCube(this.m_RayRightObj);
		MSteel result = null;
		if (shootToCube == null && shootToCube2 == null)
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Takes both bottom corners and keeps the higher limit, because whichever obstacle is nearer
	/// stops the whole block first.
	/// </summary>
	public float GetThisCubeDownBorder()
	{
		float num = this.ForCubeDownShootGetBorder(this.m_RayLeftObj);
		float num2 = this.ForCubeDownShootGetBorder(this.m_RayRightObj);
		return Mathf.Max(num, num2);
	}

	/// <summary>
	/// Upward travel is capped by the nearer obstacle, so this takes the smaller of the two limits.
	/// </summary>
	public float GetThisCubeUpBorder()
	{
		float num = this.ForCubeUpShootGetBorder(this.m_RayLeftObj);
		float num2 = this.ForCubeUpShootGetBorder(this.m_RayRightObj);
		return Mathf.Min(num, num2);
	}

	/// <summary>
	/// The upper and lower markers are cast sideways, and the larger x becomes the limit on the
	/// left.
	/// </summary>
	public float GetThisCubeLeftBorder()
	{
		float num = this.ForCubeLeftShootGetBorder(this.m_RayUpObj);
		float num2 = this.ForCubeLeftShootGetBorder(this.m_RayDownObj);
		return Mathf.Max(num, num2);
	}

	/// <summary>
	/// Takes the smaller x from the two sideways rays as the limit on the right.
	/// </summary>
	public float GetThisCubeRightBorder()
	{
		float num = this.ForCubeRightShootGetBorder(this.m_RayUpObj);
		float num2 = this.ForCubeRightShootGetBorder(this.m_RayDownObj);
		return Mathf.Min(num, num2);
	}

	/// <summary>
	/// True when neither ray hits anything, or when both hits are in state Non. A hit under only
	/// one side gives false.
	/// </summary>
	public bool IsDownCubeNon()
	{
		MSteel shootToCube = this.GetShootToCube(this.m_RayLeftObj);
		MSteel shootToCube2 = this.GetShootToCube(this.m_RayRightObj);
		if (shootToCube == null && shootToCube2 == null)
		{
			return true;
		}
		if (shootToCube == null || shootToCube2 == null)
		{
			return false;
		}
		if (shootToCube.m_State == eCubeState.Non && shootToCube2.m_State == eCubeState.Non)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rows 0 and 1 always count as supported. Higher rows need a different-numbered block in the
	/// row just below, under either corner.
	/// </summary>
	public bool IsDownHaveCube()
	{
		if (this.m_IndexH <= 1)
		{
			return true;
		}
		int iRayStartObj = this.m_IndexH - 1;
		bool flag = false;
		bool flag2 = false;
		if (this.IsHaveMatch(iRayStartObj, this.m_RayLeftObj))
		{
			flag = true;
		}
		if (this.IsHaveMatch(iRayStartObj, this.m_RayRightObj))
		{
			flag2 = true;
		}
		if (flag || flag2)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Setting the value also refreshes the label text and picks the sprite for that number, so
	/// m_LabNum and m_SpritePic must already be assigned.
	/// </summary>
	public byte m_Num
	{
		get
		{
			return this.Num;
		}
		set
		{
			this.Num = value;
			this.m_LabNum.text = this.Num.ToString();
			this.m_SpritePic.spriteName = Singleton<Twenty>.Inst.GetCubePicName(this.Num);
		}
	}

	/// <summary>
	/// Raises draw depths in order, label 60 over picture 50 over background 40, so the block stays
	/// in that layer order.
	/// </summary>
	public void ForMaveState()
	{
		this.m_LabNum.depth = 60;
		this.m_SpritePic.depth = 50;
		this.m_SpriteBackPic.depth = 40;
	}

	/// <summary>
	/// x maps to column m_IndexW and y to row m_IndexH, both truncated to int.
	/// </summary>
	public Vector2 m_IndexPos
	{
		get
		{
			return this.IndexPos;
		}
		set
		{
			this.IndexPos = value;
			this.m_IndexH = (int)value.y;
			this.m_IndexW = (int)value.x;
		}
	}

	/// <summary>
	/// The float overload of Random.Range can return the maximum, and the byte cast truncates. For
	/// example, (1, 5) gives 1 to 4, and gives 5 only when the result is exactly 5.
	/// </summary>
	public void RandomNum(float iMin, float iMax)
	{
		this.m_Num = (byte)UnityEngine.Random.Range(iMin, iMax);
	}

	public void SetNum(byte iNum)
	{
		this.m_Num = iNum;
	}

	/// <summary>
	/// The merge rule depends on this block's state. OnDrag merges with an equal number in Non,
	/// Down or Up. Down merges with an equal number in Non or Up. Up merges only with Non, and
	/// passes the other block as the first argument. Non does nothing.
	/// </summary>
	private void OnTriggerStay(Collider iOther)
	{
		MSteel component = iOther.GetComponent<MSteel>();
		this.m_RcordPos = base.transform.localPosition;
		switch (this.m_State)
		{
		case eCubeState.OnDrag:
			if (component.m_State == eCubeState.Non && this.m_Num == component.m_Num)
			{
				Singleton<Twenty>.Inst.CubeMergeVer3New(this, component);
			}
			else if (component.m_State == eCubeState.Down && this.m_Num == component.m_Num)
			{
				Singleton<Twenty>.Inst.CubeMergeVer3New(this, component);
			}
			else if (component.m_State == eCubeState.Up && this.m_Num == component.m_Num)
			{
				Singleton<Twenty>.Inst.CubeMergeVer3New(this, component);
			}
			else if (this.m_Num != component.m_Num)
			{
				base.transform.localPosition = this.m_RcordPos;
			}
			break;
		case eCubeState.Down:
			if (component.m_State == eCubeState.Non && this.m_Num == component.m_Num)
			{
				Singleton<Twenty>.Inst.CubeMergeVer3New(this, component);
			}
			else if (component.m_State == eCubeState.Up && this.m_Num == component.m_Num)
			{
				Singleton<Twenty>.Inst.CubeMergeVer3New(this, component);
			}
			break;
		case eCubeState.Up:
			if (component.m_State == eCubeState.Non && this.m_Num == component.m_Num)
			{
				Singleton<Twenty>.Inst.CubeMergeVer3New(component, this);
			}
			break;
		case eCubeState.Non:
			break;
		}
	}

	public void RandomChangNum()
	{
		// The integer overload excludes the maximum, so the result is 1 to 13.
		this.m_Num = (byte)UnityEngine.Random.Range(1, 14);
		Effect.Play(5018, false, 5, this.transform, Vector3.zero, 1u);
	}

	public void RandomChangNumSmall()
	{
		// Stops at 1, so the byte is never reduced to 0.
		if (this.m_Num == 1)
		{
			return;
		}
		this.m_Num = (byte)(this.m_Num - 1);
		Effect.Play(5041, false, 5, this.transform, Vector3.zero, 1u);
	}

	public void DecreasingNum()
	{
		if (this.m_Num == 1)
		{
			return;
		}
		this.m_Num = (byte)(this.m_Num - 1);
		Effect.Play(5018, false, 5, this.transform, Vector3.zero, 1u);
	}

	/// <summary>
	/// Plays the effect and sound, adds one, and raises the recorded maximum if it is passed. A
	/// special block loses its status and adds 100 to the score.
	/// </summary>
	public void Upgrade()
	{
		Effect.Play(5106, false, 5, this.transform, Vector3.zero, 1u);
		Audio.PlaySound(3007, null, 0f);
		this.m_Num = (byte)(this.m_Num + 1);
		if (this.m_Num > Singleton<Twenty>.Inst.m_RecordMaxNum)
		{
			Singleton<Twenty>.Inst.m_RecordMaxNum = this.m_Num;
		}
		if (this.m_IsSpecial)
		{
			this.m_IsSpecial = false;
			if (this.m_Num != 1)
			{
				Singleton<Twenty>.Inst.m_RecordGameScore += 100u;
			}
		}
		// At MAX_NUM the collider is turned off so no further trigger merges happen. The first
		// block to reach it pauses the game and heads for the centre. Later ones are added to the
		// UI's move-left list.
		if (this.m_Num == Singleton<Twenty>.Inst.MAX_NUM)
		{
			Singleton<Twenty>.Inst.m_CurMaxMixCount++;
			this.ForMaveState();
			this.m_OtherScore = Singleton<Twenty>.Inst.GetOtherScore(Singleton<Twenty>.Inst.m_CurMaxMixCount);
			switch (this.m_State)
			{
			case eCubeState.Non:
				break;
			case eCubeState.Down:
				break;
			case eCubeState.Up:
				break;
			default:
				D.Log("※不可能有其他以外的方塊被升級\t※不可能有其他以外的方塊被升級\t※不可能有其他以外的方塊被升級", new object[0]);
				break;
			}
			this.m_BoxCollider.enabled = false;
			UISteel uI = UIs.GetUI<UISteel>();
			if (!Singleton<Twenty>.Inst.m_IsFirstMax)
			{
				Singleton<Twenty>.Inst.m_IsFirstMax = true;
				uI.GameToPause(false);
				this.m_State = eCubeState.MoveToCenter;
			}
			else
			{
				this.m_State = eCubeState.MoveToLeft;
				uI.m_MoveLeftList.Add(base.gameObject);
			}
		}
		else
		{
			this.m_OtherScore = 0u;
		}
		// m_OtherScore is passed as 0 unless MAX_NUM was reached.
		Singleton<Twenty>.Inst.UpdateScoreData(this.m_Num, this.m_OtherScore);
		UIs.GetUI<UISteel>().UpdateDebugInfo();
	}

	/// <summary>
	/// Cancels its own scheduled call so it runs once, then hands this object to the UI as the
	/// first max block.
	/// </summary>
	public void AddToFirstLeft()
	{
		base.CancelInvoke("AddToFirstLeft");
		UISteel ui = UIs.GetUI<UISteel>();
		ui.m_FirstMaxCube = base.gameObject;
	}

	/// <summary>
	/// Counts down each frame, and every 3 seconds lowers the number by one through DecreasingNum.
	/// </summary>
	private void Decreasing()
	{
		this.TRANSFORM_TIME -= Time.deltaTime;
		if (this.TRANSFORM_TIME <= 0f)
		{
			this.TRANSFORM_TIME = 3f;
			this.DecreasingNum();
		}
	}

	/// <summary>
	/// Only blocks in MoveToCenter move, and only while the game is in InGame. They travel 300
	/// units per second toward the target, then switch to MoveToLeft and hand themselves to the UI
	/// after 1 second.
	/// </summary>
	private void Update()
	{
		if (this.m_State == eCubeState.MoveToCenter)
		{
			if (UIs.GetUI<UISteel>().m_eGameProcess != EGameProcess.InGame)
			{
				return;
			}
			base.gameObject.transform.localPosition = Vector3.MoveTowards(base.gameObject.transform.localPosition, this.m_FinishTarget, this.m_Speed * Time.deltaTime);
			if (base.gameObject.transform.localPosition == this.m_FinishTarget)
			{
				Effect.Play(5018, false, 5, this.transform, Vector3.zero, 1u);
				this.m_State = eCubeState.MoveToLeft;
				base.InvokeRepeating("AddToFirstLeft", 1f, 0f);
				return;
			}
		}
	}
}
