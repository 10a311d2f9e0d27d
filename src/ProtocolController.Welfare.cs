/*
 * Handles the welfare-system replies. Two claim results update Welfare_Surprise state and the red
 * dots on its window. A buy-count notice re-initializes the people-welfare page when that page is
 * shown. Protocol_009_060 turns activities on or off by kind. The Welfare, Welfare_Surprise and
 * Role singletons hold the state that the UIWelfare_Surprise window reads when it refreshes.
 */
using System;
using UnityEngine;

public partial class ProtocolController
{
	#region 009-福利系統 Welfare
	/// <summary>
	/// Protocol_009_057 : C->S 領取全民福利
	/// </summary>
	/// <param name='iPack'>
	/// Packet
	/// </param>
	public void Protocol_009_057(Packet iPack)
	{
		byte tResult = iPack.Get<byte>((byte)0);
		// Result 1 shows text 611149, re-initializes the people-welfare data and refreshes its red
		// dot. Any other value shows 611150.
		if(tResult == 1){
			UIs.AddCenterMessage(Text.Get(611149), false);
			Welfare_Surprise.Inst.m_PeopleWelfare.SetInit();
			UIWelfare_Surprise tUI = UIs.GetUI<UIWelfare_Surprise>();
			tUI.RedDot_PeopleWelfare();
		}else{ // tResult == 0
			UIs.AddCenterMessage(Text.Get(611150), false);	
		}
	}

	/// <summary>
	/// Protocol_009_058 : S->C 全民福利購買次數 變更
	/// </summary>
	/// <param name='iPack'>
	/// Packet
	/// </param>
	public void Protocol_009_058(Packet iPack)
	{
		Welfare_Surprise.Inst.m_BuyCount = iPack.Get<uint>(0);
		UIWelfare_Surprise tUI = UIs.GetUI<UIWelfare_Surprise>();
		// The page is re-initialized only while the window is visible on the PeopleWelfare tab;
		// otherwise only the stored count changes.
		if(tUI!=null && tUI.isVisible && tUI.m_CurrentType == EMallEventType.PeopleWelfare){
			Welfare_Surprise.Inst.m_PeopleWelfare.SetInit();
		}
	}

	/// <summary>
	/// Protocol_009_059 : C->S 領取在線獎勵
	/// </summary>
	/// <param name='iPack'>
	/// Packet
	/// </param>
	public void Protocol_009_059(Packet iPack)
	{
		byte tResult = iPack.Get<byte>((byte)0);
		if(tResult == 1){
			UIs.AddCenterMessage(Text.Get(611149), false);
			UIWelfare_Surprise tUI = UIs.GetUI<UIWelfare_Surprise>();
			// On success, the online-reward component rechecks its time and clears m_IsGetTag
			// before the red dot refreshes.
			tUI.m_OnlineRewardObj.GetComponent<MOnlineReward>().Check_Time();
			tUI.m_OnlineRewardObj.GetComponent<MOnlineReward>().m_IsGetTag = false;
			tUI.RedDot_OnlineReward();
		}else{ // tResult == 0
			UIs.AddCenterMessage(Text.Get(611150), false);	
		}
	}

