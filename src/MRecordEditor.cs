/*
 * Lets a user lay out the characters of a text entry over a chosen background texture and keep the
 * result as named save packs held by MRecordEditorManager. Building a layout creates a "Main_i"
 * label for each character, with a "Back" shadow label as its child. Saving reads those labels
 * back into a RecordEditorData and hands it to the manager, and loading rebuilds the same label
 * pairs from the stored data. Overwrite and delete share one confirmation panel, and the text of
 * its label records which action is pending. Init must run only after the manager's save list
 * exists, because it builds the list buttons from that list.
 */
#define DEBUG_LEVEL_ERROR
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MRecordEditor : MonoBehaviour {
	/// <summary>
	/// Owns m_SavePackList, the shared list that every save, load, delete and list-button step
	/// reads or changes.
	/// </summary>
	public MRecordEditorManager m_RecordEditorManager;
    /// <summary>
    /// 將存檔時發生重複的覆蓋的資料記下，以檢查是否真的要覆蓋
    /// </summary>
	public RecordEditorData m_OverrideSavePack;
	/// <summary>
	/// Holds the pack chosen by OnClick_Delete while its confirmation is pending. Delete,
	/// OnClick_No and a background change clear it.
	/// </summary>
	public RecordEditorData m_DeleteSavePack;
	/// <summary>
	/// Shows the name of the pack that OnClickLoadList loaded most recently.
	/// </summary>
	public UILabel m_LastLoadSavePackName;
    /// <summary>
    /// Each name becomes one button in the background list. The button is named after its texture,
    /// so clicking it passes this name to TextureManager.Load.
    /// </summary>
    public string[] m_TextureName_Background = { "BG_9001", "BG_9002", "BG_9003", "BG_9004", "BG_9005", "BG_9006", "BG_9007", "BG_9008", "BG_9009", "BG_9010", "BG_9011", "BG_9012", "BG_9013", "BG_9014", "BG_9015", "BG_9031" };
	public UITexture m_Texture_Background;
	public UITexture m_Texture_Seal;
	
	/// <summary>
	/// The text entry currently laid out. It is set when a pack is loaded, and OnClickBuildLabel
	/// sets it from the input. OnClickSave uses it to check the label count, and Save uses it to
	/// pair characters with labels.
	/// </summary>
	public uint m_TextID;
	/// <summary>
	/// Filled with every UILabel under the background at the start of OnClickSave. Save nulls each
	/// entry as it uses it.
	/// </summary>
	public UILabel[] m_LabelArray;
	
	public UIInput m_Input_SavePack;

	public Transform m_Transform_Check;
	public UILabel m_Label_CheckButton;
	
	public UIInput m_Input_TextID;
    public GameObject m_BuildLabel_Base;
    public Transform m_ItemController;
    public Transform m_Button_ItemController;
    public UILabel m_Label_ItemController;
    /// <summary>
    /// True for the 0.5 s that the controller button is moving. OnClickController ignores clicks
    /// during that time.
    /// </summary>
    public bool m_IsTween;
	public Transform m_Transform_BackgroundList;
	public Transform m_Transform_SaveList;

	public GameObject m_Base_BackgroundList;
    public GameObject m_Base_SaveList;
	/// <summary>
	/// The save-list buttons now shown, kept so that SetSavePackList can destroy them before it
	/// rebuilds the list.
	/// </summary>
	public List<GameObject> m_GameObject_SaveList = new List<GameObject>();
	
    public void Init()
    {
        // Starts with the controls shown and both pop-up lists hidden, which matches the "close
        // controls" caption set below.
        m_ItemController.gameObject.SetActive(true);
        m_Transform_BackgroundList.gameObject.SetActive(false);
        m_Transform_SaveList.gameObject.SetActive(false);
        m_Label_ItemController.text = "關閉控制項";
        // Init
        SetBackgroundList();
        // Reads the manager's save list, so Init is only called once that list has been loaded or
        // created.
        SetSavePackList();
    }

    public void OnClickBuildLabel()
    {
        // The typed text ID picks the string. Its characters are laid out in order, one main and
        // shadow label pair each.
        m_TextID = (uint)m_Input_TextID.value.ToInt();
        string _Text = Text.Get(m_TextID);
        char[] _TextChar = _Text.ToCharArray();
        for (int i = 0; i < _TextChar.Length; i++)
        {
            // Characters fill a 9-column, 4-row grid of 75-unit cells. For example, i=0 gives
            // index 1, column 1, row 0, so x=-150 and y=200. i=9 gives index 10, column 1, row 1,
            // so y=125. i=35 gives index 36, column 9, row 3, so x=450 and y=-25. From i=36 the
            // index starts again at 1.
            int _Index = (i + 1) % 36 == 0 ? 36 : (i + 1) % 36;
            int _Col = _Index % 9 == 0 ? 9 : _Index % 9;
            int _Row = (int)((_Index - 1) / 9);

            GameObject _Obj = Instantiate(m_BuildLabel_Base) as GameObject;
            // The "Main" prefix is how Save tells character labels apart from their "Back"
            // shadows.
            _Obj.name = "Main_" + i;
            _Obj.transform.parent = m_Texture_Background.transform;
            _Obj.transform.localPosition = new Vector3(-225 + 75 * _Col, 200 - 75 * _Row, 0);
            _Obj.transform.localScale = Vector3.one;
            _Obj.SetActive(true);
            UILabel _LabelMain = _Obj.GetComponent<UILabel>();
            _LabelMain.text = _TextChar[i].ToString();
            _LabelMain.color = new Color32(0, 0, 0, 255);
            _LabelMain.effectStyle = UILabel.Effect.Outline;
            _LabelMain.effectColor = new Color32(255, 255, 255, 255);
            _LabelMain.effectDistance = new Vector2(2, 2);
            _LabelMain.depth = 20;

            GameObject _Back = Instantiate(m_BuildLabel_Base) as GameObject;
            _Back.name = "Back";
            _Back.transform.parent = _Obj.transform;
            // Sits 7.5 right and 7.5 down from its parent, at depth 18 under the main label's
            // depth of 20, so it is drawn as a drop shadow.
            _Back.transform.localPosition = new Vector3(7.5f, -7.5f, 0);
            _Back.transform.localScale = Vector3.one;
            _Back.SetActive(true);
            UILabel _LabelShadow = _Back.GetComponent<UILabel>();
            _LabelShadow.text = _TextChar[i].ToString();
            _LabelShadow.color = new Color32(32, 32, 32, 255);
            _LabelShadow.effectStyle = UILabel.Effect.None;
            _LabelShadow.depth = 18;
        }
    }

    public void OnClickClearLabel()
    {
        // Destroys every label under the background, main and shadow alike, so a build or load
        // starts from an empty background.
        UILabel[] _LabelArray = m_Texture_Background.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < _LabelArray.Length; i++)
        {
            Destroy(_LabelArray[i].gameObject);
        }
    }

    public void OnClickChangeBackground()
    {
        m_Transform_BackgroundList.SetActive(!m_Transform_BackgroundList.gameObject.activeSelf);
    }

    public void OnClickChangeBackgroundList(GameObject iObj)
    {
        // Loads the texture named by the clicked button.
        TextureManager.Load(iObj.name, m_Texture_Background);
        // A pending overwrite or delete and the typed pack name belonged to the previous layout,
        // so they are dropped.
        m_OverrideSavePack = null;
        m_DeleteSavePack = null;
        m_Input_SavePack.value = string.Empty;
        m_Transform_BackgroundList.SetActive(false);
    }

    public void OnClickController()
    {
        if (m_IsTween)
            return;

        // StartCoroutine runs UpAndDown up to its first yield at once, so UpAndDown reads
        // activeSelf before the toggle below. Closing moves the button to y -275, and opening
        // moves it to y -230.
        StartCoroutine(UpAndDown());
        if (m_ItemController.gameObject.activeSelf)
        {
            m_ItemController.gameObject.SetActive(false);
            m_Label_ItemController.text = "開啟控制項";
        }
        else
        {
            m_ItemController.gameObject.SetActive(true);
            m_Label_ItemController.text = "關閉控制項";
        }
    }

    IEnumerator UpAndDown()
    {
        m_IsTween = true;
        if (m_ItemController.gameObject.activeSelf)
        {
            TweenPosition.Begin(m_Button_ItemController.gameObject, 0.5f, new Vector3(-360f, -275f, 0));
        }
        else
        {
            TweenPosition.Begin(m_Button_ItemController.gameObject, 0.5f, new Vector3(-360f, -230f, 0));
        }
        yield return new WaitForSeconds(0.5f);
        m_IsTween = false;
    }

	public void OnClickSave()
	{
		// Collects main and shadow labels together. The count check below and Save both rely on
		// this array.
		m_LabelArray = m_Texture_Background.GetComponentsInChildren<UILabel>();
        if(m_Texture_Background.mainTexture == null || m_Texture_Background.mainTexture.name == string.Empty)
        {
            D.LogError("請至少選擇一張背景圖");
            return;
        }

        if (m_LabelArray.Length == 0)
        {
            D.LogError("無設定文字");
            return;
        }

        // Each character yields one main label and one shadow label, so a 5-character string needs
        // exactly 10 labels under the background.
        if (Text.Get(m_TextID).ToCharArray().Length * 2 != (int)m_LabelArray.Length)
        {
			D.Log("嘿! 這跟說好的不一樣!");
            D.LogError("字串長度與畫面中的Label數量有所落差 字串長度為:" + Text.Get(m_TextID).ToCharArray().Length + " Label數量為:" + m_LabelArray.Length);
            D.LogError("Label數量應恰為字串長度的2倍 (1實體1陰影)");
            return;
        }

        // An empty name asks Save to number the pack itself. Otherwise a pack with the same name
        // is looked for first.
        if (m_Input_SavePack.value == string.Empty)
        {
            Save();
        }
        else
        {
            for (int i = 0; i < m_RecordEditorManager.m_SavePackList.Count; i++)
            {
                if (m_Input_SavePack.value == m_RecordEditorManager.m_SavePackList[i].SavePackName)
                {
                    m_OverrideSavePack = m_RecordEditorManager.m_SavePackList[i];
                    break;
                }
            }

            if (m_OverrideSavePack == null || m_OverrideSavePack.SavePackName == string.Empty)
            {
                Save(m_Input_SavePack.value);
            }
            else
            {
                // The name is already taken, so the save waits for OnClick_Yes, which deletes the
                // old pack and saves this one under that name.
                m_Label_CheckButton.text = "確定覆蓋?";
                m_Transform_Check.gameObject.SetActive(true);
                return;
            }
        }
	}

	private void Save(string iSavePackName = "")
	{
		string _SavePackName = string.Empty;
		// Automatic names take the form background texture name, "_", then a number.
		if(iSavePackName == string.Empty)
		{
			int _NewNumber = 1;
			// The loop finds the lowest unused number by walking the sorted list. With "BG_9001_1"
			// and "BG_9001_2" present, the number goes 1 to 2 to 3, giving "BG_9001_3". With only
			// "_1" and "_3" present, the result is 2.
			for(int i = 0;i < m_RecordEditorManager.m_SavePackList.Count; i++)
			{
				if(m_RecordEditorManager.m_SavePackList[i].BackgroundTextrueName == m_Texture_Background.mainTexture.name &&
                   m_RecordEditorManager.m_SavePackList[i].SavePackName.Split('_').Length > 2 &&
                   m_RecordEditorManager.m_SavePackList[i].SavePackName.Split('_')[2].ToInt() == _NewNumber)
				{
					_NewNumber = m_RecordEditorManager.m_SavePackList[i].SavePackName.Split('_')[2].ToInt() + 1;
				}
			}
			_SavePackName = m_Texture_Background.mainTexture.name + "_" + _NewNumber;
		}
		else
		{
			_SavePackName = iSavePackName;
		}

        RecordEditorData _SavePack = new RecordEditorData();
        _SavePack.SavePackName = _SavePackName;
        _SavePack.BackgroundTextrueName = m_Texture_Background.mainTexture.name;

        // Seal size and position are stored only while the seal is visible. IsSealExist tells the
        // loader whether to use them.
        if (m_Texture_Seal.gameObject.activeSelf)
        {
            _SavePack.SealName = m_Texture_Seal.mainTexture.name;
            _SavePack.SealSize[0] = m_Texture_Seal.width;
            _SavePack.SealSize[1] = m_Texture_Seal.height;
            _SavePack.SealPosition[0] = m_Texture_Seal.transform.localPosition.x;
            _SavePack.SealPosition[1] = m_Texture_Seal.transform.localPosition.y;
            _SavePack.SealPosition[2] = m_Texture_Seal.transform.localPosition.z;
        }
        _SavePack.IsSealExist = m_Texture_Seal.gameObject.activeSelf;
        _SavePack.TextID = m_TextID;

        // Each character is paired with the first unused "Main" label showing that same character.
        // Its "Back" child supplies the shadow fields. This gives LabelDataList one entry per
        // character in text order, and OnClickLoadList relies on that order when it indexes
        // entries by character position.
        string _Text = Text.Get(m_TextID) + Text.Get(m_TextID);
        char[] _TextChar = _Text.ToCharArray();
        for (int i = 0; i < _TextChar.Length; i++)
        {
            for (int k = 0; k < m_LabelArray.Length; k++)
            {
                if (m_LabelArray[k] != null && m_LabelArray[k].gameObject.name.Split('_')[0] == "Main" && _TextChar[i].ToString() == m_LabelArray[k].text)
                {
                   RecordEditorLabelData _SaveLabelData = new RecordEditorLabelData();
					// name
                   _SaveLabelData.TextObjName = m_LabelArray[k].gameObject.name;

					// font
                   _SaveLabelData.TextFontSize = m_LabelArray[k].fontSize;

					// color
                   _SaveLabelData.TextColor[0] = m_LabelArray[k].color.r;
                   _SaveLabelData.TextColor[1] = m_LabelArray[k].color.g;
                   _SaveLabelData.TextColor[2] = m_LabelArray[k].color.b;
                   _SaveLabelData.TextColor[3] = m_LabelArray[k].color.a;
					// shadow
                   _SaveLabelData.TextEffectStyle = (byte)m_LabelArray[k].effectStyle;
                   _SaveLabelData.TextEffectColor[0] = m_LabelArray[k].effectColor.r;
                   _SaveLabelData.TextEffectColor[1] = m_LabelArray[k].effectColor.g;
                   _SaveLabelData.TextEffectColor[2] = m_LabelArray[k].effectColor.b;
                   _SaveLabelData.TextEffectColor[3] = m_LabelArray[k].effectColor.a;
                   _SaveLabelData.TextEffectDistance[0] = m_LabelArray[k].effectDistance.x;
                   _SaveLabelData.TextEffectDistance[1] = m_LabelArray[k].effectDistance.y;
					// Pos
                   _SaveLabelData.TextPosition[0] = m_LabelArray[k].transform.localPosition.x;
                   _SaveLabelData.TextPosition[1] = m_LabelArray[k].transform.localPosition.y;
                   _SaveLabelData.TextPosition[2] = m_LabelArray[k].transform.localPosition.z;

                   UILabel _ShadowLabel = m_LabelArray[k].gameObject.FindChild("Back").GetComponent<UILabel>();
					// font
                   _SaveLabelData.ShadowFontSize = _ShadowLabel.fontSize;
					// color
					_SaveLabelData.ShadowColor[0] = _ShadowLabel.color.r;
                    _SaveLabelData.ShadowColor[1] = _ShadowLabel.color.g;
                    _SaveLabelData.ShadowColor[2] = _ShadowLabel.color.b;
                    _SaveLabelData.ShadowColor[3] = _ShadowLabel.color.a;
                    // shadow
                    _SaveLabelData.ShadowEffectStyle = (byte)_ShadowLabel.effectStyle;
                    _SaveLabelData.ShadowEffectColor[0] = _ShadowLabel.effectColor.r;
                    _SaveLabelData.ShadowEffectColor[1] = _ShadowLabel.effectColor.g;
                    _SaveLabelData.ShadowEffectColor[2] = _ShadowLabel.effectColor.b;
                    _SaveLabelData.ShadowEffectColor[3] = _ShadowLabel.effectColor.a;
                    _SaveLabelData.ShadowEffectDistance[0] = _ShadowLabel.effectDistance.x;
                    _SaveLabelData.ShadowEffectDistance[1] = _ShadowLabel.effectDistance.y;
					// Pos
                    _SaveLabelData.ShadowPosition[0] = _ShadowLabel.transform.localPosition.x;
                    _SaveLabelData.ShadowPosition[1] = _ShadowLabel.transform.localPosition.y;
                    _SaveLabelData.ShadowPosition[2] = _ShadowLabel.transform.localPosition.z;

                    _SavePack.LabelDataList.Add(_SaveLabelData);
					// The label is nulled so that a character appearing twice is paired with a
					// different label the second time. The break then moves on to the next
					// character.
					m_LabelArray[k] = null;
                    break;
                }
            }
        }
        // The manager appends the pack and sorts the list. The buttons are then rebuilt so the new
        // pack appears.
        m_RecordEditorManager.SaveData(_SavePack);
        SetSavePackList();
        m_OverrideSavePack = null;
    }

    public void OnClickLoad()
    {
        m_Transform_SaveList.gameObject.SetActive(!m_Transform_SaveList.gameObject.activeSelf);
    }

    public void OnClickLoadList(GameObject iObj)
    {
        // Clears the current layout before the stored labels are recreated.
        OnClickClearLabel();

        RecordEditorData _LoadData = new RecordEditorData();
        // If several packs share the clicked name, the last one wins. If none matches, the freshly
        // constructed RecordEditorData is used.
        for (int i = 0; i < m_RecordEditorManager.m_SavePackList.Count; i++)
        {
            
            if (iObj.name == m_RecordEditorManager.m_SavePackList[i].SavePackName)
            {
                _LoadData =  m_RecordEditorManager.m_SavePackList[i];
            }
        }

        // Restores the text ID and its input, so a later save checks and pairs against the loaded
        // text.
        m_TextID = _LoadData.TextID;
        m_Input_TextID.value = _LoadData.TextID.ToString();
        TextureManager.Load(_LoadData.BackgroundTextrueName, m_Texture_Background);
        // The seal is shown only if it was visible when the pack was saved. Only then are its
        // texture, size and position applied.
        if (_LoadData.IsSealExist)
        {
            TextureManager.Load(_LoadData.SealName, m_Texture_Seal);
            m_Texture_Seal.width = _LoadData.SealSize[0];
            m_Texture_Seal.height = _LoadData.SealSize[1];

            m_Texture_Seal.transform.localPosition = new Vector3(_LoadData.SealPosition[0], _LoadData.SealPosition[1], _LoadData.SealPosition[2]);
        }
        m_Texture_Seal.gameObject.SetActive(_LoadData.IsSealExist);

        string _Text = Text.Get(_LoadData.TextID);
        char[] _TextChar = _Text.ToCharArray();
        // A length mismatch is only logged. The loop below indexes LabelDataList by character
        // position and builds only as many characters as the list holds entries.
        if (_TextChar.Length != _LoadData.LabelDataList.Count)
        {
            D.LogError("字串的長度跟Label的資料數量有落差 字串的長度為:" + _TextChar.Length + " 資料內儲存的Label資訊數量為:" + _LoadData.LabelDataList.Count);
        }

        for (int i = 0; i < _TextChar.Length && i < _LoadData.LabelDataList.Count; i++)
        {
            GameObject _Obj = Instantiate(m_BuildLabel_Base) as GameObject;
            // The stored "Main_i" name is restored so that a later Save still recognises this as a
            // character label.
            _Obj.name = _LoadData.LabelDataList[i].TextObjName;
            _Obj.transform.parent = m_Texture_Background.transform;
            _Obj.transform.localPosition = new Vector3(_LoadData.LabelDataList[i].TextPosition[0], _LoadData.LabelDataList[i].TextPosition[1], _LoadData.LabelDataList[i].TextPosition[2]);
            _Obj.transform.localScale = Vector3.one;
            _Obj.SetActive(true);
            UILabel _LabelMain = _Obj.GetComponent<UILabel>();
            _LabelMain.text = _TextChar[i].ToString();
            _LabelMain.fontSize = _LoadData.LabelDataList[i].TextFontSize;
            _LabelMain.color = new Color(_LoadData.LabelDataList[i].TextColor[0], _LoadData.LabelDataList[i].TextColor[1], _LoadData.LabelDataList[i].TextColor[2], _LoadData.LabelDataList[i].TextColor[3]);
            _LabelMain.effectStyle = (UILabel.Effect)_LoadData.LabelDataList[i].TextEffectStyle;
            _LabelMain.effectColor = new Color(_LoadData.LabelDataList[i].TextEffectColor[0], _LoadData.LabelDataList[i].TextEffectColor[1], _LoadData.LabelDataList[i].TextEffectColor[2], _LoadData.LabelDataList[i].TextEffectColor[3]);
            _LabelMain.effectDistance = new Vector2(_LoadData.LabelDataList[i].TextEffectDistance[0], _LoadData.LabelDataList[i].TextEffectDistance[1]);
            _LabelMain.depth = 20;

            GameObject _Back = Instantiate(m_BuildLabel_Base) as GameObject;
            _Back.name = "Back";
            _Back.transform.parent = _Obj.transform;
            _Back.transform.localPosition = new Vector3(_LoadData.LabelDataList[i].ShadowPosition[0], _LoadData.LabelDataList[i].ShadowPosition[1], _LoadData.LabelDataList[i].ShadowPosition[2]);
            _Back.transform.localScale = Vector3.one;
            _Back.SetActive(true);
            UILabel _LabelShadow = _Back.GetComponent<UILabel>();
            _LabelShadow.text = _TextChar[i].ToString();
            _LabelShadow.fontSize = _LoadData.LabelDataList[i].ShadowFontSize;
            _LabelShadow.color = new Color(_LoadData.LabelDataList[i].ShadowColor[0], _LoadData.LabelDataList[i].ShadowColor[1], _LoadData.LabelDataList[i].ShadowColor[2], _LoadData.LabelDataList[i].ShadowColor[3]);
            _LabelShadow.effectStyle = (UILabel.Effect)_LoadData.LabelDataList[i].ShadowEffectStyle;
            _LabelShadow.effectColor = new Color(_LoadData.LabelDataList[i].ShadowEffectColor[0], _LoadData.LabelDataList[i].ShadowEffectColor[1], _LoadData.LabelDataList[i].ShadowEffectColor[2], _LoadData.LabelDataList[i].ShadowEffectColor[3]);
            _LabelShadow.effectDistance = new Vector2(_LoadData.LabelDataList[i].ShadowEffectDistance[0], _LoadData.LabelDataList[i].ShadowEffectDistance[1]);
            _LabelShadow.depth = 18;
        }
		m_LastLoadSavePackName.text = "最後讀取的檔案為 : " + _LoadData.SavePackName;
        m_Transform_SaveList.SetActive(false);
    }

	public void OnClick_Delete()
	{
		// A delete needs a typed pack name that exists in the list before the confirmation panel
		// is shown.
		if(m_Input_SavePack.value == string.Empty)
		{
			D.Log("請輸入欲刪除的檔案名稱");
			return;
		}

		for(int i = 0;i < m_RecordEditorManager.m_SavePackList.Count; i++)
		{
			if(m_Input_SavePack.value == m_RecordEditorManager.m_SavePackList[i].SavePackName)
			{
				m_DeleteSavePack = m_RecordEditorManager.m_SavePackList[i];
				break;
			}
		}

		if(m_DeleteSavePack == null || m_DeleteSavePack.SavePackName == string.Empty)
		{
			D.Log("檔案列表中不存在此名稱的檔案 請確認");
			return;
		}
        m_Label_CheckButton.text = "確定刪除?";
        m_Transform_Check.gameObject.SetActive(true);
	}

	public void OnClick_Yes()
	{
		// The confirmation text is the only record of which action is pending, so these cases must
		// match exactly the strings that OnClickSave and OnClick_Delete write.
		switch(m_Label_CheckButton.text)
		{
		case "確定覆蓋?":
			// An overwrite removes the old entry and then saves the current layout under the same
			// name.
			Delete(m_Input_SavePack.value);
			Save(m_Input_SavePack.value);
			m_Label_CheckButton.text = string.Empty;
			m_Transform_Check.gameObject.SetActive(false);
			break;
		case "確定刪除?":
			Delete(m_Input_SavePack.value);
			m_Label_CheckButton.text = string.Empty;
			m_Transform_Check.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// 從存檔列表中刪除指定名稱的資料並重新存檔
	/// </summary>
	/// <param name="iSavePackName">輸入欲刪除的檔案名稱</param>
	private void Delete(string iSavePackName)
	{
		bool _IsExist = false;
		// Only the first pack with this name is removed. The manager then sorts the list, and the
		// buttons are rebuilt.
		for(int _Count = 0;_Count < m_RecordEditorManager.m_SavePackList.Count;_Count++)
		{
			if(iSavePackName == m_RecordEditorManager.m_SavePackList[_Count].SavePackName)
			{
				m_RecordEditorManager.m_SavePackList.Remove(m_RecordEditorManager.m_SavePackList[_Count]);
				_IsExist = true;
				break;
			}
		}
        
		if(!_IsExist)
		{
			D.LogError("無此檔名 請確認是否輸入正確");
			return;
		}
		
		m_RecordEditorManager.SaveData();

        SetSavePackList();
		m_DeleteSavePack = null;
	}

	public void OnClick_No()
	{
        // Cancelling drops whichever pack was waiting for confirmation and hides the panel.
        m_OverrideSavePack = null;
        m_DeleteSavePack = null;
        m_Label_CheckButton.text = string.Empty;
        m_Transform_Check.gameObject.SetActive(false);
	}

	public void OnClickBackground()
	{
		// A click on the background closes both pop-up lists.
		m_Transform_BackgroundList.gameObject.SetActive(false);
		m_Transform_SaveList.gameObject.SetActive(false);
	}

	private void SetBackgroundList()
	{
		for(int i = 0;i < m_TextureName_Background.Length; i++)
		{
			GameObject _Obj = Instantiate(m_Base_BackgroundList) as GameObject;
			_Obj.transform.parent = m_Transform_BackgroundList;
			// Buttons are spaced 50 units apart from y 125 downward, so the 16 default names reach
			// y -625.
			_Obj.transform.localPosition = new Vector3(0, (125 - 50 * i), 0);
			_Obj.transform.localScale = Vector3.one;
			_Obj.name = m_TextureName_Background[i];
			_Obj.FindChild("Label").GetComponent<UILabel>().text = m_TextureName_Background[i];
			_Obj.SetActive(true);
			TextureManager.Load(m_TextureName_Background[i], null, null);
		}
	}

	private void SetSavePackList()
	{
		// Every existing button is destroyed before one button is rebuilt per pack in list order.
		// Each button is named after its pack, and OnClickLoadList matches on that name.
		for(int i = 0;i < m_GameObject_SaveList.Count; i++)
		{
			m_GameObject_SaveList[i].SetActive(false);
			Destroy(m_GameObject_SaveList[i]);
		}
		m_GameObject_SaveList.Clear();
		for(int i = 0;i < m_RecordEditorManager.m_SavePackList.Count; i++)
		{
			GameObject _Obj = Instantiate(m_Base_SaveList) as GameObject;
			_Obj.transform.parent = m_Transform_SaveList;
            // The first button sits at y 225, the next at 175, and so on.
            _Obj.transform.localPosition = new Vector3(0, (225 - 50 * i), 0);
			_Obj.transform.localScale = Vector3.one;
			_Obj.name = m_RecordEditorManager.m_SavePackList[i].SavePackName;
			_Obj.FindChild("Label").GetComponent<UILabel>().text = m_RecordEditorManager.m_SavePackList[i].SavePackName;
			_Obj.SetActive(true);
			m_GameObject_SaveList.Add(_Obj);
		} 

	}
}
