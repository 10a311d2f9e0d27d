/*
 * Keeps the main camera orbiting a look target. Each placement is built from a pitch, a yaw, a
 * distance and a field of view, and placement runs in LateUpdate only while Stage has no player.
 * After placement, a random shake, a curve-driven directional shake and a three-phase circle orbit
 * can offset or override the position. In WanPath mode the camera's anchor and yaw follow an
 * animated path object, whose normalized time is scrubbed from a 2D drag panel's clip offset or
 * played by the tour coroutine. Smooth transitions tween a hidden proxy object: its position tween
 * is the look point, and its scale tween carries (angle, rotation, distance), sampled every 0.01 s
 * by InvokeRepeating. Angle and rotation are mirrored into Singleton<Stage> whenever they change,
 * and m_WanPathPos must be assigned before OnLoadComplete runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviourEx
{
    /// <summary>
    /// Cached singleton behind Inst.
    /// </summary>
    private static CameraController instance;

    public static readonly Vector3 LookOffset_ZoomOut = new Vector3(0, 2.0f, 0);
    public static readonly Vector3 LookOffset_ZoomIn = new Vector3(0.25f, 3.2f, 0);
    /// <summary>
    /// Also the starting value of cameraCurrentDistance.
    /// </summary>
    public static readonly float minCameraDistance = 6.0f;

    /// <summary>
    /// Lazily resolves the controller on Camera.main's GameObject through
    /// NGUITools.AddMissingComponent and caches it, so Camera.main must exist on first access.
    /// </summary>
    public static CameraController Inst
    {
        get
        {
            if (instance == null)
            {
                instance = NGUITools.AddMissingComponent<CameraController>(Camera.main.gameObject);
            }
            return instance;
        }
    }

    private Camera cachedCamera;
    /// <summary>
    /// Lazily resolves Camera.main on first use and caches it; TargetUpdate and SetOnlySee go
    /// through this property.
    /// </summary>
    public Camera camera { get { if (cachedCamera == null) cachedCamera = Camera.main; return cachedCamera; } }
	public Transform lookTarget;
    /// <summary>
    /// Pitch in degrees, used as the Euler x in TargetUpdate; positive values raise the camera
    /// above the look point.
    /// </summary>
    public float cameraAngle;
    /// <summary>
    /// Yaw in degrees, used as the Euler y in TargetUpdate; WanPath code keeps it within -180..180.
    /// </summary>
    public float cameraRotation;
	public float cameraMaxDistance = 20f;
    public float cameraView = 40.0f;
	public Vector3 cameraLookOffset = Vector3.zero;
    /// <summary>
    /// Distance from the look point, measured along the rotated back vector.
    /// </summary>
    public float cameraCurrentDistance = minCameraDistance;
    public float touchZoomSpeed = 0.01f;
    public float wheelZoomSpeed = 30;
    /// <summary>
    /// Multiplied by the real-time deltaTime to give the per-frame Lerp fraction, e.g. 3 * 0.02 s =
    /// 0.06 of the remaining gap.
    /// </summary>
    public float lerpSpeed = 3;
    public bool lerpMove;

    //----------5/20 圍繞
    private bool isCircleMoving;
    public float circleRadius = 7;
    /// <summary>
    /// Number of full turns for the orbit phase; 1.1 gives 396 degrees.
    /// </summary>
    public float circleRoundCount = 1.1f;
    public float circleOffsetY = 5;
    /// <summary>
    /// The circle sequence runs lerp-in, rotate and hold phases, timed in seconds by
    /// circleLerpTime, circleRotateTime and circleHoldTime.
    /// </summary>
    public float circleLerpTime = 0.5f;
    public float circleRotateTime = 2;
    public float circleHoldTime = 1f;
    public float circleEndWaitTime = 2;
    /// <summary>
    /// Angular speed of the orbit phase in radians per second, set by StartCircleMoving.
    /// </summary>
    float circlePeriod;
    float circleCurrentAngle;
    float circlePlayedTime;
    /// <summary>
    /// Camera position captured at StartCircleMoving; the lerp-in phase starts from it.
    /// </summary>
    private Vector3 circleDefaultPos = Vector3.zero;
    float circleTargetHeight;
    Transform circleTarget;

    //----------震動
    //亂數震動相關(對Y軸震動亂數)
    class ShakeData
    {
        /// <summary>
        /// When true, the shake ignores duration and runs until StopRandomShake.
        /// </summary>
        public bool isLooping = false;
        public bool isShaking = false;
        public float duration = 0;
        /// <summary>
        /// Elapsed seconds, advanced by the real-time deltaTime.
        /// </summary>
        public float durationCounter = 0;
        /// <summary>
        /// Per-axis strength in camera-local space.
        /// </summary>
        public Vector3 subPower = Vector3.zero;
    }
    private ShakeData ramdonData = new ShakeData();
    //單方向震動相關
    private ShakeData directionalData = new ShakeData();
    /// <summary>
    /// Values double as indices into dirPowerCurves.
    /// </summary>
    public enum DirectionalCurveType
    {
        Linear = 0,
        Shaked,
    }
    private DirectionalCurveType dirCurveType;

    /// <summary>
    /// Measured from Time.realtimeSinceStartup in Update, so shakes and circle motion are not
    /// affected by Time.timeScale.
    /// </summary>
    private float deltaTime = 0;
    private float lastTime = 0;
    public bool m_IsLoginToLobby = true;
    //設定鏡頭位置
    public AudioListener m_AudioListener;
    public Camera m_Camera;
    public Camera m_UIRoleCamera;
    public LayerMask onlyShowMask;

	public ECameraStatus 		m_CameraStatus;
	public GameObject 			m_WanPathPos;
	/// <summary>
	/// Position tween on the proxy object; it moves the temporary look point during a smooth
	/// transition.
	/// </summary>
	public TweenPosition 		m_WanPathTweenPos;
	/// <summary>
	/// Scale tween on the proxy; its x, y and z carry angle, rotation and distance rather than a
	/// real scale.
	/// </summary>
	public TweenScale 			m_WanPathTweenRot;
	public GameObject 			m_WanPathObj;
	public GameObject 			m_WanPathLookObj;
	public Animation 			m_WanPathAnimation;
    public Animation            m_WanPathLookAnimation;

	/// <summary>
	/// Normalized time of the path animation, clamped to 0..1.
	/// </summary>
	public float 				m_FrameTime;
	public float 				m_MousSpeed;
	/// <summary>
	/// True while WanPath mode is idle, with no transition or tour running; while set,
	/// CameraTourUpdate ends a running tour on its next call.
	/// </summary>
	public bool 				m_isTime;
    /// <summary>
    /// Distance remembered when leaving WanPath mode.
    /// </summary>
    public float                m_MainCameraCurrent;
    public bool                 m_isParticle;
    public Fisheye              m_FishEye;

    public bool                 m_IsCameraWanPathCalculate;	//Camera Animation 運算中 (為了即時性，不使用 Animation Event)
	/// <summary>
	/// Final values applied by EndCameraWanPathCalculate when a smooth transition finishes or is
	/// cut short.
	/// </summary>
	private WanPathCalculateData m_WanPathCalculateData;

	/// <summary>
	/// True during the outward leg of a tour; cleared when the tour reverses.
	/// </summary>
	private bool 				m_IsCameraTour = false;
	/// <summary>
	/// Drag offsets applied at tour start and end.
	/// </summary>
	private int 				m_TourPos;
	private int 				m_TourNewPos;
	/// <summary>
	/// Gates CameraTourUpdate from Update.
	/// </summary>
	private bool 				m_TourUpdate = false;
	private float				m_TourRSpeed;
	private float				m_TourLSpeed;
	private float				m_TourNormalizedTime;
	private float				m_TourReNormalizedTime;
	/// <summary>
	/// Lesson passed to RookieGuideMgr when a tour ends; 0 means none.
	/// </summary>
	private ushort				m_ELessonID = 0;


    /// <summary>
    /// Keeps the camera and this controller alive across scene loads.
    /// </summary>
    void Awake ()
    {
        GameObject.DontDestroyOnLoad(gameObject);
    }

    public void InitSet()
    {
        // Stops any pending Invoke-scheduled CameraTourUpdate; tours started by CameraTour are
        // driven from Update instead.
        CancelInvoke("CameraTourUpdate");
	}

	public void OnLoadComplete()
	{
        // m_Camera is refreshed on every call, but the WanPath setup below only happens in the
        // "Main" scene.
        m_Camera = Camera.main;
		if( Application.loadedLevelName != "Main" )
			return;

		m_AudioListener = GetComponent<AudioListener>();
		m_MousSpeed = 0;
		m_isTime = false;
        m_isParticle = false;

		// Resets the proxy before use; its scale later holds angle, rotation and distance.
		m_WanPathPos.transform.localScale = Vector3.one;
		m_WanPathPos.transform.localPosition = Vector3.zero;

		m_WanPathTweenPos = m_WanPathPos.GetComponent<TweenPosition>();
		// Both tween finish events route to EndCameraWanPathCalculate, so a transition settles to
		// its stored target values whichever tween ends first.
		EventDelegate.Add(m_WanPathPos.GetComponent<TweenPosition>().onFinished, new EventDelegate.Callback(EndCameraWanPathCalculate));
		m_WanPathTweenRot = m_WanPathPos.GetComponent<TweenScale>();
		EventDelegate.Add(m_WanPathPos.GetComponent<TweenScale>().onFinished, new EventDelegate.Callback(EndCameraWanPathCalculate));
	}

	void Start()
	{
		// Both curves start and end at 0, so DirectionalShake, which applies per-frame curve
		// differences, begins and ends with no offset.
		dirPowerCurves = new AnimationCurve[2];
		AnimationCurve linearCurve = new AnimationCurve(new Keyframe(0,0),new Keyframe(0.5f,1),new Keyframe(1,0));
		dirPowerCurves[(int)DirectionalCurveType.Linear] = linearCurve;

		AnimationCurve shakeCurve = new AnimationCurve();
		shakeCurve.AddKey(0, 0);
		shakeCurve.AddKey(0.3f, 1);
		shakeCurve.AddKey(0.8f, 0.1f);
		shakeCurve.AddKey(0.9f, 0.2f);
		shakeCurve.AddKey(1,0);
		dirPowerCurves[(int)DirectionalCurveType.Shaked] = shakeCurve;

		OnLoadComplete();
	}


    /// <summary>
    /// Finds the lobby's WanPath object and plays its animation at speed 0, so normalizedTime can
    /// be scrubbed by hand. It then snaps straight into WanPath mode with rotation -19, angle 4,
    /// distance 10 and view 21.
    /// </summary>
    public void InitSetWanPath()
    {
        m_WanPathObj = Singleton<Stage>.Inst.m_Lobby.FindChild("WanPath").gameObject;

		m_WanPathAnimation = m_WanPathObj.GetComponent<Animation>();
		m_WanPathAnimation.Play();
		m_WanPathAnimation["201_WanPath"].speed = 0;
		m_WanPathAnimation["201_WanPath"].normalizedTime = 0;
		m_FrameTime = 0;

        // Captured before CameraWanPath, which overwrites cameraCurrentDistance.
        m_MainCameraCurrent = cameraCurrentDistance;

		CameraWanPath(ECameraStatus.CameraWanPath, m_WanPathObj.transform, -19, 4, 10, 21, false, 1);
    }

	public void CameraWanPath(ECameraStatus iCameraStatus, WanPathCalculateData iWanPathCalculateData, bool iBool = false, float iTime = 1)
	{
		CameraWanPath(iCameraStatus, iWanPathCalculateData.m_LookTarget, iWanPathCalculateData.m_CameraRotation, iWanPathCalculateData.m_CameraAngle, iWanPathCalculateData.m_CameraCurrentDistance, iWanPathCalculateData.m_CameraView, iBool, iTime);
	}

	/// <summary>
	/// Only restarts the paused path animation when it has stopped, resuming at the last scrubbed
	/// m_FrameTime.
	/// </summary>
	public void PlayWanPathAnimation()
	{
		if( m_CameraStatus != ECameraStatus.CameraWanPath )
			return;
			
		if( !m_WanPathAnimation.isPlaying )
		{
			m_WanPathAnimation.Play();
			m_WanPathAnimation["201_WanPath"].speed = 0;
			m_WanPathAnimation["201_WanPath"].normalizedTime = m_FrameTime;
		}
	}

	//相機動畫路線
	//iCameraStatus : 目前移動狀態
	//iTransform : 看向哪一個物件
    //iRotation : 角度左右
    //iAngle : 角度上下
    //iCurrent : 鏡頭距離
    //iCameraView : 打開廣角
    //iBool : 是否需要平滑移動
    //iTime : 平滑移動時間
    public void CameraWanPath(ECameraStatus iCameraStatus, Transform iTransform, float iRotation, float iAngle, float iCurrent, float iCameraView, bool iBool = false, float iTime = 1)
    {
		// An active proxy means a transition is still running; stopping both tweens and settling
		// it first makes the new transition start from final values.
		if( m_WanPathPos.activeSelf )
		{
			m_WanPathTweenPos.enabled = false;
			m_WanPathTweenRot.enabled = false;
			EndCameraWanPathCalculate();
		}
		// Every drag panel is hidden and m_isTime cleared here; each case below turns back on only
		// what its mode uses.
		m_isTime = false;
		if( UIs.GetUI<UIJoystick>() != null )
		{
            UIs.GetUI<UIJoystick>().m_2DDrag.SetActive( false );
            UIs.GetUI<UIJoystick>().m_3DDrag.SetActive( false );
            UIs.GetUI<UIJoystick>().m_3DDrag_ForGC.SetActive(false);
		}

		// Leaving or re-entering WanPath mode records the current distance first.
		if( m_CameraStatus == ECameraStatus.CameraWanPath )
			m_MainCameraCurrent = cameraCurrentDistance;

        switch (iCameraStatus)
        {
		case ECameraStatus.CameraWanPath:
			m_isTime = true;
			if( UIs.GetUI<UIJoystick>() != null )
			{
				UIs.GetUI<UIJoystick>().m_2DDrag.SetActive( true );
				UIs.GetUI<UIJoystick>().m_2DDrag.GetComponent<UIScrollView>().enabled = true;
			}
			m_CameraStatus = ECameraStatus.CameraWanPath;
			PlayWanPathAnimation();
            break;
		case ECameraStatus.PlayRole:
			m_CameraStatus = ECameraStatus.PlayRole;
            break;
        case ECameraStatus.NPC:
			m_CameraStatus = ECameraStatus.NPC;
            break;
		case ECameraStatus.Scene:
			m_CameraStatus = ECameraStatus.Scene;
			break;
		case ECameraStatus.WordMap:
			if( UIs.GetUI<UIJoystick>() != null )
			{
				UIs.GetUI<UIJoystick>().m_3DDrag.SetActive( true );
				// The target's local x and z become the panel's x and y, with clipOffset set to
				// the negated pair, following NGUI's opposite movement of panel position and clip
				// offset.
				UIs.GetUI<UIJoystick>().m_3DDrag.transform.localPosition = new Vector3( iTransform.localPosition.x, iTransform.localPosition.z, iTransform.localPosition.y );
				UIs.GetUI<UIJoystick>().m_3DDrag.clipOffset = new Vector2( iTransform.localPosition.x * -1, iTransform.localPosition.z * -1 );
			}
			m_CameraStatus = ECameraStatus.WordMap;
			break;
        case ECameraStatus.GuildChallenge:
            if (UIs.GetUI<UIJoystick>() != null)
            {
                UIs.GetUI<UIJoystick>().m_3DDrag_ForGC.SetActive(true);
                UIs.GetUI<UIJoystick>().m_3DDrag_ForGC.transform.localPosition = new Vector3(iTransform.localPosition.x, iTransform.localPosition.z, iTransform.localPosition.y);
                UIs.GetUI<UIJoystick>().m_3DDrag_ForGC.clipOffset = new Vector2(iTransform.localPosition.x * -1, iTransform.localPosition.z * -1);

                // Clip size depends on the guild challenge scene; any other scene keeps the
                // panel's existing region.
                switch((EStaticScene)Singleton<Stage>.Inst.sceneId)
                {
                    case EStaticScene.GuildChallenge01:
                        UIs.GetUI<UIJoystick>().m_3DDrag_ForGC.baseClipRegion = new Vector4(iTransform.localPosition.x, iTransform.localPosition.z, 992, 635);
                        break;
                    case EStaticScene.GuildChallenge02:
                        UIs.GetUI<UIJoystick>().m_3DDrag_ForGC.baseClipRegion = new Vector4(iTransform.localPosition.x, iTransform.localPosition.z, 992, 630);
                        break;
                }

            }
            m_CameraStatus = ECameraStatus.GuildChallenge;
            break;
		}

        // Set in both branches, before any smoothing.
        cameraMaxDistance = iCurrent;
		// Without smoothing, every value is applied at once and mirrored to Stage.
		if( !iBool )
		{
			cameraCurrentDistance = iCurrent;
            lookTarget = iTransform;
            cameraRotation = iRotation;
            cameraAngle = iAngle;
			Singleton<Stage>.Inst.cameraAngle = cameraAngle;
            cameraView = iCameraView;
			Singleton<Stage>.Inst.cameraRotation = cameraRotation;
		}
		else
		{
			// In WanPath mode m_isTime stays false until EndCameraWanPathCalculate restores it.
			// Rotation is wrapped by one turn into range, e.g. 200 becomes -160 and -190 becomes
			// 170.
			if( iCameraStatus == ECameraStatus.CameraWanPath )
			{
				m_isTime = false;
				if (iRotation > 180.0f || iRotation < -180.0f)
				{
					if (iRotation > 0.0f)
						iRotation -= 360.0f;
					else if (iRotation < 0.0f)
						iRotation += 360.0f;
				}
			}

			// The tweens start from the current lookTarget position and current angle, rotation
			// and distance, so lookTarget must be set here. lookTarget is then swapped to the
			// proxy, which TargetUpdate follows until the end values are applied.
			m_WanPathCalculateData = new WanPathCalculateData();
			m_WanPathPos.SetActive(true);
			m_WanPathTweenPos = m_WanPathPos.GetComponent<TweenPosition>();
			m_WanPathTweenPos.duration = iTime;
			m_WanPathTweenPos.enabled = true;
			m_WanPathTweenPos.from = lookTarget.position;
			m_WanPathTweenPos.to = iTransform.position;
			m_WanPathTweenPos.ResetToBeginning();
			m_WanPathTweenRot = m_WanPathPos.GetComponent<TweenScale>();
			m_WanPathTweenRot.duration = iTime;
			m_WanPathTweenRot.enabled = true;
			m_WanPathTweenRot.from = new Vector3(cameraAngle, cameraRotation, cameraCurrentDistance);
			m_WanPathTweenRot.to = new Vector3(iAngle, iRotation, iCurrent);
			m_WanPathTweenRot.ResetToBeginning();
	        lookTarget = m_WanPathPos.transform;

			m_WanPathCalculateData.m_CameraCurrentDistance = iCurrent;
			m_WanPathCalculateData.m_LookTarget = iTransform;
			m_WanPathCalculateData.m_CameraRotation = iRotation;
			m_WanPathCalculateData.m_CameraAngle = iAngle;
			m_WanPathCalculateData.m_CameraView = iCameraView;
			// Samples the proxy every 0.01 s until EndCameraWanPathCalculate cancels it.
			InvokeRepeating("CameraWanPathCalculate",0.01f,0.01f);
        }
    }

	/// <summary>
	/// Each tick moves the position tween's end to the live target position, so a target that moves
	/// during the transition is still reached. It then copies the proxy's scale back into angle,
	/// rotation and distance.
	/// </summary>
	public void CameraWanPathCalculate()
	{
		m_IsCameraWanPathCalculate = true;
		if( m_WanPathCalculateData.m_LookTarget != null )
		{
			m_WanPathTweenPos.to = m_WanPathCalculateData.m_LookTarget.position;
		}
		else
		{
			// With the target gone, the end becomes the proxy's own local position.
			m_WanPathTweenPos.to = m_WanPathTweenPos.transform.localPosition;
		}

		cameraAngle = m_WanPathPos.transform.localScale.x;
		Singleton<Stage>.Inst.cameraAngle = cameraAngle;

		cameraRotation = m_WanPathPos.transform.localScale.y;
		cameraCurrentDistance = m_WanPathPos.transform.localScale.z;
		Singleton<Stage>.Inst.cameraRotation = cameraRotation;
	}

	/// <summary>
	/// Stops sampling, hides the proxy and applies the stored final values, so it relies on
	/// m_WanPathCalculateData from an earlier smooth CameraWanPath. If the stored target is null,
	/// lookTarget stays the proxy.
	/// </summary>
	public void EndCameraWanPathCalculate()
	{
		CancelInvoke("CameraWanPathCalculate");
		m_IsCameraWanPathCalculate = false;
		m_WanPathPos.SetActive(false);
		if( m_CameraStatus == ECameraStatus.CameraWanPath )
			m_isTime = true;

		cameraCurrentDistance = m_WanPathCalculateData.m_CameraCurrentDistance;

		if( m_WanPathCalculateData.m_LookTarget != null )
		{
			lookTarget = m_WanPathCalculateData.m_LookTarget;
		}

		cameraRotation = m_WanPathCalculateData.m_CameraRotation;
		cameraAngle = m_WanPathCalculateData.m_CameraAngle;
		Singleton<Stage>.Inst.cameraAngle = cameraAngle;
		cameraView = m_WanPathCalculateData.m_CameraView;
		Singleton<Stage>.Inst.cameraRotation = cameraRotation;

	}

	public void ReplaceCameraTransform(Transform iTransform)
	{
		// During a smooth transition this is replaced by the stored target when the transition
		// ends.
		lookTarget = iTransform;
    }
    
	public void NewCameraWanPathPos()
	{
		// Maps the drag offset to animation time: offset / 3000 clamped to 0..1, e.g. 1500 gives
		// 0.5 and -200 gives 0.
		m_FrameTime = (float)(UIs.GetUI<UIJoystick>().m_2DDrag.clipOffset.x / 3000);
		if( m_FrameTime < 0 )
		{
			m_FrameTime = 0;
		}
		if( m_FrameTime > 1 )
		{
			m_FrameTime = 1;
		}
		m_WanPathAnimation["201_WanPath"].normalizedTime = m_FrameTime;
					
		// eulerAngles.y comes back in 0..360, so values above 180 become y - 360, e.g. 270 gives
		// -90.
		if (m_WanPathObj.transform.localRotation.eulerAngles.y <= 180.0f && m_WanPathObj.transform.localRotation.eulerAngles.y >= -180.0f)
			cameraRotation = m_WanPathObj.transform.localRotation.eulerAngles.y;
		else
		{
			if (m_WanPathObj.transform.localRotation.eulerAngles.y > 0.0f)
				cameraRotation = m_WanPathObj.transform.localRotation.eulerAngles.y - 360.0f;
			else if (m_WanPathObj.transform.localRotation.eulerAngles.y < 0.0f)
				cameraRotation = 360.0f - m_WanPathObj.transform.localRotation.eulerAngles.y;
		}
		Singleton<Stage>.Inst.cameraRotation = cameraRotation;

		// Re-bases the drag start so the next drag delta is measured from this point.
		UIs.GetUI<UIJoystick>().dragStartPosition = Input.mousePosition;
	}


    //控制鏡頭遠近
    public void ShowCamera(bool iBool, float iNearClip = 0.01f, float iFarClip = 1000)
    {
		// The background color depends on the scene state.
		switch( Main.state )
		{
			case EScene.ToLogin:
			case EScene.Login:
				m_Camera.backgroundColor = new Color32((byte)165, (byte)225, (byte)235, (byte)6);
				break;
			case EScene.ToCreateRole:
			case EScene.CreateRole:
				m_Camera.backgroundColor = new Color32((byte)49, (byte)49, (byte)49, (byte)255);
				break;
			default:
				m_Camera.backgroundColor = new Color32((byte)0, (byte)0, (byte)0, (byte)255);
				break;
		}

		// When hidden, only the far planes shrink to 1, so almost nothing beyond one unit renders;
		// the near plane keeps its last value.
		if(iBool)
        {
            m_Camera.nearClipPlane = iNearClip;
            m_Camera.farClipPlane = iFarClip;
            if (m_UIRoleCamera != null)
            {
                m_UIRoleCamera.farClipPlane = iFarClip;
            }
        }
        else
        {
            m_Camera.farClipPlane = 1;
            if (m_UIRoleCamera != null)
            {
                m_UIRoleCamera.farClipPlane = 1;
            }
        }
    }

    /// <summary>
    /// Resets the real-time clock so the first Update after re-enabling does not see the whole
    /// disabled gap as one frame.
    /// </summary>
    void OnEnable()
    {
        lastTime = Time.realtimeSinceStartup;
        deltaTime = 0;
    }

    /// <summary>
    /// Falls back to the Stage player's transform when no target is set; returns false only when
    /// both are missing.
    /// </summary>
    bool CheckTarget()
    {
        if (lookTarget == null && Singleton<Stage>.Inst.player != null)
        {
            lookTarget = Singleton<Stage>.Inst.player.transform;            
        }
        return lookTarget != null;
    }

	//2013/7/31設定鏡頭看向
    public void LookAt(Transform targetTransform)
    {
        lookTarget = targetTransform;
    }

	//2013/7/31呼叫來設定鏡頭資訊
    public void SetCamera(float angle,float rotation,float distance,float view,Vector3 lookOffset )
    {
        cameraAngle = angle;
        cameraRotation = rotation;
        cameraMaxDistance = distance;
        cameraCurrentDistance = distance;
        cameraView = view;
        cameraLookOffset = lookOffset;
    }

    void Update()
    {
        // Real-time frame delta used by shakes, lerps and circle motion.
        deltaTime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;

		// Tours run only while the status is Scene. If another call changes the status mid-tour,
		// the flag is cleared and the tour stops advancing.
		if( m_CameraStatus == ECameraStatus.Scene && m_TourUpdate )
		{
			CameraTourUpdate();
			if( UIs.Visible<UIMain>() )
			{
				// Copies the NPC dictionary's values to an array, then refreshes each NPC's HUD
				// every tour frame.
				UIMain.SceneNpcData[] npcDatas = new UIMain.SceneNpcData[UIMain.m_SecneNpcList.Count];
				UIMain.m_SecneNpcList.Values.CopyTo(npcDatas, 0);
				for( int i = 0; i < UIMain.m_SecneNpcList.Count; i++ )
					npcDatas[i].m_ModelController.m_HUDController.UpdateUI();
			}
		}
		else if( m_TourUpdate )
			m_TourUpdate = false;
    }

    /// <summary>
    /// Placement happens after Update, so tour and animation changes from this frame are already
    /// applied; nothing is placed here while Stage has a player.
    /// </summary>
    void LateUpdate()
    {
        if (Singleton<Stage>.Inst.player == null)
        {
            CameraPositionUpdate();
        }        
    }

	/// <summary>
	/// Only starts from WanPath mode when no tour is running. Forward speeds are scaled by 0.75,
	/// but when iPos &gt; iNewPos they are replaced by the unscaled negatives, e.g. iRSpeed 0.02
	/// plays at 0.015 forward or -0.02 backward. The frame rate is 30 during a tour and 20
	/// afterwards.
	/// </summary>
	public IEnumerator CameraTour(int iPos = 0, int iNewPos = 0, float iRSpeed = 0.01f, float iLSpeed = 0.01f, float iNormalizedTime = 0.01f, float iReNormalizedTime = 0.01f, ushort iELessonID = 0 )
	{
		if( m_CameraStatus != ECameraStatus.CameraWanPath || m_IsCameraTour )
			yield break;
		D.Log("-------撥放教學導覽-------");
		Application.targetFrameRate = 30;
		m_TourUpdate = false;
		m_TourPos = iPos;
		m_TourNewPos = iNewPos;
		m_TourRSpeed = iRSpeed * 0.75f;
		m_TourLSpeed = iLSpeed * 0.75f;
		m_TourNormalizedTime = iNormalizedTime;
		m_TourReNormalizedTime = iReNormalizedTime;
		m_ELessonID = iELessonID;

		UIs.GetUI<UIJoystick>().m_2DDrag.clipOffset = new Vector2(m_TourPos, 0);
		UIs.GetUI<UIJoystick>().m_2DDrag.transform.localPosition  = new Vector3(m_TourPos * -1, 0, 0);
		UIs.GetUI<UIJoystick>().m_2DDrag.GetComponent<UIScrollView>().enabled = false;
		// Waits one frame after positioning the drag panel; switching to Scene status then hands
		// per-frame control to Update.
		yield return null;
		m_CameraStatus = ECameraStatus.Scene;
		m_isTime = false;

		m_IsCameraTour = true;
		if( iPos > iNewPos )
		{
			m_TourRSpeed = iRSpeed * -1;
			m_TourLSpeed = iLSpeed * -1;
		}
		m_WanPathAnimation["201_WanPath"].speed = m_TourRSpeed;
		m_TourUpdate = true;
	}

	/// <summary>
	/// Called per frame during a tour to follow the path object's yaw and switch legs. The outward
	/// leg runs until normalizedTime passes m_TourReNormalizedTime in the direction of play, then
	/// the animation reverses at -m_TourLSpeed. The tour ends once the return leg passes
	/// m_TourNormalizedTime.
	/// </summary>
	public void CameraTourUpdate()
	{
		if (m_WanPathObj.transform.localRotation.eulerAngles.y <= 180.0f && m_WanPathObj.transform.localRotation.eulerAngles.y >= -180.0f)
			cameraRotation = m_WanPathObj.transform.localRotation.eulerAngles.y;
		else
		{
			if (m_WanPathObj.transform.localRotation.eulerAngles.y > 0.0f)
				cameraRotation = m_WanPathObj.transform.localRotation.eulerAngles.y - 360.0f;
			else if (m_WanPathObj.transform.localRotation.eulerAngles.y < 0.0f)
				cameraRotation = 360.0f - m_WanPathObj.transform.localRotation.eulerAngles.y;
		}
		Singleton<Stage>.Inst.cameraRotation = cameraRotation;

		// A zero return speed marks the tour as already past its outward leg.
		if( m_TourLSpeed == 0 )
			m_IsCameraTour = false;
		// Because && binds tighter than ||, m_isTime alone ends the tour. Otherwise the end needs
		// the return leg (m_IsCameraTour false) and time past m_TourNormalizedTime, checked as <=
		// while playing backwards and >= otherwise.
		if( m_isTime || ((m_WanPathAnimation["201_WanPath"].speed < 0) ? m_WanPathAnimation["201_WanPath"].normalizedTime <= m_TourNormalizedTime : m_WanPathAnimation["201_WanPath"].normalizedTime >= m_TourNormalizedTime) && !m_IsCameraTour )
		{
			D.Log( "-------關閉教學導覽-------" );
			m_TourUpdate = false;
			Application.targetFrameRate = 20;
			m_WanPathAnimation["201_WanPath"].speed = 0;
			// Leaves the drag panel at the tour's end offset and returns control to WanPath
			// scrubbing.
			UIs.GetUI<UIJoystick>().m_2DDrag.clipOffset = new Vector2(m_TourNewPos, 0);
			UIs.GetUI<UIJoystick>().m_2DDrag.transform.localPosition  = new Vector3(m_TourNewPos * -1, 0, 0);
			m_CameraStatus = ECameraStatus.CameraWanPath;
			m_isTime = true;
			UIs.GetUI<UIJoystick>().m_2DDrag.GetComponent<UIScrollView>().enabled = true;

			if( m_ELessonID == 0 )		//沒有任何特別導覽
				return;
			Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue((RookieGuideMgr.ESpecailLessonID)m_ELessonID);
		}
		else if( ((m_WanPathAnimation["201_WanPath"].speed > 0) ? m_WanPathAnimation["201_WanPath"].normalizedTime >= m_TourReNormalizedTime : m_WanPathAnimation["201_WanPath"].normalizedTime <= m_TourReNormalizedTime) && m_IsCameraTour )
		{
			D.Log("-------回撥教學導覽-------" );
			m_IsCameraTour = false;
			m_WanPathAnimation["201_WanPath"].speed = m_TourLSpeed * -1;
		}
		else if( Main.state != EScene.Lobby )
		{
			m_TourUpdate = false;
			m_IsCameraTour = false;
			Application.targetFrameRate = 20;
			m_WanPathAnimation["201_WanPath"].speed = 0;
		}
	}

    /// <summary>
    /// Placement sets the base position first, both shakes then add offsets, and an active circle
    /// move overrides them. Nothing moves while a sequencer is playing.
    /// </summary>
    public void CameraPositionUpdate()
    {
        if (!CheckTarget())
        {
            return;
        }
        if (lookTarget == null)
        {
            return;
        }
        if (SquencerMgr.IsPlaying)
        {
            return;
        }

        TargetUpdate();

        RamdonShakeUpdate();
        DirectionalShakeUpdate();

        UpdateCircleMoving();

    }

    public void TargetUpdate()
    {
		Vector3 wantedPosition = Vector3.zero;
		// In WanPath mode the orbit is anchored on the path object, but the camera still looks at
		// lookTarget.
		if( m_CameraStatus != ECameraStatus.CameraWanPath )
		{
			wantedPosition = lookTarget.position;
		}
		else
		{
			wantedPosition = m_WanPathObj.transform.position;
		}
		// Rotated back vector times distance, e.g. angle 30, rotation 0, distance 10 gives an
		// offset of about (0, 5, -8.66) from the anchor plus cameraLookOffset.
		Vector3 cameraPosition = wantedPosition + cameraLookOffset + Quaternion.Euler(cameraAngle,cameraRotation,0) * Vector3.back * cameraCurrentDistance;
		Vector3 targetPosition = lookTarget.position;

        if (lerpMove)
        {
    		transform.position = Vector3.Lerp(transform.position , cameraPosition, lerpSpeed * deltaTime);
    		camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, cameraView, lerpSpeed * deltaTime);
        }
        else
        {
    		transform.position = cameraPosition;
    		camera.fieldOfView = cameraView;
        }

		transform.LookAt(targetPosition + cameraLookOffset);
    }

    /// <summary>
    /// A shake runs while its counter is below duration or while it loops; at the end the counter
    /// resets to 0 for the next shake.
    /// </summary>
    private void RamdonShakeUpdate()
    {
        if (ramdonData.isShaking)
        {
            if (ramdonData.durationCounter < ramdonData.duration || ramdonData.isLooping)
            {
                RamdonShake(ramdonData.duration, ramdonData.durationCounter, ramdonData.subPower);
                ramdonData.durationCounter += deltaTime;
            }
            else
            {
                ramdonData.durationCounter = 0;
                ramdonData.isShaking = false;
            }
        }
    }

	//結束隨機震動
	public void StopRandomShake()
	{
		ramdonData.duration = 0;
		ramdonData.isShaking = false;
		ramdonData.isLooping = false;
		ramdonData.durationCounter = 0;
	}

    //隨機造成鏡頭震動
    public void RandomShakeCamera(float time, Vector3 subpower)
    {
        // Also vibrates the device. A time of 0 makes the shake loop until StopRandomShake.
        Handheld.Vibrate();
        ramdonData.duration = time;
        ramdonData.subPower = subpower;
        ramdonData.isShaking = true;
        ramdonData.isLooping = time == 0;
    }

    //隨機亂數震動
    void RamdonShake(float duration, float deltaTime, Vector3 subpower)
    {
        // The deltaTime parameter here is the elapsed counter. Strength fades linearly, e.g.
        // duration 1 with 0.25 elapsed gives 0.75, and a looping zero-duration shake stays at 1.
        float durationScale = deltaTime != 0 && duration != 0? (duration - deltaTime) / duration : 1;
        // The int Random.Range excludes the maximum, so each factor lies in -1..0.99.
        float randomX = (UnityEngine.Random.Range(-100, 100) / 100.0f) * subpower.x * durationScale;
        float randomY = (UnityEngine.Random.Range(-100, 100) / 100.0f) * subpower.y * durationScale;
        float randomZ = (UnityEngine.Random.Range(-100, 100) / 100.0f) * subpower.z * durationScale;
        Vector3 ramdonDis = new Vector3(randomX, randomY, randomZ);
        // The offset is in camera-local axes, converted with localToWorldMatrix.
        transform.position += transform.localToWorldMatrix.MultiplyVector(ramdonDis);
    }

    /// <summary>
    /// Unlike the random shake this never loops; a zero duration ends at once.
    /// </summary>
    void DirectionalShakeUpdate()
    {
        if (directionalData.isShaking)
        {
            if(directionalData.durationCounter < directionalData.duration)
            {
                DirectionalShake();
                directionalData.durationCounter += deltaTime;
            }
            else
            {
                directionalData.durationCounter = 0;
                directionalData.isShaking = false;
            }
        }
    }

    public AnimationCurve[] dirPowerCurves;
    /// <summary>
    /// The counter is not reset, so calling this while a shake runs continues from the elapsed time
    /// with the new power, duration and curve.
    /// </summary>
    public void DirectionalShakeCamera(float time, Vector3 powerDir, DirectionalCurveType curveType)
    {
        directionalData.isShaking = true;

        directionalData.subPower = powerDir;
        directionalData.duration = time;
        dirCurveType = curveType;
    }

    /// <summary>
    /// Applies only the change in curve value since the last frame, scaled by subPower, e.g.
    /// duration 2, counter 0.5 and deltaTime 0.1 evaluate the curve at fractions 0.25 and 0.2.
    /// </summary>
    void DirectionalShake()
    {
        //重新計算曲線移動量
        float counterPercent = (float)directionalData.durationCounter / (float)directionalData.duration;
        float lastCounterPercent = (directionalData.durationCounter - deltaTime) / (float)directionalData.duration;
        AnimationCurve curve = dirPowerCurves[(int)dirCurveType];
        Vector3 shakeDis = ((curve.Evaluate(counterPercent) - curve.Evaluate(lastCounterPercent)) * directionalData.subPower);
        transform.position += transform.localToWorldMatrix.MultiplyVector(shakeDis);
    }

    public void TouchScale(float value)
    {
    }

    /// <summary>
    /// With the default 0.5 s lerp-in, 2 s rotation and 1 s hold, the sequence stops after 3.5 s.
    /// The camera always looks at the target raised by circleTargetHeight.
    /// </summary>
    void UpdateCircleMoving()
    {
        if (!isCircleMoving)
        {
            return;
        }
        if (circlePlayedTime < circleLerpTime)
        {
            Vector3 dis = GetCirclePos();
            // Blends from the saved start position to the circle point as circlePlayedTime /
            // circleLerpTime goes from 0 to 1.
            transform.position = Vector3.Lerp(circleDefaultPos, dis, circlePlayedTime / circleLerpTime);
            dis = new Vector3(circleTarget.position.x, circleTarget.position.y + circleTargetHeight, circleTarget.position.z);
            transform.LookAt(dis);
            circlePlayedTime += deltaTime;
        }
        else if (circlePlayedTime < circleLerpTime + circleRotateTime)
        {
            circleCurrentAngle += circlePeriod * deltaTime;
            transform.position = GetCirclePos();
            Vector3 dis = new Vector3(circleTarget.position.x, circleTarget.position.y + circleTargetHeight, circleTarget.position.z);
            transform.LookAt(dis);
            circlePlayedTime += deltaTime;
        }
        else if (circlePlayedTime < circleLerpTime + circleRotateTime + circleHoldTime)
        {
            transform.position = GetCirclePos();
            Vector3 dis = new Vector3(circleTarget.position.x, circleTarget.position.y + circleTargetHeight, circleTarget.position.z);
            transform.LookAt(dis);
            circlePlayedTime += deltaTime;
        }
        else
        {
            isCircleMoving = false;
        }
    }

    /// <summary>
    /// Angle 0 puts the camera circleRadius along +z from the target, and the height is the
    /// target's y plus circleOffsetY.
    /// </summary>
    Vector3 GetCirclePos()
    {
        float x = (Mathf.Sin(circleCurrentAngle) * circleRadius) + circleTarget.position.x;
        float z = (Mathf.Cos(circleCurrentAngle) * circleRadius) + circleTarget.position.z;
        Vector3 dis = new Vector3(x, circleTarget.position.y + circleOffsetY, z);
        return dis;
    }

    public void StartCircleMoving(Transform target,float height)
    {
        circleTarget = target;
        // Starting angle in radians: cameraRotation plus 270 degrees.
        circleCurrentAngle = ((cameraRotation + 270) * Mathf.Deg2Rad);
        circleTargetHeight = height;
        // Reduces to circleRoundCount * 2π / circleRotateTime, about 3.46 rad/s with the defaults
        // 1.1 and 2.
        circlePeriod = ((circleCurrentAngle + (circleRoundCount * 360 * Mathf.Deg2Rad)) - circleCurrentAngle) / circleRotateTime;
        circlePlayedTime = 0;
        circleDefaultPos = transform.position;
        isCircleMoving = true;
    }

    public void StopCircleMoving()
    {
        isCircleMoving = false;
    }

	/// <summary>
	/// Coroutine that culls to onlyShowMask for time real seconds. The listed objects, and the
	/// effects' target layer when given, move to layer 12 for that time and are then restored.
	/// </summary>
	public IEnumerator SetOnlySee( GameObject[] objAy, float time, AttachedEffects _AE = null )
	{
		//爲了讓隔離效果不被其他物件遮蔽住而進行的鏡頭轉換
		float endTime = Time.realtimeSinceStartup + time;
		// The mask is only saved when it is not already onlyShowMask, so an overlapping call keeps
		// the original mask as the one to restore.
		if( camera.cullingMask != onlyShowMask )
			onlySeePreLayerMask = (LayerMask)camera.cullingMask;
		LayerMask preLayerMask = onlySeePreLayerMask;

		if( _AE != null )
			_AE.targetLayer = 12;
		if( objAy != null )
		{
			for(int i = 0; i < objAy.Length; i++)
			{
				if( objAy[i] != null )
				{
					int preLayer = objAy[i].layer;
					preObjLayerAy.Enqueue(new KeyValuePair<GameObject, int>(objAy[i],preLayer));
					objAy[i].layer = 12;
				}
				
			}
		}
		camera.cullingMask =onlyShowMask;
		while(Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}
		// The queue is shared, so the first call to finish restores every entry queued so far. The
		// HashSet restores each object once, to its earliest recorded layer.
		HashSet<GameObject> restored = new HashSet<GameObject>();
		while(preObjLayerAy.Count > 0)
		{
			KeyValuePair<GameObject , int> pairvalue =  preObjLayerAy.Dequeue();
			if(pairvalue.Key != null && restored.Add(pairvalue.Key))
			{
				pairvalue.Key.layer = pairvalue.Value;
			}
		}
		if( _AE != null )
			_AE.targetLayer = 0;
		camera.cullingMask = preLayerMask;
	}
	
	/// <summary>
	/// Objects and their layers from before SetOnlySee, drained when a call ends.
	/// </summary>
	private Queue<KeyValuePair<GameObject,int>> preObjLayerAy = new Queue<KeyValuePair<GameObject, int>>();
	/// <summary>
	/// Culling mask saved before the only-show mask was first applied.
	/// </summary>
	private LayerMask onlySeePreLayerMask;
}
