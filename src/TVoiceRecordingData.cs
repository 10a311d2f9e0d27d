/*
 * Keeps recorded voice clips and moves them over the network. A local clip is parked with Hold,
 * checked for length by IsHoldDataLegal and written into a Packet by EncodePacket. On the
 * receiving side, DecodePacket rebuilds the clip and stores it under the sender's ID through Add,
 * and GetVoiceData hands it back for playback.
 */
using UnityEngine;
using System.Collections.Generic;
using BriraTro.VoIP;

/// <summary>
/// 录音管理
/// 联机发送与另一端循环读取播放
/// </summary>
public class TVoiceRecordingData : Singleton<TVoiceRecordingData>
{
	/// <summary>
	/// Clip length bounds in seconds; IsHoldDataLegal treats both ends as inclusive.
	/// </summary>
	private const float MINSECOND = 2f;
	private const float MAXSECOND = 10f;
	/// <summary>
	/// 保留最近数据个数
	/// </summary>
	private const byte COUNT = 50;

	/// <summary>
	/// IDs in arrival order; index 0 is the oldest and is the one Add evicts.
	/// </summary>
	private List<uint> m_RowIDList = new List<uint>();

	private Dictionary<uint, List<VoicePacketWrapper>> m_DicVoiceData = new Dictionary<uint, List<VoicePacketWrapper>>();

	/// <summary>
	/// Null until Hold is called, so EncodePacket and IsHoldDataLegal need Hold first.
	/// </summary>
	private List<VoicePacketWrapper> m_HoldData;

	/// <summary>
	/// 每秒更新次数(录制时用,1/每帧需要时间=n次/秒)
	/// </summary>
	private float m_DetectForSecond = 1f / Time.fixedDeltaTime;
	/// <summary>
	/// 编码
	/// </summary>
	/// <param name="iPacket"></param>
	public void EncodePacket( ref Packet iPacket )
	{
		//包个数
		iPacket.Add( ( ushort )m_HoldData.Count );
		// Layout written: a ushort frame count, then for each frame a byte header length, the
		// header bytes, a ushort data length and the data bytes; no entity ID is written here.
		byte l_HeaderByteCount = 0;
		ushort l_DataByteCount = 0;
		byte[] l_HeaderData = null;
		byte[] l_ByteData = null;
		for( int i = 0 ; i < m_HoldData.Count ; i ++ )
		{
			l_HeaderData = m_HoldData[i].ObtainHeaders();
			//头数量
			l_HeaderByteCount = ( byte )l_HeaderData.Length;
			iPacket.Add( l_HeaderByteCount );
			//头
			l_HeaderData = m_HoldData[i].ObtainHeaders();
			for( int j = 0 ; j < l_HeaderByteCount ; j ++ )
			{
				iPacket.Add( l_HeaderData[j] );
			}

			l_ByteData = m_HoldData[i].RawData;
			//数据长度
			l_DataByteCount = ( ushort )l_ByteData.Length;
			iPacket.Add( l_DataByteCount );
			//数据
			l_ByteData = m_HoldData[i].RawData;
			for( int j = 0 ; j < l_DataByteCount ; j ++ )
			{
				iPacket.Add( l_ByteData[j] );
			}
		}
	}
	/// <summary>
	/// 解码
	/// </summary>
	/// <param name="iPacket"></param>
	public uint DecodePacket( EChannel iChannel, ref Packet iPacket )
	{
		byte l_HeaderByteCount = 0;
		ushort l_DataByteCount = 0;

		List<VoicePacketWrapper> l_DataList = new List<VoicePacketWrapper>();
		// The sender's ID is read before the frame count, so the packet must carry a uint ahead of
		// what EncodePacket writes.
		uint l_EntityID = iPacket.Get<uint>();
		ushort l_Count = iPacket.Get<ushort>();

		byte[] l_HeaderData;
		byte[] l_ByteData;

		VoicePacketWrapper l_VoicePacket;

		for( int i = 0 ; i < l_Count ; i ++ )
		{
			//头数量
			l_HeaderByteCount = iPacket.Get<byte>();

			//头
			l_HeaderData = new byte[l_HeaderByteCount];
			for( byte j = 0 ; j < l_HeaderByteCount ; j ++ )
			{
				l_HeaderData[j] = iPacket.Get<byte>();
			}

			//数据长度
			l_DataByteCount = iPacket.Get<ushort>();

			//数据
			l_ByteData = new byte[l_DataByteCount];
			for( ushort j = 0 ; j < l_DataByteCount ; j ++ )
			{
				l_ByteData[j] = iPacket.Get<byte>();
			}

			l_VoicePacket = new VoicePacketWrapper( l_HeaderData, l_ByteData );
			l_DataList.Add( l_VoicePacket );
		}
		Add( l_EntityID, l_DataList );
		return l_EntityID;
	}

	public List<VoicePacketWrapper> GetVoiceData( uint iKey )
	{
		// Returns null for IDs never added or already evicted.
		if( m_DicVoiceData.ContainsKey( iKey ) ) return m_DicVoiceData[iKey];
		return null;
	}

	/// <summary>
	/// 保存一个语音数据到字典中
	/// </summary>
	/// <param name="iRowID"></param>
	/// <param name="iVoiceData"></param>
	private void Add( uint iRowID, List<VoicePacketWrapper> iVoiceData )
	{
		m_RowIDList.Add( iRowID );
		// Dictionary.Add throws on an ID already stored.
		m_DicVoiceData.Add( iRowID, iVoiceData );
		// Keeps at most 50 clips: the 51st Add drops the oldest ID from both collections.
		if( m_RowIDList.Count > COUNT )
		{
			m_DicVoiceData.Remove( m_RowIDList[0] );
			m_RowIDList.RemoveAt( 0 );
		}
	}

	/// <summary>
	/// 临时数据缓存
	/// </summary>
	/// <param name="iData"></param>
	public void Hold( List<VoicePacketWrapper> iData )
	{
		m_HoldData = iData;
	}
	/// <summary>
	/// 获取语音数据长度(用秒表示)
	/// </summary>
	/// <param name="iLength"></param>
	/// <returns></returns>
	public float GetDataSecond( int iLength )
	{
		// With fixedDeltaTime at 0.02 the rate is 50, so 100 frames give 2 seconds.
		return iLength / m_DetectForSecond;
	}
	/// <summary>
	/// 暂存数据是否在有效范围内
	/// </summary>
	/// <returns></returns>
	public bool IsHoldDataLegal()
	{
		// At 50 frames per second this accepts 100 to 500 frames.
		if( GetDataSecond( m_HoldData.Count ) < MINSECOND  || GetDataSecond( m_HoldData.Count ) > MAXSECOND ) return false;
		return true;
	}
}
