/*
 * Gets a push registration ID on Android and sends it once to the game server. GetDeviceToken
 * starts the plugin, and the ID arrives later through the DcGCMManager event. The handlers for
 * that event are attached in OnEnable and detached in OnDisable. SendDeviceTokenToServer does
 * nothing until an ID has been stored, and m_IsSendToken stops a second send.
 */
using UnityEngine;

public class WLDcGCM : MonoSingleton<WLDcGCM>
{
    public const int IOS_CHECK_TOKEN_TIME = 30;

    public bool m_IsSendToken;
    private float m_CountTime;
    private string m_Id = "YOUR_GCM_SENDER_ID";
    private string m_DeviceToken = string.Empty;

    /// <summary>
    /// 初始化設置 DeviceToken
    /// </summary>
    public void GetDeviceToken()
    {
        // 僅於 Android 平台初始化
        if (Application.platform == RuntimePlatform.Android)
        {
            DcGCM.Init(m_Id);
            DcGCM.RegistrationId();
        }
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        DcGCMManager.onGetRegIdEvent += onGetRegId;
        DcGCMManager.onUnRegIdEvent += onUnRegId;
        DcGCMManager.onErrorEvent += onError;
        DcGCMManager.onRecoverableErrorEvent += onRecoverableError;
    }

    private void OnDisable()
    {
        DcGCMManager.onGetRegIdEvent -= onGetRegId;
        DcGCMManager.onUnRegIdEvent -= onUnRegId;
        DcGCMManager.onErrorEvent -= onError;
        DcGCMManager.onRecoverableErrorEvent -= onRecoverableError;
    }

    private void onGetRegId(string rId)
    {
        // This is the only place the token is set; until it runs, SendDeviceTokenToServer returns
        // early.
        m_DeviceToken = rId;
    }

    private void onUnRegId(string rId)
    {

    }

    private void onError(string errorId)
    {

    }

    private void onRecoverableError(string errorId)
    {

    }

    public void SendDeviceTokenToServer()
    {
        //遊戲 server version_other 差異不大，都是用 false
        if (m_DeviceToken.Equals(string.Empty))
        {
            return;
        }

        // m_IsSendToken is public, so setting it back to false lets the next call send the token
        // again.
        if (!m_IsSendToken)
        {
            byte _notifyStatus = 1;

            Packet pk = new Packet();
            
            // The packet layout is the status byte followed by the token string, in this order.
            pk.Add(_notifyStatus);
            pk.Add(m_DeviceToken);
            ClientSocket.Send((byte)EProtocol.Delegate, (byte)ECharacter.GCM_Token, pk, false);

            m_IsSendToken = true;
        }
    }

}
