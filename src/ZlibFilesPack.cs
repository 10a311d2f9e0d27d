/*
 * Builds a single pack of zlib-compressed files and, on the download side, unpacks it into a
 * directory while it streams in. A pack starts with a little-endian int32 header size and a file
 * count, followed by each file's length-prefixed UTF-8 name and its compressed and raw sizes, then
 * all compressed bodies back to back in header order. GeneratePack writes this layout. On
 * download, StartDownload polls CheckUpdate every frame, and each received chunk goes to ReadData:
 * it first gathers bytes in rmdata until ZPackHeader.ReadInfos can parse the whole header, then
 * routes bytes to one ZSectionDecomp per file, splitting chunks at file boundaries by recursion.
 * DoFinish checks that every file was completed once the HTTP stream ends.
 */
using System;
using System.IO;
using System.Collections;

public class ZFileInfo
{
	public string name;					// 原文件名，is_zpk自动除去.z结尾
	public int cmpSize;					// 压缩后的字节大小
	public int rawSize;					// 原始字节大小

	public ZFileInfo()
	{
	}

	// 载入头信息
	public int Load(byte[] data, int off)
	{
		// Returns the bytes consumed, 2 + name length + 8; for example, 20 for a 10-byte name.
		int sb = off;
		name = ZlibFilesPack.readstr(data, ref off);
		cmpSize = ZlibFilesPack.readint(data, off);
		off += 4;
		rawSize = ZlibFilesPack.readint(data, off);
		off += 4;
		return off - sb;
	}

	// 保存头信息到流
	public void Save(Stream sm)
	{
		ZlibFilesPack.writestr(sm, name);
		ZlibFilesPack.writeint(sm, cmpSize);
		ZlibFilesPack.writeint(sm, rawSize);
	}

	internal int getsavedsize()
	{
		// A 2-byte name length plus two 4-byte ints; this must match what Save writes, or the
		// header size check in GeneratePack fails.
		int sz = 10;
		sz += System.Text.Encoding.UTF8.GetByteCount(name);
		return sz;
	}
}

public class ZPackHeader
{
	public int infosSize;				// 整个头数据字节数
	public int fileNum;					// 文件数量

	public ZPackHeader()
	{
	}

	// 从数据读取，如果刚好读完了整个头则返回头信息，如果还不够则返回null
	public ZFileInfo[] ReadInfos(byte[] data, int off, int len)
	{
		// The 8-byte fixed part is needed before infosSize can be read.
		if (len < 8) return null;
		if (off < 0 || off + len > data.Length) return null;

		infosSize = ZlibFilesPack.readint(data, off);
		fileNum = ZlibFilesPack.readint(data, off + 4);
		off += 8;


		// Returns null until all infosSize bytes are present; infosSize includes the 8-byte fixed
		// part.
		if (infosSize > len) return null;

		ZFileInfo[] zinfs = new ZFileInfo[fileNum];
		for (int i = 0; i < fileNum; ++i)
		{
			zinfs[i] = new ZFileInfo();
			int dsz = zinfs[i].Load(data, off);
			off += dsz;
		}

		return zinfs;
	}
}

/// <summary>
/// 需要打包的源数据
/// </summary>
public class ZSourceData
{
	public string name;
	public byte[] data;

	/// <summary>
	/// Set by compress and read by getinfo and GeneratePack, so compress must run first.
	/// </summary>
	internal byte[] cmpdata;

	public ZSourceData()
	{
	}

	// 执行压缩
	internal void compress()
	{
		MemoryStream cmpms = new MemoryStream();
		ComponentAce.Compression.Libs.zlib.ZOutputStream outs =
			new ComponentAce.Compression.Libs.zlib.ZOutputStream(cmpms, -1);

		outs.Write(data, 0, data.Length);
		outs.finish();
		outs.Flush();
		cmpdata = cmpms.ToArray();
		outs.Close();
	}

	// 获得info
	internal ZFileInfo getinfo()
	{
		return new ZFileInfo()
			{ name = name, cmpSize = cmpdata.Length, rawSize=data.Length };
	}
}

/// <summary>
/// zlib的文集打包
/// 打包信息：
/// [4]infoSize [4]fileNum [?]info [?]fileData
/// info：[2]namelen [?]name [4]cmpsize [4]size
/// </summary>
public class ZlibFilesPack
{
	// 读Zlib的缓冲区大小
	private const int zip_buffer_size = 4096;
	// 读http的缓冲区大小
	private const int http_buffer_size = 32768;
	// 包含的所有file头数据最大字节数，约320文件
	private const int max_info_size = 40960;

