/*
 * Binds one head-icon record to a UI entry and works out whether that icon is unlocked. Setting
 * RecordID or calling SetIconInfo looks the record up in Singleton<Data>.Inst.m_HeadIconData,
 * stores the ID, moves the entry under m_ScrollViewParent, and sets the background, title and
 * frame from the record's Type. CheckIconLockState looks the record up again by the stored
 * RecordID, so it has to run after the ID is set. It caches the result for IsUnlock.
 */
using UnityEngine;

public class MIconComponent : MonoBehaviour 
{
    private byte                    m_RecordID;                                       //当前头像ID
    private bool                    m_IsUnclock;     
    public UIScrollView m_ScrollViewParent;                                     //父物体
    /// <summary>
    /// The setter does more than store the value: it runs the full SetIconInfo, which also
    /// reparents the entry and restyles it.
    /// </summary>
    public byte RecordID
    {
        get
        { 
            return m_RecordID; 
        }
        set
        {
            SetIconInfo(value);
        }
    }

    public bool IsUnlock
    {
        get
        {
            return m_IsUnclock;
        }
    }

    public void SetIconInfo(byte iID)
    {
        HeadIconDataType aIconData;
        Singleton<Data>.Inst.m_HeadIconData.TryGetValue(iID, out aIconData);        
        m_RecordID = iID;
        this.SetActive(true);
        this.transform.parent = m_ScrollViewParent.transform;
        this.transform.localScale = Vector3.one;
        // Setting transform.parent keeps the world transform, so scale and local position are
        // reset here to get the same layout under the scroll view.
        this.transform.localPosition = Vector3.one;
        //添加图标方法区域----------------------------------------------

        if (aIconData.Type == 4)//男女人icon
        {
            this.FindChild("Animation/Background2").SetActive(false);
        }
        else
        {
            this.FindChild("Animation/Background2").GetComponent<UISprite>().spriteName = aIconData.IconNo.ToString();
        }

        if (aIconData.Type == 1 || aIconData.Type == 4)//头像名称
        {
            this.FindChild("Animation/Lab_Title1").GetComponent<UILabel>().text = Text.Get(aIconData.Function);
        }
        //框颜色
        if (aIconData.Type == 2 || aIconData.Type == 3)//括号颜色 头像边框
        {
            // The frame is tinted only when Option is 3 and Limit is a valid index into
            // Consts.Unity_Rare_ColorAy. For example, Limit 2 with five colours picks the third
            // colour; any other case hides the frame.
            if (aIconData.Option == 3 && aIconData.Limit >= 0 && aIconData.Limit < Consts.Unity_Rare_ColorAy.Length)
            {
                this.FindChild("Animation/Sprite_FrameColor").GetComponent<UISprite>().color = Consts.Unity_Rare_ColorAy[aIconData.Limit]; 
            }
            else
            {
                this.FindChild("Animation/Sprite_FrameColor").SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Swaps only the background sprite for the given ID. It does not change m_RecordID, the parent
    /// or the other children.
    /// </summary>
    public void CheckGenderiCON(byte iID)//鉴定主角Icon
    {
        HeadIconDataType aIconData;
        Singleton<Data>.Inst.m_HeadIconData.TryGetValue(iID, out aIconData);                           
        this.FindChild("Animation/Background2").GetComponent<UISprite>().spriteName = aIconData.IconNo.ToString();
    }

    public void CheckIconLockState()        //检查icon的解锁状态
    {
        HeadIconDataType aIconData;
        Singleton<Data>.Inst.m_HeadIconData.TryGetValue(RecordID, out aIconData);

        // Types 3 and 4 count as unlocked whatever their Option is.
        if (aIconData.Type == 3 || aIconData.Type == 4)
        {
            //无限制           
            m_IsUnclock = true;
        }
        else
        {
            // An Option outside 1–4 leaves m_IsUnclock at whatever the previous call set.
            switch (aIconData.Option)
            {
                //检测vip等级是否满足条件
                case 1:
                {
                    m_IsUnclock = Singleton<Role>.Inst.roleData.vip >= aIconData.Limit;
                }
                    break;
                    //监测flag是否成功
                case 2:
                {     
                    m_IsUnclock = Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)aIconData.Limit);
                }
                    break;
                    //判定武将是否收集
                case 3:
                {
                    // In this branch Function is read as a warrior ID, while SetIconInfo reads it
                    // as a text ID. The icon unlocks when that warrior's star count reaches Limit.
                    WarriorSaveData aWarriordata = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex((ushort) aIconData.Function));
                    m_IsUnclock = aWarriordata.star >= aIconData.Limit;
                }
                    break;
                //默认状态
                case 4:
                {
                    m_IsUnclock = true;
                }
                    break;
            }
        }
    }

	// Use this for initialization
	void Start () 
    {
	}

	// Update is called once per frame
	void Update () 
    {
	}
}
