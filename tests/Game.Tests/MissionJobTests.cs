using UnityEngine;
using Xunit;
using static StartJobTests;

// The daily missions from the town's button: dealt from MissionData, a finished one claimed for its reward and
// points, an unfinished one refused, and the score's milestone claimed once.
public class MissionJobTests
{
	[Fact]
	public void AFinishedMissionAndTheScoreMilestonePayOnceAndAnUnfinishedOneIsRefused()
	{
		Start(true);
		try
		{
			QuickLoginAndCreateRole();
			GameServer.RoleState role = ToTown(100);
			Click("UIRoot/UIMain/UI/Btn_DailyMission");
			RunUntil(() => UIs.Visible<UIMission>());
			// The stage mission (one stage cleared: the first) is finished and sorted first; the rest are not.
			Assert.Equal("1/1", Text("UIRoot/UIMission/Panel/Grid/Bin_0/Label_Count"));
			Assert.Equal("0/100", Text("UIRoot/UIMission/Panel/Grid/Bin_1/Label_Count"));
			Mission mission = Singleton<Mission>.Inst;
			int unfinished = mission.GetDailyMissionData[1].index;

			Click("UIRoot/UIMission/Panel/Grid/Bin_0/Btn_LinkOrReward");
			RunUntil(() => mission.GetScore == 20 && Singleton<Role>.Inst.roleData.money == 600);
			Assert.Equal(1, mission.GetCompleteCount);

			// An unfinished mission is refused as the screen would send it.
			Packet packet = new Packet();
			packet.Add((byte)unfinished);
			ClientSocket.Send((byte)ECSType.Mission, 51, packet);
			Click("UIRoot/UIMission/Btn_Receive");
			RunUntil(() => Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2506) && Singleton<Role>.Inst.roleData.money == 1600);
			Assert.Equal(new object[] { (ushort)20, 1600u }, new object[] { role.missionScore, role.data.money });
			Assert.Equal("button_4or5_D", GameObject.Find("UIRoot/UIMission/Btn_Receive").GetComponent<UISprite>().spriteName);
		}
		finally
		{
			Stop();
		}
	}
}
