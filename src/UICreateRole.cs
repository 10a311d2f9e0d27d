/*
 * Drives character creation: two gender models with their particle effects, a name field, camera
 * moves and the final hand-off into the game. InitSet builds a c_Gender record per gender and
 * loads each model through MNewRoleManager. It waits until Callback_3DModel has counted both loads
 * before selecting the male one. A gender click runs OnGender, which swaps the colliders and moves
 * each gender's effects between layers 13 and 0; m_IsGenderBtn and m_GenderStatus gate these
 * clicks. Create_OnClick checks the name and sends it, SendCreateRole sends the role fields, and
 * PlayGenderParticl(false) with PlayGenderParticlEND plays the closing sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-gender state shared by setup, clicks and effect code. In m_ArrID, slot 0 is the model ID
/// passed to MNewRoleManager.Init, slot 1 the selection effect whose layer marks the choice, slot 2
/// the effect played at creation, and slot 3 the global effect.
/// </summary>
public class c_Gender
{
    public EGender m_Status;
    public UnityEngine.GameObject m_Gender;
    public UISprite m_Collider;
    public GameObject m_Effects;
    public GameObject m_PlayEffects;
    public Transform m_ModelObj;
    public MNewRoleManager m_MNewRoleManager;
    public int[] m_ArrID = new int[4];
}

public class UICreateRole : UIController
{
    public UIInput input_Name;
    public TweenAlpha tween_Basic;
    public ModelController modelController;

    private EWeapon chooseWeapon = EWeapon.Sword;
    private bool updateCareer;
    private bool customize;
    private Queue<ushort> skillQueue = new Queue<ushort>();
    private float skillCheckTime;
    private bool weaponShowing;
    public GameObject m_BottomIitf;

    private bool m_IsGenderBtn;
    /// <summary>
    /// Max means no gender can be used yet. RandomName_OnClick, Create_OnClick and OnClickGender
    /// all return early while it holds, until InitSet sets Boy.
    /// </summary>
    public EGender m_GenderStatus = EGender.Max;
    private c_Gender m_Man = new c_Gender();
    private c_Gender m_Women = new c_Gender();
    public Transform m_Man3DModel;
    public Transform m_Women3DModel;
    /// <summary>
    /// Counts finished model loads reported by Callback_3DModel; InitSet polls it until it reaches
    /// 2.
    /// </summary>
    private int m_3DModelNmb = 0;

    public TweenColor m_BackgroundTweenColor;    
    private UISpriteAnimation m_RandomNameAnim;

    private ushort m_LastAudioID = 0;

    protected override void OnLoadComplete()
    {
        CoroutineMgr.StartCoroutineEx(InitSet());
    }

    private IEnumerator InitSet()
    {
        //無配置,找不到健名,所以用"/"來查找選取的性別,文字及顏色
        m_Man.m_Gender = this.FindChild("Gender/Man").gameObject;
        m_Women.m_Gender = this.FindChild("Gender/Women").gameObject;        

        m_RandomNameAnim = this.GetComponent<UISpriteAnimation>("Bottom/Sprite_RandomName");
        m_BackgroundTweenColor = this.GetComponent<TweenColor>("Gender/Background");
        //初始化相機
        CameraController.Inst.m_UIRoleCamera = this.FindChild("UIRoleCamera").camera;
        CameraController.Inst.m_UIRoleCamera.transform.localPosition = Vector3.zero;
        
        m_3DModelNmb = 0;

        //隱藏主城相機,以免影響性別圖檔動畫
        CameraController.Inst.ShowCamera(false);

        yield return null;//等其他相機Disable

        c_Gender _GenderTmp= null;
        Transform _TrfTmp = null;
        // Iteration 0 fills m_Man and iteration 1 fills m_Women. A frame is yielded after each, so
        // the two model loads start in separate frames.
        for (int i = 0; i < 2; i++)
        {
            #region 男生
            if (i == 0)
            {
                //類型
                _GenderTmp = m_Man;
                //設定類型
                _GenderTmp.m_Status = EGender.Boy;
                _TrfTmp = m_Man3DModel;

                _GenderTmp.m_ArrID[1] = 5129;
                _GenderTmp.m_ArrID[2] = 5003;
                _GenderTmp.m_ArrID[3] = 5001;

                //性別定
                _GenderTmp.m_Collider = m_BottomIitf.GetComponent<UISprite>("Collider/Man");
            }
            #endregion
            #region 女生
            else
            {
                //類型
                _GenderTmp = m_Women;
                //設定類型
                _GenderTmp.m_Status = EGender.Girl;
                _TrfTmp = m_Women3DModel;
                _GenderTmp.m_ArrID[1] = 5130;
                _GenderTmp.m_ArrID[2] = 5004;
                _GenderTmp.m_ArrID[3] = 5002;

                //性別定
                _GenderTmp.m_Collider = m_BottomIitf.GetComponent<UISprite>("Collider/Women");
            }
            #endregion

            //Click
            UIEventListener.Get(_GenderTmp.m_Collider.gameObject).onClick = OnClickGender;

            Load3DModel(_TrfTmp, _GenderTmp);

            //等到次幀執行
            yield return null;
        }

        // Plays the male selection effect on layer 13 and the female one on layer 0, which matches
        // the male being selected below.
        PlayGenderParticl(true);


        while (m_3DModelNmb < 2) yield return null;
        // Both models must be loaded before this point, because OnGender triggers an animation on
        // m_ModelObj. The status must also leave Max first, or OnClickGender returns at once.
        m_GenderStatus = EGender.Boy;
        OnClickGender(m_Man.m_Collider.gameObject);
        yield return null;
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        CameraController.Inst.ShowCamera(true);
        customize = false;

        input_Name.value = string.Empty;
        m_Man3DModel.SetActive(true);
        m_Women3DModel.SetActive(true);

        UIs.current.m_UILightController.SetUILight(new Vector3(-300, 200, -150), new Vector3(50, -30, 0), 0.35f, Consts.UILightColor_CreateRole);
        updateCareer = true;
        tween_Basic.GetComponent<UIWidget>().alpha = 0;


        tween_Basic.PlayForward();

        weaponShowing = false;

        // m_ModelObj is set only once the male model has loaded, so this re-selection is skipped
        // until then.
        if (m_Man.m_ModelObj != null)
        {
            OnClickGender(m_Man.m_Collider.gameObject);
            PlayGenderParticl(true);
        }

        base.OnOpenUI(callByPrevius, paramList);
    }


    private void Load3DModel(Transform iTransform, c_Gender iGender)
    {
        //男裝
        if(iGender.m_Status == EGender.Boy)
        {
            iGender.m_ArrID[0] = 5012;
        }
        else
        {
            iGender.m_ArrID[0] = 5013;
        }        
        // Reuses an MNewRoleManager already on the transform and adds one only when none is there,
        // so a repeated call does not add a second component.
        iGender.m_MNewRoleManager = iTransform.GetComponent<MNewRoleManager>() == null ? iTransform.AddComponent<MNewRoleManager>() : iTransform.GetComponent<MNewRoleManager>();
        iGender.m_MNewRoleManager.SetFashion(Callback_3DModel, iGender.m_Status);
        iGender.m_MNewRoleManager.m_RoleRot = Vector3.zero;
        iGender.m_MNewRoleManager.Init(iGender.m_ArrID[0], EModelKind.Npc, iTransform,13, 1, false);
    }
    private void Callback_3DModel(params object[] iObj)
    {
        // The first callback argument is unboxed as a byte and then converted to EGender, so it
        // must arrive as a boxed byte; a boxed int would throw an InvalidCastException.
        EGender _Gender = (EGender)(byte)iObj[0];
        if (_Gender == EGender.Boy)
        {
            m_Man.m_ModelObj = m_Man.m_MNewRoleManager.m_Role;
            m_Man.m_ModelObj.localPosition = new Vector3(0, -0.1f, 0);
        }            
        else if (_Gender == EGender.Girl) 
            m_Women.m_ModelObj = m_Women.m_MNewRoleManager.m_Role;
        // Counts every callback whatever gender it carries, and this count is what InitSet waits
        // on.
        m_3DModelNmb++;
    }


    public void SwitchUI()
    {
        

        // customize is true while the zoomed-in customize view is showing. This branch therefore
        // plays the alpha tween forward and restores the stage camera values.
        if (customize)
        {
            tween_Basic.PlayForward();

            CameraController.Inst.lerpMove = true;
            CameraController.Inst.SetCamera(Stage.Inst.cameraAngle, Stage.Inst.cameraRotation, Stage.Inst.cameraDistance, Stage.Inst.cameraView, CameraController.LookOffset_ZoomOut);
        }
        else
        {
            tween_Basic.PlayReverse();
            CameraController.Inst.lerpMove = true;
            // Passes fixed values 0, 15 and 5 in the slots where the other branch passes the
            // stage's angle, rotation and distance.
            CameraController.Inst.SetCamera(0f, 15f, 5f, Stage.Inst.cameraView, CameraController.LookOffset_ZoomIn);
        }


        customize = !customize;
    }
    //Random Name
    public void RandomName_OnClick()
    {
        if(m_GenderStatus == EGender.Max)
        {
            return;
        }
        // The sprite animation runs for 0.35 seconds while the name field is filled from
        // Function.GetRandomName for the chosen gender.
        CoroutineMgr.StartCoroutineEx(RandomNameAnim());
        input_Name.value =  Function.GetRandomName(m_GenderStatus);
    }

    public IEnumerator RandomNameAnim()
    {
        m_RandomNameAnim.enabled = true;
        yield return new WaitForSeconds(0.35f);
        m_RandomNameAnim.enabled = false;
    }

    public void Back_OnClick()
    {
        // Back first leaves the customize view; only from the basic view does it return to login
        // and reset the stage.
        if (customize)
        {
            SwitchUI();
        }
        else
        {
            UIs.GetUI<UILogin>().m_IsPlayWhiteBG = false;
            CoroutineMgr.StartCoroutineEx(Main.ToLogin());
            Stage.Inst.ResetStage();
        }            
    }

    public void Create_OnClick()
    {
        if(m_GenderStatus == EGender.Max)
        {
            return;
        }
        if(input_Name.value == string.Empty)
        {
            UIs.AddCenterMessage(Text.Get(2022), false);
            return;
        }
        // The message is shown when Text.IsIllegalName returns false, so a name passes only when
        // that call returns true.
        if (Text.IsIllegalName(input_Name.value) == false)
        {
            UIs.AddCenterMessage(Text.Get(2020), false);
            return;
        }
        // The pattern accepts only CJK ideographs U+4E00 to U+9FA5, ASCII letters, digits and
        // underscores. For example, "Hero_01" passes, while "Hero-01" fails on the hyphen; the
        // values 4 and 12 are passed alongside it.
        if (TextChecker.Check(input_Name.value, "^[\\u4E00-\\u9FA5a-zA-Z0-9_]*$", 4, 12) == false)
        {
            UIs.AddCenterMessage(Text.Get(2021), false);
            return;
        }

        Packet _Packet = new Packet();
        _Packet.Add(input_Name.value);
        // Only the name goes out here under codes 2 and 4; the role fields are sent separately by
        // SendCreateRole under codes 2 and 2.
        ClientSocket.Send(2, 4, _Packet);
		
    }

    public void SendCreatRole()
    {
        SendCreateRole(0);
    }
    private void CheckCreateRole(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        if (result == UICheckBox.ECheckResult.Cancel)
            return;

        // Only Yes sets the teaching byte to 1; any other result that is not Cancel sends 0.
        byte _TeachByte = (result == UICheckBox.ECheckResult.Yes) ? (byte)1 : (byte)0;
        SendCreateRole(_TeachByte);
    }
    private void SendCreateRole(byte isTeach)
    {
        Packet _Packet = new Packet();
        // Fields are added in the order gender, teaching flag, weapon, name, each enum as one
        // byte. Changing this order changes the packet bytes that are sent.
        _Packet.Add((byte)m_GenderStatus);
        _Packet.Add(isTeach);
        _Packet.Add((byte)chooseWeapon);
        _Packet.Add(input_Name.value);
        ClientSocket.Send(2, 2, _Packet);
        UIs.CloseUI<UICheckBox>();
    }

    void OnClickGender(GameObject iObg)
    {
        //目前無按鈕觸發,且兩個相機皆再顯示狀態
        if (m_IsGenderBtn || m_GenderStatus == EGender.Max)
            return;

        // The flag stays set until OnGender finishes, so clicks made during its waits are dropped.
        m_IsGenderBtn = true;

        var _Ogb = iObg;
        CoroutineMgr.StartCoroutineEx(OnGender(_Ogb));
    }


    private IEnumerator OnGender(GameObject _ObjTmp)
    {
        D.Log("---------選擇性別按鈕---------");

        //關閉對話音效
        if (m_LastAudioID != 0)
        {
            Audio.StopDialogSound(m_LastAudioID);
            m_LastAudioID = 0;
        }


        //傳入本次
        c_Gender _GenderTmp;
        //傳出
        c_Gender _GenderTmp2;
        #region 男生
        // Any object other than the male collider is treated as the female one.
        if (_ObjTmp == m_Man.m_Collider.gameObject)
        {
            _GenderTmp = m_Man;
            _GenderTmp2 = m_Women;
            m_LastAudioID = 8052;
        }
        #endregion
        #region 女生
        else
        {
            _GenderTmp = m_Women;
            _GenderTmp2 = m_Man;            
            m_LastAudioID = 8053;
        }
        #endregion

        //開啟對話音效
        Audio.PlayDialogSound(m_LastAudioID);
        D.Log("現在播放: " + m_LastAudioID + "關閉: " + _GenderTmp.m_Status.ToString() + " ; 開啟: " + _GenderTmp2.m_Status.ToString());

        // The chosen gender's collider is disabled so it cannot be clicked again while selected;
        // the other gender's collider is re-enabled below.
        _GenderTmp.m_Collider.enabled = false;
        GameObject[] _ObjAy = Effect.GetEffectsByOwnerId((uint)_GenderTmp.m_ArrID[1]);
        // Polls each frame until exactly three effects with slot 1's owner ID exist, then moves
        // them to layer 13 to mark the selection.
        while (_ObjAy.Length != 3)
        {
            _ObjAy = Effect.GetEffectsByOwnerId((uint)_GenderTmp.m_ArrID[1]);
            yield return null;
        }
        for (int i = 0; i < _ObjAy.Length; i++)
            Function.SetLayer(_ObjAy[i].transform, 13);


        _GenderTmp2.m_Collider.enabled = true;
        _ObjAy = Effect.GetEffectsByOwnerId((uint)_GenderTmp2.m_ArrID[1]);
        while (_ObjAy.Length != 3)
        {
            _ObjAy = Effect.GetEffectsByOwnerId((uint)_GenderTmp2.m_ArrID[1]);
            yield return null;
        }
        // The effects of the gender that was not chosen go to layer 0, the layer the female effect
        // starts on.
        for (int i = 0; i < _ObjAy.Length; i++)
            Function.SetLayer(_ObjAy[i].transform, 0);

        // The status changes only after both layer swaps, so RandomName_OnClick and Create_OnClick
        // see the new gender only once the visuals match it.
        m_GenderStatus = _GenderTmp.m_Status;
        D.Log("---------性別:" + m_GenderStatus + "---------");
        _GenderTmp.m_ModelObj.GetComponent<ModelController>().Animator.SetTrigger(Consts.MecanimT_Choose);
        yield return null;

        m_IsGenderBtn = false;
    }

    /// <summary>
    /// With true, it starts the selection effects from slot 1 (male on layer 13, female on 0) and
    /// both slot 3 global effects on layer 0. With false, it runs the creation sequence for the
    /// chosen gender.
    /// </summary>
    public void PlayGenderParticl(bool iBool)
    {
        //關閉對話音效
        if (m_LastAudioID != 0)
        {
            Audio.StopDialogSound(m_LastAudioID);
            m_LastAudioID = 0;
        }

        // In the true branch, 7005 is only recorded as the current sound ID and is not played; the
        // false branch replaces it before playing.
        m_LastAudioID = 7005;
        
        if (iBool)
        {
            uint _InstanceID = (uint)m_Man.m_ArrID[1];
            //play
            Effect.Play(Convert.ToUInt16(m_Man.m_ArrID[1]), true, 13, m_Man3DModel, Vector3.zero, Vector3.zero, 1f, 1, 0, 0, null, _InstanceID);
            _InstanceID = (uint)m_Women.m_ArrID[1];
            Effect.Play(Convert.ToUInt16(m_Women.m_ArrID[1]), true, 0, m_Women3DModel, Vector3.zero, Vector3.zero, 1f, 1, 0, 0, null, _InstanceID);

            //GlobalEffect
            _InstanceID = (uint)m_Man.m_ArrID[3];
            Effect.Play(Convert.ToUInt16(m_Man.m_ArrID[3]), true, 0, m_Man3DModel, Vector3.zero, Vector3.zero, 1f, 1, 0, 0, null, _InstanceID);
            _InstanceID = (uint)m_Women.m_ArrID[3];
            Effect.Play(Convert.ToUInt16(m_Women.m_ArrID[3]), true, 0, m_Women3DModel, Vector3.zero, Vector3.zero, 1f, 1, 0, 0, null, _InstanceID);
        }
        else
        {
            Vector3 _Vector3 = new Vector3();
            c_Gender _Gender;
            Transform _Transform;

            // Any status other than Boy, including Max, takes the female branch.
            if (m_GenderStatus == EGender.Boy)
            {
                _Gender = m_Man;
                _Transform = m_Man3DModel;
                _Vector3 = new Vector3(-200, -200, -1200);

                m_Women.m_ModelObj.gameObject.SetActive(false);

                m_LastAudioID = 8054;
            }
            else
            {
                _Gender = m_Women;
                _Transform = m_Women3DModel;
                _Vector3 = new Vector3(250, -200, -1200);

                m_Man.m_ModelObj.gameObject.SetActive(false);

                m_LastAudioID = 8055;
            }
            m_BottomIitf.SetActive(false);
            // The chosen model is turned -180 degrees about y and its selection effects drop to
            // layer 0. Slot 2 is played on layer 13 with false as its second argument, and the
            // global effects move to layer 13.
            _Transform.localRotation =Quaternion.Euler(0, -180, 0);
            EffectsProcessing(_Gender.m_ArrID[1], 0);

            uint _InstanceID = (uint)_Gender.m_ArrID[2];
            Effect.Play(Convert.ToUInt16(_Gender.m_ArrID[2]), false, 13, _Transform, Vector3.zero, Vector3.zero, 1f, 1, 0, 0, null, _InstanceID);
            EffectsProcessing(_Gender.m_ArrID[3], 13);

            Audio.PlayDialogSound(m_LastAudioID);
            D.Log("現在播放: " + m_LastAudioID);

            // The role camera's position tween gets a target for each gender, (-200, -200, -1200)
            // for Boy and (250, -200, -1200) otherwise, before it is enabled.
            CameraController.Inst.m_UIRoleCamera.GetComponent<TweenPosition>().to = _Vector3;
            CameraController.Inst.m_UIRoleCamera.GetComponent<TweenPosition>().enabled = true;
            _Gender.m_ModelObj.GetComponent<ModelController>().Animator.SetTrigger(Consts.MecanimT_Create);
        }
    }

    public void AnimEnd()
    {
        Audio.StopMusic(7002);
        // Started by name, so the same string can stop it with StopCoroutine.
        StartCoroutine("PlayGenderParticlEND");
    }

    private IEnumerator PlayGenderParticlEND()
    {
        yield return new WaitForSeconds(0.5f);
        m_BackgroundTweenColor.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        // Begin starts a one-second tween toward white; its target is then set to black and the
        // tween is enabled again.
        TweenColor.Begin(m_BackgroundTweenColor.gameObject, 1f, Color.white);
        m_BackgroundTweenColor.to = Color.black;
        m_BackgroundTweenColor.enabled = true;
        yield return new WaitForSeconds(1f);
        m_Man3DModel.SetActive(false);
        m_Women3DModel.SetActive(false);        
        // The hand-off happens only if the scene is still CreateRole after about three seconds of
        // waits. If the first rookie lesson triggers, the coroutine stops before Main.ToGame.
        if (Main.state == EScene.CreateRole)
        {
            CameraController.Inst.ShowCamera(false);
            if (RookieGuideMgr.Inst.CheckTriggerLesson(1, 0, false)) yield break;
            Singleton<Setting>.Inst.takeTeachFlag = true;
            CoroutineMgr.StartCoroutineEx(Main.ToGame());
        }
    }

    /// <summary>
    /// Looks the effects up only once: layers change only when exactly three are found, otherwise
    /// the method returns without changing anything.
    /// </summary>
    public void EffectsProcessing(int iEffectsID, int iLayer)
    {
        GameObject[] _ObjAy = Effect.GetEffectsByOwnerId((uint)iEffectsID);
        while (_ObjAy.Length != 3)
        {
            _ObjAy = Effect.GetEffectsByOwnerId((uint)iEffectsID);
            return;
        }
        for (int i = 0; i < _ObjAy.Length; i++)
            Function.SetLayer(_ObjAy[i].transform, iLayer);
    }
}
