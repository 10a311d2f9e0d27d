/*
 * Turns touch and mouse input on a joystick widget into player movement, two-finger camera zoom,
 * and taps that pick roles, world map targets or a ground point to walk to. It also sends the
 * player's position to the server at a limited rate. Update reads input each frame and routes it
 * through OnDragStart, OnDrag and OnDragEnd. These share touch1Pressed, dragStart and the anchor
 * dragStartPosition, and OnDrag turns the offset from the anchor into a move through DragMove.
 * UpdateUI draws the knob at m_CurPos, held within a fixed radius of the background. FixedUpdate
 * sends PlayerMove only when the position has changed and 0.2 s have passed since the last send.
 */
using UnityEngine;

public class UIJoystick : UIController {
    /// <summary>
    /// Largest distance, in UI units, that the knob may sit from the background centre.
    /// </summary>
    private const float Distance = 45;
    private const float minTouchMoveValue = 30;

    public UISprite sprite_JoystickBG;
    public UISprite sprite_Joystick;
    public UIButton m_Btn_Talk;
    public UIWidget widget_Joystick;
    public bool touch1Pressed = false;
    private bool touch2Pressed = false;
    private float scaleMagnitude = 0;
    /// <summary>
    /// These scale 70 pixels by screen width relative to 1024, so a 2048-wide screen gives 140.
    /// Screen.width is read once, when the component is created.
    /// </summary>
    public readonly float dragMagnitude = 70 * (Screen.width / 1024f);
    public readonly float screenClamp = 70 * (Screen.width / 1024f);
    /// <summary>
    /// Screen centre. Subtracting it in OnDrag gives positions centred on the screen before they
    /// are scaled into UI units.
    /// </summary>
    private Vector2 dragOffset = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
    public Vector2 dragStartPosition = Vector2.zero;
    public Vector2 dragCurrentPos = Vector2.zero;
    public Vector3 m_CurPos = Vector3.zero;
    private readonly float broadcastFrequency = 0.2f;
    private float lastBroadcastTime = 0;
    private Vector3 lastBroadcastPosition = Vector3.zero;
    private RoleController talkRole;

    /// <summary>
    /// Static flag. While set, Update only redraws the knob and ignores all input.
    /// </summary>
    public static bool teachLock = false;
    public Vector3 m_TmpPos;
    public Vector3 m_Dir;
    public float m_Dis;
    public static bool dragStart = false;
    public UIPanel m_2DDrag;
    public UIPanel m_3DDrag;
    public UIPanel m_3DDrag_ForGC;

