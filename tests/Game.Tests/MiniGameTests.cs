using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

// The mini-games as the activity screen starts them (MActivityGUI.StartActivity's request) and the game
// server stand-in answers: entering, playing as each game's code scores it, the result and its claim.
public class MiniGameTests
{
	static void SetBoard(GameObject[,] board, System.Func<int, int, int> number)
	{
		for (int c = 0; c < 5; c++)
			for (int r = 0; r < 5; r++)
				board[c, r].GetComponent<UIUnit>().m_Number = number(c, r);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			FrameLoop.RunFrame(0.02f);
			System.Threading.Thread.Sleep(5);
		}
	}

	[Fact]
	public void ClickAddOneIsScoredEndedAndClaimedOnce()
	{
		System.Net.IWebProxy proxy = HttpClient.DefaultProxy;
		GameServer.RoleState state = BagTests.NewRole();
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		try
		{
			RecordTests.LoadResourceList();
			Singleton<Data>.Inst.achievementData2 = StructReader.ReadAchievementDataArray2(Resources.Load<TextAsset>("Data/AchievementData_C").bytes).ToDictionary(a => a.Id);
			Singleton<Data>.Inst.m_DactivityData = StructReader.ReadActivityDataArray(Resources.Load<TextAsset>("Data/ActivityData_C").bytes).ToDictionary(a => a.Id);
			// The titles' best indexes, as the role's data after login sets them.
			UIStar_Activities.InitTitle();
			UIs.OpenUI<UIFrame>();
			LoginTests.RunUntil(() => UIs.GetUI<UIFrame>() != null);
			RoleData role = Singleton<Role>.Inst.roleData;

			// Below the row's level 5 the server refuses; nothing opens and no energy is taken.
			ClientSocket.Send((byte)22, (byte)43, true, true);
			Frames(50);
			Assert.False(UIs.Visible<UIClickAddOne>());
			Assert.Equal(100, role.energy);

			// Level 5; the opening dialogue seen before (flag 1210; UIDialog fits itself to a camera that a test lacks).
			state.data.level = 5;
			state.flags.m_FlagsByteArray.SetFlag(1210, true);
			Function.SetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1210, true);
			ClientSocket.Send((byte)22, (byte)43, true, true);
			LoginTests.RunUntil(() => UIs.Visible<UIClickAddOne>());
			LoginTests.RunUntil(() => role.energy == 95 && Singleton<Role>.Inst.activityTimes[(byte)EActivityType.ClickAddOne - 1] == 1);
			UIClickAddOne game = UIs.GetUI<UIClickAddOne>();

			// The titles are shown once (flag 2411 on the server's word), then the tip.
			LoginTests.RunUntil(() => game.m_GameTipObj.activeSelf);
			LoginTests.RunUntil(() => Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 2411));
			game.m_ShowTipBGObj.SendMessage("OnClick");
			GameObject[,] board = (GameObject[,])typeof(UIClickAddOne).GetField("m_ChessBoardData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
			FieldInfo stateField = typeof(UIClickAddOne).GetField("m_NowGameState", BindingFlags.NonPublic | BindingFlags.Instance);
			LoginTests.RunUntil(() => stateField.GetValue(game).ToString() == "WaitForClick");
			Assert.Equal(5, game.m_LifeNum);

			// 3s and 4s in a checkerboard: a 4 raised to 5 joins nothing and costs a life.
			SetBoard(board, (c, r) => (c + r) % 2 == 0 ? 3 : 4);
			board[1, 0].SendMessage("OnClick");
			Assert.Equal(4, game.m_LifeNum);
			Assert.Equal(5, board[1, 0].GetComponent<UIUnit>().m_Number);
			Assert.Equal(0u, game.m_Score);

			// A corner 3 raised to 4 joins its two 4s: three tiles of 4, 120 points, and the corner grows to 5.
			SetBoard(board, (c, r) => (c + r) % 2 == 0 ? 3 : 4);
			board[0, 0].SendMessage("OnClick");
			LoginTests.RunUntil(() => stateField.GetValue(game).ToString() == "WaitForClick");
			// (The tiles that fall in may join on their own: a cascade scores too.)
			uint merged = game.m_Score;
			Assert.True(merged >= 120);
			Assert.True(game.m_ComboNum >= 1);

			// Wrong moves until no life is left end the game; what stands on the board is added, number by number.
			while (game.m_LifeNum > 0)
			{
				LoginTests.RunUntil(() => stateField.GetValue(game).ToString() == "WaitForClick");
				SetBoard(board, (c, r) => (c + r) % 2 == 0 ? 3 : 4);
				board[1, 0].SendMessage("OnClick");
			}
			uint expected = merged + 13 * 30 + 11 * 40 + 50;
			LoginTests.RunUntil(() => UIs.Visible<UIScores_Activities>());
			UIScores_Activities scores = UIs.GetUI<UIScores_Activities>();
			Assert.Equal(expected.ToString(), scores.m_LabelHighScore[0].text);
			GameServer.Account account = GameServer.accounts.Values.First(a => a.role == state);

			// The claim pays the row's first reward (the score is under the bar's first band) once.
			uint money = role.money;
			scores.OnClick_GetReward();
			LoginTests.RunUntil(() => scores.m_RewardPage.activeSelf);
			LoginTests.RunUntil(() => role.money == money + 500);
			scores.OnClick_GetReward();
			Frames(50);
			Assert.Equal(money + 500, role.money);

			scores.OnClick_RewardOK();
			Assert.False(UIs.Visible<UIClickAddOne>());
		}
		finally
		{
			UIs.FreeUI<UIScores_Activities>();
			UIs.FreeUI<UIClickAddOne>();
			UIs.FreeUI<UIStar_Activities>();
			Object.DestroyImmediate(uiRoot);
			MonoSingleton<ClientSocket>.Inst.Reset();
			HttpClient.DefaultProxy = proxy;
		}
	}
}