	// 状态
	enum UnpackState
	{
		None,
		ReadInfos,
		ReadFiles,
		Done
	}
	private UnpackState upstate;		// 状态

	// 目标url
	public string targeturl;
	// 保存给定的目录
	public string savepath;
	// 解压后的文件名后缀
	public string sext;

	private int rmsize;					// 读取头时已读取的字节数
	/// <summary>
	/// Sized to max_info_size, so a header larger than that is never parsed and ReadData reports an
	/// error instead.
	/// </summary>
	private byte[] rmdata = new byte[max_info_size];	// 读取头时的缓冲数组
	private ZPackHeader zhder = new ZPackHeader();		// 整个数据包的头

	/// <summary>
	/// Index into zinfs of the file now receiving bytes; it equals fileNum once all files are done.
	/// </summary>
	private int nowf;					// 当前文件序号
	private int frcvsz;					// 当前文件接收的字节长度
	private ZFileInfo[] zinfs;			// 头
	private ZSectionDecomp zd;			// 解压对象

	private HttpDownloader htd;			// HttpDownloader
	private string savefile;			// 保存的文件名
	private float startTime;			// 最初连接计时
	private float rcvTime;				// 最近接收计时
	private bool doFirst;				// 首次标志
    //保存当前文件 大小的的总和
    private float m_ZFileTitleSize;     //压缩文件的 总大小
	/// <summary>
	/// Both sizes are byte counts kept as float so that their ratio gives the overall progress
	/// fraction.
	/// </summary>
	private float m_CruZFileSize;       // 当前 压缩文件的 已经解压的大小

	public ZlibFilesPack()
	{
	}
	//当前文件已接收的压缩数据比例
	public static float m_OneFileProgress = 0;

	#region 辅助函数

	// 从data的off处开始读一个word
	internal static int readword(byte[] data, int off)
	{
		// Little-endian, low byte first; for example, bytes 0x10 0x02 give 0x0210 = 528.
		int va = (int)data[off] + ((int)data[off + 1] << 8);
		return va;
	}

	// 从data的off处开始读一个int
	internal static int readint(byte[] data, int off)
	{
		// Little-endian; the shift of the high byte makes values with bit 31 set negative.
		int va = (int)data[off] +
			((int)data[off + 1] << 8) + ((int)data[off + 2] << 16) + ((int)data[off + 3] << 24);
		return va;
	}

	// 从data的ref off处开始读一个string到s（off向后推移）
	internal static string readstr(byte[] data, ref int off)
	{
		int bytenum = readword(data, off);
		off += 2;
		string s = System.Text.Encoding.UTF8.GetString(data, off, bytenum);
		off += bytenum;
		return s;
	}

	// 在原流末尾写入一个word
	internal static void writeword(Stream sm, int wd)
	{
		sm.WriteByte((byte)(wd & 0xff));
		sm.WriteByte((byte)((wd >> 8)));
	}

	// 在原流末尾写入一个int
	internal static void writeint(Stream sm, int i)
	{
		sm.WriteByte((byte)(i & 0xff));
		sm.WriteByte((byte)(((i >> 8) & 0xff)));
		sm.WriteByte((byte)(((i >> 16) & 0xff)));
		sm.WriteByte((byte)(((i >> 24) & 0xff)));
	}

	// 文件名是否为不越出保存目录的相对路径
	private static bool IsRelativeName(string name)
	{
		// Rejects rooted names and any name with a ".." segment, whichever separator it uses.
		if (Path.IsPathRooted(name)) return false;
		foreach (string part in name.Split('/', '\\'))
		{
			if (part == "..") return false;
		}
		return true;
	}

	// 在原流末尾写入一个string
	internal static void writestr(Stream sm, string s)
	{
		byte[] sd = System.Text.Encoding.UTF8.GetBytes(s);
		// The length is cast to 16 bits, so the prefix only holds names of up to 65535 UTF-8
		// bytes.
		ushort wd = (ushort)(sd.Length);
		sm.WriteByte((byte)(wd & 0xff));
		sm.WriteByte((byte)((wd >> 8)));
		sm.Write(sd, 0, sd.Length);
	}

	#endregion