    void Update() {
        // The NPC camera mode also skips input handling.
        if (teachLock || CameraController.Inst.m_CameraStatus == ECameraStatus.NPC) {
            UpdateUI();
            return;
        }
        if (m_Btn_Talk.gameObject.activeSelf) {
            // Hides the talk button when the role is gone, there is no player, or the squared
            // distance exceeds (capsule radius + role radius)². For example, radii 0.5 and 1 hide
            // it beyond 1.5 units, a squared distance of 2.25.
            if (  !talkRole || !Singleton<Stage>.Inst.player
                || (talkRole.position - Singleton<Stage>.Inst.player.position).sqrMagnitude > Mathf.Pow(Singleton<Stage>.Inst.player.eventListener.capsuleCollider.radius + talkRole.radius, 2)) {
                m_Btn_Talk.gameObject.SetActive(false);
            }
        }

        #region 移動控制
        // Touch input takes priority: the mouse branches run only when there are no touches.
        if (Input.touchCount > 0) {
            bool cancelDrag = false;
            bool touch1Drag = false;

            Touch touch1 = Input.GetTouch(0);
            switch (touch1.phase) {
                case TouchPhase.Began:
                    // A drag starts only if the first touch begins on the joystick widget while no
                    // drag is active.
                    if (!touch1Pressed && UICamera.Raycast(touch1.position) && UICamera.hoveredObject == widget_Joystick.gameObject)
                        OnDragStart(touch1.position);
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if (touch1Pressed)
                        touch1Drag = true;
                    break;
                // Lifting the first finger ends the drag and also resets pinch state.
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    OnDragEnd();
                    touch2Pressed = false;
                    scaleMagnitude = 0;
                    break;
            }

            // Pinch zoom needs a second finger that began on the widget while the first is
            // pressed. The first frame only stores the finger gap. Later frames pass old gap minus
            // new gap to TouchScale, so spreading from 100 to 120 passes -20, and cancelDrag
            // blocks movement for that frame.
            if (Input.touchCount > 1) {
                Touch touch2 = Input.GetTouch(1);
                switch (touch2.phase) {
                    case TouchPhase.Began:
                        if (!touch2Pressed && UICamera.Raycast(touch2.position) && UICamera.hoveredObject == widget_Joystick.gameObject) {
                            touch2Pressed = true;
                            scaleMagnitude = 0;
                        }
                        break;
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        if (touch1Pressed && touch2Pressed) {
                            float newMagnitude = (touch1.position - touch2.position).magnitude;
                            if (scaleMagnitude != 0) {
                                CameraController.Inst.TouchScale(scaleMagnitude - newMagnitude);
                                cancelDrag = true;
                            }
                            scaleMagnitude = newMagnitude;
                        }
                        else {
                            scaleMagnitude = 0;
                        }
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        touch2Pressed = false;
                        scaleMagnitude = 0;
                        break;
                }
            }

            // Movement runs after the pinch check so one frame never both zooms and moves.
            if (touch1Drag && !cancelDrag) {
                OnDrag(touch1.position);
            }
        }
        else if (Input.GetMouseButtonDown(0)) {
            if (!touch1Pressed && UICamera.Raycast(Input.mousePosition) && UICamera.hoveredObject == widget_Joystick.gameObject) {

                OnDragStart(Input.mousePosition);
            }
        }
        else if (Input.GetMouseButton(0)) {
            if (touch1Pressed) {

                OnDrag(Input.mousePosition);
            }
        }
        else if (Input.GetMouseButtonUp(0)) {
            OnDragEnd(); 
        }

        #endregion
        // 2D、3D拖曳UI
        if (CameraController.Inst.m_CameraStatus == ECameraStatus.PlayRole) {
            UpdateUI();
        }
        // In the path camera mode the camera position is recomputed only while the 2D drag panel
        // is enabled. The world map and guild challenge modes copy their drag panel's local x/y
        // into lookTarget's x/z, with y fixed at 0.
        if (CameraController.Inst.m_CameraStatus == ECameraStatus.CameraWanPath)
        {
            if (m_2DDrag.enabled == true)
                CameraController.Inst.NewCameraWanPathPos();
        }
        else if (CameraController.Inst.m_CameraStatus == ECameraStatus.WordMap)
        {
            CameraController.Inst.lookTarget.transform.localPosition = new Vector3(m_3DDrag.transform.localPosition.x, 0, m_3DDrag.transform.localPosition.y);
        }
        else if (CameraController.Inst.m_CameraStatus == ECameraStatus.GuildChallenge)
        {
            CameraController.Inst.lookTarget.transform.localPosition = new Vector3(m_3DDrag_ForGC.transform.localPosition.x, 0, m_3DDrag_ForGC.transform.localPosition.y);
        }
        // The joystick sprites are kept hidden while in the lobby.
        if (Main.state == EScene.Lobby && sprite_JoystickBG.gameObject.activeSelf) {
            sprite_JoystickBG.SetActive(false);
            sprite_Joystick.SetActive(false);
        }

    }

    void FixedUpdate() {
        if (Singleton<Stage>.Inst.player == null || Camera.main == null) {
            return;
        }

        // Nothing is sent while the player stands still.
        if (lastBroadcastPosition == Singleton<Stage>.Inst.player.position) {
            return;
        }

        // Rate limit: after a send at 10.0 s, the next one can go out only once Time.time passes
        // 10.2.
        if (lastBroadcastTime + broadcastFrequency >= Time.time) {
            return;
        }

        // Stored before sending, so the next checks compare against this position and time.
        lastBroadcastPosition = Singleton<Stage>.Inst.player.position;
        lastBroadcastTime = Time.time;

        ActionParas paras = new ActionParas(lastBroadcastPosition, 0, null);

        RoleAction_PlayerMove.Inst.AskToDo(Singleton<Stage>.Inst.player, ref paras, ProtocolIndex.PlayerMove);
    }

