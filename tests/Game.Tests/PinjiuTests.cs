using System.Linq;
using UnityEngine;
using Xunit;

// The drinking contest as the events tab starts it (MActivityGUI.StartActivity's 22-17) and the game server
// stand-in answers: drinks given right and wrong as its code scores them, the result (22-18) and its claim (22-19).
public class PinjiuTests : LoggedInTests
{
	[Fact]
	public void PinjiuScoresRightAndWrongDrinksAndPaysOnce()
	{
		GameServer.RoleState state = LoginTests.NewRole("Wine" + GameServer.accounts.Count).role;
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		// The contest lights its stage with the UI root's light (UIs.Awake finds it under UILight).
		new GameObject("UILight").AddComponent<UILightController>().transform.parent = uiRoot.transform;
		UIs current = UIs.current;
		// Its four heroes are built by the scene's CombineManager.
		GameObject combine = new GameObject("CombineManager");
		combine.AddComponent<CombineManager>();
		uiRoot.AddComponent<UIs>();
		try
		{
			RecordTests.LoadResourceList();
			Singleton<Data>.Inst.achievementData2 = StructReader.ReadAchievementDataArray2(Resources.Load<TextAsset>("Data/AchievementData_C").bytes).ToDictionary(a => a.Id);
			Singleton<Data>.Inst.m_DactivityData = StructReader.ReadActivityDataArray(Resources.Load<TextAsset>("Data/ActivityData_C").bytes).ToDictionary(a => a.Id);
			Singleton<Data>.Inst.npcData = DataReader.ReadNpcDataArray(Resources.Load<TextAsset>("Data/NpcData_C").bytes).ToDictionary(n => n.Id);
			UIStar_Activities.InitTitle();
			UIs.OpenUI<UIFrame>();
			LoginTests.RunUntil(() => UIs.GetUI<UIFrame>() != null);
			RoleData role = Singleton<Role>.Inst.roleData;

			// Below the row's level 5 nothing opens; at 5, with its dialogue and titles seen before (flags 1208 and
			// PinJiuMessage: UIDialog fits itself to a camera that a test lacks), the contest opens for 5 energy.
			ClientSocket.Send((byte)22, (byte)17, true, true);
			MiniGameTests.Frames(50, 0.02f);
			Assert.False(UIs.Visible<UIActivity_Pinjiu>());
			state.data.level = 5;
			Function.SetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1208, true);
			Function.SetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)FlagIndex.PinJiuMessage, true);
			ClientSocket.Send((byte)22, (byte)17, true, true);
			LoginTests.RunUntil(() => UIs.Visible<UIActivity_Pinjiu>() && role.energy == 95);
			UIActivity_Pinjiu.PinjiuGame game = UIs.GetUI<UIActivity_Pinjiu>().m_ClassPinjiuGame;

			// The ready time and the menu: then each team's first seat wants one of the two drinks.
			MiniGameTests.Frames(50, 0.1f);
			LoginTests.RunUntil(() => !game.m_GbjTimeInfo.activeSelf);
			System.Func<int> rightTeam = () => game.m_DrinkTeam[0].m_Men[0].m_WineKind == game.m_AutoGiveWine.m_QueueWineInfo.Peek().m_WineKind ? 1 : 2;
			game.GiveWine(rightTeam());
			game.GiveWine(rightTeam());
			game.GiveWine(3 - rightTeam());

			// The round runs out: two right (200 each), one wrong (-250), the combo of two (50 + 53); sent and shown.
			uint money = role.money;
			MiniGameTests.Frames(500, 0.1f);
			LoginTests.RunUntil(() => UIs.Visible<UIScores_Activities>());
			UIScores_Activities scores = UIs.GetUI<UIScores_Activities>();
			Assert.Equal("253", scores.m_LabelHighScore[0].text);

			// The claim pays the row's first reward once (the score is under the bar's first quarter); the record is asked again.
			scores.OnClick_GetReward();
			LoginTests.RunUntil(() => scores.m_RewardPage.activeSelf && role.money == money + 500);
			LoginTests.RunUntil(() => UIActivity_Pinjiu.m_Data.m_MaxHeightScore == 253 && UIActivity_Pinjiu.m_Data.m_ComboRecord == 2);
			// A second claim of the same result is refused (0, the client's "failed").
			Packet again = new Packet();
			again.Add((ushort)3);
			ClientSocket.Send((byte)22, (byte)19, again, true, true);
			MiniGameTests.Frames(50, 0.02f);
			Assert.Equal(money + 500, role.money);
		}
		finally
		{
			UIs.FreeUI<UIScores_Activities>();
			UIs.FreeUI<UIActivity_Pinjiu>();
			UIs.FreeUI<UIFrame>();
			UIs.FreeUI<UIMain_interface>();
			UIs.FreeUI<UIChat>();
			UIs.current = current;
			Object.DestroyImmediate(uiRoot);
			Object.DestroyImmediate(combine);
		}
	}
}
