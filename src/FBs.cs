/*
 * Wraps the Facebook SDK behind a singleton for login, logout, feed posts and screenshot uploads.
 * Each async operation shows a waiting UI, stores the caller's callback in a field, and lets the
 * SDK callback close the waiting UI, report a bool and clear the stored callback. Feed and image
 * sharing log in first when needed and resume once login finishes. Image sharing captures the
 * screen in a coroutine, saves it as a PNG and uploads the same bytes, with a flag that blocks
 * overlapping uploads.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Facebook;

public class FBs : Singleton<FBs>
{
    public string AppId { get { return FB.AppId; }}
    public string UserId { get { return FB.UserId; }}
    public string AccessToken { get { return FB.AccessToken; }}
    public bool IsLoggedIn { get { return FB.IsLoggedIn; }}

	public void FBInit()
    {
        FB.Init(FBInitCallback);
    }

    /// <summary>
    /// Runs once the SDK has initialised; it skips ActivateApp when the URL-escaped
    /// operating-system string contains either listed substring.
    /// </summary>
    void FBInitCallback()
    {
        if (WWW.EscapeURL(SystemInfo.operatingSystem).Contains("4.0.3") || WWW.EscapeURL(SystemInfo.operatingSystem).Contains("4.0.4"))
        {
            return;
        }
        FB.ActivateApp();
    }

    public void Logout()
    {
        if (FB.IsLoggedIn)
        {
            FB.Logout();
        }   
    }

#region Login
    /// <summary>
    /// Callers that arrive while a login is pending are chained with +=, so all of them fire
    /// together once, then the field is reset to null.
    /// </summary>
    FBCallback loginCallback;
    public delegate void FBCallback(bool result);
    public void Login(FBCallback callback = null)
    {
        // An existing session is not queued: the callback runs at once with true.
        if (!FB.IsLoggedIn)
        {
            Inst.loginCallback += callback;
            UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.FacebookSDK);
            // This asks for the "publish_actions" permission, while the login started from Feed
            // passes an empty permission string.
            FB.Login("publish_actions", LoginCallback);
        }
        else
        {
            if (callback != null)
                callback(FB.IsLoggedIn);
        }
    }

    void LoginCallback(FBResult result)
    {
        UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.FacebookSDK);

        // Passes FB.IsLoggedIn rather than anything read from result, so a cancelled or failed
        // login reports false.
        if (Inst.loginCallback != null)
        {
            Inst.loginCallback(FB.IsLoggedIn);
            Inst.loginCallback = null;
        }
    }
#endregion

#region Feed
    FBCallback feedCallback;
    /// <summary>
    /// Holds a Feed request's arguments so the post can be replayed after a login the request
    /// itself started.
    /// </summary>
    public class FeedData
    {
        public string toId = string.Empty;
        public string link = string.Empty;
        public string linkName = string.Empty;
        public string linkCaption = string.Empty;
        public string linkDescription = string.Empty;
        public string picture = string.Empty;
        public string mediaSource = string.Empty;
        public string actionName = string.Empty;
        public string actionLink = string.Empty;
        public string reference = string.Empty;
        public FacebookDelegate callback;
        public FeedData(string toId = "",
            string link = "",
            string linkName = "",
            string linkCaption = "",
            string linkDescription = "",
            string picture = "",
            string mediaSource = "",
            string actionName = "",
            string actionLink = "",
            string reference = "",
            FacebookDelegate callback = null)
        {
            this.toId = toId;
            this.link = link;
            this.linkName = linkName;
            this.linkCaption = linkCaption;
            this.linkDescription = linkDescription;
            this.picture = picture;
            this.mediaSource = mediaSource;
            this.actionName = actionName;
            this.actionLink = actionLink;
            this.reference = reference;
            this.callback = callback;
        }
    }

    FeedData feedData;

    public void Feed(string toId = "",
                     string link = "", 
                     string linkName = "",
                     string linkCaption = "",
                     string linkDescription = "",
                     string picture = "",
                     string mediaSource = "",
                     string actionName = "", 
                     string actionLink = "",
                     string reference = "",
                     FBCallback callback = null)
    {
        // The callback is chained before the branch, so either path reports through FeedCallback,
        // or through FeedLoginCallback when login fails.
        feedCallback += callback;
        if (FB.IsLoggedIn)
        {
            UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.FacebookSDK);
            FB.Feed(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, callback: FeedCallback);
        }
        else
        {
            feedData = new FeedData(toId,
            link, 
             linkName,
             linkCaption,
             linkDescription,
             picture,
             mediaSource,
             actionName, 
             actionLink,
             reference);
            // FeedCallback is used instead of the caller's delegate, so a replayed post reports
            // the same way as a direct one.
            feedData.callback = FeedCallback;

            UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.FacebookSDK);
            // The waiting UI opened here is closed in FeedLoginCallback, which reopens it before
            // replaying the post.
            FB.Login(string.Empty, FeedLoginCallback);
        }
    }

    void FeedLoginCallback(FBResult result)
    {
        UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.FacebookSDK);

        // A failed login ends the request with false; the stored feed data is not posted.
        if(!FB.IsLoggedIn)
        {
            if (Inst.feedCallback != null)
            {
                Inst.feedCallback(false);
                Inst.feedCallback = null;
            }
        }else
        {
            if (feedData != null)
            {
                UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.FacebookSDK);
                FB.Feed(
                 feedData.toId,
                 feedData.link, 
                 feedData.linkName,
                 feedData.linkCaption,
                 feedData.linkDescription,
                 feedData.picture,
                 feedData.mediaSource,
                 feedData.actionName, 
                 feedData.actionLink,
                 feedData.reference,
                 callback: feedData.callback);
            }
        }
    }

    void FeedCallback(FBResult result)
    {
        UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.FacebookSDK);

        if (Inst.feedCallback != null)
        {
            // Success means the SDK returned a null or empty Error string.
            Inst.feedCallback(string.IsNullOrEmpty(result.Error));
            Inst.feedCallback = null;
        }
    }
#endregion

#region 发送图片
    private bool m_IsShareImage = false;  //是否正在发送图片
    private string m_Message;              //发送的图片的消息体

    /// <summary>
    /// The message is kept in a field because ShareImageToFB may start later, after the login
    /// callback returns.
    /// </summary>
    public void PostImage(string iMessage = "")
    {
        m_Message = iMessage;
        if (FB.IsLoggedIn) //如果已经登陆了就发送
        {
            CoroutineMgr.StartCoroutineEx(ShareImageToFB());
        }
        else
        {
            Login(SharePicLoginResult);
        }
    }

    public void SharePicLoginResult(bool result)
    {
        if (result)//登陆成功就发送
        {
            CoroutineMgr.StartCoroutineEx(ShareImageToFB());
        }
        else//没有登陆就修改状态
        {
            // Clears the in-progress flag after a failed login so a later PostImage can run.
            m_IsShareImage = false;
        }
    }

    IEnumerator ShareImageToFB()
    {
        // Stops a second share while one is in progress; the flag is cleared only in
        // ShareImageToFBResult or after a failed login.
        if (m_IsShareImage)
            yield break;

        m_IsShareImage = true;
        if (UIs.Visible<UIRecord>())
        {
            // Hides the full-screen controller and waits 0.25 seconds so it is not in the
            // screenshot.
            UIs.GetUI<UIRecord>().m_Transform_FullScreenController.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.25f);
        }
        // ReadPixels reads the current render target, so the capture waits until the frame has
        // been fully drawn.
        yield return new WaitForEndOfFrame(); // 等待渲染线程结束

        // The file time makes the saved file's name differ between shares.
        string _FileName = System.DateTime.Now.ToFileTime() + ".png";
        Texture2D _ScreenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true); //创建截图所需的图片格式
        _ScreenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        _ScreenTexture.Apply();
        // The share-waiting indicator is turned on only after the pixels are read, so it does not
        // appear in the image.
        if (UIs.Visible<UIRecord>())
            UIs.GetUI<UIRecord>().m_Transform_ShareWaiting.gameObject.SetActive(true);
        byte[] _DataToSave = _ScreenTexture.EncodeToPNG();
        string _Destination = Path.Combine(Application.persistentDataPath, _FileName);
        File.WriteAllBytes(_Destination, _DataToSave);
        //发送截图信息
        WWWForm _FormData = new WWWForm();
        // The PNG bytes saved to disk are also sent as the multipart "image" field, along with the
        // stored message.
        _FormData.AddBinaryData("image", _DataToSave, "image.png");
        _FormData.AddField("message", m_Message);
        FB.API("me/photos", Facebook.HttpMethod.POST, ShareImageToFBResult, _FormData);

    }

    public void ShareImageToFBResult(FBResult iResult)
    {
        // The flag is cleared before the result is checked, so both failure and success allow a
        // new share.
        m_IsShareImage = false;
        // An error string that is not empty counts as failure; the result is shown only while
        // UIRecord is visible.
        if (iResult.Error != null && iResult.Error.Length > 0)
        {
            //分享失败
            if (UIs.Visible<UIRecord>())
                UIs.GetUI<UIRecord>().ShareToFacebookResult(false);
            return;
        }

        //分享成功
        if (UIs.Visible<UIRecord>())
            UIs.GetUI<UIRecord>().ShareToFacebookResult(true);
    }
#endregion
}