    protected override void OnOpenUI(bool callByPrevius, params object[] paramList) {
        dragStart = false;
        m_Btn_Talk.gameObject.SetActive(false);
        UpdateUI();
        base.OnOpenUI(callByPrevius, paramList);
    }
    private void UpdateUI() {
        if (Main.state == EScene.Lobby) {
            dragStart = false;
        }
        // During a guide lesson that needs the joystick, both sprites stay visible and the knob
        // snaps to the centre until a drag begins. Otherwise they show only while dragging.
        if (Singleton<RookieGuideMgr>.Inst.IsInLesson && Singleton<RookieGuideMgr>.Inst.IsNeedJoyStick) {
            sprite_JoystickBG.gameObject.SetActive(true);
            sprite_Joystick.gameObject.SetActive(true);
            if (!dragStart) sprite_Joystick.transform.localPosition = sprite_JoystickBG.transform.localPosition;
        }
        else {
            sprite_JoystickBG.gameObject.SetActive(dragStart);
            sprite_Joystick.gameObject.SetActive(dragStart);
        }
        if (!dragStart)
            return;
        m_Dis = Vector3.Distance(m_CurPos, sprite_JoystickBG.transform.localPosition);
        m_Dir = (m_CurPos - sprite_JoystickBG.transform.localPosition).normalized;
        // Holds the knob within Distance: a point 60 units from the centre has m_Dis 60 > 45, so
        // the knob sits 45 units along m_Dir.
        if (m_Dis > Distance) { m_TmpPos = sprite_JoystickBG.transform.localPosition + m_Dir * Distance; }
        else m_TmpPos = m_CurPos;
        sprite_Joystick.transform.localPosition = m_TmpPos;
    }
    void DragMove(float vertical, float horizontal) {
        if (Singleton<Stage>.Inst.player == null || Camera.main == null) {
            return;
        }

        if (!Singleton<Stage>.Inst.player.canMove) {
            return;
        }

        if (vertical == 0 && horizontal == 0) {
            return;
        }

        // The camera forward is flattened onto the ground. (z, 0, -x) is that direction turned 90°
        // clockwise seen from above, so a forward of (0, 0, 1) gives a right of (1, 0, 0).
        // Dragging right therefore moves right on screen, and dragging up moves forward.
        Vector3 forward = Camera.main.transform.TransformDirection(Vector3.forward);
        forward.y = 0;
        forward = forward.normalized;
        Vector3 right = new Vector3(forward.z, 0, -forward.x);
        Singleton<Stage>.Inst.player.MoveToDirection((right * horizontal + forward * vertical));
    }

    public void OnDragStart(Vector2 touchPosition) {
        UIMain UI = UIs.GetUI<UIMain>();

        touch1Pressed = true;

        // The touch point becomes the anchor, and dragStart stays false until the finger leaves
        // the dead zone in OnDrag.
        dragStartPosition = touchPosition;
        dragStart = false;
    }

    public void OnDrag(Vector2 touchPosition) {
        dragCurrentPos = touchPosition;
        // m_CurPos updates on every call, even inside the dead zone, but UpdateUI uses it only
        // once dragStart is true.
        m_CurPos = (dragCurrentPos - dragOffset) * UIs.scale;
        if (dragCurrentPos == dragStartPosition)
            return;
        Vector2 diffPosition = dragCurrentPos - dragStartPosition;

        // 30-pixel dead zone, compared as squared length against 900. It applies only until the
        // drag has started.
        if(!dragStart && diffPosition.sqrMagnitude < 30*30)
            return;
        // Pulls the anchor to within dragMagnitude of the finger, then keeps it screenClamp pixels
        // inside the screen edges. With a finger 100 px right of the anchor and dragMagnitude 70,
        // the anchor moves to 70 px left of the finger. This frame's move still uses the 100 px
        // offset computed before the pull.
        dragStartPosition = dragCurrentPos + Vector2.ClampMagnitude(dragStartPosition - dragCurrentPos, dragMagnitude);
        dragStartPosition.x = Mathf.Clamp(dragStartPosition.x, screenClamp, Screen.width - screenClamp);
        dragStartPosition.y = Mathf.Clamp(dragStartPosition.y, screenClamp, Screen.height - screenClamp);
        // In this camera mode the drag updates the camera path instead of moving the player. The
        // offset is recomputed after the pull, and the dead-zone check and pull repeat.
        if (CameraController.Inst.m_isTime) {
            CameraController.Inst.NewCameraWanPathPos();
            diffPosition = dragCurrentPos - dragStartPosition;
            if (!dragStart && diffPosition.sqrMagnitude < 30 * 30)
                return;
            dragStartPosition = dragCurrentPos + Vector2.ClampMagnitude(dragStartPosition - dragCurrentPos, dragMagnitude);
            dragStartPosition.x = Mathf.Clamp(dragStartPosition.x, screenClamp, Screen.width - screenClamp);
            dragStartPosition.y = Mathf.Clamp(dragStartPosition.y, screenClamp, Screen.height - screenClamp);
        } else {
            DragMove(diffPosition.y, diffPosition.x);
        }
        // Once set, later OnDrag calls skip the dead zone until OnDragEnd clears it.
        dragStart = true;
    }

