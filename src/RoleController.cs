/*
 * Drives one pooled character in a stage: moves it with a CharacterController along A* paths or
 * straight targets, turns it to face its heading, applies gravity and jumps, and shows its skills,
 * hits, status effects, death and HUD. Movement flows from MoveToPosition or MoveToDirection,
 * through the Seeker's async callback into vectorPath, and LateUpdate then walks the waypoints.
 * ClearMove ends the path when it is finished or its deadline passes. MoveCounter records whether
 * a Clear or a SearchPath happened last, so a path result that arrives after a stop is dropped.
 * Hit runs DeadKind, and Dead later reads the flag it set. DoStart prepares a spawned role and
 * DoClear resets it for reuse.
 */
#define DEBUG_LEVEL_ERROR
#define DEBUG_LEVEL_WARN

using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Pathfinding;

public class RoleController : BaseRoleController, ICanIndex, ResourceManagement.IRecycled
{
	/// <summary>
	/// Set in DoStart from the NPC stage data for npcStageId, and None when there is no entry. The
	/// three rank flags below are read from it.
	/// </summary>
	public ENpcRank m_NpcRank { get; private set; }
	public bool m_IsMob { get { return m_NpcRank == ENpcRank.Soldier; } }
	public bool m_IsCaptain { get { return m_NpcRank == ENpcRank.Captain; } }
	public bool m_IsGeneral { get { return m_NpcRank == ENpcRank.General; } }
	
    /// <summary>
    /// Horizontal speed for the current frame: the distance to the next point, capped at 1, times
    /// realMoveSpeed.
    /// </summary>
    private float currentSpeed;
    /// <summary>
    /// Kept across frames so gravity can build up while airborne. It is reset to 0 whenever the
    /// controller is grounded or gravity is off.
    /// </summary>
    private float verticalSpeed;
    public EMoveSender moveSender { get; private set; }
    /// <summary>
    /// Speed used for movement and for the move deadlines. ClearMove and each new path reset it to
    /// moveSpeed, and server-sent paths then recompute it so the whole route takes the server's
    /// expected time.
    /// </summary>
    private float realMoveSpeed;
    /// <summary>
    /// True from InitAppearance until UpdateBodyEnd. While it is set, AddStatus skips spawning
    /// status particles, and UpdateBodyEnd replays them once the model exists.
    /// </summary>
    public bool loadingModel { get; private set; }

    public bool gravityActive = true;
    /// <summary>
    /// One-frame request that LateUpdate consumes. jumping stays true until the controller is
    /// grounded, so jumpStartHeight records the take-off height only once per jump.
    /// </summary>
    private bool jump = false;
    private bool jumping = false;
    private float jumpStartHeight;
    /// <summary>
    /// Height of the apex above jumpStartHeight.
    /// </summary>
    private float jumpMaxHeight = 4f;
    public float gravity = 20f;
    public float rotateAcceleration = 20f;
    /// <summary>
    /// Input for one frame only: it is set from the next waypoint or by MoveToDirection and zeroed
    /// after each movement step. Its unnormalized length eases the speed near the end of a path.
    /// </summary>
    private Vector3 MoveDirection = Vector3.zero;
    /// <summary>
    /// Normalized heading used for turning this frame. It is zero when not moving or when knocked
    /// back.
    /// </summary>
    private Vector3 currentDirection = Vector3.zero;
    private Vector3 tempVector3 = Vector3.zero;

    public ModelController m_ModelController;
	public NavMeshAgent m_NavMesh;
    public CharacterController characterController;
    public HUDController hudController { get { return m_ModelController != null ? m_ModelController.m_HUDController : null; } }
    public GameObject hudAnchor;

    public Seeker seeker;
    public FunnelModifier funnelModifier;
    public RadiusModifier radiusModifier;
    /// <summary>
    /// Remaining waypoints with the start point removed. Null means no move is in progress.
    /// currentPathIndex points at the waypoint being approached, and reaching Count ends the move
    /// in LateUpdate.
    /// </summary>
    private List<Vector3> vectorPath;
    private int currentPathIndex;
    /// <summary>
    /// Slots in MoveCounter. The path callbacks continue only while GetNewer over Clear and
    /// SearchPath reports SearchPath, so a result that arrives after ClearMove is ignored. MAX only
    /// sizes the counter.
    /// </summary>
    private enum EMoveRecord
    {
        Clear,
        SearchPath,
        MAX
    }
    private ItemsCounter MoveCounter = new ItemsCounter((int)EMoveRecord.MAX);
    /// <summary>
    /// Time by which the next waypoint should be reached: distance / realMoveSpeed + 0.5s. Once it
    /// passes with a path still set, LateUpdate clears the move.
    /// </summary>
    private float moveFailTime = 0;

    public RoleController TargetRole;
    /// <summary>
    /// MoveToPosition ignores a request for the same currentTargetPosition until this time, which
    /// is set one second after each accepted request.
    /// </summary>
    public float currentTargetTime = 0f;
    /// <summary>
    /// A waypoint counts as reached within 0.4 units on the horizontal plane (squared, 0.16).
    /// </summary>
    private float nextPathDistance = 0.4f;
    [HideInInspector]
    public Vector3 currentTargetPosition = Vector3.zero;

    public RoleEventListener eventListener;
    public AIController AI;
    private RoleStayImage stayImage;
	/// <summary>
	/// Keys are HP tenths from 0 to 10, filled by ReadTalkData. Values are format strings, and {0}
	/// becomes RoleName when a line is shown.
	/// </summary>
	public Dictionary<ushort, string> m_Talk = new Dictionary<ushort, string>();

    public RoleController focusRole;
    public EInterFaceKind m_InterFaceKind;
    public int m_AutoFightGroup;
    public float m_ActionTime;
    public bool m_IsAssignMission;
    public int m_GetHitRate;
    public int m_MoveStepRate;
    public int m_ChangeEnemyRate;
    public int m_SkillAttackRate;
    /// <summary>
    /// Run once by UpdateBodyEnd after a model load, then cleared. OnAppearanceChanged sets it to
    /// ChangeBodyEnd.
    /// </summary>
    public UpdateBodyEndCall m_ModelEndCallBack;
    public Vector3 faceDirection = Vector3.zero;

    public delegate void UpdateBodyEndCall(RoleController iRole);

    /// <summary>
    /// A target closer than 1 unit (squared distance below 1) is replaced by focusRole's position
    /// when there is a focus role. The direction is flattened to the horizontal plane. Without
    /// iImmediate nothing turns here: LateUpdate lerps toward faceDirection, but only while canMove
    /// is false.
    /// </summary>
    public void FaceTo(Vector3 iTargetPosition, bool iImmediate = false)
    {
        if ((iTargetPosition - position).sqrMagnitude < 1f)
        {
            if (focusRole != null)
                iTargetPosition = focusRole.position;
        }

        if (iTargetPosition == position)
        {
            return;
        }

        faceDirection = iTargetPosition - position;
        faceDirection.y = 0f;
        if (iImmediate)
        {
            transform.rotation = Quaternion.LookRotation(faceDirection);
        }
    }