	/// <summary>
	/// Protocol_009_060 : S -> C 開啟 活動Banner服務. 
	/// </summary>
	/// <param name='iPack'>
	/// Packet
	/// </param>
	public void Protocol_009_060(Packet iPack)
	{
		// Every reply starts with a kind byte and an open byte, and what follows depends on both.
		// Times arrive as doubles in OLE Automation date format and are converted with
		// DateTime.FromOADate.
		WelfareServerData _Data = default(WelfareServerData);
			_Data.Kind = iPack.Get<byte>((byte)0);
			_Data.Open = iPack.Get<byte>((byte)0);
		UIWelfare_Surprise tUI = UIs.GetUI<UIWelfare_Surprise>();

		// Kinds 6, 7, 8 and 255 only set singleton flags and times, and read times only when
		// opening. Closing kind 6 also closes a visible UIWelfare.
		if(_Data.Kind == 6){  // 全民福利
			if(_Data.Open == 0)
			{	// 關閉全民福利
				Welfare.Inst.m_IsOpen = false;
				UIWelfare tUIWelfare = UIs.GetUI<UIWelfare>();
				UIMain tUIMain = UIs.GetUI<UIMain>();
				if(tUIWelfare != null && tUIWelfare.isVisible){
					tUIWelfare.Close_OnClick();	
				}
			}else{
				Welfare.Inst.m_IsOpen = true;
			}
			
		}
		else if(_Data.Kind == 7){ // 天天抽獎樹
			if(_Data.Open == 1){
				Welfare_Surprise.Inst.m_IsMoneyTreeOpen = true;
				Welfare_Surprise.Inst.m_MoneyTreeStartTime = DateTime.FromOADate(iPack.Get<double>(0d));
				Welfare_Surprise.Inst.m_MoneyTreeEndTime   = DateTime.FromOADate(iPack.Get<double>(0d));
			}else{
				Welfare_Surprise.Inst.m_IsMoneyTreeOpen = false;
			}
		}
		else if(_Data.Kind == 8){ // 在線獎勵
			if(_Data.Open == 0){
				Role.Inst.m_IsOnlineReward =false;
			}else{
				Role.Inst.m_IsOnlineReward = true;
				Role.Inst.m_OnlineRewardStartTime = DateTime.FromOADate(iPack.Get<double>(0d));
				Role.Inst.m_OnlineRewardEndTime   = DateTime.FromOADate(iPack.Get<double>(0d));
				Role.Inst.m_OnlineReward          = DateTime.FromOADate(iPack.Get<double>(0d));
			}
		}
		else if(_Data.Kind == 255){ // 儲值加倍活動 確認是否存活
			D.Log("============================= _Data.Kind " + _Data.Kind+ "===========================");
			if(_Data.Open == 1){
				Role.Inst.m_IsDepositDoubleStart = true;
				Role.Inst.m_DepositDoubleStartTime = DateTime.FromOADate(iPack.Get<double>(0d));
				Role.Inst.m_DepositDoubleEndTime   = DateTime.FromOADate(iPack.Get<double>(0d));
			}else{
				Role.Inst.m_IsDepositDoubleStart = false;
			}
		}else{

		// For any other kind, an open reply holds start and end times and a byte count of ended
		// ids. Unless the kind is 9, it also holds a byte count of new entries, each with an id, a
		// target number and exactly six item id and count pairs.
		if(_Data.Open == 1){
			_Data.StartTime = DateTime.FromOADate(iPack.Get<double>(0d));
			_Data.EndTime = DateTime.FromOADate(iPack.Get<double>(0d));
			byte endWelfareCount = iPack.Get<byte>((byte)0);
			_Data.EndWelfare = new EndWelfareData[endWelfareCount];
			for( int i = 0 ; i < endWelfareCount ; i++ ){
				_Data.EndWelfare[i].EndWelfareID = iPack.Get<ushort>((ushort)0);
				D.Log((i+1) + "_關閉種類 = " + _Data.Kind + " 關閉ID = " + _Data.EndWelfare[i].EndWelfareID);
			}
			if(_Data.Kind != 9){ // 一般的Banner
			byte newWelfareCount = iPack.Get<byte>((byte)0);
			_Data.NewWelfare = new NewWelfareData[newWelfareCount];
			for( int i = 0 ; i < newWelfareCount ; i++ ){
				_Data.NewWelfare[i].NewWelfareID = iPack.Get<ushort>((ushort)0);
				_Data.NewWelfare[i].TargetNum = iPack.Get<uint>(0);
				D.Log((i+1) + "_新增種類 = " + _Data.Kind + " 新增ID = " + _Data.NewWelfare[i].NewWelfareID );
				_Data.NewWelfare[i].welfareServerItemData = new WelfareServerItemData[6];
				for( int j = 0 ; j < 6 ; j++ ){
					_Data.NewWelfare[i].welfareServerItemData[j].Item_ID = iPack.Get<ushort>((ushort)0);
					_Data.NewWelfare[i].welfareServerItemData[j].Item_Count = iPack.Get<ushort>((ushort)0);
				}
			}
			}
		}
		// Keeps one entry per kind: a matching entry is removed and the new one appended, so a
		// re-sent kind moves to the end. A closing reply is stored too, without times or lists.
		Welfare_Surprise.Inst.m_IsHaveNewList = true;
			// add or set
			if(Welfare_Surprise.Inst.m_WelfareServerList.Exists(Item => Item.Kind == _Data.Kind))
			{
				int index = Welfare_Surprise.Inst.m_WelfareServerList.FindIndex(Item => Item.Kind == _Data.Kind);
				Welfare_Surprise.Inst.m_WelfareServerList.RemoveAt(index);
				Welfare_Surprise.Inst.m_WelfareServerList.Add(_Data);
			}else{
				Welfare_Surprise.Inst.m_WelfareServerList.Add(_Data);
			}
		}
		/////////// 重整UI
		if(tUI != null && tUI.isVisible)
		{
			// Runs for every kind while the window is visible, passing the parsed data to
			// WelfareSurpriseID_OnChange and recomputing the total banner time last.
			tUI.MainPageGroup();
			Welfare_Surprise.Inst.WelfareSurpriseID_OnChange(_Data);
			tUI.UpdateScrollView();
			tUI.WelfareServer_OnMainPage();
			Welfare_Surprise.Inst.GetTotalBannerTime();
		}
	}
	#endregion
}
