/*
 * Runs two close-up camera sequences on a second camera: a boss debut and a player skill shot.
 * Each sequence parents this object to the focused role's model, sets m_PlayType, and starts
 * SetOnlySee coroutines. These move chosen objects onto layers that the close-up mask picks and
 * record their previous layers in shared queues. A timed tail, WaitBack or WaitBackSKILL, then
 * calls AfterPlayEnd. AfterPlayEnd restores those layers, detaches the camera and clears
 * m_PlayType, which lets a waiting debut start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BOSSCam : MonoBehaviourEx
{
    enum CloseUp_Type
    {
        none,
        BOSSShow,
        Skill,
    }
    /// <summary>
    /// Field-of-view values in degrees: narrow for the boss debut, wider for skill shots.
    /// </summary>
    const float BOSSView = 30;
    const float SkillView = 65;

    [SerializeField]
    Camera m_CloseUPCamera;
    /// <summary>
    /// Marks which sequence is playing. SetOnlySee reads it to pick the culling mask, PLAY_CloseUP
    /// waits on it, and only AfterPlayEnd sets it back to none.
    /// </summary>
    CloseUp_Type m_PlayType = CloseUp_Type.none;

    [SerializeField]
    LayerMask[] m_onlyShowMask = new LayerMask[2];
    [SerializeField]
    float m_First = 2.8f;
    [SerializeField]
    float m_Secend = 2;
    /// <summary>
    /// Seconds the boss debut keeps its objects on the changed layers.
    /// </summary>
    float m_TotlePlayTime_BossDebut = 5;

    /// <summary>
    /// Holds the original layer of every object SetOnlySee moved, in the order moved. Every running
    /// SetOnlySee coroutine adds to this one queue, and AfterPlayEnd drains it.
    /// </summary>
    Queue<KeyValuePair<GameObject, int>> preObjLayerAy = new Queue<KeyValuePair<GameObject, int>>();
    /// <summary>
    /// Holds the original targetLayer of each AttachedEffects passed to SetOnlySee, drained the
    /// same way.
    /// </summary>
    Queue<KeyValuePair<AttachedEffects, int>> m_AE_Q = new Queue<KeyValuePair<AttachedEffects, int>>();

    private void Start()
    {
        // The close-up camera stays off until a sequence starts.
        m_CloseUPCamera.enabled = false;
    }

    public IEnumerator PLAY_CloseUP()
    {
        // Polls every 0.2 s plus one frame until the running sequence reaches AfterPlayEnd, so one
        // debut never starts over another.
        while (m_PlayType != CloseUp_Type.none)
        {
            yield return new WaitForSeconds(0.2f);
            yield return null;
        }

        RoleController _BOSS = Singleton<Stage>.Inst.GeneralRoleController;
        UIs.GetUI<UIHUD>().ShowAllHUD(false);
        UIBattle _uiBattle = UIs.GetUI<UIBattle>();
        _uiBattle.ChatBtnShow(false);
        if (_uiBattle != null && _uiBattle.isVisible)
        {
            _uiBattle.UpdateGeneralRoleAppear();
        }
        _uiBattle.m_Alpha = false;
        _uiBattle.ShowBOSSNAME(_BOSS.RoleName);
        m_CloseUPCamera.fieldOfView = BOSSView;

        m_PlayType = CloseUp_Type.BOSSShow;
        List<GameObject> _VisibleList = new List<GameObject>();
        List<GameObject> _UnVisibleList = new List<GameObject>();

        // Effects owned by every role other than the boss are collected here; they go to layer 14
        // for the debut.
        foreach (var _Role in Singleton<Stage>.Inst.roles)
        {
            if (_Role.Value != _BOSS)
            {
                _UnVisibleList.AddRange(Effect.GetEffectsByOwnerId(_Role.Value.roleId));
            }
        }

        if (_BOSS && _BOSS.m_ModelController)
        {
            // Waits frame by frame until the model has a renderer, so the visible list never
            // receives a null renderer object.
            while (_BOSS.m_ModelController.renderer == null)
            {
                yield return null;
            }
            _VisibleList.Add(_BOSS.m_ModelController.renderer.gameObject);
            _VisibleList.AddRange(Effect.GetEffectsByOwnerId(_BOSS.roleId));
        }


        _BOSS.transform.rotation = new Quaternion(0, 180, 0, 0);

        List<AttachedEffects> _AE_L = new List<AttachedEffects>();

        // The boss's AttachedEffects also goes through SetOnlySee, so its targetLayer is recorded
        // and then changed.
        AttachedEffects _AE = _BOSS.GetComponent<AttachedEffects>();
        _AE_L.Add(_AE);

        if (_BOSS != null)
        {
            // Projectors under the boss are moved onto the visible layer with it.
            Projector[] _ProAy = _BOSS.GetComponentsInChildren<Projector>();
            for (int i = 0; i < _ProAy.Length; i++)
            {
                if (_ProAy[i] != null)
                {
                    _VisibleList.Add(_ProAy[i].gameObject);
                }
            }
        }

        // Both calls run after m_PlayType became BOSSShow, so each sets the culling mask to
        // m_onlyShowMask[0].
        CoroutineMgr.StartCoroutineEx(SetOnlySee(_UnVisibleList.ToArray(), 14, m_TotlePlayTime_BossDebut, null));
        CoroutineMgr.StartCoroutineEx(SetOnlySee(_VisibleList.ToArray(), 12, m_TotlePlayTime_BossDebut, _AE_L.ToArray()));

        // Parenting to the model makes the Camera02a clip move the camera relative to the boss.
        transform.parent = _BOSS.m_ModelController.transform;

        _BOSS.m_ModelController.SetModelMotion(EModelMotionKind.Show, 20f, false);
        GetComponent<Animation>().Play("Camera02a");
        m_CloseUPCamera.enabled = true;

        // The loop ends when the clip stops. WaitBack then holds one more second before restoring.
        while (GetComponent<Animation>().IsPlaying("Camera02a"))
        {
            yield return null;
        }
        yield return WaitBack();
    }

    /// <summary>
    /// Changes every object and effect at once on entry, then only idles until i_time has passed.
    /// It never restores anything itself; AfterPlayEnd does that from the queues.
    /// </summary>
    public IEnumerator SetOnlySee(GameObject[] i_objAy, int i_Layer, float i_time, AttachedEffects[] i_AEay = null)
    {
        float _endTime = Time.time + i_time;
        if (i_AEay != null)
        {
            foreach (var Value in i_AEay)
            {
                int preLayer = Value.targetLayer;
                m_AE_Q.Enqueue(new KeyValuePair<AttachedEffects, int>(Value, preLayer));
                // The targetLayer always becomes 12, whatever i_Layer is.
                Value.targetLayer = 12;
            }
        }
        // When m_PlayType is none the mask is left unchanged, so callers set m_PlayType before
        // starting this coroutine.
        switch (m_PlayType)
        {
            case CloseUp_Type.BOSSShow:
                m_CloseUPCamera.cullingMask = m_onlyShowMask[0];
                break;
            case CloseUp_Type.Skill:
                m_CloseUPCamera.cullingMask = m_onlyShowMask[1];
                break;
        }
        
        if (i_objAy != null)
        {
            for (int i = 0; i < i_objAy.Length; i++)
            {
                if (i_objAy[i] != null)
                {
                    int preLayer = i_objAy[i].layer;
                    preObjLayerAy.Enqueue(new KeyValuePair<GameObject, int>(i_objAy[i], preLayer));                   
                    i_objAy[i].layer = i_Layer;
                }
            }
        }
        while (Time.time < _endTime)
        {
            yield return null;
        }
    }

    void AfterPlayEnd()
    {
        m_CloseUPCamera.enabled = false;
        // The camera goes back under the stage's role root, so it no longer follows the model.
        transform.parent = Singleton<Stage>.Inst.roleRoot.transform;
        UIs.GetUI<UIBattle>().m_Alpha = true;

        // An object moved twice has two queue entries. The set keeps only the first, which is the
        // layer the object had before any close-up change. Example: an object on layer 0 moved to
        // 12 and then 14 leaves entries 0 and 12, and it is restored to 0.
        HashSet<GameObject> _Restored = new HashSet<GameObject>();
        while (preObjLayerAy.Count > 0)
        {
            KeyValuePair<GameObject, int> _Data = preObjLayerAy.Dequeue();
            if (_Data.Key != null && _Restored.Add(_Data.Key))
            {
                _Data.Key.layer = _Data.Value;
            }
        }

        HashSet<AttachedEffects> _RestoredAE = new HashSet<AttachedEffects>();
        while (m_AE_Q.Count > 0)
        {
            KeyValuePair<AttachedEffects, int> _Data = m_AE_Q.Dequeue();
            if (_Data.Key != null && _RestoredAE.Add(_Data.Key))
            {
                _Data.Key.targetLayer = _Data.Value;
            }
        }
        // Cleared last, after all recorded layers are restored, which lets a waiting PLAY_CloseUP
        // continue.
        m_PlayType = CloseUp_Type.none;
    }

    IEnumerator WaitBack()
    {
        // Holds the final frame of the debut for one second before restoring layers and UI.
        yield return new WaitForSeconds(1f);
        AfterPlayEnd();
        UIs.GetUI<UIHUD>().ShowAllHUD(true);
        UIBattle _UIBa = UIs.GetUI<UIBattle>();
        _UIBa.ChatBtnShow(true);
        _UIBa.BOSSNameHide();
    }

    public void SKill_CloseUP(float i_FirstDelay, float i_SecendDelay = 500)
    {
        // Delays arrive in milliseconds. 2800 gives m_First 2.8 s, and the default 500 gives
        // m_Secend 0.5 s. Their sum is how long the layers stay changed.
        m_First = i_FirstDelay / 1000f;
        m_Secend = i_SecendDelay / 1000f;
        UIBattle _UIBa = UIs.GetUI<UIBattle>();
        _UIBa.ChatBtnShow(false);
        List<GameObject> _VisibleList = new List<GameObject>();
        List<GameObject> _UnVisibleList = new List<GameObject>();

        var player = Singleton<Stage>.Inst.player;
        List<AttachedEffects> _AE_L = new List<AttachedEffects>();
        m_CloseUPCamera.fieldOfView = SkillView;

        // Set directly, without waiting for a running sequence as PLAY_CloseUP does.
        m_PlayType = CloseUp_Type.Skill;
        transform.parent = player.m_ModelController.transform;

        foreach (var _Role in Singleton<Stage>.Inst.roles)
        {
            // Other player-owned roles that have a renderer get their model moved to layer 10.
            // Every remaining role, the player and non-player roles included, has its
            // AttachedEffects and effects moved to layer 12.
            if (_Role.Value.ownerIsPlayer && _Role.Value != player && _Role.Value.m_ModelController.renderer)
            {
                _UnVisibleList.Add(_Role.Value.m_ModelController.renderer.gameObject);
            }
            else
            {
                AttachedEffects _AE = _Role.Value.GetComponent<AttachedEffects>();
                _AE_L.Add(_AE);
                _VisibleList.AddRange(Effect.GetEffectsByOwnerId(_Role.Value.roleId));
            }            
        }

        _UIBa.m_Alpha = false;
        GetComponent<Animation>().Play("Camera01a");
        m_CloseUPCamera.enabled = true;
        // Runs after m_PlayType became Skill, so the mask becomes m_onlyShowMask[1].
        CoroutineMgr.StartCoroutineEx(SetOnlySee(_VisibleList.ToArray(), 12, m_First + m_Secend, _AE_L.ToArray()));
        CoroutineMgr.StartCoroutineEx(SetOnlySee(_UnVisibleList.ToArray(), 10, m_First + m_Secend));
        CoroutineMgr.StartCoroutineEx(WaitBackSKILL());
    }

    IEnumerator WaitBackSKILL()
    {
        // Camera01a plays for m_First seconds and Camera01b for m_Secend seconds; then the layers
        // are restored.
        yield return new WaitForSeconds(m_First);
        GetComponent<Animation>().Play("Camera01b");
        yield return new WaitForSeconds(m_Secend);
        AfterPlayEnd();
        UIBattle _UIBa = UIs.GetUI<UIBattle>();
        _UIBa.ChatBtnShow(true);
        _UIBa.SkillinfoBack();
        List<GameObject> _VisibleList = new List<GameObject>();

        // Player-owned effects still on layer 12 after the restore are set to layer 0.
        _VisibleList.AddRange(Effect.GetEffectsByOwnerId(Singleton<Stage>.Inst.player.roleId));
        if (_VisibleList != null)
        {
            for (int i = 0; i < _VisibleList.Count; i++)
            {
                if (_VisibleList[i] != null && _VisibleList[i].layer == 12)
                {
                    _VisibleList[i].layer = 0;
                }
            }
        }
    }
}