	// 打包数据
	public static void GeneratePack(string savepath, ZSourceData[] zsrc)
	{
		ZPackHeader hder = new ZPackHeader();
		// Starts at 8 for the size and count fields; each entry's saved size is then added.
		hder.infosSize = 8;
		hder.fileNum = zsrc.Length;
		ZFileInfo[] fis = new ZFileInfo[zsrc.Length];

		for (int i = 0; i < zsrc.Length; ++i)
		{
			// Each file is compressed before anything is written so that cmpSize is known for the
			// header.
			zsrc[i].compress();
			fis[i] = zsrc[i].getinfo();
			hder.infosSize += fis[i].getsavedsize();
		}

		FileStream fs = new FileStream(savepath, FileMode.Create);
		writeint(fs, hder.infosSize);
		writeint(fs, hder.fileNum);

		for (int i = 0; i < fis.Length; ++i)
		{
			fis[i].Save(fs);
		}

		// Checks that the written header matches the computed size and fits the reader's
		// max_info_size buffer.
		if (fs.Position != hder.infosSize || hder.infosSize>max_info_size)
		{
			throw new Exception("ZlibFilesPack infos size not match");
		}

		for (int i = 0; i < zsrc.Length; ++i)
		{
			fs.Write(zsrc[i].cmpdata, 0, zsrc[i].cmpdata.Length);
		}

		fs.Flush();
		fs.Close();
	}

	// 第一次连接，在回调函数中调用
	private void DoFirstConnect(AsyncRes res)
	{
		if (!doFirst)
		{
			doFirst = true;
			upstate = UnpackState.ReadInfos;
			// The announced length is recorded once, on the first Connected state.
			res._contentLen = htd.contentLength;
		}
	}

	// 收到分块数据
	private void ReadData(byte[] data, int off, int len)
	{
		switch (upstate)
		{
			case UnpackState.ReadInfos:						// 收集头数据
				// Copies no more than rmdata can still hold; cpsz is the part of this chunk now in
				// rmdata.
				int cpsz = len > rmdata.Length - rmsize ? rmdata.Length - rmsize : len;
				Array.Copy(data, off, rmdata, rmsize, cpsz);
				rmsize += cpsz;
				// Parses from the start of rmdata on each call, since ReadInfos returns null until
				// the header is complete.
				zinfs = zhder.ReadInfos(rmdata, 0, rmsize);
				if (zinfs != null)
				{
					upstate = UnpackState.ReadFiles;
					nowf = 0;
					frcvsz = 0;
					zd = null;
					m_ZFileTitleSize = 0;
					m_CruZFileSize = 0;
                    
					for (int i = 0; i < zinfs.Length; i++)
					{
						m_ZFileTitleSize += zinfs[i].cmpSize;
					}
                    

					// 因为超过头的部份可能也有文件数据，要写入
					if (rmsize + len - cpsz > zhder.infosSize)
					{
						ReadData(
							data, off + cpsz + zhder.infosSize - rmsize,
							rmsize + len - cpsz - zhder.infosSize);
					}
				}
				else if (rmsize >= rmdata.Length)
				{
					throw new Exception("info error: " + targeturl);
				}
				break;
			case UnpackState.ReadFiles:						// 收集文件
				// A new file starts here: its name is checked, its output path is built and
				// opened, and a fresh decompressor is created for it.
				if (zd == null)
				{
					if (!IsRelativeName(zinfs[nowf].name))
					{
						throw new Exception("file name error: " + zinfs[nowf].name);
					}
					// savepath is joined by plain concatenation, so it must end with a separator.
					savefile = savepath + zinfs[nowf].name;
					// The entry named ResourceList always gets .txt; other entries get sext when
					// it is non-empty.
					if(zinfs[nowf].name == "ResourceList")
					{
						savefile = savefile + ".txt";
					}
					else if(!String.IsNullOrEmpty(sext))
					{
						savefile = savefile + "." +sext;
					}
					
					FileStream fs = new FileStream(savefile, FileMode.Create);
					zd = new ZSectionDecomp(zip_buffer_size, fs);
				}

				int needsz = zinfs[nowf].cmpSize - frcvsz;
				// Takes only what the current file still needs; the rest of the chunk belongs to
				// later files.
				int wrtsz = needsz > len ? len : needsz;
				zd.Write(data, off, wrtsz);
				off += wrtsz;
				frcvsz += wrtsz;

                m_OneFileProgress = ((float)frcvsz) / ((float)zinfs[nowf].cmpSize);
                m_CruZFileSize += wrtsz;        //当前增加
                RMSGlobal.m_CurFilePercent = m_CruZFileSize / m_ZFileTitleSize;
                RMSGlobal.m_CurFileProgressStr = string.Format("[bbff00]( {0}% )[-]", (RMSGlobal.m_CurFilePercent * 100f).ToString("F1"));

				// The current file is complete: the inflater is drained, the decompressed size is
				// compared with rawSize, and the next file begins.
				if (needsz <= len)
				{
					zd.Finish();

					// DecompSize must be read before Close, which clears the output stream.
					int dcodesz = zd.DecompSize; 
					zd.Close();
					zd = null;

					if (zinfs[nowf].rawSize != dcodesz)
					{
						throw new Exception("decompress file size error");
					}

					nowf++;
					frcvsz = 0;
				}

				// Leftover bytes go to the next file by recursion, so a chunk that spans several
				// small files recurses once for each boundary.
				if (needsz < len)
				{
					ReadData(data, off, len - needsz);
				}
				break;
		}
	}

