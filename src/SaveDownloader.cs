/*
 * Drives an HttpDownloader from a Unity coroutine and writes the received body to a file,
 * optionally inflating it on the fly through ZSectionDecomp. StartDownload creates a new instance
 * for each attempt, calls DownloadThenSave once, then polls CheckUpdate every frame until it
 * returns true. CheckUpdate reacts to the downloader's state: it opens the file on the first
 * connect, issues reads, writes chunks and checks timeouts. Results and progress reach the caller
 * through a shared AsyncRes object. StartGeDLFileSize follows the same connect path but stops as
 * soon as the response length is known.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class SaveDownloader
{
	// 读Zlib的缓冲区大小
	private const int zip_buffer_size = 16384;
	// 读http的缓冲区大小
	private const int http_buffer_size = 131072;

	// 目标url
	public string targeturl;
	// 保存的文件名
	public string savefile;

	private bool isZip;					// 是否压缩数据
	private ZSectionDecomp zd;			// 解压对象
	private FileStream saveStream;		// 保存的流
	private HttpDownloader htd;			// HttpDownloader
	/// <summary>
	/// Time.time when the connect started; compared with AsyncRes.connTimeout while Connecting.
	/// </summary>
	private float startTime;			// 最初连接计时
	/// <summary>
	/// Refreshed each time a read is issued, so the read timeout measures time since the last
	/// AsyncRead.
	/// </summary>
	private float rcvTime;				// 最近接收计时

	public SaveDownloader()
	{
	}

	// 下载并保存
	private void DownloadThenSave(string tgurl, string dstfile, bool iscomp)
	{
		targeturl = tgurl;
		savefile = dstfile;

		isZip = iscomp;
		htd = new HttpDownloader(http_buffer_size);
		htd.StartDownload(targeturl);
		startTime = Time.time;
	}

	// 有更新时检查
	private bool CheckUpdate(AsyncRes res)
	{
		bool isfinish = false;
		switch (htd.state)
		{
			case HttpDownloadState.Connecting:
				if (res.connTimeout > 0 && Time.time > startTime + res.connTimeout)
				{
					isfinish = true;
					res._error = "connect timeout";
					Debug.LogWarning(res._error);
				}
				break;
			case HttpDownloadState.Connected :
				// The file is opened only on the first Connected state; later Connected states,
				// one after each chunk, just issue the next read.
				if (saveStream == null)
				{
					res._contentLen = htd.contentLength;
					try	// 建立保存流
					{
						// FileMode.Create truncates any existing file, so each retry starts the
						// file over.
						saveStream = new FileStream(savefile, FileMode.Create);
						if (isZip)
						{
							// In compressed mode the decompressor takes saveStream and writes the
							// inflated bytes to it.
							zd = new ZSectionDecomp(zip_buffer_size, saveStream);
						}
					}
					catch (Exception ex)
					{
						res._error = ex.Message;
						// Returns at once without setting isfinish; the error still ends the
						// attempt, and the retry loop may try again.
						return true;
					}
				}
				rcvTime = Time.time;
				htd.AsyncRead();
				break;
			case HttpDownloadState.Reading :
				if (res.readTimeout > 0 && Time.time > rcvTime + res.readTimeout)
				{
					isfinish = true;
					res._error = "read timeout";
					Debug.LogWarning(res._error);
				}
				break;
			case HttpDownloadState.HasRead :
				{
					res._downloadLen = htd.downloadedSize;
					byte[] data;
					int sz;
					// GetReadData returns the chunk and puts the downloader back in Connected, so
					// the next poll issues another read.
					if (htd.GetReadData(out data, out sz))
					{
						try
						{
							if (isZip)
							{
								zd.Write(data, 0, sz);
							}
							else
							{
								saveStream.Write(data, 0, sz);
							}
						}
                        catch (System.Exception ex)
                        {
                            isfinish = true;
							res._error = ex.Message;
						}
					}
				}
				break;
			case HttpDownloadState.Done :
				res._downloadLen = htd.downloadedSize;
				isfinish = true;
				res._error = null;
				break;
			case HttpDownloadState.Error:
				isfinish = true;
				res._error = htd.error;
				break;
		}
		return isfinish;
	}

	// 关闭所有
	private void Close()
	{
		if (htd != null)
		{
			htd.Close();
			htd = null;
		}
		// The decompressor's Close also closes saveStream, so here the field is only cleared and
		// the stream is not closed a second time.
		if (zd != null)
		{
			zd.Close();
			zd = null;
			saveStream = null;
		}
        else if (saveStream != null)
        {
            saveStream.Flush();
            saveStream.Close();
            saveStream = null;
        }
	}

	#region ------ 下载保存的Coroutine ------

	/// <summary>
	/// 异步下载保存结果类
	/// </summary>
	public class AsyncRes
	{
		/// <summary>
		/// ------ 内部字段，无需初始化 ------
		/// </summary>
		internal bool _isdone;
		internal string _error;
		internal int _contentLen;			// 附件的总长度，未知情况是0
		internal int _downloadLen;			// 已下载大小

		// = 0 为不超时
		public float connTimeout;			// 连接超时
		public float readTimeout;			// 读取超时
		/// <summary>
		/// Checked by the coroutine every frame; a cancelled attempt is closed and no retry
		/// follows.
		/// </summary>
		public bool isCancel;				// 手动停止

		// 下载是否完成（出错也算）
		public bool isDone { get { return _isdone; } }
		// 下载错误描述
		public string error { get { return _error; } }

		// 总附件的长度
		public int contentLength { get { return _contentLen; } }
		// 已下载数据的长度
		public int downloadedSize { get { return _downloadLen; } }
	}

	// 下载URL指向的数据保存的Coroutine
	public static IEnumerator StartDownload(AsyncRes res, string tgurl, string dstfile, bool iscomp, int retrynum)
	{
		res._isdone = false;
		// Makes retrynum + 1 attempts; for example, retrynum 2 allows three.
		for(int i=0;i<=retrynum;++i)
		{
			res._error = null;
			SaveDownloader sd = new SaveDownloader();
			sd.DownloadThenSave(tgurl, dstfile, iscomp);
			// Yields one frame so the connect can start before the first poll.
			yield return null;

			while (!sd.CheckUpdate(res) && !res.isCancel)
			{
				yield return null;
			}
			yield return null;
			try
			{
				sd.Close();
			}
			catch (Exception ex)
			{
				res._error = ex.Message;
			}
			// Stops on success or cancel; otherwise _error stays set until the next attempt clears
			// it.
			if (res.isCancel || res._error == null)
				break;
			yield return null;
		}
		res._isdone = true;
	}

	//获取下载文件的大小
	public static IEnumerator StartGeDLFileSize(AsyncRes res, string tgurl, string dstfile, bool iscomp)
	{
		res._isdone = false;
		res._error = null;
		SaveDownloader sd = new SaveDownloader();
		sd.DownloadThenSave(tgurl, dstfile, iscomp);
		yield return null;

		// There is no cancel check here; the loop ends only on a timeout, an error or reaching
		// Connected.
		while (!sd.CheckFileSizeUpdate(res))
		{
			yield return null;
		}
		yield return null;
		try
		{
			sd.Close();
		}
		catch (Exception ex)
		{
			res._error = ex.Message;
		}
		res._isdone = true;
	}

	private bool CheckFileSizeUpdate(AsyncRes res)
	{
		bool isfinish = false;
		switch (htd.state)
		{
			case HttpDownloadState.Connecting:
				if (res.connTimeout > 0 && Time.time > startTime + res.connTimeout)
				{
					isfinish = true;
					res._error = "connect timeout";
					Debug.LogWarning(res._error);
				}
				break;
			case HttpDownloadState.Connected:
				// A positive length ends the poll; an unknown length also finishes, leaving
				// _contentLen non-positive and _error null.
				res._contentLen = htd.contentLength;
				if (res._contentLen > 0)
					return true;
				isfinish = true;
				break;
			case HttpDownloadState.Error:
				isfinish = true;
				res._error = htd.error;
				break;
		}
		return isfinish;
	}

	#endregion
}