    public void OnDragEnd() {
        touch1Pressed = false;

        dragStart = false;
    }

    public void Joystick_OnClick() {
        if (Camera.main == null)
            return;
        // Taps are ignored on the guild challenge stage.
        if (Singleton<Stage>.Inst.kind == EStage.GuildChallenge)
            return;

        Singleton<MTenshaDanData>.Inst.FindRoad = false;
        Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
        RaycastHit hit;
        // Roles on the Role layer are checked first. With a player present the role's OnClick
        // runs, otherwise OnClickOpenUI runs; returning here stops the tap from also walking.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, Function.GetLayerMask(false, (int)ELayer.Role))) {
            RoleController role = hit.transform.GetComponent<RoleController>();
            if (role) {
                if (Singleton<Stage>.Inst.player != null) {
                    role.OnClick();
                } else {
                    role.OnClickOpenUI();
                }
                return;
            }
        }

        // The world map is hit-tested on the Guild and Default layers only when that UI exists and
        // is visible. This does not stop the walk handling below.
        bool IsUIOpen = UIs.GetUI<UIWorldMap>() != null;
        bool IsWorldMap = IsUIOpen ? UIs.GetUI<UIWorldMap>().isVisible : false;
        if (IsUIOpen && IsWorldMap && Physics.Raycast(ray, out hit, Mathf.Infinity, Function.GetLayerMask(false, (int)ELayer.Guild, (int)ELayer.Default))) {
            UIs.GetUI<UIWorldMap>().Receive_RayCast(hit);
        }

        float distToGround;
        if (Singleton<Stage>.Inst.player != null && !Singleton<RookieGuideMgr>.Inst.IsLockPositionMove) {

            // A horizontal plane at the player's height gives the ground point under the tap. A
            // ray that is parallel to it or points away returns false and ends the tap.
            Plane playerPlane = new Plane(Vector3.up, Singleton<Stage>.Inst.player.position);
            if (!playerPlane.Raycast(ray, out distToGround)) {
                return;
            }

            // The walk is skipped while either camera flag m_isTime or m_isParticle is set.
            if (CameraController.Inst.m_isTime == false && CameraController.Inst.m_isParticle == false )
                Singleton<Stage>.Inst.player.MoveToPosition(ray.GetPoint(distToGround), true, EMoveSender.Player);
        }
    }
    /// <summary>
    /// Stores the role so Update can hide the button once the player moves out of range.
    /// </summary>
    public void ShowTalk(RoleController talkRole) {
        this.talkRole = talkRole;
        m_Btn_Talk.gameObject.SetActive(true);
    }

    /// <summary>
    /// Switches the player's NavMeshAgent on only for CalculatePath, then off again, and returns
    /// the path's corner points. It needs a current player that has a NavMeshAgent component.
    /// </summary>
    public static Vector3[] GetPath(Vector3 itargetPosition) {

        NavMeshAgent navmesh = Singleton<Stage>.Inst.player.gameObject.GetComponent<NavMeshAgent>();
        navmesh.enabled = true;
        NavMeshPath path = new NavMeshPath();
        navmesh.CalculatePath(itargetPosition, path);
        Vector3[] points = path.corners;
        navmesh.enabled = false;
        return points;
    }
}
