using UnityEngine;
using System;
#if UNITY_IPHONE
#endif
public static class TalkingData
{

    public enum EventKind
    {
        None,           //空值
        ChooseCareer,   //选择职业
        SkillLvUp,      //技能升级
    }


    public static void Start()
    {
    }

    public static void End()
    {
    }

    public static void InitRole()
    {
	}

    //當角色升級時，設置新的等級
    public static void SetLevel()
    {
	}

    public static void BeginGoogleSavePoint(object purchase, string[] mCashFlowItem)
    {
	}

    public static string GetCurrentMoneyString(IAGoldData iData)
    {
        string tCurType = "USD";
        if(iData.currency == (uint)Consts.CurrencysType.cST_CTW)
        {
            tCurType = "TWD";
        }
        else if(iData.currency == (uint)Consts.CurrencysType.cST_CUS)
        {
            tCurType = "USD";
        }
        else if(iData.currency == (uint)Consts.CurrencysType.cST_CHK)
        {
            tCurType = "HKD";
        }
        return tCurType;
    }

    //支付成功或存在支付校驗直接成功
    public static void SavePointSucess()
    {
    }

    public static void PurchaseUiSell(UInt16 uiSellId, int num, double price)
    {
    }

    public static void PurchaseStore(UInt16 itemId, int num, double price)
    {
        ItemData tItemData;
        if (!Singleton<Data>.Inst.itemData.TryGetValue(itemId, out tItemData))
            return;
    }

    public static void BeginMission(string missionName)
    {
	}

    public static void CompleteMission(string missionName)
    {
    }

    public static void BeginStage(string iStageType, string stageName, string level)
    {
    }

    public static void CompleteStage(string iStageType, string stageName, string level)
    {
    }

    public static void FailedMission(string missionName, string failReason)
    {
    }

    public static void FailedStage(string iStageType, string stageName, string level, string failReason)
    {
    }

    public static void SetEvent(object[] value)
    {
    }
}
