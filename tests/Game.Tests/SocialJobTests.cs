using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Friends, chat and mail as the game sends them to the game server stand-in and reads its replies.
public class SocialJobTests : LoggedInTests
{
	readonly string assetRoot = Resources.AssetRoot;
	readonly float fixedDeltaTime = Time.fixedDeltaTime;

	public override void Dispose()
	{
		base.Dispose();
		Resources.AssetRoot = assetRoot;
		Time.fixedDeltaTime = fixedDeltaTime;
	}

	[Fact]
	public void AFriendIsMadeByRequestAndByAcceptingAndEnergyGoesBothWays()
	{
		LoginTests.NewRole("Lark");
		Friends friends = Singleton<Friends>.Inst;
		ClientSocket.Send(15, 5, false);
		ClientSocket.Send(15, 8, false);
		LoginTests.RunUntil(() => friends.m_ApplyList.Count == 1);
		Assert.Equal(GameServer.CraneId, friends.GetApplyRoleId(0));

		// Azure takes a request at once; Crane's own request is accepted.
		friends.SendApplyFriend(GameServer.AzureId);
		friends.SendAccept(0, GameServer.CraneId);
		LoginTests.RunUntil(() => friends.m_FriendList.Count == 2 && friends.m_ApplyList.Count == 0);

		// Energy sent to Azure comes back and is collected once; a second collection is refused.
		friends.m_CurGetSetPowerType = EGetSetPowerType.Once;
		Packet energy = new Packet();
		energy.Add(GameServer.AzureId);
		ClientSocket.Send(15, 31, energy);
		LoginTests.RunUntil(() => friends.GetNotGetRoleID().Contains(GameServer.AzureId));
		energy = new Packet();
		energy.Add(GameServer.AzureId);
		ushort before = Singleton<Role>.Inst.roleData.energy;
		ClientSocket.Send(15, 32, energy);
		LoginTests.RunUntil(() => friends.GetFriendData(friends.GetFriendIndex(GameServer.AzureId)).GetPowerState == 2);
		Assert.False(friends.IsHaveCanGet());
		LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.energy == before + 2);

		// The next login offers the helpers (15-50): the friends with their helps left today first, then the other roles, each with
		// its leading hero; the stage's first helper is a friend.
		LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
		F_TEAMData team = Singleton<F_TEAMData>.Inst;
		LoginTests.RunUntil(() => team.m_Friend == 2 && team.m_NotFriend > 0);
		Assert.Equal(new byte[] { 3, 3 }, team.m_FriendHelpTimes.ToArray());
		Assert.All(team.m_PlayerData, p => Assert.Single(p.LeaderHero));
		Assert.True(friends.IsFriend(team.m_GetPlayerDataV2().roleId));