    /// <summary>
    /// Builds an inactive template object with the controller, model, character controller and
    /// pathfinding components already attached. DontDestroyOnLoad keeps it across scene loads, and
    /// SetActive(false) stops its LateUpdate from running until a copy is activated.
    /// </summary>
    public static GameObject MakePrefab()
    {
        GameObject obj = new GameObject("EmptyRole");
        obj.layer = (int)Consts.EAIGroupID.Player;
        RoleController roleController = obj.AddComponent<RoleController>();
        roleController.m_ModelController = obj.AddComponent<ModelController>();
        roleController.characterController = obj.AddMissingComponent<CharacterController>();
		roleController.seeker = obj.AddComponent<Seeker>();
		roleController.funnelModifier = obj.AddComponent<FunnelModifier>();
		roleController.radiusModifier = obj.AddComponent<RadiusModifier>();
		DontDestroyOnLoad(obj);
		obj.SetActive(false);
        return obj;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Movement runs in LateUpdate, after animation. The camera and HUD updates at the end
    /// therefore see this frame's final position. Nothing at all runs while the stage is Loading or
    /// playing a Movie.
    /// </summary>
    private void LateUpdate()
    {
        if (GUtil.In(Singleton<Stage>.Inst.state, new EStageState[] { EStageState.Loading, EStageState.Movie })) return;

        // During a sequence or an approach show the role does not move. The stored target is
        // cleared so that the same MoveToPosition call is not swallowed by the duplicate check
        // afterwards.
        if (!SquencerMgr.IsPlaying && !showApproach)
        {
            currentDirection = Vector3.zero;
            // Static roles are never moved by the controller, but they can still turn below.
            if (characterController && !GUtil.In(state, new ERoleState[] { ERoleState.Static }))
            {
                // Waypoints are compared on this role's own height, so only horizontal distance
                // counts. The loop skips every waypoint already within nextPathDistance. Each skip
                // resets the deadline for the new target; for example, 3 units away at
                // realMoveSpeed 6 gives Time.time + 0.5 + 0.5.
                if (vectorPath != null && vectorPath.Count > 0 && currentPathIndex < vectorPath.Count)
                {
                    tempVector3 = vectorPath[currentPathIndex];
                    tempVector3.y = position.y;
                    while (currentPathIndex < vectorPath.Count &&
                        (tempVector3 - position).sqrMagnitude < nextPathDistance * nextPathDistance)
                    {
                        ++currentPathIndex;
                        if (currentPathIndex < vectorPath.Count)
                        {
                            tempVector3 = vectorPath[currentPathIndex];
                            tempVector3.y = position.y;
                        }
                        else
                        {
                            // Past the last waypoint the aim stays on the final point. The index
                            // now equals Count, so the end-of-path check further down calls
                            // ClearMove this same frame.
                            tempVector3 = vectorPath[vectorPath.Count - 1];
                            tempVector3.y = position.y;
                        }
                        //控制玩家跑过头
                        moveFailTime = Time.time + (tempVector3 - position).magnitude / realMoveSpeed + 0.5f;
                    }
                    MoveDirection = tempVector3 - position;
                }

                // A knocked-back role keeps its facing. Moving clears faceDirection, so an earlier
                // FaceTo cannot pull the role away from its running direction.
                if (state != ERoleState.KnockBack && state != ERoleState.KnockBackByStatus && MoveDirection != Vector3.zero)
                {
                    faceDirection = Vector3.zero;
                    currentDirection = MoveDirection.normalized;
                }

                // Speed eases in near the goal. With 0.3 units left and realMoveSpeed 5 the role
                // moves at 1.5 units/s. A MoveToDirection vector of length 1 or more gives full
                // speed.
                currentSpeed = Mathf.Min(MoveDirection.magnitude, 1) * realMoveSpeed;

                // Gravity builds only while airborne and gravityActive is set. On the ground the
                // vertical speed is held at 0.
                verticalSpeed = !characterController.isGrounded && gravityActive ? verticalSpeed - gravity * Time.deltaTime : 0;
                if (jump)
                {
                    jump = false;
                    if (!jumping)
                    {
                        jumping = true;
                        jumpStartHeight = position.y;
                    }

                    // The take-off speed comes from v = sqrt(2·g·h) so the role peaks exactly at
                    // the apex. With h = 4 and g = 20 that is sqrt(160) ≈ 12.65. If the role is
                    // already at or above the apex, yMove ≤ 0 and it gets no boost.
                    float yMove = jumpStartHeight + jumpMaxHeight - position.y;
                    if(yMove > 0)
                    {
                        verticalSpeed = Mathf.Sqrt(2 * yMove * gravity);
                    }
                }

                // While falling, the role snaps onto the floor when it is within 0.1 of it, or
                // once it falls faster than gravity per second (more than about one second of free
                // fall from rest). This keeps it from dropping through the floor or floating just
                // above it.
                if (verticalSpeed < 0)
                {
                    Vector3 floorPosition = Singleton<Stage>.Inst.GetFloorPosition(transform.position, characterController.radius, true);
                    if (verticalSpeed < -gravity || Mathf.Abs(floorPosition.y - transform.position.y) < 0.1f)
                    {
                        transform.position = floorPosition;
                        verticalSpeed = 0;
                    }
                }

                characterController.Move((MoveDirection.normalized * currentSpeed
                    + new Vector3(0, verticalSpeed, 0)) * Time.deltaTime);
                // The animation runs at full moveSpeed between waypoints and only eases with
                // currentSpeed on the final segment or when there is no path.
                m_ModelController.Speed = vectorPath == null || currentPathIndex + 1 >= vectorPath.Count ? currentSpeed : moveSpeed;
                MoveDirection = Vector3.zero;
            }

            // A role that cannot move turns toward faceDirection. Otherwise it turns toward its
            // heading. The lerp factor is rotateAcceleration·deltaTime, about 20 × 0.016 = 0.32 of
            // the remaining angle per frame at 60 fps.
            if (canMove == false && faceDirection != Vector3.zero)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(faceDirection), rotateAcceleration * Time.deltaTime);
            }
            else if (currentDirection != Vector3.zero)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(currentDirection), rotateAcceleration * Time.deltaTime);
            }
        }
        else if (!currentTargetPosition.Equals(Vector3.zero))
        {
            currentTargetPosition = Vector3.zero;
        }

        // Clearing jumping on landing lets the next jump record a new start height.
        if (jumping && characterController.isGrounded)
        {
            jumping = false;
        }

        if (vectorPath != null)
        {
            // The move ends when the deadline passes or every waypoint has been reached. Only a
            // timeout on a role that is neither player-controlled nor player-owned reports its
            // roleId and position with Stage_MoveFail.
            if (Time.time > moveFailTime || currentPathIndex >= vectorPath.Count)
            {
                if (Time.time > moveFailTime && !isPlayerControl && !ownerIsPlayer)
                {
                    //位置不同步，前后端卡住同步一下
                    Packet data = new Packet();
                    data.Add(roleId);
                    data.Add(Vector3Util.ToHEVector3(transform.position));
                    ClientSocket.Send((byte)ProtocolCategorieShortType.Stage, (byte)ShortType.Stage_MoveFail, data, false, true);
                }
                ClearMove();
            }
        }

        if (isPlayerControl)
            CameraController.Inst.CameraPositionUpdate();

        if (hudController)
            hudController.UpdateUI();
    }

    /// <summary>
    /// Ends any path move and records Clear in MoveCounter, so a path search still in flight is
    /// discarded when it returns. It leaves MoveDirection and the model's animation speed alone
    /// (StopMove resets those). A role in Rush asks for RushFinish, and the AI's move command is
    /// stopped.
    /// </summary>
    private void ClearMove()
    {
        realMoveSpeed = moveSpeed;
        currentPathIndex = 0;
        vectorPath = null;
        moveSender = EMoveSender.None;
        currentTargetPosition = Vector3.zero;
        MoveCounter.Set((int)EMoveRecord.Clear);

        if (roleState == ERoleState.Rush)
        {
            ActionParas iParas = new ActionParas();
            RoleAction_RushFinish.Inst.AskToDo(this, ref iParas, ProtocolIndex.RushFinish);
        }

        if (AI)
        {
            AI.StopMoveCommand();
        }
    }

    public void StopMove()
    {
        ClearMove();
        MoveDirection = Vector3.zero;
        m_ModelController.Speed = 0;
    }

    /// <summary>
    /// Stops only when a path move is active, so a one-frame MoveToDirection input survives.
    /// </summary>
    public void CheckAndStopMove()
    {
        if (vectorPath != null)
            StopMove();
    }

    /// <summary>
    /// Only acts for a player-controlled role with a non-null target. Within 3 units plus the
    /// target's radius (3.5 for radius 0.5) the enter-trigger handler runs at once. Otherwise the
    /// role walks there, and the listener's trigger fires on arrival.
    /// </summary>
    private void MoveToTargetRole(ushort iTargetStageID, ushort iTargetRoleID, RoleController iTargetRole = null)
    {
        if (iTargetRole == null)
            return;

        TargetRole = iTargetRole;
        if (isPlayerControl)
        {
            if ((iTargetRole.position - position).magnitude <= 3f + iTargetRole.radius)
            {
                OnRoleEnterTrigger(iTargetRole.gameObject);
            }
            else
            {
                MoveToPosition(iTargetRole.position, true, EMoveSender.Player, null);
            }
        }
    }

	/// <summary>
	/// Drops any path and sets a direction for a single LateUpdate frame, so callers must repeat it
	/// every frame to keep moving. Stage 102 advances a tutorial step on each call.
	/// </summary>
	public void MoveToDirection(Vector3 direction)
	{
        if (!canMove)
            return;

        currentTargetPosition = Vector3.zero;
        ClearMove();

        MoveDirection = direction;

        if (Singleton<Stage>.Inst.stageId == 102)
        {
            Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.FristBattle_07_DragMove);
        }
	}

    /// <summary>
    /// Server-sent moves skip all checks. Other callers stop the AI's move command, ignore targets
    /// within about 0.45 units horizontally (squared distance below 0.2), and pass a blocked
    /// player's move to an auto AI as a manual command. In fight scenes, roles the local player
    /// does not control request the move through RoleAction_OtherMove instead of moving locally.
    /// </summary>
    public void MoveToPosition(Vector3 targetPosition, bool findPath, EMoveSender moveSender, Vector3[] iPaths = null)
    {
        if (currentTargetPosition == targetPosition && Time.time < currentTargetTime)
        {
            return;
        }

        switch (moveSender)
        {
            case EMoveSender.Server:
                break;
            default:
                if (AI)
                {
                    AI.StopMoveCommand();
                }

                Vector3 offset = targetPosition - position;
                offset.y = 0f;
                if (offset.sqrMagnitude < 0.2f)
                {
                    return;
                }

                if (!canMove)
                {
                    if (moveSender == EMoveSender.Player && isPlayerControl && AI && AI.auto)
                    {
                        AI.InputManualCommand(ECommandType.Move, targetPosition, 0);
                    }
                    return;
                }

                if (!isPlayerControl && Singleton<Stage>.Inst.IsFightScene())
                {
                    ActionParas moveParas = new ActionParas(targetPosition, (ushort)0, (RoleController)null);
                    RoleAction_OtherMove.Inst.AskToDo(this, ref moveParas, ProtocolIndex.WarriorMove);
                    return;
                }
                break;
        }

		// The sender and target are recorded before the path search starts, so the callback can
		// tell server moves apart by moveSender.
		this.moveSender = moveSender;
		currentTargetTime = Time.time + 1;
		currentTargetPosition = targetPosition;
        // The search is asynchronous, and its result arrives in SearchPathCallback. Without an
        // active AstarPath only the target and sender are updated, and any current path keeps
        // running.
        if(findPath)
        {
            if (UIDebug.battleLog)
                D.LogWarning("Role [" + roleId + "] Move [" + currentTargetPosition + "] " + Time.time);

            if (AstarPath.active != null)
            {
                MoveCounter.Set((int)EMoveRecord.SearchPath);
                seeker.StartPath(transform.position, currentTargetPosition, SearchPathCallback);
            }
        }
        else
        {
            // ClearMove zeroes currentTargetPosition, so the target is set again afterwards.
            // Targets more than 10 units away (squared distance above 100), or any target during a
            // sequence, are teleported to. Nearer ones become a single-waypoint path with its own
            // deadline.
            ClearMove();

            currentTargetPosition = targetPosition;
            if (SquencerMgr.IsPlaying || (currentTargetPosition - position).sqrMagnitude > Mathf.Pow(10, 2f))
            {
                TeleportToPosition(currentTargetPosition, EObjectTeleport.None);
            }
            else
            {
                vectorPath = new List<Vector3>();
                vectorPath.Add(currentTargetPosition);
                moveFailTime = Time.time + (currentTargetPosition - position).magnitude / realMoveSpeed + 0.5f;//控制玩家跑过头;
            }
        }
    }

    /// <summary>
    /// A Skill teleport shows the afterimage first. A WalkObstacle teleport becomes a server-sent
    /// path move for other roles and does nothing for player-related roles. Every remaining case
    /// stops movement, faces the target and snaps onto the floor at the target.
    /// </summary>
    public void TeleportToPosition(Vector3 targetPosition, EObjectTeleport kind = EObjectTeleport.None)
    {
        if (UIDebug.battleLog)
            D.LogWarning("Role [" + roleId + "] Teleport [" + targetPosition + "] " + Time.time);

        switch (kind)
        {
            case EObjectTeleport.Skill:
                if (stayImage == null)
                    stayImage = RoleStayImage.Create(this, 1f, 0.2f, 0.8f, Color.white);
                else
                    stayImage.Enable(1f, 0.2f, 0.8f, Color.white);
                break;
            case EObjectTeleport.WalkObstacle:
                if (isPlayerControl || ownerIsPlayer)
                    return;
                MoveToPosition(targetPosition, true, EMoveSender.Server, null);
                return;
        }

        StopMove();
        FaceTo(targetPosition);
        transform.position = Singleton<Stage>.Inst.GetFloorPosition(targetPosition, characterController.radius, false);

        if (stayImage != null)
            stayImage.Disable();
    }

    /// <summary>
    /// Same flow as SearchPathCallback, but it takes a ready-made point array. The first point is
    /// dropped as the start position.
    /// </summary>
    private void SearchNavPath(Vector3[] path)
    {
        if (MoveCounter.GetNewer((int)EMoveRecord.Clear, (int)EMoveRecord.SearchPath) != (int)EMoveRecord.SearchPath)
            return;

        realMoveSpeed = moveSpeed;
        currentPathIndex = 0;
        if (vectorPath == null)
            vectorPath = new List<Vector3>();
        vectorPath.Clear();
        for (int i = 0; i < path.Length; ++i)
        {
            vectorPath.Add(path[i]);
        }
        if (vectorPath != null && vectorPath.Count > 0)
        {
            vectorPath.RemoveAt(0);
        }

        if (vectorPath != null && vectorPath.Count > 0)
        {
            if (moveSender == EMoveSender.Server)
            {
                // For server moves the speed is stretched so the whole path takes as long as the
                // straight line would. needTime uses moveSpeed, times 1.1 for roles that are
                // neither player-controlled nor player-owned. Example: path length 10, straight
                // distance 8, moveSpeed 4, player role: needTime 2, so realMoveSpeed is 5.
                float needTime = (vectorPath[vectorPath.Count - 1] - position).magnitude / (moveSpeed * ((isPlayerControl || ownerIsPlayer) ? 1.0f : 1.1f));
                float pathDist = 0;
                for (int i = 0; i < vectorPath.Count; i++)
                {
                    if (i == 0)
                        pathDist = pathDist + (vectorPath[0] - position).magnitude;
                    else
                        pathDist = pathDist + (vectorPath[i] - vectorPath[i - 1]).magnitude;
                }
                // needTime is zero when the last point equals the current position; moveSpeed is
                // kept then.
                realMoveSpeed = needTime > 0 ? pathDist / needTime : moveSpeed;
            }

            //控制玩家跑过头
            moveFailTime = Time.time + (vectorPath[0] - position).magnitude / realMoveSpeed + 0.5f;
        }
    }

    /// <summary>
    /// Runs when the Seeker finishes. A result after ClearMove is discarded by the MoveCounter
    /// check. A failed search leaves vectorPath null, so LateUpdate does nothing with it. The first
    /// point is the start position and is removed.
    /// </summary>
    private void SearchPathCallback(Path path)
    {
		if(MoveCounter.GetNewer((int)EMoveRecord.Clear,(int)EMoveRecord.SearchPath) != (int)EMoveRecord.SearchPath)
			return;

        realMoveSpeed = moveSpeed;
        currentPathIndex = 0;
        vectorPath = path.error ? null : path.vectorPath;
        if (vectorPath != null && vectorPath.Count > 0)
        {
            vectorPath.RemoveAt(0);
        }

        // While rushing, the AI may change the path before the speed and deadline are worked out
        // from it.
        if( roleState == ERoleState.Rush && AI != null )
        {
            AI.UpdateRushTargetPos(ref vectorPath);
        }

        if (vectorPath != null && vectorPath.Count > 0)
        {
            if (moveSender == EMoveSender.Server)
            {
                // The server move takes the straight-line time (moveSpeed, times 1.1 for roles
                // that are neither player-controlled nor player-owned), and realMoveSpeed = path
                // length / that time. For example, a 12-unit path over a 10-unit straight line at
                // moveSpeed 5 for another role gives 12 / (10/5.5) = 6.6.
                float needTime = (vectorPath[vectorPath.Count - 1] - position).magnitude / (moveSpeed * ((isPlayerControl || ownerIsPlayer) ? 1.0f : 1.1f));
                float pathDist = 0;
                for (int i = 0; i < vectorPath.Count; i++)
                {
                    if (i == 0)
                        pathDist = pathDist + (vectorPath[0] - position).magnitude;
                    else
                        pathDist = pathDist + (vectorPath[i] - vectorPath[i - 1]).magnitude;
                }
                realMoveSpeed = needTime > 0 ? pathDist / needTime : moveSpeed;
            }

            //控制玩家跑过头
            moveFailTime = Time.time + (vectorPath[0] - position).magnitude / realMoveSpeed + 0.5f;
        }
    }

    /// <summary>
    /// The text entry holds "$"-separated "hp=text" pairs; for example, "3=a$7=b" gives keys 3 and
    /// 7. Keys above 10 are skipped. Any bad number, missing "=" or repeated key throws, and the
    /// catch then ends parsing with the entries added so far.
    /// </summary>
    public void ReadTalkData(ushort istageID)
    {
        m_Talk.Clear();
        NpcStageData _npcstagedata;
        if (Singleton<Data>.Inst.npcStageData.TryGetValue(istageID, out _npcstagedata))
        {
            if( _npcstagedata.hpAlert != 0 )
            {
                string[] _talks = Text.Get(_npcstagedata.hpAlert).Split('$');
                try
                {
                    foreach (string talk in _talks)
                    {
                        string[] _datas = talk.Split('=');
                        ushort _hp = ushort.Parse(_datas[0]);
                        if( _hp <= 10 )
                        {
                            m_Talk.Add(_hp, _datas[1]);
                        }
                    }
                }
                catch (Exception)
                {
                    D.Log("SOBAD     喊話解析字串失敗");
                }
            }

        }
    }

    /// <summary>
    /// Updates the HP bars (the PVP heads by force 1 or 2, and the battle UI for player-owned
    /// roles), then checks the HP talk lines. Roles without talk lines stop here.
    /// </summary>
    protected override void OnHpChanged(float oriHpRate)
    {
        if (hudController != null)
            hudController.UpdateHP();
        //pvp
        UIBattle_PVP ui_pvp = UIs.GetUI<UIBattle_PVP>();
        if (ui_pvp != null && ui_pvp.isVisible)
        {
            if(this.force == 1)
                ui_pvp.UpdateRoleheadHP(this);
            if (this.force == 2)
                ui_pvp.UpdateRoleheadHP_opponent(this);
        }

        if (ownerIsPlayer)
        {
            UIBattle ui = UIs.GetUI<UIBattle>();
            if (ui != null && ui.isVisible)
                ui.UpdateRoleheadHP(this);
        }

        float targetHP = 0;
        float currentHP = hpRate;
        bool isShowTalk = false;
        ushort currentHp = 0;
        if(m_Talk.Count == 0)
        {
            return;
        }
        // Thresholds are tenths of HP, with the 100% mark lowered to 0.98 so that a small loss
        // from full still counts. The loop runs downward, so currentHp ends at the lowest tenth
        // crossed. Going from 0.75 to 0.35 crosses 0.7, 0.6, 0.5 and 0.4 and leaves 4.
        for (int i = 10; i >= 0; --i)
        {
            targetHP = (float)i / 10;
            if(targetHP > 0.98)
            {
                targetHP = 0.98f;
            }
            if (oriHpRate > targetHP && currentHP <= targetHP)
            {
                isShowTalk = true;
                currentHp = (ushort)i;
            }
        }

        if(isShowTalk)
        {
            ushort maxHP = 0;
            List<ushort> keys = new List<ushort>(m_Talk.Keys);  
            foreach (ushort key in keys)
            {
				if(key > currentHp)
				{
					if (maxHP > key)
					{
						m_Talk.Remove(maxHP);
					}
					else
					{
						maxHP = key;
					}
				}
            }

            // The shown line is removed, so each talk line appears at most once until ReadTalkData
            // refills the table.
            string value = string.Empty;
            if (m_Talk.TryGetValue(maxHP, out value))
            {
                UIs.AddCenterMessage(string.Format(value, RoleName), false);
                m_Talk.Remove(maxHP);
            }

        }
    }

    /// <summary>
    /// At appearance.moveSpeed of 2000 or more the role gets a constant afterimage. An active path
    /// is searched again toward its last point with the same sender, so realMoveSpeed and the
    /// deadlines follow the new speed. That call is still subject to MoveToPosition's one-second
    /// duplicate check.
    /// </summary>
    protected override void OnSpeedChanged()
    {
        if(appearance.moveSpeed >= 2000f)
        {
            if (stayImage == null)
                stayImage = RoleStayImage.Create(this, 0.1f, 0f, 1f, Color.white);
            else
                stayImage.Enable(0.1f, 0f, 1f, Color.white);
        }
        else if( stayImage != null )
        {
            stayImage.Disable();
        }

        if (vectorPath != null && vectorPath.Count > 0 && currentPathIndex < vectorPath.Count )
        {
            MoveToPosition(vectorPath[vectorPath.Count - 1], true, moveSender, null);
        }
    }

    /// <summary>
    /// The HUD belongs to the model controller and may not exist yet, so each HUD forward below
    /// checks it for null.
    /// </summary>
    protected override void OnRoleNameChanged()
    {
        if (hudController != null)
            hudController.SetRoleName(true);
    }

    protected override void OnGuildNameChanged()
    {
        if (hudController != null)
            hudController.SetGuildName(true);
    }

    protected override void OnTitleNameChanged()
    {
        if (hudController != null)
            hudController.SetTitleName(true);
    }

    protected override void OnAchievementChanged()
    {
        if (hudController != null)
        {
            hudController.SetTitleName(true);
            hudController.SetAchievement(true);
        }
    }

    protected override void OnPromptChanged(bool iShowPrompt)
    {
        if (hudController != null)
            hudController.ShowRedDotPrompt(iShowPrompt);
    }

    protected override void OnShowHUD(bool iShowHUD)
	{
        if (hudController != null)
            hudController.ShowHUD(iShowHUD);
	}

    /// <summary>
    /// AutoBattle for a role that is not player-controlled is forced in UpdateAI, so a change of
    /// owner redoes that setup.
    /// </summary>
    protected override void OnOwnerChanged()
    {
        UpdateAI(null);
    }

    /// <summary>
    /// Reloads the model. When loading ends, UpdateBodyEnd runs ChangeBodyEnd once. The last
    /// argument is 2 in fight scenes and 1 elsewhere.
    /// </summary>
    protected override void OnAppearanceChanged()
    {
        m_ModelEndCallBack = ChangeBodyEnd;
        CoroutineMgr.StartCoroutineEx(m_ModelController.UpdateBody(transform, appearance, EModelUseKind.User3D, EModelMotionKind.Idle,
            Singleton<Stage>.Inst.IsFightScene() ? 2f : 1f));
    }

	/// <summary>
	/// The player's camera is set up again for the new body, and the HUD anchor moves to the new
	/// height.
	/// </summary>
	public static void ChangeBodyEnd(RoleController iRole)
	{
		if (iRole == Singleton<Stage>.Inst.player)
		{
			Singleton<Stage>.Inst.SetCamera(false, null);
		}
        iRole.hudAnchor.transform.localPosition = Vector3.up * iRole.appearance.height;
	}

    /// <summary>
    /// Formation interfaces need UIMain to exist and set up the NPCs before the UI opens. Every
    /// kind then goes through UIMain.OnClickOpenUI.
    /// </summary>
    public void OnClickOpenUI()
    {
        if (m_InterFaceKind == EInterFaceKind.Formation)
        {
            if (UIs.GetUI<UIMain>() == null)
            {
                return;
            }

            Singleton<Stage>.Inst.InitNPC(true);
        }
        UIs.GetUI<UIMain>().OnClickOpenUI(this.m_InterFaceKind);
    }

    /// <summary>
    /// Works only in towns and ignores the player's own role. Clicking an NPC walks the player to
    /// it, and the enter trigger opens its UI on arrival. Clicking any other role requests that
    /// role's details.
    /// </summary>
    public void OnClick()
    {
        if (Singleton<Stage>.Inst.kind != EStage.Town)
            return;

        if (roleId == Singleton<Role>.Inst.roleId)
            return;

        if (Singleton<Data>.Inst.npcData.ContainsKey(npcId))
        {
            if (Singleton<Stage>.Inst.player != null)
                Singleton<Stage>.Inst.player.MoveToTargetRole(0, 0, this);
            return;
        }

        Singleton<Friends>.Inst.SendGetDetailInfo(roleId, EOpeningUI.DaDoo, ETeamKind.Non);
    }

    /// <summary>
    /// Sizes the collision capsule: the radius is capped at half the height (height 1.6 with radius
    /// 1 gives 0.8), and the center is lifted half the height so the capsule's bottom sits at the
    /// pivot. Paths are kept 0.2 further from obstacles than the radius. loadingModel stays true
    /// until UpdateBodyEnd.
    /// </summary>
    public void InitAppearance(bool showImmediate = true)
    {
        if (appearance == null)
            return;

        loadingModel = true;
        characterController.height = appearance.height;
        characterController.radius = Mathf.Min(appearance.radius, 0.5f * appearance.height);
        characterController.center = new Vector3(0, appearance.height * 0.5f, 0);
        radiusModifier.radius = appearance.radius + 0.2f;
        CoroutineMgr.StartCoroutineEx(m_ModelController.UpdateBody(transform, appearance, EModelUseKind.User3D, EModelMotionKind.Idle,
            Singleton<Stage>.Inst.IsFightScene() ? 2f : 1f));

        InitHUD();
    }

	/// <summary>
	/// If no model was produced, the callback is kept for the next load and status effects are not
	/// replayed. Otherwise the status particles skipped during loading are restarted on the new
	/// model.
	/// </summary>
	public IEnumerator UpdateBodyEnd()
	{
        loadingModel = false;
        if (!m_ModelController.m_Model)
            yield break;

        UpdateStatusEffect(true);

		if (m_ModelEndCallBack != null)
		{
			m_ModelEndCallBack(this);
			m_ModelEndCallBack = null;
		}
	}

    /// <summary>
    /// Snaps the role onto the floor; the last argument is true only for Static roles. The player
    /// faces the current phase's start point. Other roles take the rotation of their plant entry,
    /// where plantId is 1-based and checked against the list size.
    /// </summary>
    public void OnStageLoadEnd()
    {
        //location to floor
        transform.position = Singleton<Stage>.Inst.GetFloorPosition(transform.position, characterController.radius, state == ERoleState.Static);

        //init by floor
        if (isPlayerControl)
        {
            PlantObjectController plant = Singleton<Stage>.Inst.GetPlantObject(Singleton<Stage>.Inst.phase, EPlantObject.StartPoint);
            if (plant != null)
                transform.rotation = plant.rotation;
        }
        else if (PlantController.data != null && plantId > 0 && plantId <= PlantController.data.objects.Count)
            transform.rotation = PlantController.data.objects[(int)plantId - 1].rotation;
    }

    /// <summary>
    /// Only the player-controlled role gets a listener. The child object is created once and
    /// reused, and its callbacks are attached again on every call.
    /// </summary>
    private void InitEventListener()
    {
        if (isPlayerControl == false)
            return;

        if (eventListener == null)
        {
            GameObject go = new GameObject("EventListener");
            go.layer = (int)Consts.EAIGroupID.Default;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            eventListener = go.AddComponent<RoleEventListener>();
        }
        eventListener.gameObject.SetActive(true);
        eventListener.Initialization(this);
        eventListener.onEnter = OnRoleEnterTrigger;
        eventListener.onExit = OnRoleExitTrigger;
    }

    /// <summary>
    /// Teleport roles open their UI on contact. An NPC opens its UI only in the Multiplayer scene
    /// and only when it is the role the player clicked, which also stops the walk there. Plant
    /// triggers send their events to the server instead.
    /// </summary>
    private void OnRoleEnterTrigger(GameObject iTriggerObject)
    {
        if (isPlayerControl == false)
            return;

        RoleController triggerRole = iTriggerObject.GetComponent<RoleController>();
        if (triggerRole)
        {
            switch (triggerRole.kind)
            {
                case EObject.Teleport:
                    TargetRole = null;
                    triggerRole.OnClickOpenUI();
                    break;
                case EObject.Npc:
					if (Main.state == EScene.Multiplayer && TargetRole != null && TargetRole.gameObject == iTriggerObject)
					{
						StopMove();
						triggerRole.OnClickOpenUI();
						TargetRole = null;
					}
                    break;
            }
        }
        else
        {
            PlantObjectController triggerPlant = iTriggerObject.GetComponent<PlantObjectController>();
            if (triggerPlant == false)
                return;

            switch (triggerPlant.kind)
            {
                case EPlantObject.Trigger:
                    // A Trigger plant reacts only in its own phase unless ignorePhase is set. It
                    // can send a phase change, an enter event, or both, each with its plantId.
                    if (triggerPlant.ignorePhase == false && triggerPlant.phase != Singleton<Stage>.Inst.phase)
                        break;

                    if (triggerPlant.changePhaseSwitch)
                    {
                        Packet data = new Packet();
                        data.Add(triggerPlant.plantId);
                        ClientSocket.Send((byte)ProtocolCategorieShortType.Object, (byte)ShortType.Object_PhaseChange, data, false, true);
                    }

                    if (triggerPlant.enterEventSwitch)
                    {
                        Packet data = new Packet();
                        data.Add(triggerPlant.plantId);
                        ClientSocket.Send((byte)ProtocolCategorieShortType.Object, (byte)ShortType.Object_TriggerEnter, data, false, true);
                    }
                    break;
                case EPlantObject.NpcLock:
                    // NpcLock plants always require the current phase and always send the enter
                    // event.
                    if (triggerPlant.phase != Singleton<Stage>.Inst.phase)
                        break;

                    {
                        Packet data = new Packet();
                        data.Add(triggerPlant.plantId);
                        ClientSocket.Send((byte)ProtocolCategorieShortType.Object, (byte)ShortType.Object_TriggerEnter, data, false, true);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Only Trigger plants with exitEventSwitch report leaving, under the same phase rule as
    /// entering.
    /// </summary>
    private void OnRoleExitTrigger(GameObject sender)
    {
        if (isPlayerControl == false)
            return;

		PlantObjectController triggerPlant = sender.GetComponent<PlantObjectController>();
		if (triggerPlant)
		{
            switch(triggerPlant.kind)
            {
                case EPlantObject.Trigger:

                    if (triggerPlant.ignorePhase == false && triggerPlant.phase != Singleton<Stage>.Inst.phase)
				        break;

                    if(triggerPlant.exitEventSwitch)
                    {
                        Packet data = new Packet();
                        data.Add(triggerPlant.plantId);
                        ClientSocket.Send((byte)ProtocolCategorieShortType.Object, (byte)ShortType.Object_TriggerExit, data, false, true);
                    }
                    break;
            }
		}
    }

    /// <summary>
    /// AI runs only in fight scenes for appearances with a nonzero AI id; otherwise an existing AI
    /// is left in place with AutoBattle set to None. Roles not controlled by the player always
    /// attack with skills. PVP forces auto mode, and the tutorial can turn it off. The AI group is
    /// the role's force.
    /// </summary>
    public void UpdateAI(List<SkillSaveData> skills = null)
    {
        bool isFightScene = Singleton<Stage>.Inst.IsFightScene();
        //allow AI and doll must have AI id
        if (isFightScene && appearance.AIID != 0)
        {
			if (this.AI == null)
			{
				this.AI = NGUITools.AddMissingComponent<AIController>(gameObject);
			}

			this.AI.self = this;
            this.AI.AutoBattle = isPlayerControl ? this.AI.AutoBattle : EBattle_Auto.AtkAndSkill;
			this.AI.UpdateAIID();
            if (Singleton<Stage>.Inst.m_isPVP)
                this.AI.auto = true;
			else if (Singleton<RookieGuideMgr>.Inst.IsNeedStopBattleAI)
				this.AI.auto = false;
            this.AI.TryExecuteDuration = appearance.characterData.GetAITryDurationSec();

			this.AI.AIGroupID = force;
			this.AI.UpdateUnfixedData();

            // New skills are always stored. The AI's skill settings come from the warrior data
            // only when the fight is controllable.
            if (skills != null)
            {
                this.skills = skills;
                if (fightingCanControl)
                    this.AI.settingSkills = Singleton<Warrior>.Inst.GetFightingSkillData(appearance.m_DataIndex);
            }
		}
		else if (this.AI != null)
		{
            this.AI.AutoBattle = EBattle_Auto.None;
        }
    }

    /// <summary>
    /// The anchor is created once and reused. It sits at the appearance height and is scaled by
    /// appearance.scale × 0.017. The HUD takes the anchor's world position as its local position
    /// and the anchor's scale.
    /// </summary>
    public void InitHUD()
    {
        if (appearance == null)
            return;

        if (hudAnchor == null)
            hudAnchor = new GameObject("HUDAnchor");
        hudAnchor.transform.parent = transform;
        hudAnchor.transform.localPosition = Vector3.up * appearance.height;
        hudAnchor.transform.localScale = Vector3.one * appearance.scale * 0.017f;
		m_ModelController.UpdateHUD();
		if (hudController)
		{
            hudController.transform.localPosition = hudAnchor.transform.position;
            hudController.transform.localScale = hudAnchor.transform.localScale;
			hudController.Initialization(this);
		}
    }

	/// <summary>
	/// The HUD is switched together with the role. On activation the model controller re-applies
	/// its animator values.
	/// </summary>
	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if (hudController)
		{
			hudController.gameObject.SetActive(isActive);
		}
		if (m_ModelController && isActive)
		{
			m_ModelController.UpdateAnimatorValue();
		}
	}

    /// <summary>
    /// The play-speed factor is the action's total time divided by the requested time; for example,
    /// 1000 / 500 = 2 plays twice as fast. An iActionTime of 0 keeps the default speed. The role
    /// faces the target role if it exists, and otherwise the target position when one was given.
    /// </summary>
    public void SkillStart(ushort iSkillDataID, ushort iActionTime = 0, uint iTargetRoleID = 0, Vector3 iTargetPosition = default(Vector3))
    {
        SkillData _skilldata;
        if (!Singleton<Data>.Inst.m_SkillData.TryGetValue(iSkillDataID, out _skilldata))
        {
            D.LogError(" SkillData Can't Find: " + iSkillDataID);
            return;
        }
        
        ActionData _skillActionData;
        if (!Singleton<Data>.Inst.m_ActionData.TryGetValue(_skilldata.ActionDataID, out _skillActionData))
        {
            D.LogError(" ActionData Can't Find: " + _skilldata.ActionDataID);
            return;
        }

        float _PlaySpeedFactor = 0f;
        // iActionTime of 0 leaves the factor at 0.
        _PlaySpeedFactor = iActionTime == 0 ? 0f : ((float)_skillActionData.m_TotalTime / (float)iActionTime);

        if( Singleton<Stage>.Inst.roles.ContainsKey( iTargetRoleID ) )
		{
            FaceTo(Singleton<Stage>.Inst.roles[iTargetRoleID].position, true);
		}
        else
        {
            if (iTargetPosition != default(Vector3))
                FaceTo(iTargetPosition, true);
        }
        ushort _RoleSoundID = 0;
        if( _skilldata.roleSoundId != 0 )
        {
            _RoleSoundID = _skilldata.roleSoundId;
        }       

		byte operateCloseUpRate = _skillActionData.m_CloseUpRate;
        // In stage 102 the listed skills always get the close-up.
        if (Singleton<Stage>.Inst.stageId == 102)
        {
            foreach (ushort skillID in Consts.FIRST_PUZZLE_Skill_Show)
            {
                if (skillID == _skilldata.Id)
                {
                    operateCloseUpRate = 100;
                    break;
                }
            }
        }
        bool isShowClosUp = false;
		UIBattle battle = UIs.GetUI<UIBattle>();
		// Random.Range(0, 99) returns an integer from 0 to 98, so a rate of 50 shows the close-up
		// 50 times in 99, a rate of 99 or more always does, and 0 never does. Only the local
		// player with a visible battle UI gets it.
		if (this == Singleton<Stage>.Inst.player && battle && battle.isVisible && operateCloseUpRate > UnityEngine.Random.Range(0, 99))//機率觸發
		{
            isShowClosUp = true;
            // The close-up lasts for the first hit time of the action, or 500 when that is 0.
            ushort _closeUpTime = _skillActionData.m_Hits[0];
            if (_closeUpTime == 0)
            {
                _closeUpTime = 500;         //_closeUpTime 是特寫播放多久
            }

            Singleton<Stage>.Inst.BossCam.GetComponent<BOSSCam>().SKill_CloseUP(_skillActionData.m_SpellTime, _closeUpTime);
		}

        if (_skilldata.name != 0 && isPlayerControl && battle != null && battle.isVisible)
        {
			Audio.PlayDialogSound(_skillActionData.m_VoiceId);
			battle.ShowSkillInfo(Text.Get(_skilldata.name),isShowClosUp);
        }

        // soundDelay is in hundredths of a second and is multiplied by the play-speed factor when
        // one is set: soundDelay 50 with factor 2 gives 1.0s. iActionTime is converted from
        // milliseconds to seconds for the attack.
        float _soundDelayTime = _PlaySpeedFactor == 0 ? 0.01f * _skilldata.soundDelay : _PlaySpeedFactor * 0.01f *_skilldata.soundDelay;
        RoleAttackParas _para = new RoleAttackParas(_skillActionData, _PlaySpeedFactor, 0.001f * iActionTime);
        m_ModelController.Attack(_para, isPlayerControl ? _skilldata.cameraEffect : ESkillCameraEffect.None, _RoleSoundID, _soundDelayTime);
    }

    /// <summary>
    /// Plays the sounds of every effect and, for the player, the voice and skill name, without
    /// starting an attack animation.
    /// </summary>
    public void SkillStartNoAction(ushort iSkillDataID)
    {
        SkillData _skilldata;
        if (!Singleton<Data>.Inst.m_SkillData.TryGetValue(iSkillDataID, out _skilldata))
        {
            D.LogError(" SkillData Can't Find: " + iSkillDataID);
            return;
        }

        ActionData _skillActionData;
        if (!Singleton<Data>.Inst.m_ActionData.TryGetValue(_skilldata.ActionDataID, out _skillActionData))
        {
            D.LogError(" ActionData Can't Find: " + _skilldata.ActionDataID);
            return;
        }
        for (int i = 0; i < _skillActionData.m_Effects.Length; i++)
        {
            Audio.PlaySound(_skillActionData.m_Effects[i].soundId);
        }
        if(_skilldata.name != 0 && isPlayerControl)
        {
			Audio.PlayDialogSound(_skillActionData.m_VoiceId);
            UIBattle ui = UIs.GetUI<UIBattle>();
            if(ui && ui.isVisible)
            {
                ui.ShowSkillInfo(Text.Get(_skilldata.name),false);
            }
        }
    }

    public void StopAttack()
    {
        m_ModelController.StopAttack();
    }

    public void Destiny(HitFlag iHitFlag)
    {
        hudController.ShowStatusInfo(iHitFlag, default(int), default(Color), 1);
    }

    /// <summary>
    /// Records the attacker and skill for the death animation, then shows the damage. A known skill
    /// with known action data, or a status hit, runs ShowHit over several frames. A known skill
    /// without action data, or any other hit kind, shows one number drifting randomly left or right
    /// (Range(0, 2) gives 0 or 1). An unknown skill shows nothing.
    /// </summary>
    public void Hit(RoleHitParas iHitParas)
    {
        m_Attacker = Singleton<Stage>.Inst.roles.ContainsKey(iHitParas.AttackerID) ? Singleton<Stage>.Inst.roles[iHitParas.AttackerID] : null;
        m_AttackID = iHitParas.SkillDataID;

        switch (iHitParas.HitKind)
        {
            case ERoleHitKind.BeSkillAttack:
				if (Singleton<Data>.Inst.m_SkillData.ContainsKey(iHitParas.SkillDataID))
				{
					ushort _len = Singleton<Data>.Inst.m_SkillData[iHitParas.SkillDataID].ActionDataID;
					if (Singleton<Data>.Inst.m_ActionData.ContainsKey(_len))
					{
						CoroutineMgr.StartCoroutineEx(ShowHit(iHitParas));
					}
					else
					{
                        hudController.ShowStatusInfo(iHitParas.HitFlag, iHitParas.HitValue, iHitParas.GetHUDColor(force == 1), UnityEngine.Random.Range(0, 2));
					}
				}
                break;
            case ERoleHitKind.Status:       
				CoroutineMgr.StartCoroutineEx(ShowHit(iHitParas));
                break;
            default:
                hudController.ShowStatusInfo(iHitParas.HitFlag, iHitParas.HitValue, iHitParas.GetHUDColor(force == 1), UnityEngine.Random.Range(0, 2));
                break;
        }

        CurrentHP = iHitParas.CurrentHP;

        // At zero HP, PVP shows a kill message colored by side and plays a sound picked by the
        // attacker's gender. Any exception there, such as a missing attacker, is only logged.
        // Generals with the boss death show hide their HUD and play it. DeadKind then decides how
        // Dead will animate.
        if (iHitParas.CurrentHP == 0)
        {
            if (Singleton<Stage>.Inst.m_isPVP)
            {
                try
                {
                    string _BLUE = Consts.TEXTColor_Blue + Text.Get(80049) + "[-]";
                    string _RED = Consts.TEXTColor_Red + Text.Get(80050) + "[-]";
                    if (force == 2)
                    {
                        UIs.AddCenterMessage(string.Format(Text.Get(80051), _BLUE ,
                        Consts.TEXTColor_Blue + m_Attacker.RoleName + "[-]" , _RED,
                        Consts.TEXTColor_Red + RoleName + "[-]"), false);
                    }
                    if (force == 1)
                    {
                        UIs.AddCenterMessage(string.Format(Text.Get(80051), _RED, Consts.TEXTColor_Red + m_Attacker.RoleName + "[-]",_BLUE,
                        Consts.TEXTColor_Blue + RoleName + "[-]"), false);
                        UIs.GetUI<UIBattle_PVP>().CameraTargetUpdate();
                    }
                    if(m_Attacker.appearance.gender == EGender.Girl)
                        Audio.PlaySound((ushort)8056);
                    if (m_Attacker.appearance.gender == EGender.Boy)
                        Audio.PlaySound((ushort)8058);
                }
                catch (Exception)
                {
                    D.Log("✪✪✪✪✪✪✪✪✪✪✪✪ pvp  死亡喊話error ");
                }
                
            }
            if (m_IsGeneral && appearance.rankadd == ERankAdd.BoosDeadShow)
            {
                OnShowHUD(false); // 關閉NPC 血條
                Singleton<Stage>.Inst.PlayStageShow(EStageShow.GeneralDisappear, roleId, iHitParas.AttackerID);
            }
            DeadKind( iHitParas );
        }
    }

    /// <summary>
    /// A status adds one number, and each nonzero hit time of the skill's action adds another. The
    /// numbers are shown one per interval, which is the gap between the first two hit times in
    /// milliseconds; for example, hits at 200 and 500 give 0.3s. Status-only hits wait 0s.
    /// </summary>
    private IEnumerator ShowHit(RoleHitParas iHitParas)
    {
        int _ShowCount = 0;
        int _HitValueDir = UnityEngine.Random.Range(0, 2);
        float _IntervalTime = 0f;
        int[] _HitValues = new int[3];
        ActionData _ActionData = null;
        StatusData _StatusData = null;


        RoleController _Attacker = Singleton<Stage>.Inst.roles.ContainsKey( iHitParas.AttackerID ) ? Singleton<Stage>.Inst.roles[ iHitParas.AttackerID ] : null;

        if (Singleton<Data>.Inst.m_StatusData.ContainsKey(iHitParas.StatusDataID))
        {
            _StatusData = Singleton<Data>.Inst.m_StatusData[iHitParas.StatusDataID];
            _ShowCount = 1;
            _HitValues[0] = iHitParas.HitValue;
        }

        if (Singleton<Data>.Inst.m_SkillData.ContainsKey(iHitParas.SkillDataID))
        {
            ushort _ActionID = Singleton<Data>.Inst.m_SkillData[iHitParas.SkillDataID].ActionDataID;
            _ActionData = Singleton<Data>.Inst.m_ActionData[_ActionID];
			
			for (ushort i = 0; i < _ActionData.m_Hits.Length; i++)
			{
				if (_ActionData.m_Hits[i] != 0)
				{
					_ShowCount++;
				}
			}

            _IntervalTime = (float)(_ActionData.m_Hits[1] - _ActionData.m_Hits[0]) / (float)1000;

            // A split puts the remainder on the first number: 101 over two hits gives 51 and 50,
            // and 100 over three gives 34, 33 and 33. Split numbers always drift the same way
            // (direction 1).
            if (iHitParas.HitValue == 0 || _ShowCount == 1)
			{
				_HitValues[0] = iHitParas.HitValue;
			}
			else if (_ShowCount == 2)
			{
				_HitValueDir = 1;
                _HitValues[1] = iHitParas.HitValue / _ShowCount;
				_HitValues[0] = iHitParas.HitValue - _HitValues[1];
			}
			else if (_ShowCount == 3)
			{
				_HitValueDir = 1;
                _HitValues[2] = iHitParas.HitValue / _ShowCount;
				_HitValues[1] = _HitValues[2];
				_HitValues[0] = iHitParas.HitValue - _HitValues[2] - _HitValues[1];
			}
        }

        // A status plus a skill can give up to 4, but only 3 value slots exist, so at most 3 are shown.
        for (int i = 0; i < _ShowCount && i < _HitValues.Length; i++)
        {
            hudController.ShowStatusInfo(iHitParas.HitFlag, _HitValues[i], iHitParas.GetHUDColor(force == 1), _HitValueDir);

            // Skill hits use the main hurt effects when the attacker is player-controlled, a
            // general, or unknown, and the minor ones for other attackers. Status effects always
            // use the main ones.
            if (_ActionData != null)
            {
				if (_Attacker != null)
				{
					if (_Attacker.isPlayerControl || _Attacker.m_IsGeneral)
					{
						m_ModelController.Hit(_ActionData.m_Effects, ESkillEffectTiming.Hurt_Main, iHitParas.ShowMotion);
					}
					else
					{
						m_ModelController.Hit(_ActionData.m_Effects, ESkillEffectTiming.Hurt_Minor, iHitParas.ShowMotion);
					}

				}
				else
				{
					m_ModelController.Hit(_ActionData.m_Effects, ESkillEffectTiming.Hurt_Main, iHitParas.ShowMotion);
				}
            }

			if (_StatusData != null)
			{
				m_ModelController.Hit(_StatusData.effects, ESkillEffectTiming.Hurt_Main, iHitParas.ShowMotion);
			}

			yield return new WaitForSeconds(_IntervalTime);
        }
    }

    // 普通受击动作添加滚动效果
    private bool m_DeadKnockAir = false;
    RoleController m_Attacker;
    ushort m_AttackID;
    
    /// <summary>
    /// Decides whether Dead plays the roll animation. There is no roll without a skill id.
    /// Otherwise the hit must exceed a share of maxHp: 10% for soldiers, 15% for captains and 20%
    /// for everything else. For example, a 150 hit on a soldier with maxHp 1000 beats the 100
    /// threshold and rolls.
    /// </summary>
    private void DeadKind( RoleHitParas iHitParas )
    {
        double appearance_maxHp = maxHp;
        double hitValue = System.Math.Abs((double)iHitParas.HitValue);
        
        m_DeadKnockAir = false;
        if ( iHitParas.SkillDataID == 0 )
        {
            // 若沒有技能 id， 就改成固定會播動作
            m_DeadKnockAir = false;
        }
        else if ( m_IsMob || m_IsCaptain)
        {
            if ( iHitParas.HitFlag[ EHitFlag.Critical ] )
                m_DeadKnockAir = true;
            if( m_IsMob )
                m_DeadKnockAir = ( hitValue > ( appearance_maxHp * 10 ) / 100 ) ? true : false;
            else
                m_DeadKnockAir = ( hitValue > ( appearance_maxHp * 15 ) / 100 ) ? true : false;
        }
        else
        {
            m_DeadKnockAir = ( hitValue > ( appearance_maxHp * 20 ) / 100 ) ? true : false;
        }

    }

    /// <summary>
    /// Called by SetState on entering Dead. Only skeletons numbered below MaleAttendant can roll;
    /// all others fall normally. Treasures go to the stage player, and the stage's death check runs
    /// for player-related roles with a 2-second argument.
    /// </summary>
    private void Dead()
    {
        StopMove();
        RemoveAllStatus();

        if (m_DeadKnockAir && m_ModelController.m_Skeleton < (ushort)ESkeletonID.MaleAttendant)
        {
            m_ModelController.Dead(EDeadKind.Roll, m_Attacker, m_AttackID );
        }
        else
        {
            m_ModelController.Dead(EDeadKind.Normal, m_Attacker, m_AttackID);
        }

        TreasureController.CreateTreasures(Singleton<Stage>.Inst.player.roleId, roleId, TreasuresNum);

		if (isPlayerControl || ownerIsPlayer)
		{
            Singleton<Stage>.Inst.CheckRoleDead(isPlayerControl, 2f);
		}
    }

    /// <summary>
    /// Uses the action's third effect entry (index 2). Its particle plays only when effects are
    /// enabled, and its sound only when the sound id is nonzero.
    /// </summary>
    public void SummonerEffect(ushort iSkillData_ID)
    {
        SkillData _skilldata;
        if (!Singleton<Data>.Inst.m_SkillData.TryGetValue(iSkillData_ID, out _skilldata))
            return;
        ActionData _skillActionData;
        if (!Singleton<Data>.Inst.m_ActionData.TryGetValue(_skilldata.ActionDataID, out _skillActionData))
        return;
        if (Singleton<Setting>.Inst.effectEnable == true)
        {
            ParticlePart pp = new ParticlePart();
            pp.flag = 0;
            Effect.Play(_skillActionData.m_Effects[2].particleId, false, m_ModelController, pp, 1f, 1f, 0f, 0f, null, 0);
        }

        if(_skillActionData.m_Effects[2].soundId != 0)
            Audio.PlaySound(_skillActionData.m_Effects[2].soundId, transform, 0f);
    }

    /// <summary>
    /// canMove, loopAttack and m_Attacking are read before the new state is assigned so that their
    /// changes can be detected. Under auto AI, returning to None resets the AI timer. A
    /// player-related role that loses the ability to move has its run animation stopped.
    /// </summary>
    public void SetState(ERoleState iRoleState)
    {
        if (UIDebug.battleLog)
            D.LogWarning("Role[{0}] Change RoleState From: {1} To: {2}", roleId, state, iRoleState);

        ERoleState preState = state;

        bool preCanMove = canMove;
        bool preLoopAttack = loopAttack;
        bool preAttacking = m_Attacking;

        state = iRoleState;

        if( AI != null && AI.auto && preState != ERoleState.None && state == ERoleState.None )
        {
            AI.updateAITime = 0f;
        }

        if ((isPlayerControl || ownerIsPlayer) && !canMove && preCanMove)
            m_ModelController.Speed = 0;

        // The animator flags follow state changes in both directions. LoopAttack starts its
        // looping effect every time that state is set, including LoopAttack to LoopAttack, and
        // stops it on leaving.
        if (preState != ERoleState.Rush && state == ERoleState.Rush)
        {
            m_ModelController.Animator.SetBool(Consts.MecanimB_Assault, true);
        }
        else if (preState == ERoleState.Rush && state != ERoleState.Rush)
        {
            m_ModelController.Animator.SetBool(Consts.MecanimB_Assault, false);
        }

        if (state == ERoleState.LoopAttack)
        {
            m_ModelController.Animator.SetBool(Consts.MecanimB_Whirlwind, true);
            ParticlePart pp = new ParticlePart();
            pp.flag = 8;
            Effect.Play(12015, true, m_ModelController, pp, 1f, 1f, 0f, 0f, null, 0);
        }
        else if (preState == ERoleState.LoopAttack && state != ERoleState.LoopAttack)
        {
            m_ModelController.Animator.SetBool(Consts.MecanimB_Whirlwind, false);
            Effect.Stop(12015, m_ModelController.Animator.transform);
        }

        // Entering Dead runs the death routine once, and entering KnockBack cancels the current
        // attack.
        if (preState != ERoleState.Dead && state == ERoleState.Dead)
        {
            Dead();
        }

        if (preState != ERoleState.KnockBack && state == ERoleState.KnockBack)
        {
            StopAttack();
        }

        // When an attack ends, the player's camera goes back to the model's camera bone (except
        // during a scene change), and the attack effects are cleared.
        if (preAttacking && !m_Attacking)
        {
            if (Singleton<Stage>.Inst.state != EStageState.ChangeScene)
            {
                if (isPlayerControl == true)
                {
                    CameraController.Inst.ReplaceCameraTransform(m_ModelController.bone_CamerTarget);
                }
            }
            m_ModelController.ClearEffect(true, true, true, false, false);
        }
    }

    /// <summary>
    /// Statuses that are already present or missing from the data are ignored and never reach the
    /// base list. Particles are skipped while the model is loading and come back later through
    /// UpdateBodyEnd. The animation check runs before base.AddStatus, so the new status does not
    /// block itself.
    /// </summary>
    public override void AddStatus(ushort iStatusID, uint ownerRoleId = 0, bool updateLook = true)
    {
        if (status.Contains(iStatusID))
            return;

        StatusData _statusData;
        if (!Singleton<Data>.Inst.m_StatusData.TryGetValue(iStatusID, out _statusData))
            return;

        if (UIDebug.battleLog)
            D.Log("Role({0}) Add Status({1})", roleId, iStatusID);

        if (updateLook)
        {
            if (!loadingModel)
            {
                for (int i = 0; i < _statusData.effects.Length; ++i)
                {
                    if (_statusData.effects[i].particleId != 0 && Singleton<Setting>.Inst.effectEnable == true)
                    {
                        switch (_statusData.effects[i].timing)
                        {
                            case ESkillEffectTiming.ActionStart_Main:
                                Effect.Play(_statusData.effects[i].particleId, true, m_ModelController, _statusData.effects[i].particlePart, 1f, 1f, 0f, 0f, null, roleId);
                                break;
                            case ESkillEffectTiming.ActionHit:
                                Effect.Play(_statusData.effects[i].particleId, true, m_ModelController, _statusData.effects[i].particlePart, 1f, 1f, 1.5f, 0f, null, roleId);
                                break;
                        }
                    }

                    if (_statusData.effects[i].soundId != 0 && Singleton<Setting>.Inst.soundEnable == true)
                        Audio.PlaySound(_statusData.effects[i].soundId, transform, 0f);
                }
            }

            // The status animation is switched on only if no existing status already drives the
            // same animation.
            bool _checkStatusAni = (_statusData.roleAnimation != EStatusAnimation.None);
            foreach (ushort loopStatusID in status)
            {
                if (Singleton<Data>.Inst.m_StatusData.ContainsKey(loopStatusID) && _checkStatusAni && Singleton<Data>.Inst.m_StatusData[loopStatusID].roleAnimation == _statusData.roleAnimation)
                {
                    _checkStatusAni = false;
                    break;
                }
            }

            if (_checkStatusAni)
            {
                switch (_statusData.roleAnimation)
                {
                    case EStatusAnimation.Dizzy:
                        m_ModelController.Animator.SetBool(Consts.MecanimB_Dizzy, true);
                        break;
                }
            }
        }

        base.AddStatus(iStatusID, ownerRoleId, updateLook);

        UpdateStatusEffect();
    }

    /// <summary>
    /// Works on a copy because RemoveStatus changes the status collection.
    /// </summary>
    public override void RemoveAllStatus()
    {
        if (status.Count == 0)
            return;

        ushort[] loopStatus = new ushort[status.Count];
        status.CopyTo(loopStatus);
        for (int i = 0; i < loopStatus.Length; ++i)
            RemoveStatus(loopStatus[i]);
    }

    /// <summary>
    /// The base removal comes first, so the removed status is not counted in the animation check
    /// below. For each ActionStart_Main effect, the first attached particle with the same id is
    /// stopped. Dizzy is switched off only when no remaining status still uses the same animation.
    /// </summary>
    public override void RemoveStatus(ushort iStatusID)
    {
        if (UIDebug.battleLog)
            D.LogWarning("Role [" + roleId + "] Remove Status [" + iStatusID + "] " + Time.time);

        if (!status.Contains(iStatusID))
            return;

        base.RemoveStatus(iStatusID);

        StatusData _statusData;
        if (!Singleton<Data>.Inst.m_StatusData.TryGetValue(iStatusID, out _statusData))
            return;

        for (int i = 0; i < _statusData.effects.Length; ++i)
        {
            if (_statusData.effects[i].timing == ESkillEffectTiming.ActionStart_Main)
            {
                List<Effect.EffectData> attachs = m_ModelController.effAttach.attaches;
                for (int effIndex = 0; effIndex < attachs.Count; ++effIndex)
                {
                    if (_statusData.effects[i].particleId == attachs[effIndex].particleId)
                    {
                        Effect.Stop(attachs[effIndex]);
                        break;
                    }
                }
            }
        }

        bool _checkStatusAni = (_statusData.roleAnimation != EStatusAnimation.None);
        foreach (ushort loopStatusID in status)
        {
            if (Singleton<Data>.Inst.m_StatusData.ContainsKey(loopStatusID) && _checkStatusAni && Singleton<Data>.Inst.m_StatusData[loopStatusID].roleAnimation == _statusData.roleAnimation)
            {
                _checkStatusAni = false;
                break;
            }
        }

        if (_checkStatusAni)
        {
            switch (_statusData.roleAnimation)
            {
                case EStatusAnimation.Dizzy:
                    m_ModelController.Animator.SetBool(Consts.MecanimB_Dizzy, false);
                    break;
            }
        }

        UpdateStatusEffect();
    }

    public void ChangeAnimation(ERoleState prevSt, ERoleState nextSt)
    {

    }
	
    /// <summary>
    /// With iReset, every attached effect is stopped and the ActionStart_Main particles of each
    /// current status are started again. Without it, this call changes no effects.
    /// </summary>
    public void UpdateStatusEffect(bool iReset = false)
    {
        if (iReset && m_ModelController.effAttach)
        {
            List<Effect.EffectData> attachs = m_ModelController.effAttach.attaches;
            for (int count = 0; count < attachs.Count; ++count)
            {
                Effect.Stop(attachs[count]);
            }
        }

        foreach (ushort loopStatusID in status)
        {
            StatusData _statusData;
            if (!Singleton<Data>.Inst.m_StatusData.TryGetValue(loopStatusID, out _statusData))
                continue;

            if (iReset)
            {
                for (int i = 0; i < _statusData.effects.Length; ++i)
                {
                    if (_statusData.effects[i].timing == ESkillEffectTiming.ActionStart_Main && _statusData.effects[i].particleId != 0 && Singleton<Setting>.Inst.effectEnable == true)
                    {
                        Effect.Play(_statusData.effects[i].particleId, true, m_ModelController, _statusData.effects[i].particlePart, 1f, 1f, 0f, 0f, null, roleId);
                    }
                }
            }
        }
    }

    public int AryIndex { get; set; }

    /// <summary>
    /// Sets the starting state before InitAppearance and registers generals and protected roles
    /// with the stage by their rank. Role 4, and roles spawning during a normal PVP stage, get a
    /// spawn sound and effect. Roles whose owner is this role get it set as their AI owner.
    /// </summary>
    public void DoStart(bool iShowImmediate, bool isStatic)
    {
        loadingModel = false;
        state = isStatic ? ERoleState.Static : ERoleState.None;
        InitAppearance(iShowImmediate);
        InitEventListener();

        if (isPlayerControl)
        {
            UIBattle ui = UIs.GetUI<UIBattle>();
            if (ui != null && ui.isVisible)
                ui.UpdateUI(false);
        }

        m_NpcRank = ENpcRank.None;
        if( Singleton<Data>.Inst.npcStageData.ContainsKey( npcStageId ) )
        {
            NpcStageData npcStageData = Singleton<Data>.Inst.npcStageData[npcStageId];
            m_NpcRank = npcStageData.rank;

            switch (m_NpcRank)
            {
                case ENpcRank.General:
					Singleton<Stage>.Inst.GeneralRoleAppear(this, true);
                    break;
                case ENpcRank.Protect:
					Singleton<Stage>.Inst.ProtectRoleAppear(this);
                    break;
            }
        }
        if(roleId == 4 ||  Singleton<Stage>.Inst.m_isPVP == true && Singleton<Stage>.Inst.state == EStageState.Normal)
        {
            Audio.PlaySound(3049);
            if (Singleton<Setting>.Inst.effectEnable == true)
            {
                Effect.Play(11019, false, 0, position, Vector3.zero, 1f, 1f, 0f, 0f, null, roleId);
            }
        }


        //map roleId
        HashSet<uint> _ownerIdSet = Singleton<Stage>.Inst.GetRoleIdByOwnerId(roleId);       //OwnerID是被谁的技能(如佣兵)召唤来的
        if (_ownerIdSet != null)
        {
            foreach (uint _roleID in _ownerIdSet)
            {
                if (Singleton<Stage>.Inst.roles.ContainsKey(_roleID) && Singleton<Stage>.Inst.roles[_roleID].AI != null)
                    Singleton<Stage>.Inst.roles[_roleID].AI.owner = this;
            }
        }
    }

    /// <summary>
    /// The role moves to the Default AI group. ShowEnd sets HP to 0 and waits 2 seconds. If the
    /// stage or this object's roleId changed during the wait, for example because it was reused, it
    /// does not ask the stage to remove the role.
    /// </summary>
    public IEnumerator Disappear(EObjectDisappear iDisappearKind)
    {
        uint startRoleId = roleId;
        ushort startStageId = Singleton<Stage>.Inst.stageId;

        if (AI)
        {
			AI.AIGroupID = (int)Consts.EAIGroupID.Default;
        }

        switch (iDisappearKind)
        {
            case EObjectDisappear.Immediate:
                if(roleId == 4)
                {
                    Audio.PlaySound(3048);
                    Effect.Play(15038, false, 0, position, Vector3.zero, 1f, 1f, 0f, 0f, null, roleId);
                }
                break;
            case EObjectDisappear.ShowEnd:
                CurrentHP = 0;
                yield return new WaitForSeconds(2f);
                break;
        }

        if (startStageId != Singleton<Stage>.Inst.stageId || startRoleId != roleId)
            yield break;

        Singleton<Stage>.Inst.RoleDisappear(roleId);
    }

    public void DoReset() { }

	/// <summary>
	/// Resets the role for reuse. ClearMove runs first, while the AI and sender are still set.
	/// base.RemoveAllStatus skips this class's per-status effect and animation handling, and the
	/// model controller's Clear is called instead. Any BoxCollider is destroyed, the afterimage
	/// object too, and MoveCounter is cleared.
	/// </summary>
	public void DoClear()
	{
        ClearMove();

        gravityActive = true;
        loadingModel = false;
        appearance = null;
        currentTargetTime = 0f;
        currentTargetPosition = Vector3.zero;
        base.RemoveAllStatus();
        focusRole = null;
        faceDirection = Vector3.zero;
        m_InterFaceKind = EInterFaceKind.None;

        if (GetComponent<BoxCollider>() != null)
            Destroy(GetComponent<BoxCollider>());

        if (Singleton<Stage>.Inst.GeneralRoleController == this)
        {
            UIBattle ui = UIs.GetUI<UIBattle>();
            if (ui != null && ui.isVisible)
                ui.UpdateGeneralRoleAppear();
        }

        if (AI)
        {
            AI.Clear();
        }
        if (m_ModelController)
        {
            m_ModelController.Clear();
        }
        if (stayImage)
        {
            Destroy(stayImage.gameObject);
        }
        if (eventListener)
        {
            eventListener.gameObject.SetActive(false);
        }
        MoveCounter.Clear();
        TreasuresNum = 0;
	}
}
