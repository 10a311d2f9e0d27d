/*
 * Drives a two-level chapter record screen. The outer level is a row of chapter scrolls built once
 * from recall data. The inner level shows one chapter's unlocked dialogs, a background picture
 * with per-character text, and sharing controls. Clicking an unlocked scroll or arrow sends a
 * chapter request, EnterScroll fills the inner view and plays the opening tween, and the back
 * button reverses it. Background layouts arrive asynchronously from a binary asset into
 * m_SavePack_List. Coroutines set m_IsScrollTween or m_IsBackgroundTween while animating, and
 * every click handler except the share dialog buttons ignores input until both are clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UIRecord : UIController {

    /// <summary>
    /// Current screen mode; OutSideUI has the same value as OutsideUI, so either name compares
    /// equal.
    /// </summary>
    public enum RecordState {
        OutsideUI,        // 外層
        InsideUI,         // 內層
        FullScreen,       // 手動放大
        Sharing,          // 填入分享文字
        OutSideUI = OutsideUI
    };

    public RecordState m_NowState;
    public GameObject  m_GameObject_ScrollBase;     // 外層各章節卷軸的Base
    public GameObject  m_GameObject_DialogBase;     // 內層各對話的Base
    public GameObject  m_GameObject_BackgroundTextBase;
    public UIScrollView       m_ScrollView_ScrollList;
    public UIScrollView       m_ScrollView_DialogList;

    public int m_NowChapterIndex;       // 現在點選到的章節,Index為指定在m_RecordData_List中的index
    /// <summary>
    /// Chapter whose scroll OpenScroll moved; kept apart from m_NowChapterIndex because the arrows
    /// change that index while inside, and CloseScroll must return the scroll that actually moved.
    /// </summary>
    public int m_FirstOpenChapterIndex;
    // Background Texture
    public UIPanel        m_Panel_Background;
    public UITexture      m_Texture_Background;
    public UITexture      m_Texture_Seal;
    public GameObject     m_GameObject_LeftArrow;
    public GameObject     m_GameObject_RightArrow;
    // Warrior Head pic
    public UISprite[]     m_Sprite_WarriorHeadPicArray = new UISprite[4];   // 對應武將順序
    
    public Transform      m_Transform_Outside;
    public Transform      m_Transform_Inside;
    public Transform      m_Transform_FullScreenController;
    public Transform      m_Transform_ShareDialogController;
    public Transform      m_Transform_ScrollAxle;
    public Transform      m_Transform_ScrollPaper;
    public Transform      m_Transform_ShareWaiting;
    public UILabel        m_Label_ChapterTitle;
    public Transform      m_Transform_ShareButton;
    public Transform      m_Transform_ShareInfomation;
    public UILabel        m_Label_ShareInfomation;
    // Share Dialog
    public UIInput        m_Input_CustomizedString;

    /// <summary>
    /// One instantiated scroll per entry of m_RecordData_List, in the same order and named by
    /// index.
    /// </summary>
    private List<GameObject>        m_GameObject_ScrollList = new List<GameObject>();
    /// <summary>
    /// Pool of dialog entries; only the first m_DialogData_List.Count are active, the rest stay
    /// hidden for reuse.
    /// </summary>
    private List<MRecordDialogInfo> m_DialogInfo_List       = new List<MRecordDialogInfo>();
    /// <summary>
    /// Pool of per-character label objects parented to the background texture, grown on demand and
    /// hidden when unused.
    /// </summary>
    private List<GameObject>        m_GameObject_BackgroundTextList = new List<GameObject>();
    private List<RecallData>        m_RecordData_List       = new List<RecallData>();
    /// <summary>
    /// Unlocked dialogs of the current chapter, index-aligned with the active entries of
    /// m_DialogInfo_List.
    /// </summary>
    private List<RecallDialogData>  m_DialogData_List       = new List<RecallDialogData>();
    private List<StoryData>         m_StoryData_List        = new List<StoryData>();
    /// <summary>
    /// Background layouts decoded in LoadFinish; empty until that load completes.
    /// </summary>
    private List<RecordEditorData>  m_SavePack_List         = new List<RecordEditorData>();
    /// <summary>
    /// Sprite names swapped onto a dialog entry's button to mark it selected or not.
    /// </summary>
    private string                  m_DialogFrame_Select    = "button_007_D";
    private string                  m_DialogFrame_Other     = "button_007_N";
    private bool                    m_IsScrollTween;
    private bool                    m_IsBackgroundTween;


    /// <summary>
    /// True only when neither the scroll nor the background coroutine is running; click handlers
    /// return early otherwise.
    /// </summary>
    private bool m_IsControllable
    {
        get { return (!m_IsScrollTween && !m_IsBackgroundTween); }
    }


    /// <summary>
    /// Builds one scroll per recall chapter from the template, each 160 units right of the
    /// previous, so chapter 2 sits at template x + 320. Each name is the index as text, which
    /// OnClick_Scroll parses back into a list index.
    /// </summary>
    protected override void OnLoadComplete() {
        m_RecordData_List = Singleton<Data>.Inst.m_RecallData.Values.ToList();
        for (int i = 0; i < m_RecordData_List.Count; ++i) {
            m_GameObject_ScrollList.Add(Instantiate(m_GameObject_ScrollBase) as GameObject);
            m_GameObject_ScrollList[i].name = i.ToString();
            m_GameObject_ScrollList[i].SetActive(true);
            m_GameObject_ScrollList[i].transform.parent = m_GameObject_ScrollBase.transform.parent;
            m_GameObject_ScrollList[i].transform.localScale = Vector3.one;
            m_GameObject_ScrollList[i].transform.localPosition = new Vector3(m_GameObject_ScrollBase.transform.localPosition.x + i * 160, m_GameObject_ScrollBase.transform.localPosition.y, m_GameObject_ScrollBase.transform.localPosition.z);
            MRecordScrollInfo scrollInfo_Temp = m_GameObject_ScrollList[i].GetComponent<MRecordScrollInfo>();
            scrollInfo_Temp.m_Label_ScrollIndex.text = Text.Get(m_RecordData_List[i].ChapterTitle);
            scrollInfo_Temp.m_Label_ScrollName.text = Text.Get(m_RecordData_List[i].ChapterName);
        }
        // The template is hidden after cloning so only the copies show.
        m_GameObject_ScrollBase.SetActive(false);

        // Asynchronous; LoadFinish fills m_SavePack_List later, and until then SetInsideData finds
        // no matching layout.
        RMS.LoadEx<TextAsset>("RecordEditorData", LoadFinish);

        base.OnLoadComplete();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList) {
        base.OnOpenUI(callByPrevius, paramList);

        // Layout is reset first, then each scroll is tinted: unlocked chapters show ink and white
        // text with a black effect, locked ones use the Consts locked colors.
        ResetUI();
        for (int i = 0; i < m_RecordData_List.Count; ++i) {
            bool isFlagOn = Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_RecordData_List[i].ChapterUnlockFlag);
            MRecordScrollInfo infoTmp = m_GameObject_ScrollList[i].GetComponent<MRecordScrollInfo>();
            infoTmp.m_Sprite_ScrollInk.gameObject.SetActive(isFlagOn);
            infoTmp.m_Label_ScrollIndex.color = isFlagOn ? Color.white : Consts.RecordUnlockColor;
            infoTmp.m_Label_ScrollIndex.effectColor = isFlagOn ? Color.black : Consts.RecordUnlockEffectColor;
            infoTmp.m_Label_ScrollName.color = isFlagOn ? Color.white : Consts.RecordUnlockColor;
            infoTmp.m_Label_ScrollName.effectColor = isFlagOn ? Color.black : Consts.RecordUnlockEffectColor;
        }
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Record_02_OpenUI);
    }

    public override bool CanOpenUI(object[] paramList) {
        // Below level 7 a message is shown and the open is refused; at 7 or above it proceeds
        // without a message.
        if (Singleton<Role>.Inst.roleData.level < 7) {
            UIs.AddCenterMessage(string.Format(Text.Get(2073), (byte)7));
        }
        return (Singleton<Role>.Inst.roleData.level >= 7);
    }
    /// <summary>
    /// Returns the outer view to its initial state, undoing positions and alpha left by OpenScroll
    /// tweens and clearing both tween flags so input works again.
    /// </summary>
    public void ResetUI() {
        m_NowState         = RecordState.OutsideUI;
        m_IsScrollTween    = false;
        m_IsBackgroundTween= false;
        for (int i = 0; i < m_GameObject_ScrollList.Count; ++i) {
            m_GameObject_ScrollList[i].GetComponent<UISprite>().alpha = 1;
            m_GameObject_ScrollList[i].transform.localPosition = new Vector3(m_GameObject_ScrollBase.transform.localPosition.x + i * 160, m_GameObject_ScrollBase.transform.localPosition.y, m_GameObject_ScrollBase.transform.localPosition.z);
        }
        // Scroll view position and clip offset are reset together so a previously dragged list
        // starts from its left edge.
        m_ScrollView_ScrollList.transform.localPosition = new Vector3(0, -50, 0);
        m_ScrollView_ScrollList.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        // The background panel returns to the lower depth that ExtendBackgroundTexture raises.
        m_Panel_Background.depth = 24;
        m_Panel_Background.sortingOrder = 20;
        m_Transform_Outside.gameObject.SetActive(true);
        m_Transform_Inside.gameObject.SetActive(false);
        m_Transform_FullScreenController.gameObject.SetActive(false);
        m_Transform_ShareDialogController.gameObject.SetActive(false);
        m_Transform_ShareWaiting.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the inner view for m_NowChapterIndex. If no layout matches the chapter's
    /// BackgroundSavePackName, the background texture and text objects keep whatever they showed
    /// before.
    /// </summary>
    public void SetInsideData() {
        RecallData tempData = m_RecordData_List[m_NowChapterIndex];
        bool isSavePackExist = false;
        for (int i = 0; i < m_SavePack_List.Count; ++i) {
            if (tempData.BackgroundSavePackName == m_SavePack_List[i].SavePackName) {
                isSavePackExist = true;
                SetSavePackData(m_SavePack_List[i]);
                break;
            }
        }
        m_Label_ChapterTitle.text = Text.Get(tempData.ChapterName);
        SetArrowButton(m_NowChapterIndex);
        SetDialogList(tempData);
        SerWarriorStory(tempData);
    }

    /// <summary>
    /// Loads the background, and optionally the seal with its size and position, then lays out one
    /// label pair per character of the localized text. LabelDataList must hold an entry for each
    /// character, since it is indexed by character position.
    /// </summary>
    private void SetSavePackData(RecordEditorData iEditorData) {
        TextureManager.Load(iEditorData.BackgroundTextrueName, m_Texture_Background);
        if (iEditorData.IsSealExist) {
            TextureManager.Load(iEditorData.SealName, m_Texture_Seal);
            m_Texture_Seal.width = iEditorData.SealSize[0];
            m_Texture_Seal.height = iEditorData.SealSize[1];
            m_Texture_Seal.transform.localPosition = new Vector3(iEditorData.SealPosition[0], iEditorData.SealPosition[1], iEditorData.SealPosition[2]);
        }
        m_Texture_Seal.gameObject.SetActive(iEditorData.IsSealExist);

        string backgroundText = Text.Get(iEditorData.TextID);
        char[] charArray = backgroundText.ToCharArray();

        // Reuses pooled label objects and instantiates more only when the text is longer than any
        // before: a 5-character text after a 3-character one adds 2.
        for (int i = 0; i < charArray.Length; ++i) {
            if (i >= m_GameObject_BackgroundTextList.Count) {
                m_GameObject_BackgroundTextList.Add(Instantiate(m_GameObject_BackgroundTextBase) as GameObject);
                m_GameObject_BackgroundTextList[i].name = i.ToString();
                m_GameObject_BackgroundTextList[i].transform.parent = m_Texture_Background.transform;
                m_GameObject_BackgroundTextList[i].transform.localScale = Vector3.one;
            }
            UILabel mainLabel_Tmp = m_GameObject_BackgroundTextList[i].GetComponent<UILabel>();
            UILabel shadowLabel_Tmp = m_GameObject_BackgroundTextList[i].GetComponent<MRecordTextInfo>().m_Label_Shadow;
            SetLabelData(charArray[i], mainLabel_Tmp, shadowLabel_Tmp, iEditorData.LabelDataList[i]);
        }
        m_GameObject_BackgroundTextBase.SetActive(false);
        // Pooled objects beyond this text's length are hidden, not destroyed.
        for (int i = charArray.Length; i < m_GameObject_BackgroundTextList.Count; ++i) {
            m_GameObject_BackgroundTextList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Copies one layout entry onto the main and shadow labels that show the same character. Colors
    /// come from RGBA arrays, and the effect style is cast from its stored integer. Fixed depths
    /// from RecordEditorTextDepth keep main and shadow in a set order.
    /// </summary>
    private void SetLabelData(char iChar, UILabel iMainLabel, UILabel iBackLabel, RecordEditorLabelData iLabelData) {
        // Main Label Data
        iMainLabel.gameObject.SetActive(true);
        iMainLabel.gameObject.transform.localPosition = new Vector3(iLabelData.TextPosition[0], iLabelData.TextPosition[1], iLabelData.TextPosition[2]);
        iMainLabel.text = iChar.ToString();
        iMainLabel.fontSize = iLabelData.TextFontSize;
        iMainLabel.color = new Color(iLabelData.TextColor[0], iLabelData.TextColor[1], iLabelData.TextColor[2], iLabelData.TextColor[3]);
        iMainLabel.effectStyle = (UILabel.Effect)iLabelData.TextEffectStyle;
        iMainLabel.effectColor = new Color(iLabelData.TextEffectColor[0], iLabelData.TextEffectColor[1], iLabelData.TextEffectColor[2], iLabelData.TextEffectColor[3]);
        iMainLabel.effectDistance = new Vector2(iLabelData.TextEffectDistance[0], iLabelData.TextEffectDistance[1]);
        iMainLabel.depth = (int)RecordEditorTextDepth.TextDepth;
        // Shadow Label Data
        iBackLabel.gameObject.SetActive(true);
        iBackLabel.gameObject.transform.localPosition = new Vector3(iLabelData.ShadowPosition[0], iLabelData.ShadowPosition[1], iLabelData.ShadowPosition[2]);
        iBackLabel.text = iChar.ToString();
        iBackLabel.fontSize = iLabelData.ShadowFontSize;
        iBackLabel.color = new Color(iLabelData.ShadowColor[0], iLabelData.ShadowColor[1], iLabelData.ShadowColor[2], iLabelData.ShadowColor[3]);
        iBackLabel.effectStyle = (UILabel.Effect)iLabelData.ShadowEffectStyle;
        iBackLabel.effectColor = new Color(iLabelData.ShadowEffectColor[0], iLabelData.ShadowEffectColor[1], iLabelData.ShadowEffectColor[2], iLabelData.ShadowEffectColor[3]);
        iBackLabel.effectDistance = new Vector2(iLabelData.ShadowEffectDistance[0], iLabelData.ShadowEffectDistance[1]);
        iBackLabel.depth = (int)RecordEditorTextDepth.ShadowDepth;
    }

    /// <summary>
    /// A neighbor index that would fall outside the list collapses to the current index, which
    /// forces that arrow off. Otherwise an arrow shows only if that neighbor chapter is unlocked.
    /// With 3 chapters at index 0, the left arrow is hidden and the right one follows chapter 1's
    /// flag.
    /// </summary>
    private void SetArrowButton(int iChapterIndex) {
        int arrowLeftIndex_Temp  = (iChapterIndex - 1) < 0 ? iChapterIndex : iChapterIndex - 1;
        int arrowRightIndex_Temp = (iChapterIndex + 1) >= m_RecordData_List.Count ? iChapterIndex : iChapterIndex + 1;
        bool isLeftFlagOn_Temp   = (arrowLeftIndex_Temp == iChapterIndex) ? false : Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_RecordData_List[arrowLeftIndex_Temp].ChapterUnlockFlag);
        bool isRightFlagOn_Temp  = (arrowRightIndex_Temp == iChapterIndex) ? false : Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_RecordData_List[arrowRightIndex_Temp].ChapterUnlockFlag);
        m_GameObject_LeftArrow.SetActive(isLeftFlagOn_Temp);
        m_GameObject_RightArrow.SetActive(isRightFlagOn_Temp);
    }

    /// <summary>
    /// Keeps only dialogs whose OpenFlag is set, then fills pooled entries for them in order.
    /// </summary>
    private void SetDialogList(RecallData iRecordData) {
        m_DialogData_List.Clear();
        for (int i = 0; i < iRecordData.DialogData.Length; ++i) {
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, iRecordData.DialogData[i].OpenFlag)) {
                m_DialogData_List.Add(iRecordData.DialogData[i]);
            }
        }

        // The scroll view is reset to its start position each time the chapter changes.
        m_ScrollView_DialogList.transform.localPosition = new Vector3(-285, 70, 0);
        m_ScrollView_DialogList.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0, -110);
        // Dragging is enabled only when more than three entries exist.
        m_ScrollView_DialogList.enabled = m_DialogData_List.Count > 3;
        // A running SpringPanel would keep moving the panel after the reset above, so it is
        // stopped.
        if (m_ScrollView_DialogList.gameObject.GetComponent<SpringPanel>()) {
            m_ScrollView_DialogList.gameObject.GetComponent<SpringPanel>().enabled = false;
        }
            
        for (int i = 0; i < m_DialogData_List.Count; ++i) {
            // 若小於部份時則實體化添加
            if (i >= m_DialogInfo_List.Count) {
                m_DialogInfo_List.Add((Instantiate(m_GameObject_DialogBase) as GameObject).GetComponent<MRecordDialogInfo>());
                m_DialogInfo_List[i].gameObject.name = i.ToString();
                m_DialogInfo_List[i].gameObject.transform.parent = m_GameObject_DialogBase.transform.parent;
                m_DialogInfo_List[i].gameObject.transform.localScale = Vector3.one;
            }
            // 開始將資料放入
            m_DialogInfo_List[i].gameObject.SetActive(true);
            // Entries stack downward 85 units apart, so entry 2 sits 170 below the template.
            m_DialogInfo_List[i].gameObject.transform.localPosition = new Vector3(m_GameObject_DialogBase.transform.localPosition.x, m_GameObject_DialogBase.transform.localPosition.y - i * 85, m_GameObject_DialogBase.transform.localPosition.z);
            m_DialogInfo_List[i].m_Label_DialogName.text = Text.Get(m_DialogData_List[i].DialogName);
            // Every entry starts unselected; OnClick_Dialog marks the chosen one.
            m_DialogInfo_List[i].m_Sprite_DialogFrame.normalSprite = m_DialogFrame_Other;
        }
        // 剩下沒用到的實體化DIALOG部份隱藏即可
        m_GameObject_DialogBase.SetActive(false);
        for (int i = m_DialogData_List.Count; i < m_DialogInfo_List.Count; ++i) {
            m_DialogInfo_List[i].gameObject.SetActive(false);
        }
    }


    private void SerWarriorStory(RecallData iRecordData) {
        for (int i = 0; i < 4; ++i) {
        }
    }


    /// <summary>
    /// The scroll's name is its index in m_RecordData_List. Unlocked chapters send request 32/2
    /// with the chapter ID; locked ones only show a message.
    /// </summary>
    public void OnClick_Scroll(GameObject iObj) {
        if (!m_IsControllable) {
            return;
        }

        m_NowChapterIndex = StringUtil.ToInt(iObj.name);
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_RecordData_List[m_NowChapterIndex].ChapterUnlockFlag)) {
            SendProtocol_32_2(m_RecordData_List[m_NowChapterIndex].ChapterID);
        }
        else {
            UIs.AddCenterMessage(Text.Get(2322));
        }
    }

    /// <summary>
    /// Inner data is filled before animating so the inner view is ready when OpenScroll reveals it.
    /// </summary>
    public void EnterScroll() {
        SetInsideData();
        StartCoroutine(OpenScroll());
    }

    /// <summary>
    /// First fades out every other scroll (0.25 s). Then slides the chosen one to x = 520 minus the
    /// scroll view's x, so it lands at the same screen spot however far the list was dragged (0.5
    /// s). Finally swaps outer for inner view and waits 0.25 s more; input is blocked for the full
    /// 1 s.
    /// </summary>
    private IEnumerator OpenScroll() {
        m_IsScrollTween = true;
        m_FirstOpenChapterIndex = m_NowChapterIndex;
        for (int i = 0; i < m_GameObject_ScrollList.Count; ++i) {
            if (i != m_NowChapterIndex) {
                TweenAlpha.Begin(m_GameObject_ScrollList[i], 0.25f, 0);
            }
        }
        yield return new WaitForSeconds(0.25f);
        TweenPosition.Begin(m_GameObject_ScrollList[m_NowChapterIndex], 0.5f, new Vector3(520 - m_ScrollView_ScrollList.transform.localPosition.x, 0, 0));
        yield return new WaitForSeconds(0.5f);
        m_Transform_Outside.gameObject.SetActive(false);
        m_Transform_Inside.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        m_NowState = RecordState.InsideUI;
        m_IsScrollTween = false;
    }

    /// <summary>
    /// Reverses OpenScroll: resets axle and paper, swaps views, and slides the first-opened scroll
    /// back to its slot at template x + index × 160. It then fades all scrolls in and unblocks
    /// input after 0.75 s.
    /// </summary>
    private IEnumerator CloseScroll() {
        m_IsScrollTween = true;
        TweenPosition.Begin(m_Transform_ScrollAxle.gameObject, 0.25f, new Vector3(601, -37, 0));            // 卷軸心回歸
        TweenPosition.Begin(m_Transform_ScrollPaper.gameObject, 0.25f, new Vector3(1114, -45, 0));         // 卷軸文字內容回歸
        yield return new WaitForSeconds(0.25f);
        m_Transform_Outside.gameObject.SetActive(true);
        m_Transform_Inside.gameObject.SetActive(false);
        // 將選取到章節飲回
        TweenPosition.Begin(m_GameObject_ScrollList[m_FirstOpenChapterIndex], 0.25f, new Vector3(m_GameObject_ScrollBase.transform.localPosition.x + m_FirstOpenChapterIndex * 160, 0, 0));
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < m_GameObject_ScrollList.Count; ++i) {
            TweenAlpha.Begin(m_GameObject_ScrollList[i], 0.25f, 1);
        }
        yield return new WaitForSeconds(0.25f);
        m_NowState = RecordState.OutsideUI;
        m_IsScrollTween = false;
    }

    /// <summary>
    /// Steps one chapter left or right and refuses to leave the list. The index moves before the
    /// unlock check runs. Any other object leaves the index as is and re-checks the current
    /// chapter.
    /// </summary>
    public void OnClick_Arrow(GameObject iObj) {
        if (!m_IsControllable) {
            return;
        }

        if (iObj == m_GameObject_LeftArrow) {
            if ((m_NowChapterIndex - 1) < 0) {
                return;
            }
            m_NowChapterIndex -= 1;
        }
        else if (iObj == m_GameObject_RightArrow) {
            if ((m_NowChapterIndex + 1) >= m_RecordData_List.Count) {
                return;
            }
            m_NowChapterIndex += 1;
        }
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_RecordData_List[m_NowChapterIndex].ChapterUnlockFlag)) {
            SendProtocol_32_2(m_RecordData_List[m_NowChapterIndex].ChapterID);
        }
        else {
            UIs.AddCenterMessage(Text.Get(2322));
        }
    }

    /// <summary>
    /// The clicked entry's name is its index into m_DialogData_List. Its frame is highlighted, all
    /// others are reset, and the dialog opens with RookieGuideContinue as its callback.
    /// </summary>
    public void OnClick_Dialog(GameObject iObj) {
        if (!m_IsControllable) {
            return;
        }

        int index_Temp = StringUtil.ToInt(iObj.name);
        for (int i = 0; i < m_DialogInfo_List.Count; ++i) {
            if (m_DialogInfo_List[i].gameObject == iObj) {
                m_DialogInfo_List[i].m_Sprite_DialogFrame.normalSprite = m_DialogFrame_Select;
            }
            else {
                m_DialogInfo_List[i].m_Sprite_DialogFrame.normalSprite = m_DialogFrame_Other;
            }
        }
        UIs.OpenUI<UIDialog>(m_DialogData_List[index_Temp].DialogID, 0u, new UIDialog.UIDialogCallback(RookieGuideContinue), false);
    }

    /// <summary>
    /// The share controls are refreshed on every click, but the picture only grows from the inside
    /// view, not while it is already full-screen.
    /// </summary>
    public void OnClick_BackgroundTextureExtend() {
        if (!m_IsControllable) {
            return;
        }

        FirstTimeShareCheck();
        if (m_NowState == RecordState.InsideUI) {
            StartCoroutine(ExtendBackgroundTexture());
        }
    }

    /// <summary>
    /// While flag 1238 is off the share button shows, and the hint text shows only for chapters not
    /// yet shared; once the flag is on, both stay hidden.
    /// </summary>
    public void FirstTimeShareCheck() {
        if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1238)) {
            m_Transform_ShareButton.gameObject.SetActive(true);
            // 這段由於填了分享以後會被關閉FirstTime的Flag就不會更動到
            // 所以讀檔時就會自然知道是否被分享過
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_RecordData_List[m_NowChapterIndex].IsSharedFlag)) {
                m_Transform_ShareInfomation.gameObject.SetActive(false);
            }
            else {
                m_Transform_ShareInfomation.gameObject.SetActive(true);
                m_Label_ShareInfomation.text = Text.Get(2323);
            }
        }
        else {
            m_Transform_ShareButton.gameObject.SetActive(false);
            m_Transform_ShareInfomation.gameObject.SetActive(false);
        }
    }

    public void OnClick_BackgroundTextureShrink() {
        if (!m_IsControllable) {
            return;
        }
        if (m_NowState == RecordState.FullScreen) {
            StartCoroutine(ShrinkBackgroundTexture());
        }
    }

    /// <summary>
    /// Raises the background panel above the rest (depth 50, order 51) before growing it to full
    /// scale at (-3, 55). It then fades in the full-screen controls, 0.5 s in all.
    /// </summary>
    private IEnumerator ExtendBackgroundTexture() {
        m_IsBackgroundTween             = true;
        m_Panel_Background.depth        = 50;
        m_Panel_Background.sortingOrder = 51;
        TweenPosition.Begin(m_Texture_Background.gameObject, 0.25f, new Vector3(-3, 55, 0));
        TweenScale.Begin(m_Texture_Background.gameObject, 0.25f, Vector3.one);
        yield return new WaitForSeconds(0.25f);
        m_Transform_FullScreenController.gameObject.SetActive(true);
        TweenAlpha.Begin(m_Transform_FullScreenController.gameObject, 0.25f, 1);
        yield return new WaitForSeconds(0.25f);
        m_NowState             = RecordState.FullScreen;
        m_IsBackgroundTween    = false;
    }

    /// <summary>
    /// Hides the full-screen controls at once and shrinks the picture back to half scale at (170,
    /// 35). The panel depth is lowered only after the tween, so the picture stays on top while
    /// shrinking.
    /// </summary>
    private IEnumerator ShrinkBackgroundTexture() {
        m_IsBackgroundTween   = true;
        m_Transform_FullScreenController.gameObject.SetActive(false);
        TweenPosition.Begin(m_Texture_Background.gameObject, 0.25f, new Vector3(170, 35, 0));
        TweenScale.Begin(m_Texture_Background.gameObject, 0.25f, new Vector3(0.5f, 0.5f, 0));
        yield return new WaitForSeconds(0.25f);
        m_Panel_Background.depth        = 24;
        m_Panel_Background.sortingOrder = 20;
        m_NowState              = RecordState.InsideUI;
        m_IsBackgroundTween     = false;
    }

    public void OnClick_ShareToFacebook() {
        if (!m_IsControllable) {
            return;
        }

        // Passes the current chapter ID to the SDK link share.
        Singleton<SDKFunction>.Inst.ShareLinkToFB(m_RecordData_List[m_NowChapterIndex].ChapterID);
    }

    public void CheckFacebookLogin() {
    }

    /// <summary>
    /// Opens the custom share text dialog only on a successful login.
    /// </summary>
    private void FacebookLoginResult(bool result) {
        if (result) {
            m_Transform_ShareDialogController.gameObject.SetActive(true);
        }
    }

    public void OnClick_ConfirmToShare() {
        // Three line breaks separate user text from text 2327, so input "Hi" becomes "Hi\n\n\n"
        // followed by it; empty input yields text 2327 alone.
        string shareString_Temp = (m_Input_CustomizedString.value == string.Empty) ? string.Empty : m_Input_CustomizedString.value + "\n\n\n";
        string totalShareString_Temp = shareString_Temp + Text.Get(2327);
        // The dialog closes before posting, so it is gone whatever the post does.
        m_Transform_ShareDialogController.gameObject.SetActive(false);
        Singleton<FBs>.Inst.PostImage(totalShareString_Temp);
    }

    public void OnClick_CancelToShare() {
        m_Transform_ShareDialogController.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows a success or failure message, and on success may also request the share reward. Either
    /// way the waiting indicator is hidden and the full-screen controls return, reached through the
    /// registered UIRecord instance.
    /// </summary>
    public void ShareToFacebookResult(bool iIsSuccess) {
        if (iIsSuccess) {
            ShareRewardCheck();
            UIs.AddCenterMessage(Text.Get(2326));
        }
        else {
            UIs.AddCenterMessage(Text.Get(2399));
        }
        UIs.GetUI<UIRecord>().m_Transform_ShareWaiting.gameObject.SetActive(false);
        UIs.GetUI<UIRecord>().m_Transform_FullScreenController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sends reward request 32/1 only while the current chapter's IsSharedFlag is off.
    /// </summary>
    public void ShareRewardCheck() {
        if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, m_RecordData_List[m_NowChapterIndex].IsSharedFlag)) {
            SendProtocol_32_1(m_RecordData_List[m_NowChapterIndex].ChapterID);
        }
    }

    /// <summary>
    /// From the inside view this starts CloseScroll, which sets OutsideUI only at its end. The
    /// second check therefore fails in the same call, so one press never closes both the scroll and
    /// the screen. From the outside view the screen resets and closes.
    /// </summary>
    public void OnClick_BackButton() {
        if (!m_IsControllable) {
            return;
        }

        if (m_NowState == RecordState.InsideUI) {
            m_Label_ChapterTitle.text = Text.Get(144);
            StartCoroutine(CloseScroll());
        }
        if (m_NowState == RecordState.OutsideUI) {
            ResetUI();
            UIs.CloseUI<UIRecord>();
        }
    }

    /// <summary>
    /// Decodes the binary layout asset into m_SavePack_List, replacing any earlier list; decoding
    /// works on an instantiated copy of the loaded asset.
    /// </summary>
    private void LoadFinish(Object iObj) {
        TextAsset ta = Instantiate(iObj) as TextAsset;
        m_SavePack_List = BinaryAPI.Binary2Data<RecordEditorData>(ta);
    }

    /// <summary>
    /// Packs the chapter ID as the only field and sends command 32, sub-command 1;
    /// SendProtocol_32_2 differs only in using sub-command 2.
    /// </summary>
    private void SendProtocol_32_1(ushort iChapterID) {
        Packet packet_Temp = new Packet();
        packet_Temp.Add(iChapterID);
        ClientSocket.Send(32, 1, packet_Temp, true);
    }

    private void SendProtocol_32_2(ushort iChapterID) {
        Packet packet_Temp = new Packet();
        packet_Temp.Add(iChapterID);
        ClientSocket.Send(32, 2, packet_Temp, true);
    }

    /// <summary>
    /// Simulates a click on the first scroll, going through the same input and unlock checks; does
    /// nothing when no scroll exists.
    /// </summary>
    public void RookieGuide_SelectChapter0() {
        if (m_GameObject_ScrollList.Count != 0) {
            OnClick_Scroll(m_GameObject_ScrollList[0]);
        }
    }

    /// <summary>
    /// Simulates a click on the first pooled dialog entry when the pool is not empty.
    /// </summary>
    public void RookieGuid_SelectRecord() {
        if (m_DialogInfo_List.Count != 0) {
            OnClick_Dialog(m_DialogInfo_List[0].gameObject);
        }
    }

    /// <summary>
    /// Passed to UIDialog as its callback so the guide advances after the dialog.
    /// </summary>
    private void RookieGuideContinue() {
        Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.Record_04_SelectRecord);
    }
}
