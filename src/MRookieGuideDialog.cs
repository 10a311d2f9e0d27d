/*
 * Sets up one guide dialog prefab: the arrow's rotation and tween come from an RGArrowInfo, and
 * the content position and text come from an RGContextInfo. For the three dialog kinds handled in
 * SetDialogContext, the two backgrounds are resized and the label re-placed to fit the label's
 * height. SetContextDetial passes the looked-up text to SetDialogContext. CreateUIModel loads an
 * NPC body once into ModelController, and PlayModleMotion plays motions on it, which needs
 * ModelController assigned.
 */
using UnityEngine;

/// <summary>
/// 對話版預置物件
/// </summary>
public class MRookieGuideDialog : MonoBehaviour
{
    //--Property--

    /// <summary>
    /// 對話的種類
    /// </summary>
    public ERGuideKind DialogKind;

    public UISprite ArrowSprite;

    public UISprite BG_1;

    public UISprite BG_2;

    /// <summary>
    /// Fetched from ArrowSprite the first time SetArrowDetial runs with a sprite present, then
    /// cached for later calls.
    /// </summary>
    private TweenPosition ArrowTween;

    public GameObject ContentObj;

    public UILabel Context;

    public ModelController ModelController;


    /// <summary>
    /// 設置箭頭細節
    /// </summary>
    public void SetArrowDetial(RGArrowInfo iInof)
    {
        if (ArrowSprite != null)
        {
            // The rotation is in degrees about the Z axis only.
            ArrowSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, iInof.Rotation));

            if (ArrowTween == null)
            {
                ArrowTween = ArrowSprite.GetComponent<TweenPosition>();
            }
        }
        if (ArrowTween != null)
        {
            ArrowTween.from = new Vector3(iInof.FromPosX, iInof.FromPosY);
            ArrowTween.to = new Vector3(iInof.ToPosX, iInof.ToPosY);
            // Duration is divided by 10, so 15 gives 1.5 seconds; 0 falls back to 1 second instead
            // of a zero-length tween.
            ArrowTween.duration = iInof.Duration == 0 ? 1 : (float)iInof.Duration / 10;
            // Restarts the tween at its new from point so the changed path takes effect at once.
            ArrowTween.ResetToBeginning();
        }
    }


    /// <summary>
    /// 設置內容細節
    /// </summary>
    public void SetContextDetial(RGContextInfo iInfo)
    {
        if (ContentObj != null)
        {
            ContentObj.transform.localPosition = new Vector3(iInfo.ContentPosX, iInfo.ContentPosY);
        }
        if (Context != null)
        {
            // This Context check also covers SetDialogContext, which dereferences Context without
            // checking it.
            SetDialogContext(Text.Get(iInfo.ContextID));
        }
    }

    /// <summary>
    /// 設置內容文字板並設置BG
    /// </summary>
    public void SetDialogContext(string iContext)
    {
        Context.text = iContext;
        // Other dialog kinds only get their text set, with no resizing.
        if (DialogKind == ERGuideKind.ArrowDialog || DialogKind == ERGuideKind.LGirlDialog || DialogKind == ERGuideKind.MGirlDialog)
        {
            const int _BGHeightTotalPlus = 50;
            const int _BGHeightMaskPlus = 80;
            const int _LableMaskPosYPlus = -30;
            const int _LableMaskPosYPlus2 = -240;
            int _LGirlHeigthPlus = DialogKind == ERGuideKind.LGirlDialog ? -20 : -230;
            int _TempLableMaskPosYPlus = DialogKind == ERGuideKind.LGirlDialog ? _LableMaskPosYPlus : _LableMaskPosYPlus2;
            const int _LableMaskHegithPlus = 30;

            // Both backgrounds are 50 taller than the label, e.g. a label height of 100 gives 150.
            BG_1.height = Context.height + _BGHeightTotalPlus;
            BG_2.height = Context.height + _BGHeightTotalPlus;
            // Worked with a label height of 100 for LGirlDialog: half is 75, the label y is
            // -20+100-30-75 = -25, and the background y is (150-80)/2-30-75 = -70. For the other
            // two kinds half is 0, the label y is -160, and the background y is 35-240 = -205.
            int TextDetialTmpHalf = DialogKind == ERGuideKind.LGirlDialog ? BG_1.height / 2 : 0;
            this.Context.gameObject.transform.localPosition = new Vector3(this.Context.gameObject.transform.localPosition.x, _LGirlHeigthPlus + Context.height - _LableMaskHegithPlus - TextDetialTmpHalf);
            this.BG_1.gameObject.transform.localPosition = new Vector3(this.BG_1.gameObject.transform.localPosition.x, (BG_1.height - _BGHeightMaskPlus) / 2 + _TempLableMaskPosYPlus - TextDetialTmpHalf);
            this.BG_2.gameObject.transform.localPosition = new Vector3(this.BG_2.gameObject.transform.localPosition.x, (BG_1.height - _BGHeightMaskPlus) / 2 + _TempLableMaskPosYPlus - TextDetialTmpHalf);
        }
    }


    /// <summary>
    /// 建立UIModel
    /// </summary>
    public System.Collections.IEnumerator CreateUIModel()
    {
        // Builds the model only when no Animator exists yet, so repeated calls do not rebuild it.
        if (ModelController != null && ModelController.Animator == null)
        {
            Appearance Temp = new Appearance(0, EModelKind.Npc, (ushort)((DialogKind == ERGuideKind.LGirlDialog) ? 5032 : 5033));
            // Waits until UpdateBody has finished before this coroutine ends.
            yield return CoroutineMgr.StartCoroutineEx(ModelController.UpdateBody(ModelController.gameObject.transform, Temp, EModelUseKind.User2D, EModelMotionKind.Idle)).coroutine;
        }
    }
    /// <summary>
    /// 播放UIModel動作
    /// </summary>
    public void PlayModleMotion(byte iMotionID)
    {
        ModelController.SetModelMotion(EModelMotionKind.RookieGuide, iMotionID, false);
    }
}
