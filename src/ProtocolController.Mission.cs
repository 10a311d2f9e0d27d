/*
 * Handles the server's daily-mission replies. Each handler first reads a result byte. On success,
 * the two reward handlers read a count and then that many RewardData entries. Each entry becomes a
 * center message built from text template 550025, the colour-coded name from
 * Mission.InsertColorcode, and parameters[1]. The other handlers only log or ignore the result.
 */
using RandomType = DamageCalculate.ERandomType;

public partial class ProtocolController
{
	#region 011-日常任務
	/// <summary>
	/// 011-002 - 通知獲得隨機任務
	/// </summary>
	/// <param name="packet"></param>
	public void Protocol_011_002 (Packet packet)
	{		
		byte _Result = packet.Get<byte>((byte)0);

		// Only result 0x02 has a visible effect, showing the localized text 52309. Results 0x01
		// and unlisted values do nothing.
		switch(_Result)
		{
		case 0x01://接收附送通知
			break;
		case 0x02://任務已經接滿
			UIs.AddCenterMessage(Text.Get(52309));
			break;
		}
	}


	/// <summary>
	///
    /// 藍色訊息 查看該任務已被完成了   :  012003
	/// </summary>
	/// <param name="iPack"></param>
	public void Protocol_011_003 (Packet iPack)
	{
		byte _Result = iPack.Get<byte>((byte)0);
		D.Log(_Result);

		switch(_Result)
		{
		case 0x00:
			break;

		case 0x01:
			break;
		}
		
	}



	public void Protocol_011_004 (Packet iPack)
	{
		byte _Result = iPack.Get<byte>((byte)0);
		D.Log(_Result);

		switch(_Result)
		{
		case 0x00:
			break;
		case 0x01:
			break;
		}
	}
 
	/// <summary>
	/// 通知回復行動力
	/// </summary>
	/// <param name="iPack"></param>
	public void Protocol_011_007 (Packet iPack)
	{
		byte _Result = iPack.Get<byte>((byte)0);
		D.Log(_Result);
		switch(_Result)
		{
		case 0x00:
			break;
		case 0x01:
			break;
		}
	}


	public void Protocol_011_009 (Packet iPack)
	{
		byte _Result = iPack.Get<byte>((byte)0);
		D.Log(_Result);
		switch(_Result)
		{
		case 0x00:
			break;
		case 0x01:
			break;
		}
	}
	
	public void Protocol_011_051(Packet packet)
	{
		D.Log("協定 S:11_51");
		byte result = packet.Get<byte>((byte)0);
		if(result != 0x01){
			D.Log("領取任務獎勵失敗....");
			return ;
		}
		// This count is read only after the success byte is 0x01. Any other result returns before
		// the count or rewards are read.
		byte count 	= packet.Get<byte>((byte)0);
		D.Log("領取任務獎勵成功!! 獎勵數量:"+count);
		for(byte i = 0;i< count ;++i)
		{
			RewardData item = packet.Get<RewardData>(default(RewardData));
			string name  = Singleton<Mission>.Inst.InsertColorcode(item);
			string num = item.parameters[1].ToString();
			UIs.AddCenterMessage(string.Format(Text.Get(550025),name,num));
		}
	}
	public void Protocol_011_052(Packet packet)
	{
		D.Log("協定 S:11_52");
		byte resultValue = packet.Get<byte>((byte)0);
		if(resultValue == 0x01){
			D.Log("刷新成功!!");
		}else{
			D.Log("刷新失敗....");
		}
	}
	
	public void Protocol_011_053(Packet packet)
	{
		D.Log("協定 S:11_53");
		byte result = packet.Get<byte>((byte)0);
		if(result != 0x01){
			D.Log("領取積分獎勵失敗....");
			return ;
		}
		byte count 	= packet.Get<byte>((byte)0);
		D.Log("領取積分獎勵成功!! 獎勵數量:"+count);
		UIMission _UIMission=UIs.GetUI<UIMission>();
		// The mission window is refreshed before the reward messages are queued, and only when it
		// exists and is visible.
		if(_UIMission!=null && _UIMission.isVisible)
		{
			_UIMission.UpUIMissionData();
		}

		for(byte i = 0;i< count ;++i)
		{
			RewardData item = packet.Get<RewardData>(default(RewardData));
			string name  = Singleton<Mission>.Inst.InsertColorcode(item);
			string num = item.parameters[1].ToString();
			UIs.AddCenterMessage(string.Format(Text.Get(550025),name,num));
		}
	}
	#endregion
}
