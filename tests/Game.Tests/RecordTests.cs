using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// The record (UIRecord): its chapters from RecallData, a chapter opened on the server's word (32-2),
// and its page laid out from the pack of RecordEditorData that the chapter names.
public class RecordTests
{
	// The patch server's list, as the start downloads it, so RMS finds the views and the tables.
	internal static void LoadResourceList()
	{
		object rms = typeof(RMS).GetField("mRMSData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		((RMSData)rms).AssetsInfoList = JsonConvert.DeserializeObject<AssetInfoList>(File.ReadAllText(
			Path.Combine(Resources.AssetRoot, "../../stubs/PatchServer/WL/Android/ResourceList.txt")));
	}

	[Fact]
	public void AnOpenedChapterShowsItsPageFromTheEditorsData()
	{
		System.Net.IWebProxy proxy = HttpClient.DefaultProxy;
		GameServer.RoleState state = BagTests.NewRole();
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		try
		{
			LoadResourceList();
			CoroutineMgr.StartCoroutineEx(Singleton<Data>.Inst.RecordEditor_LoadTextData());
			Singleton<Data>.Inst.m_RecallData = DataReader.ReadRecallDataArray(Resources.Load<TextAsset>("Data/RecallData_C").bytes).ToDictionary(r => r.ChapterID);
			// Level 7 and the first stage cleared (its sign 3) open the record and its first chapter.
			state.data.level = 7;
			state.flags.m_FlagsByteArray.SetFlag(3, true);
			LoginTests.Login(LoginTests.port, ELogin.Login, EAccount.Server);
			LoginTests.RunUntil(() => Singleton<Role>.Inst.roleData.level == 7);

			UIs.OpenUI<UIRecord>();
			LoginTests.RunUntil(() => UIs.Visible<UIRecord>());
			UIRecord record = UIs.GetUI<UIRecord>();
			// The pages come in on their own load (RMS.LoadEx in OnLoadComplete).
			FieldInfo pages = typeof(UIRecord).GetField("m_SavePack_List", BindingFlags.NonPublic | BindingFlags.Instance);
			LoginTests.RunUntil(() => ((System.Collections.IList)pages.GetValue(record)).Count == 1);
			Transform scroll = record.m_GameObject_ScrollBase.transform.parent;
			Assert.Equal("初入江湖", scroll.Find("0/Name").GetComponent<UILabel>().text);

			// The second chapter is locked (stage 1021 not cleared): nothing opens.
			scroll.Find("1").gameObject.SendMessage("OnClick");
			scroll.Find("0").gameObject.SendMessage("OnClick");
			LoginTests.RunUntil(() => record.m_NowState == UIRecord.RecordState.InsideUI);
			Assert.Equal(0, record.m_NowChapterIndex);
			Assert.Equal("初入江湖", record.m_Label_ChapterTitle.text);
			Transform page = record.m_Texture_Background.transform;
			Assert.Equal("江湖路遠", string.Concat(Enumerable.Range(0, 4).Select(i => page.Find(i.ToString()).GetComponent<UILabel>().text)));
			Assert.Equal(new Vector3(-75, 200, 0), page.Find("1").localPosition);
			Assert.Equal("湖", page.Find("1/Shadow").GetComponent<UILabel>().text);

			record.OnClick_BackButton();
			LoginTests.RunUntil(() => record.m_NowState == UIRecord.RecordState.OutsideUI);
		}
		finally
		{
			UIs.FreeUI<UIRecord>();
			Object.DestroyImmediate(uiRoot);
			MonoSingleton<ClientSocket>.Inst.Reset();
			HttpClient.DefaultProxy = proxy;
		}
	}
}
