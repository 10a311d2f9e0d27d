/*
 * Shows the title ladder for an activity for about three seconds, then runs the caller's callback
 * and closes itself. It also owns the static title data used by UIScores_Activities. For each
 * activity type, m_DicTitle caches the achievement ids whose condition matches that activity.
 * m_IdsCount holds the number of leading titles completed, in m_GamesTypes order. InitTitle fills
 * both, and CheckTitle lazily fills a single type.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStar_Activities : UIController
{
    public enum StarGames
    {
        Pinjiu,
        Stell,
        ClickAddOne,
        EyeSight,
        Max
    }

    public delegate void UIStarCallBack();
	/// <summary>
	/// Built once per type and never rebuilt. A type with no matching achievements gets no entry,
	/// and later lookups log and bail out.
	/// </summary>
	public static Dictionary<EActivityType,ushort[]> m_DicTitle = new Dictionary<EActivityType,ushort[]>();
	/// <summary>
	/// The order here sets the slot of each type in m_IdsCount.
	/// </summary>
	private static readonly EActivityType[] m_GamesTypes = new EActivityType[] { EActivityType.PinJiu, EActivityType.Steel, EActivityType.ClickAddOne, EActivityType.HeroEatHamburger };

	public UILabel m_LabelActionName;
	public UILabel m_LabelCondition;
	/// <summary>
	/// Static, so the last opened type stays visible to other code.
	/// </summary>
	public static EActivityType m_Type = EActivityType.PinJiu;
	public GameObject m_TmpTitilGbj;
	/// <summary>
	/// 最多显示几秒
	/// </summary>
	private float m_SurplusTime = 0.0f;
	private float m_Time;
	private int m_GetTitleIndex;

    public UIScrollView m_Scroview;
    public UIPanel m_Panel;

    private UIStarCallBack m_CallBack;

    private MTitleManager[] m_TitelManager = new MTitleManager[6];
	/// <summary>
	/// Null until InitTitle runs. It is read and raised by UIScores_Activities.OpenRewardPage.
	/// </summary>
	public static int[] m_IdsCount;

	protected void Start()
	{
		
	}

	/// <summary>
	/// Counts up from the reset in ChangePage. Once it passes m_SurplusTime, the callback fires and
	/// the screen closes.
	/// </summary>
	protected void Update()
	{
		m_Time += Time.deltaTime;
		if (m_Time > m_SurplusTime)
		{
            if (m_CallBack != null)
                m_CallBack();
            UIs.CloseUI<UIStar_Activities>();
		}
	}

	/// <summary>
	/// Builds six title rows, each 80 units below the previous one, with row 0 being the template
	/// itself.
	/// </summary>
	protected  override void OnLoadComplete()
	{
		base.OnLoadComplete();

		Twenty.Inst.InitCubePicData();

		GameObject tmpGbj;
		for (int j = 0; j < m_TitelManager.Length;j++ )
		{
			if( j == 0)
			{
				m_TitelManager[j] = m_TmpTitilGbj.GetComponent<MTitleManager>();
			}
			else 
			{
				tmpGbj = GameObject.Instantiate(m_TmpTitilGbj) as GameObject;
				tmpGbj.name = "Title"+ (j + 1).ToString();;
				tmpGbj.transform.parent = m_TmpTitilGbj.transform.parent;
				tmpGbj.LocalScale(Vector3.one);
				tmpGbj.LocalPostion(new Vector3(m_TmpTitilGbj.transform.localPosition.x, m_TmpTitilGbj.transform.localPosition.y - 80*j, 0));
				m_TitelManager[j] = tmpGbj.GetComponent<MTitleManager>();
			}
		}
	}

	protected  override void OnOpenUI(bool callByPrevius, object[] paramList)
	{
        base.OnOpenUI(callByPrevius, paramList);

        m_Type = paramList.Length > 0 ? (EActivityType)(byte)paramList[0] : 0;
        // Three seconds on screen unless OnClickExit cuts it short.
        m_SurplusTime = 3.0f;
        m_CallBack = paramList.Length > 1 ? (UIStarCallBack)paramList[1] : null;
        // Caches the title ids before ShowTitle looks them up.
        CheckTitle(m_Type);
        GetTitleIndex(m_Type);

        ChangePage();
	}

	/// <summary>
	/// Resets m_IdsCount and caches all four types. Types already cached keep their old ids.
	/// </summary>
	public static void InitTitle()
	{
		m_IdsCount = new int[m_GamesTypes.Length];
		GetTitleIds(EAchievementkind.WineFraction,EActivityType.PinJiu);
		GetTitleIds(EAchievementkind.SteelCombination,EActivityType.Steel);
		GetTitleIds(EAchievementkind.ClothesFraction,EActivityType.ClickAddOne);
		GetTitleIds(EAchievementkind.EyesightFraction,EActivityType.HeroEatHamburger);
		for(int i =0;i<m_GamesTypes.Length;i++)
		{
			m_IdsCount[i] = GetTitleIndex(m_GamesTypes[i]);
		}
	}

	/// <summary>
	/// Counts completed titles from the start of the list, skipping ids with no achievement data
	/// and stopping at the first incomplete one.
	/// </summary>
	private static int GetTitleIndex(EActivityType iType)
	{
		int iIndex = 0;
		if (!m_DicTitle.ContainsKey(iType))
		{
			D.Log("未設置稱號");
			return 0;
		}
		for (int i = 0; i < m_DicTitle[iType].Length; i++)
		{
			if (Singleton<Data>.Inst.achievementData2.ContainsKey(m_DicTitle[iType][i]))
			{
				if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Singleton<Data>.Inst.achievementData2[m_DicTitle[iType][i]].CompleteMark))
				{
					iIndex++;
				}
				else
				{
					break;
				}
			}
		}
		return iIndex;
	}

    /// <summary>
    /// 获得成就包括炫饭，划算，衣橱大盗，视力5.2的数据，采用字典保存
    /// </summary>
    /// <param name="iCondition"></param>
    /// <param name="iType"></param>
	private static void GetTitleIds(EAchievementkind iCondition, EActivityType iType)
	{
		// Repeat calls leave the first cached list in place.
		if (m_DicTitle.ContainsKey(iType))
		{
			return;
		}

		List<ushort> tmpListId = new List<ushort>();
		foreach (KeyValuePair<ushort, AchievementData2> kvp in Singleton<Data>.Inst.achievementData2)
		{
			if (kvp.Value.Condition == iCondition)
			{
				tmpListId.Add(kvp.Key);
			}
		}
		// Ids are kept in the order achievementData2 enumerates them, which is the order every
		// ladder uses.
		if (tmpListId.Count != 0)
		{
			m_DicTitle.Add(iType, tmpListId.ToArray());
		}
	}

	/// <summary>
	/// Fills the cache only for the four known types. Others are ignored.
	/// </summary>
	public static void CheckTitle(EActivityType iType)
	{
		if(!m_DicTitle.ContainsKey(iType))
		{
			switch (iType)
			{
				case EActivityType.PinJiu:
					GetTitleIds(EAchievementkind.WineFraction, iType);
					break;
				case EActivityType.Steel:
					GetTitleIds(EAchievementkind.SteelCombination, iType);
					break;
				case EActivityType.ClickAddOne:
					GetTitleIds(EAchievementkind.ClothesFraction, iType);
					break;
				case EActivityType.HeroEatHamburger:
					GetTitleIds(EAchievementkind.EyesightFraction, iType);
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Sets the activity name and condition text, fills the rows, and restarts the countdown.
	/// </summary>
	public void ChangePage()
	{
        switch (m_Type)
        {
            case EActivityType.PinJiu:
                m_LabelActionName.text = Text.Get(305);
                m_LabelCondition.text = Text.Get(239);
                break;
			case EActivityType.Steel:
				m_LabelActionName.text = Text.Get(352);
                m_LabelCondition.text = Text.Get(560002);
                break;
            case EActivityType.ClickAddOne:
                m_LabelActionName.text = Text.Get(435);
                m_LabelCondition.text = Text.Get(384);
                break;
            case EActivityType.HeroEatHamburger:
                m_LabelActionName.text = Text.Get(523);
                m_LabelCondition.text = Text.Get(230);
                break;
            default:
                break;
        }
        ShowTitle();
        // The main interface and chat are reopened by UIScores_Activities.OnClick_RewardOK.
        UIs.CloseUI<UIMain_interface>();
        UIs.CloseUI<UIChat>();
        m_Panel.clipOffset = new Vector2(0f, 0f);
		m_Time = 0;
	}

	/// <summary>
	/// Shows a window of at most six titles starting at the newest one earned.
	/// </summary>
	public void ShowTitle()
	{
		if (!m_DicTitle.ContainsKey(m_Type))
		{
			D.Log("錯誤,未設置稱號");
			return;
		}
		m_GetTitleIndex = GetTitleIndex(m_Type);
		bool iFlag = false;
		int tmpTitleCount = 6;
		tmpTitleCount = m_DicTitle[m_Type].Length;
		
		byte tmpPanelChildIndex = 0;

		//当前进行到的称号
		int tmpMin = Mathf.Max(m_GetTitleIndex, 1);
		// Example with 3 earned out of 10: j runs 2 to 7, giving six rows. With 0 earned: j runs 0
		// to 4, giving five rows.
		int tmpMax = Mathf.Min(m_GetTitleIndex + 5, tmpTitleCount);
		//小于最小时,第一个设置为最小
		for (int j = tmpMin - 1; j < tmpMax; j++)
		{
			m_TitelManager[tmpPanelChildIndex].gameObject.SetActive(true);
			// Only the first row can be marked reached, and only when at least one title is
			// complete.
			if (tmpPanelChildIndex == 0 && m_GetTitleIndex > 0)
			{
				iFlag = true;
			}
			else
			{
				iFlag = false;
			}
			m_TitelManager[tmpPanelChildIndex].Init(m_Type, Singleton<Data>.Inst.achievementData2[m_DicTitle[m_Type][j]], iFlag);
			tmpPanelChildIndex++;
		}
		
		// Rows left over from an earlier, longer display are hidden across all title slots.
		if (tmpPanelChildIndex != m_TitelManager.Length)
		{
			for (int i = tmpPanelChildIndex; i < m_TitelManager.Length; i++)
			{
				m_TitelManager[i].gameObject.SetActive(false);
			}
		}
	}

    public void OnClickExit()
    {
        // Pushes the timer past any limit, so the next Update runs the callback and closes the
        // screen.
        m_Time = 999f;
    }
}
