/*
 * Bridges the game to a native Android launcher class through AndroidJavaClass for login, logout,
 * account binding, billing, event and purchase tracking, customer support and sharing. Each method
 * fetches the current Unity activity, stores it in activityContext, and passes it to a static
 * method of the launcher class. The using blocks dispose the Java class handles after each call.
 * The values sent are built from the login account and server in Role and from the Data tables.
 */
using UnityEngine;
using Newtonsoft.Json;

public class SDKFunction : Singleton<SDKFunction>
{
    private AndroidJavaObject activityContext = null;
    public byte m_FreeMycardCompleteLevel = (byte)5;
    /// <summary>
    /// Game type code placed in the deposit key built by SDKDeposit.
    /// </summary>
    private byte depositGameType = (byte) 65;

    public void SDKLogin()
	{
        // activityContext is fetched again on every call, so each call uses the activity that is
        // current at that moment.
        using( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
        {
            activityContext = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
            using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.jaldarex.eldevik.Launcher" ) )
            {
                if( javaClass != null )
                {
                    javaClass.CallStatic( "Login", activityContext );
                }
            }
        }
    }

    public void SDKLogout()
    {
        using( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
        {
            activityContext = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
            using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.jaldarex.eldevik.Launcher" ) )
            {
                if( javaClass != null )
                {
                    javaClass.CallStatic( "LogoutAccount", activityContext );
                }
            }
        }
    }

    public void CallBinding()
    {
        using( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
        {
            activityContext = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
            using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.jaldarex.eldevik.Launcher" ) )
            {
                if( javaClass != null )
                {
                    javaClass.CallStatic( "Binding", activityContext );
                }
            }
        }
    }

    public void SDKDeposit()
    {
        // The deposit key joins the account name before any '@', the game type, the server group
        // and the server id with underscores; e.g. account abc, group 2, server 7 gives
        // abc_65_2_7.
        string parseStr = Singleton<Role>.Inst.loginAccount.Split('@')[0] + "_" + depositGameType + "_" + Singleton<Role>.Inst.loginServerGroup + "_" + Singleton<Role>.Inst.loginServerId;
        Debug.Log("ParseStr = " + parseStr);
		using( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
        {
            activityContext = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
            using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.jaldarex.eldevik.Launcher" ) )
            {
                if( javaClass != null )
                {
                    javaClass.CallStatic( "Billing", string.Empty, parseStr, activityContext );
                }
            }
        }
    }
    public void SDKFreeMycardMissonComplete()
    {
        using( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
        {
            activityContext = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
            using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.jaldarex.eldevik.Launcher" ) )
            {
                if( javaClass != null )
                {
                    javaClass.CallStatic( "FreeMycardMissonComplete", activityContext );
                }
            }
        }
    }

    public void SendEvent( string iKey, string iEventName, string iDetail )
    {
		using( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			activityContext = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
			using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.jaldarex.eldevik.Launcher" ) )
			{
				if( javaClass != null )
				{
					// Key and event name are both prefixed with sd_ and suffixed with the login
					// account, so events are tagged per account.
					javaClass.CallStatic( "recordEvent", activityContext, "sd_"+iKey+"_"+Singleton<Role>.Inst.loginAccount, "sd_"+iEventName+"_"+Singleton<Role>.Inst.loginAccount, iDetail );
				}
			}
		}
    }

	public void recordCharge( object iObj )
	{
		// Expects a GooglePurchase boxed as object; the cast throws for any other type.
		GooglePurchase iGooglePurchase = (GooglePurchase)iObj;

		IAGoldData data = new IAGoldData();
		// Product index i maps to iaGoldData key i + 1. With no match, data stays a default
		// IAGoldData; with duplicate ids, the last match wins.
		for (byte i = 0; i < Singleton<PluginManager>.Inst.mCashFlowItem.Length; i++) 
		{
			if (string.Equals(Singleton<PluginManager>.Inst.mCashFlowItem[i], iGooglePurchase.productId)) {
				data = Singleton<Data>.Inst.iaGoldData[(byte)(i+1)];
			}
		}
		
		
		using( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			activityContext = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
			using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.jaldarex.eldevik.Launcher" ) )
			{
				if( javaClass != null )
				{
					// Sends an event name built from the account, pay kind and localized title,
					// along with the serialized purchase, a quantity of 1 and the price as a
					// float.
					javaClass.CallStatic( "recordCharge", activityContext, "sd_Purchase_"+Singleton<Role>.Inst.loginAccount+"_"+data.GetPayKind()+"_"+Text.Get(data.titleID), Text.Get(data.titleID), JsonConvert.SerializeObject(iGooglePurchase), data.GetPayKind(), 1 ,(float)data.price);
				}
			}
		}
	}

    //呼叫此功能：聯絡客服
    public void callFbMessager()
    {
        using( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
        {
            activityContext = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
            using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.jaldarex.eldevik.Launcher" ) )
            {
                if( javaClass != null )
                {
                    javaClass.CallStatic( "OnlineServices", activityContext );
                }
            }
        }
    }

	public void ShareLinkToFB (ushort iChapterID)
	{
		// An unknown chapter id returns without calling native code.
		if (!Singleton<Data>.Inst.m_RecallData.ContainsKey(iChapterID))
			return;

		using( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			activityContext = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
			using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.jaldarex.eldevik.Launcher" ) )
			{
				if( javaClass != null )
				{
					// Passes a fixed landing link together with the chapter's icon address and
					// localized titles from the recall table.
					javaClass.CallStatic( "ShareLinkToFb", activityContext,"http://apps.jaldarex.com/wx2/reurl/fbfans.aspx", Singleton<Data>.Inst.m_RecallData[iChapterID].ShareIconURL, Text.Get(Singleton<Data>.Inst.m_RecallData[iChapterID].ShareMainTitle),Text.Get(Singleton<Data>.Inst.m_RecallData[iChapterID].ShareSecondTitle));
				}
			}
		}
	}

	public void SendFreeMyCardComplete()
	{
		using( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			activityContext = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
			using( AndroidJavaClass javaClass = new AndroidJavaClass( "com.jaldarex.eldevik.Launcher" ) )
			{
				if( javaClass != null )
				{
					// Makes the same native call as SDKFreeMycardMissonComplete.
					javaClass.CallStatic( "FreeMycardMissonComplete", activityContext );
				}
			}
		}
	}
}