	// 数据包处理完后调用
	private void DoFinish()
	{
		// Fails unless every file in the header was completed and no file is left half written.
		if (nowf != zhder.fileNum || zd!=null)
		{
			throw new Exception("pake file size error");
		}
		upstate = UnpackState.Done;
	}

	#region ------ 下载和解压主过程 ------

	// 关闭所有
	private void Close()
	{
		if (htd != null)
		{
			htd.Close();
			htd = null;
		}
		// Closing zd here also closes the file it was writing.
		if (zd != null)
		{
			zd.Close();
			zd = null;
		}
	}

	// 下载并解压保存
	private void DownloadThenSave(string tgurl, string dstpath, string ext)
	{
		targeturl = tgurl;
		savepath = dstpath;
		sext = ext;

		htd = new HttpDownloader(http_buffer_size);
		htd.StartDownload(targeturl);
		startTime = UnityEngine.Time.time;
	}

	// 有更新时检查
	private bool CheckUpdate(AsyncRes res)
	{
		bool isfinish = false;
		switch (htd.state)
		{
			case HttpDownloadState.Connecting :
				if (res.connTimeout > 0 && UnityEngine.Time.time > startTime+res.connTimeout)
				{
					isfinish = true;
					res._error = "connect timeout";
					UnityEngine.Debug.LogWarning(res._error);
				}
				break;
			case HttpDownloadState.Connected :
				// DoFirstConnect acts only once; later Connected states just issue the next read.
				DoFirstConnect(res);

				rcvTime = UnityEngine.Time.time;
				htd.AsyncRead();
				break;
			case HttpDownloadState.Reading :
				if (res.readTimeout > 0 && UnityEngine.Time.time > rcvTime+res.readTimeout)
				{
					isfinish = true;
					res._error = "read timeout";
					UnityEngine.Debug.LogWarning(res._error);
				}
				break;
			case HttpDownloadState.HasRead :
				res._downloadLen = htd.downloadedSize;
				{
					byte[] data;
					int sz;
					if (htd.GetReadData(out data, out sz))
					{
						try
						{
							// Any exception from parsing, file creation or inflating ends this
							// attempt with its message.
							ReadData(data, 0, sz);
						}
						catch (Exception ex)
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
				// _error is cleared first and set again if the received data did not complete
				// every file.
				try
				{
					DoFinish();
				}
				catch (Exception ex)
				{
					res._error = ex.Message;
				}
				break;
			case HttpDownloadState.Error:
				isfinish = true;
				res._error = htd.error;
				break;
		}
		return isfinish;
	}

    #endregion
    #region ------ 下载和解压Coroutine ------

    /// <summary>
    /// 异步下载解压结果类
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

	// 下载URL指向的资源包并分散解压保存的Coroutine
	public static IEnumerator StartDownload(AsyncRes res, string tgurl, string dstpath, string ext, int retrynum)
	{
		res._isdone = false;
		// Makes retrynum + 1 attempts; each retry uses a new ZlibFilesPack, downloads again from
		// the start and recreates the files.
		for(int i=0;i<=retrynum; ++i)
		{
            res._error = null;

            ZlibFilesPack zpk = new ZlibFilesPack();
			zpk.DownloadThenSave(tgurl, dstpath, ext);
			yield return null;

			while (!zpk.CheckUpdate(res) && !res.isCancel)
			{
				yield return null;
			}
			yield return null;
			try
			{
				zpk.Close();
			}
			catch (Exception ex)
			{
				res._error = ex.Message;
			}
			// Stops on success or cancel; a failed attempt keeps its error until the next attempt
			// clears it.
			if (res.isCancel || res._error == null)
				break;
			yield return null;
		}
		res._isdone = true;
	}

	#endregion
    
}
