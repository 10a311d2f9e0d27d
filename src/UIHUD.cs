/*
 * Hands out pooled damage-number objects for the characters' overhead HP display and returns each
 * one to the pool once its display time has run out. Start builds the pool from the number prefab,
 * so GetNumber only works after Start has run. GetNumber adds each entry to numberList and Update
 * counts it down. StoreNumber and ClearHUDNumber return entries to the pool. OnLoadComplete sets
 * this object's scale and position against UIRoot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 頭上に表示されるキャラのHP情報クラス
/// HUD=HeadUpDisplay
/// </summary>
public class UIHUD : UIController 
{
    /// <summary>
    /// HUD全体の親オブジェクト
    /// </summary>
    public GameObject hudObject;

    /// <summary>
    /// 数字オブジェクトのプレハブ
    /// </summary>
    public GameObject hudNumberObject;

    /// <summary>
    /// 数字オブジェクトのプール
    /// </summary>
    public ResourceManagement.GameObjectPool hudNumberPool;

    /// <summary>
    /// 表示中の数字オブジェクトのリスト
    /// </summary>
    private List<NumberInfo> numberList = new List<NumberInfo>();
    
    /// <summary>
    /// Local position of the object named "UIRoot", captured in OnLoadComplete and used to shift
    /// this transform back by that amount.
    /// </summary>
    public Vector3 m_UIOffsetPOS { get; private set; }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    private void Start () 
    {
        //プールの初期化
        hudNumberPool = new ResourceManagement.GameObjectPool( hudNumberObject, Vector3.zero, Quaternion.identity);
    }
    
	// Update is called once per frame
	private void Update () 
    {
        // Seconds since the last frame, subtracted from every tracked entry's remaining time.
        float timer = Time.deltaTime;

        for (int i = 0; i < numberList.Count; i++)
        {
            numberList[i].showTime -= timer;

            if (numberList[i].showTime <= 0)
            {
                // StoreNumber also removes this entry from numberList while the loop is running.
                StoreNumber(numberList[i]);
            }
        }
	}

    protected override void OnLoadComplete()
    {
        // Cancels the first UIRoot's scale, e.g. a root scale of 0.0025 gives this object a scale
        // of 1 / 0.0025 = 400.
        this.transform.localScale = Vector3.one * 1.0f / UIRoot.list[0].transform.localScale.x;

        //必要なときだけ表示する
        hudObject.gameObject.SetActive(false);
        hudNumberObject.gameObject.SetActive(false);

        m_UIOffsetPOS = GameObject.Find("UIRoot").gameObject.transform.localPosition;

        // With scale 400 and a UIRoot offset of (0, 10, 0), this moves to (0, -4000, 0).
        this.transform.localPosition = - m_UIOffsetPOS * transform.localScale.x;
    }


    public class NumberInfo
    {
        public float showTime;
        public GameObject number;
        public UILabel label;
        public UISprite sprite;
        public Animation m_Animation;
        public UIWidget m_Block;
        public UIWidget m_Dodge;
        public UIWidget m_Destiny;
    }

    /// <summary>
    /// 数字オブジェクトをプールから取り出して返す
    /// </summary>
    /// <returns></returns>
    public NumberInfo GetNumber()
    {
        NumberInfo info = new NumberInfo();
        // Update counts this down, so the number is stored about one second after it is taken.
        info.showTime = 1;
        info.number = hudNumberPool.New();
        info.number.SetActive(true);
        info.label = info.number.GetComponentInChildren<UILabel>();

        // The label and each status widget start hidden, so the caller must enable whichever one
        // it needs.
        if (info.label)
            info.label.gameObject.SetActive(false);

        info.m_Animation = info.number.GetComponentInChildren<Animation>();

        // Each status child is found by path and may be missing, hence the null checks.
        info.m_Block = info.number.GetComponent<UIWidget>("HitStatus/Block");
        if (info.m_Block)
            info.m_Block.gameObject.SetActive(false);
        
        info.m_Dodge = info.number.GetComponent<UIWidget>("HitStatus/Dodge");
        if (info.m_Dodge)
            info.m_Dodge.gameObject.SetActive(false);

        info.m_Destiny = info.number.GetComponent<UIWidget>("HitStatus/Destiny");
        if (info.m_Destiny)
            info.m_Destiny.gameObject.SetActive(false);

        numberList.Add(info);

        return info;
    }

    /// <summary>
    /// 数字オブジェクトをしまう
    /// </summary>
    public void StoreNumber(NumberInfo info)
    {
        // Moves the object back under this HUD in case a caller moved it elsewhere while it was
        // shown.
        info.number.transform.parent = this.transform;

        // Turns back on the children that GetNumber hid before the object goes into the pool.
        if (info.label)
            info.label.gameObject.SetActive(true);

        if (info.m_Dodge)
            info.m_Dodge.gameObject.SetActive(true);
        if (info.m_Block)
            info.m_Block.gameObject.SetActive(true);
        if (info.m_Destiny)
            info.m_Destiny.gameObject.SetActive(true);

        hudNumberPool.Store(info.number);

        numberList.Remove( info );
    }

    /// <summary>
    /// 表示中の数字をすべて消す
    /// </summary>
    public void ClearHUDNumber()
    {
        int numberCount = numberList.Count;

        for (int i = 0; i < numberCount; i++)
        {
            // Index 0 is always used because each StoreNumber call removes the entry and shifts
            // the rest down.
            StoreNumber(numberList[0]);
        }
    }

    public void ShowAllHUD( bool iShowHUD )
    {
        // Only the panel's alpha changes, so hidden numbers stay active and keep counting down.
        if( iShowHUD == true )
        {
            this.GetComponent<UIPanel>().alpha = 1.0f;
        }else{
            this.GetComponent<UIPanel>().alpha = 0.0f;
        }
    }
}