		friends.SendRemoveFriend(friends.GetFriendIndex(GameServer.CraneId), GameServer.CraneId);
		LoginTests.RunUntil(() => friends.m_FriendList.Count == 1);
		Assert.True(friends.IsFriend(GameServer.AzureId));
	}

	// A friend with no helps left today is skipped, so the first helper, a friend, is not in the player list's slot that its
	// index names; its friend flag still gives the stage its second help.
	[Fact]
	public void TheFirstHelperAfterASkippedFriendCountsAsAFriend()
	{
		LoginTests.NewRole("Robin");
		F_TEAMData team = Singleton<F_TEAMData>.Inst;
		LoginTests.RunUntil(() => team.m_NotFriend > 0);
		Singleton<Role>.Inst.roleData.level = 20;
		team.Init();
		foreach (uint id in new uint[] { 1, 2, 3 })
			team.m_PlayerData.Add(new FriendSaveData { roleId = id, level = 20, LeaderHero = new LeaderHeroData[] { new LeaderHeroData { HeroLv = 20, HeroID = 1 } } });
		team.m_Friend = 2;
		team.m_NotFriend = 1;
		team.m_FriendHelpTimes.AddRange(new byte[] { 0, 3 });
		FriendSaveData first = null;
		team.CheckHelp((friend, index, join) => first = friend);
		Assert.Equal(2u, first.roleId);
		Assert.True(team.m_IsSelectPlayerFriedn);
		Assert.Equal(2, BattleManager.GetFriendHelpMaxTimes());
		team.Init();
	}

	// Past level 20 (the grown roles are 26 and 32) the accept reads the level's LVData row for the list's limit.
	[Fact]
	public void ARoleOfLevelThirtyTwoAcceptsAFriend()
	{
		LoginTests.NewRole("Thrush").role.data.level = Singleton<Role>.Inst.roleData.level = 32;
		Friends friends = Singleton<Friends>.Inst;
		ClientSocket.Send(15, 8, false);
		LoginTests.RunUntil(() => friends.m_ApplyList.Count == 1);
		friends.SendAccept(0, GameServer.CraneId);
		LoginTests.RunUntil(() => friends.m_FriendList.Count == 1);
		Assert.Equal(40, friends.GetMaxFriendCount());
	}

	[Fact]
	public void AWorldMessageUsesAHornAndAWhisperReachesItsTwoRoles()
	{
		GameServer.Account account = LoginTests.NewRole("Wren");
		UIChat chat = new GameObject("UIChat").AddComponent<UIChat>();
		chat.m_Input = new GameObject("Input").AddComponent<UIInput>();
		Chat messages = Singleton<Chat>.Inst;
		messages.Reset();

		// Without a horn the world message is refused, an empty one is not sent; the whisper reaches
		// both its roles; with a horn the world message goes out and uses it up.
		chat.m_Input.value = "hello all";
		chat.SendProto();
		chat.m_Input.value = "";
		chat.SendProto();
		chat.StartChat(new PlayerDetailInfo { RoleId = GameServer.AzureId, Name = "Azure" });
		chat.m_Input.value = "hi Azure";
		chat.SendProto();
		LoginTests.RunUntil(() => messages.GetMessages(EChannel.Whisper).Count == 1);
		ChatData whisper = messages.GetMessages(EChannel.Whisper)[0];
		Assert.Equal(new object[] { GameServer.AzureId, "Wren", "hi Azure" }, new object[] { whisper.RecRoleId, whisper.TalkRoleName, whisper.RoleMessage });
		Assert.Empty(messages.GetMessages(EChannel.World));

		account.role.bag.Add(new MyBagItem { bagIndex = 1, itemIndex = 0, item = new ItemSaveData(GameServer.WorldHorn, 1) });
		chat.SetChannel(EChannel.World);
		chat.m_Input.value = "hello again";
		chat.SendProto();
		LoginTests.RunUntil(() => messages.GetMessages(EChannel.World).Count == 1);
		Assert.Equal("hello again", messages.GetMessages(EChannel.World)[0].RoleMessage);
		Assert.DoesNotContain(account.role.bag, b => b.item.itemId == GameServer.WorldHorn);
	}

	[Fact]
	public void MailItemsGoIntoTheBagOnceAndASecondClaimIsRefused()
	{
		GameServer.Account account = LoginTests.NewRole("Finch");
		Letter letter = Singleton<Letter>.Inst;
		letter.ReSet();
		letter.SendGetMail(false);
		LoginTests.RunUntil(() => letter.m_Mails.Count == 2);
		MailData reward = new List<MailData>(letter.m_Mails.Values).Find(m => m.IsHaveAttach);

		// A packet is emptied by its send: each claim builds its own.
		Func<Packet> claim = () => { Packet p = new Packet(); p.Add((ushort)1); p.Add((byte)EMailState.ReadGain); p.Add(reward.Id); return p; };
		ClientSocket.Send(30, 2, claim(), false);
		List<MyBagItem> bag = Singleton<Bag>.Inst.bags;
		LoginTests.RunUntil(() => bag.Exists(b => b.item.itemId == GameServer.WorldHorn && b.item.stackCount == 5) && bag.Exists(b => b.item.itemId == 1101 && b.item.stackCount == 2));
		ClientSocket.Send(30, 2, claim(), false);
		letter.SendGetMail(false);
		LoginTests.RunUntil(() => letter.m_Mails.Count == 1);
		Assert.Equal(5, account.role.bag.Find(b => b.item.itemId == GameServer.WorldHorn).item.stackCount);
	}

	[Fact]
	public void ReceivingAllSendsOnlyTheItemMailsThatTheBagsAllowanceHoldsTogether()
	{
		// A bag one place short of full takes 31 more items (its limit and 30): the opening mail's 2 and four mails of 6.
		GameServer.Account account = LoginTests.NewRole("Siskin");
		for (int i = 0; i < 6; i++)
			GameServer.SendMail(account.roleId, "系統", "禮物", "", Enumerable.Repeat(new RewardData(EReward.Item, 1101, 1), 6).ToArray());
		Letter letter = Singleton<Letter>.Inst;
		letter.ReSet();
		letter.SendGetMail(false);
		LoginTests.RunUntil(() => letter.m_Mails.Count == 8);
		Singleton<Bag>.Inst.bagLimit = (ushort)(Singleton<Bag>.Inst.GetBagItemCount() + 1);
		new GameObject("Letter").AddComponent<UILetter>().OnClick_Receive(null);
		Assert.Equal(5, letter.GetRecordHaveItemLetterCount());
	}

	[Fact]
	public void ATenSecondVoiceMessageIsWhisperedAndPlaysWhenAsked()
	{
		LoginTests.NewRole("Tern");
		Resources.AssetRoot = Path.Combine(AppContext.BaseDirectory, "../../../../../Assets/Resources");
		GameObject screen = UnityEngine.Object.Instantiate((GameObject)Resources.Load("UI/UI_Chat"));
		screen.SetActive(true);
		FrameLoop.RunFrame(0.02f);
		UIChat chat = screen.GetComponent<UIChat>();
		List<ChatData> whispers = Singleton<Chat>.Inst.GetMessages(EChannel.Whisper);
		whispers.Clear();

		// Ten seconds held (9.9 s: at 10 the recorder stops by itself), the longest the client allows: the silent microphone's frames go out as a voice message
		// within one frame of the socket (a coded frame of samples a byte a sample passed its UInt16 length).
		chat.StartChat(new PlayerDetailInfo { RoleId = GameServer.AzureId, Name = "Azure" });
		chat.Voice_OnPress(null, true);
		for (int i = 0; i < 495; i++)
			FrameLoop.RunFrame(0.02f);
		chat.Voice_OnPress(null, false);
		LoginTests.RunUntil(() => whispers.Count == 1);
		Assert.Equal(new object[] { (byte)2, "10" }, new object[] { whispers[0].RoleMessageType, whispers[0].VoiceSec });

		chat.PlayVoice_OnClick();
		LoginTests.RunUntil(() => Singleton<TVoiceRecordingData>.Inst.GetVoiceData(whispers[0].RoleChatId) != null);
		// The clip played back is the server's whole copy: its last frame keeps its header (a cut clip reads as empty).
		List<BriraTro.VoIP.VoicePacketWrapper> voice = Singleton<TVoiceRecordingData>.Inst.GetVoiceData(whispers[0].RoleChatId);
		Assert.Equal(new[] { 495, 16000 }, new[] { voice.Count, (int)voice[voice.Count - 1].Frequency });
		Assert.Equal(whispers[0].RoleChatId, MVoiceRecordingMgr.Self.m_OldRecordID);
	}
	// The Tensha pills (UITenshaDan's requests): a role's pills beat the drum for the others; the others' pills within
	// their hour are listed and collected once, a drum bag each, up to the day's 100.
	[Fact]
	public void PillsBeatTheDrumAndOthersPillsAreCollectedOnceUpToTheDaysCap()
	{
		GameServer.Account account = LoginTests.NewRole("Sandpiper");
		lock (GameServer.pillUses)
		{
			GameServer.pillUses.Clear();
			for (int i = 0; i < 2; i++)
				GameServer.pillUses.Add(new GameServer.PillUse { roleId = GameServer.AzureId, until = DateTime.Now.AddMinutes(30) });
		}
		MTenshaDanData pills = Singleton<MTenshaDanData>.Inst;
		Singleton<Data>.Inst.m_RookieGuideData = new Dictionary<ushort, RookieGuideDataType>();
		ClientSocket.Send(22, 24, true, true);
		LoginTests.RunUntil(() => pills.m_ListReciveDanData.Count == 1 && pills.m_CanUseCount == 20);
		Assert.Equal(new object[] { "蒼雲", (byte)2 }, new object[] { pills.m_ListReciveDanData[0].m_Name, pills.m_ListReciveDanData[0].m_ItemCount });
		Singleton<Data>.Inst.m_HeadIconData = DataReader.ReadHeadIconDataTypeArray(Resources.Load<TextAsset>("Data/HeadData_C").bytes).ToDictionary(h => h.ID);
		UITenshaDan screen = UnityEngine.Object.Instantiate((GameObject)Resources.Load("UI/UI_TenshaDan")).GetComponent<UITenshaDan>();
		screen.CompleteLoad(false);
		screen.gameObject.SetActive(true);
		screen.GetPageDetail(UITenshaDan.DanPage.HelpPower);
		screen.m_Scroview.RsInit(pills.m_ListReciveDanData.Count);
		Assert.Equal(new[] { "蒼雲", "X2" }, new[] { "Lab_Name", "Lab_ItemCount" }.Select(l => screen.m_Scroview.transform.GetChild(0).Find(l).GetComponent<UILabel>().text));

		// Four pills when three are held are refused; three beat the drum.
		account.role.bag.Add(new MyBagItem { bagIndex = 1, itemIndex = 150, item = new ItemSaveData(MTenshaDanData.m_ItmeId, 3) });
		foreach (byte count in new byte[] { 4, 3 })
		{
			Packet use = new Packet();
			use.Add(count);
			ClientSocket.Send(22, 23, use, true, true);
		}
		LoginTests.RunUntil(() => pills.m_CanUseCount == 17);
		Assert.DoesNotContain(account.role.bag, b => b.item.itemId == MTenshaDanData.m_ItmeId);
		Assert.Equal(3, GameServer.pillUses.FindAll(u => u.roleId == account.roleId).Count);

		// One short of the day's cap: one bag of Azure's two; what is left can't be had today.
		account.role.bagsCollected = 99;
		for (int i = 0; i < 2; i++)
		{
			Packet thanks = new Packet();
			thanks.Add("多謝");
			ClientSocket.Send(22, 25, thanks, true, true);
			LoginTests.RunUntil(() => pills.m_HaveReceivedDanCount == 100);
		}
		ClientSocket.Send(22, 24, true, true);
		LoginTests.RunUntil(() => pills.m_ListReciveDanData.Count == 1 && pills.m_ListReciveDanData[0].m_ItemCount == 1);
		Assert.Equal(1, account.role.bag.Find(b => b.item.itemId == GameServer.DrumBag).item.stackCount);
	}

	// The town's drum button (MTenshaDanData.CheckPlayerlevel) waits for lesson 103, the arena's, the town's first from
	// level 14: a new role lacks it; once the lesson's flag is sent (RookieGuideMgr.SendLessonFlagToServer, 2-3) and
	// echoed, the button may show.
	[Fact]
	public void TheDrumButtonWaitsForTheArenaLesson()
	{
		LoginTests.NewRole("Kingfisher");
		Singleton<Data>.Inst.m_RookieGuideData = DataReader.ReadRookieGuideDataTypeArray(Resources.Load<TextAsset>("Data/RookieGuideData_C").bytes).ToDictionary(l => l.LessonID);
		Assert.False(Singleton<MTenshaDanData>.Inst.CheckPlayerlevel());
		Packet flag = new Packet();
		flag.Add(Singleton<Data>.Inst.m_RookieGuideData[(ushort)RookieGuideMgr.ESpecailLessonID.IntoDaDou_01_FindDoor].LessonFlagID);
		ClientSocket.Send((byte)ProtocolKind.Flag, (byte)ProtocolIndex.FlagChange, flag);
		LoginTests.RunUntil(() => Singleton<MTenshaDanData>.Inst.CheckPlayerlevel());
	}
}
