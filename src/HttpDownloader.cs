/*
 * Wraps one asynchronous HTTP request in a state machine that the owner polls. StartDownload
 * starts the request, and RespCallback, which runs as the request's async callback, moves the
 * state from Connecting to either Connected or Error. The owner then calls AsyncRead and
 * GetReadData in turn, which move the state through Connected, Reading and HasRead, until
 * ReadCallBack sees the end of the stream and sets Done. Every chunk lands in the same buffer, so
 * each chunk must be taken with GetReadData before the next AsyncRead overwrites it. Close aborts
 * a pending connect and releases the response.
 */
using System;
using System.IO;
using System.Net;

public class HttpDownloader
{
    /// <summary>
    /// Written by the async callbacks as well as by the caller; callers learn of progress by
    /// polling this field.
    /// </summary>
    public HttpDownloadState    state;              // 状态
	public string				targeturl;			// 目标URL
    public string               error;              // 错误描述
	/// <summary>
	/// Running total of bytes delivered by ReadCallBack; StartDownload resets it to 0.
	/// </summary>
	public int					downloadedSize;		// 已下载附件大小
	/// <summary>
	/// Cast from the response's ContentLength, so an unknown length (-1) stays negative, and
	/// ReadCallBack then skips the size check at end of stream.
	/// </summary>
	public int					contentLength;		// 附件总大小

    /// <summary>
    /// Byte count of the most recent completed read; GetReadData hands it out as the valid length
    /// of m_bufferRead.
    /// </summary>
    private int                 m_read;             // 上次接收的数据字节数
    private int                 m_bufferSize;       // 读取缓冲区大小
    /// <summary>
    /// One buffer reused for every read, so a HasRead chunk is only valid until the next AsyncRead.
    /// </summary>
    private byte[]              m_bufferRead;       // 读取缓冲区

    private WebRequest          m_request;          // request
    private WebResponse         m_response;         // response
    private Stream              m_streamResponse;   // response流

    public HttpDownloader(int bufsize)
    {
        state        = HttpDownloadState.None;
        m_bufferSize = bufsize;
        m_bufferRead = new byte[m_bufferSize];

        m_request = null;
        m_response = null;
        m_streamResponse = null;
    }

    // 连接应答
    private void RespCallback(IAsyncResult result)
    {
        try
        {
            // EndGetResponse throws WebException on protocol errors, so those failures arrive in
            // the catch block rather than the status check below.
            m_response = m_request.EndGetResponse(result);

            // The connect is only completed if the state was not changed meanwhile; after Abort
            // the state is already Error and the response is just closed below.
            if (state == HttpDownloadState.Connecting)
            {
                if (m_response is HttpWebResponse)
                {
                    HttpWebResponse httpres = (HttpWebResponse)m_response;
                    if (httpres.StatusCode == HttpStatusCode.OK)
                    {
                        // Example: a 5000-byte body gives contentLength 5000, and ReadCallBack
                        // later requires downloadedSize to reach exactly 5000.
                        contentLength = (int)httpres.ContentLength;
                        m_streamResponse = httpres.GetResponseStream();
                        state = HttpDownloadState.Connected;
                    }
                    else
                    {
                        error = "http err: " + httpres.StatusCode;
                        state = HttpDownloadState.Error;
                    }
                }                
                else
                {
                    contentLength = (int)m_response.ContentLength;
                    m_streamResponse = m_response.GetResponseStream();
                    state = HttpDownloadState.Connected;
                }
            }

            // Any response that was not promoted to Connected is closed here so that it does not
            // hold its connection.
            if (state != HttpDownloadState.Connected && m_response != null)
            {
                m_response.Close();
                m_response = null;
            }

        }
        catch (Exception ex)
        {
            error = ex.Message;
            state = HttpDownloadState.Error;
            // A WebException may carry the server's response, which is closed so that its
            // connection is released.
            WebException wex = ex as WebException;
            if (wex != null && wex.Response != null)
                wex.Response.Close();
        }
    }

    // 接收数据（异步）
    private void ReadCallBack(IAsyncResult result)
    {
        try
        {
            m_read = m_streamResponse.EndRead(result);
            
            // A result that arrives after the state has changed is ignored.
            if (state == HttpDownloadState.Reading)
            {
                if (m_read > 0)
                {
                    downloadedSize += m_read;
                    state = HttpDownloadState.HasRead;
                }
                else if (m_read == 0)
                {
                    // A zero-byte read means end of stream. With an unknown length (<= 0) any
                    // total is accepted; otherwise, for example, 5000 expected but 4096 received
                    // becomes an error.
                    if (contentLength <= 0 || contentLength == downloadedSize)
                    {
                        state = HttpDownloadState.Done;
                    }
                    else
                    {
                        error = "downloaded size error";
                        state = HttpDownloadState.Error;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            error = ex.Message;
            state = HttpDownloadState.Error;
        }
    }



    // 开始连接
    public void StartDownload(String url)
    {
        // Each instance downloads only once; once the state has left None, later calls are
        // ignored.
        if (state != HttpDownloadState.None)
            return;

        try
        {

			downloadedSize = 0;
			targeturl = url;
            m_request = WebRequest.Create(url);

            // The state is set before BeginGetResponse because the callback may run, and test for
            // Connecting, before this method returns.
            state = HttpDownloadState.Connecting;
            m_request.BeginGetResponse(RespCallback, null);
        }
        catch (Exception ex)
        {
            error = ex.Message;
            state = HttpDownloadState.Error;
        }
    }
    // 开始读应答数据
    public void AsyncRead()
    {
        // A read is only issued from Connected, so a chunk waiting in HasRead is not overwritten
        // before GetReadData takes it.
        if (state == HttpDownloadState.Connected)
        {
            state = HttpDownloadState.Reading;
            try
            {
                m_streamResponse.BeginRead(m_bufferRead, 0, m_bufferSize, ReadCallBack, null);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                state = HttpDownloadState.Error;
            }
        }
    }
    // 获取接收到的数据
    public bool GetReadData(out byte[] data, out int sz)
    {
        data = null;
        sz = 0;
        // Returns true with the shared buffer and the chunk length, and moves back to Connected so
        // the next AsyncRead can run. On Done it returns true with null data and size 0.
        if (state == HttpDownloadState.HasRead)
        {
            data = m_bufferRead;
            sz = m_read;
            state = HttpDownloadState.Connected;
            return true;
        }
        else if (state == HttpDownloadState.Done)
            return true;
        return false;
    }
    // 中止
    public void Abort()
    {
        // Only a pending connect is aborted; once connected, nothing is cancelled here.
        if (state == HttpDownloadState.Connecting)
        {
            error = "http Aborted";
            state = HttpDownloadState.Error;
            try
            {
                m_request.Abort();
            }
            catch (System.Exception ex)
            {
                error = ex.Message;
                state = HttpDownloadState.Error;
            }
        }
    }
    // 关闭
    public void Close()
    {
        // Abort runs first, so a connect callback that is still pending sees Error and closes its
        // own response.
        Abort();
        m_request = null;
        if (m_response != null)
        {
            try
            {
                m_response.Close();
            }
            catch
            {
            }
            m_response = null;
        }
        // The stream is not closed directly, because closing m_response above closes it.
        m_streamResponse = null;
    }
}
